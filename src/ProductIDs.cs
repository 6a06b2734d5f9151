/*
 * Lists store product identifiers and groups them into three lazily built sets: the ten current
 * ball packs, the twelve older ball and mini-game pack IDs, and the IDs whose purchase removes
 * adverts. IDsThatRemoveAds is the RemoveAds product plus every entry of OldPacks, thirteen IDs in
 * all. Each set is built on the first read of its property and the same instance is returned
 * afterwards, so any change a caller makes to it is seen by all later callers.
 */
using System.Collections.Generic;

public static class ProductIDs
{
	public const string RemoveAds = "com.telnolix.com.strike.remove_adverts";
	public const string TV_GamesPack = "com.telnolix.strike.gamepack.tv_games001";

	public const string Casino_BallPack 		= "com.telnolix.strike.ballpack.casino101";
	public const string Pets_BallPack 			= "com.telnolix.strike.ballpack.pets101";
	public const string Planets_BallPack 		= "com.telnolix.strike.ballpack.planets101";
	public const string Pro_BallPack 			= "com.telnolix.strike.ballpack.pro101";
	public const string Racing_BallPack 		= "com.telnolix.strike.ballpack.racing101";
	public const string RetroToy_BallPack 		= "com.telnolix.strike.ballpack.retro_toys101";
	public const string Sports_BallPack 		= "com.telnolix.strike.ballpack.sports101";
	public const string Tools_BallPack 			= "com.telnolix.strike.ballpack.tools101";
	public const string VideoGames_BallPack 	= "com.telnolix.strike.ballpack.video_games101";
	/// <summary>
	/// Weapons has only this one ID and no older counterpart, so it appears in BallPacks but not in
	/// OldPacks.
	/// </summary>
	public const string Weapons_BallPack 		= "com.telnolix.strike.ballpack.weapons001";

	public const string Casino_OldBallPack 		= "com.telnolix.strike.ballpack.casino001";
	public const string Pets_OldBallPack 		= "com.telnolix.strike.ballpack.pets002";
	public const string Planets_OldBallPack 	= "com.telnolix.strike.ballpack.planets001";
	public const string Pro_OldBallPack 		= "com.telnolix.strike.ballpack.pro001";
	public const string Racing_OldBallPack 		= "com.telnolix.strike.ballpack.racing002";
	public const string RetroToy_OldBallPack 	= "com.telnolix.strike.ballpack.retro_toys001";
	public const string Sports_OldBallPack 		= "com.telnolix.strike.ballpack.sports001";
	public const string Tools_OldBallPack 		= "com.telnolix.strike.ballpack.tools001";
	public const string VideoGames_OldBallPack 	= "com.telnolix.strike.ballpack.video_games001";

	/// <summary>
	/// The three mini-game pack IDs exist only in this older form and are grouped with the old ball
	/// packs.
	/// </summary>
	public const string Spares_OldMiniGamePack 	= "com.telnolix.strike.gamepack.mini_spares001";
	public const string Splits_OldMiniGamePack 	= "com.telnolix.strike.gamepack.mini_splits001";
	public const string KingPin_OldMiniGamePack	= "com.telnolix.strike.gamepack.mini_kingpin001";

    /// <summary>
    /// Stays null until BallPacks is first read.
    /// </summary>
    private static HashSet<string> _ballPacks = null;
    public static HashSet<string> BallPacks
    {
        get
        {
            if( _ballPacks == null )
            {
            	_ballPacks = new HashSet<string>();
                _ballPacks.Add( Casino_BallPack);
                _ballPacks.Add( Pets_BallPack);
                _ballPacks.Add( Planets_BallPack);
                _ballPacks.Add( Pro_BallPack);
                _ballPacks.Add( Racing_BallPack);
                _ballPacks.Add( RetroToy_BallPack);
                _ballPacks.Add( Sports_BallPack);
                _ballPacks.Add( Tools_BallPack);
                _ballPacks.Add( VideoGames_BallPack);
                _ballPacks.Add( Weapons_BallPack);
            }

            return _ballPacks;
        }
    }


    private static HashSet<string> _oldPacks = null;
    /// <summary>
    /// Holds the nine older ball pack IDs and the three older mini-game pack IDs, none of which
    /// appears in BallPacks.
    /// </summary>
    public static HashSet<string> OldPacks
    {
        get
        {
            if( _oldPacks == null )
            {
            	_oldPacks = new HashSet<string>();
                _oldPacks.Add( Casino_OldBallPack);
                _oldPacks.Add( Pets_OldBallPack);
                _oldPacks.Add( Planets_OldBallPack);
                _oldPacks.Add( Pro_OldBallPack);
                _oldPacks.Add( Racing_OldBallPack);
                _oldPacks.Add( RetroToy_OldBallPack);
                _oldPacks.Add( Sports_OldBallPack);
                _oldPacks.Add( Tools_OldBallPack);
                _oldPacks.Add( VideoGames_OldBallPack);

                _oldPacks.Add( Spares_OldMiniGamePack);
                _oldPacks.Add( Splits_OldMiniGamePack);
                _oldPacks.Add( KingPin_OldMiniGamePack);
            }

            return _oldPacks;
        }
    }

    /// <summary>
    /// Built from OldPacks, so reading IDsThatRemoveAds first also builds and caches the OldPacks
    /// set.
    /// </summary>
    private static HashSet<string> _IDThatRemoveAds = null;
    public static HashSet<string> IDsThatRemoveAds
    {
        get
        {
            if( _IDThatRemoveAds == null )
            {
                _IDThatRemoveAds = new HashSet<string>();
                _IDThatRemoveAds.Add( ProductIDs.RemoveAds );
                // UnionWith copies the OldPacks contents at this moment; IDs added to OldPacks
                // later are not reflected here.
                _IDThatRemoveAds.UnionWith( OldPacks );
            }

            return _IDThatRemoveAds;
        }
    }
}
