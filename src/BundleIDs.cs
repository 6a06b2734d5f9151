/*
 * Declares three bundle identifier strings as compile-time constants, one for each app build.
 */
using UnityEngine;

public class BundleIDs
{
    public const string strike_bundleID     ="com.telnolix.strike";

    public const string esports_bundleID    ="com.telnolix.strikeskillz";

    public const string esports_candlepin_bundleID = "com.telnolix.esportscandlepin";
}
