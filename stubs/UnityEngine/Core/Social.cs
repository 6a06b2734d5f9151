// Stand-in for the Unity engine (UnityEngine.Social): the platform's sign-in (Game Center). There is none here: the
// local user is never authenticated, and a sign-in answers false on a later frame.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Social
	{
		public static LocalUser localUser { get; } = new LocalUser();

		public class LocalUser
		{
			public bool authenticated
			{
				get { return false; }
			}

			public void Authenticate(Action<bool> callback)
			{
				Engine.Post(() => callback(false));
			}
		}
	}
}
