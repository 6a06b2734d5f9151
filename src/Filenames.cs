/*
 * Gives five data file names as string constants so every reference uses the same spelling.
 */
using UnityEngine;

public class Filenames
{
	public const string splits = "splits";

   	public const string gamePacks = "game_packs";

    public const string apps = "apps";

    public const string ballPacks = "ball_packs";

    public const string miscPacks = "misc_packs";
}
