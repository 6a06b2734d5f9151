// Stand-in for the Skillz SDK (SkillzSDK.Player): the signed-in Skillz player, as SkillzCrossPlatform.GetPlayer
// returns it.
namespace SkillzSDK
{
	public class Player
	{
		public Player(string displayName)
		{
			DisplayName = displayName;
		}

		public string DisplayName { get; private set; }
	}
}
