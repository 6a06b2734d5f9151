// Stand-in for Photon PUN (classic) ServerSettings, the PhotonServerSettings asset: only the application id, read from
// the environment variable STRIKE_PHOTON_APP_ID ("strike" when it is not set).
using System;

public class ServerSettings
{
	public string AppID = Environment.GetEnvironmentVariable("STRIKE_PHOTON_APP_ID") ?? "strike";
}
