// Stand-in for the LoadingApp scene, the start: the loader with its PlayFab title id, and the music player that lives
// across scenes. The title id comes from the STRIKE_PLAYFAB_TITLE_ID setting.
using System;
using QUAVITO;
using UnityEngine;

namespace Host.Scenes
{
	public static class LoadingScene
	{
		public static void Build()
		{
			LoadingController loader = Scenes.Build.Object<LoadingController>("LoadingController");
			loader.titleID = Environment.GetEnvironmentVariable("STRIKE_PLAYFAB_TITLE_ID") ?? "STRIKE";

			GameObject music = Scenes.Build.Object("MusicPlayer");
			music.AddComponent<AudioSource>().loop = true;
			music.AddComponent<MusicPlayer>();
		}
	}
}
