/*
 * Holds a mutable static item prefix string for the online catalogue.
 */
using UnityEngine;
public static class OnlineCatalogue
{
	public static string itemPrefix = "strike.";
}
