// The host: does the engine's part. Registers the scene builders, loads the first scene, runs frames and reads typed
// commands from a script file or standard input.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Host
{
	public static class Program
	{
		/// <summary>
		/// Reads the options left to right; an option that takes a value consumes the next argument
		/// by advancing i. Any unknown option prints the usage and returns 2.
		/// </summary>
		public static int Main(string[] args)
		{
			string scene = "LoadingApp";
			string script = null;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--scene":
						scene = args[++i];
						break;
					case "--platform":
						Application.platform = Commands.ParsePlatform(args[++i]);
						break;
					case "--script":
						script = args[++i];
						break;
					case "--identifier":
						Application.identifier = args[++i];
						break;
					case "--photon-server":
						// With --photon-server the host only runs the relay: it sleeps forever
						// after starting it, loads no scene and ignores any later options.
						var endpoint = Photon.StandIn.PhotonWire.Endpoint();
						new Photon.StandIn.PhotonRelayServer(endpoint.host, endpoint.port).Start();
						Console.WriteLine("Photon relay listening on {0}:{1}", endpoint.host, endpoint.port);
						System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
						return 0;
					default:
						Console.Error.WriteLine("usage: Host [--scene NAME] [--platform Android|tvOS] [--script FILE] [--identifier APP_ID] | --photon-server");
						return 2;
				}
			}

			Commands.Start(scene);
			// Without --script, commands come from standard input, one per line.
			TextReader input = script != null ? new StreamReader(script) : Console.In;
			string line;
			// QuitRequested is checked before each read, so a quit raised by the game ends the
			// loop without waiting for another line.
			while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
			{
				if (!Commands.Execute(line))
					break;
			}
			return 0;
		}
	}
}
