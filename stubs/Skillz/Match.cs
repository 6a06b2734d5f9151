// Stand-in for the Skillz SDK (SkillzSDK.Match): the match that the Skillz app hands to
// SkillzMatchDelegate.OnMatchWillBegin: its id, the name of its tournament and the game parameters that the
// developer set for that tournament.
using System.Collections.Generic;

namespace SkillzSDK
{
	public class Match
	{
		public Match(int id, string name, Dictionary<string, string> gameParams)
		{
			ID = id;
			Name = name;
			GameParams = gameParams;
		}

		public int? ID { get; private set; }

		public string Name { get; private set; }

		public Dictionary<string, string> GameParams { get; private set; }
	}
}
