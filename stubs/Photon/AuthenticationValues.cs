// Stand-in for Photon PUN (classic) AuthenticationValues and CustomAuthenticationType: what the client sends to be
// checked by a custom authentication service on connect. Parameters are kept as PUN builds them, URL-escaped in a
// "key=value&key2=value2" string.
using System;

public enum CustomAuthenticationType : byte
{
	Custom = 0
}

public class AuthenticationValues
{
	public CustomAuthenticationType AuthType { get; set; }

	// Null until a parameter is added.
	public string AuthGetParameters { get; private set; }

	public void AddAuthParameter(string key, string value)
	{
		string ampersand = string.IsNullOrEmpty(AuthGetParameters) ? "" : "&";
		AuthGetParameters = string.Format("{0}{1}{2}={3}", AuthGetParameters, ampersand, Uri.EscapeDataString(key), Uri.EscapeDataString(value));
	}
}
