/*
 * Recognises named split layouts of standing pins. The name-to-layout table is loaded once, on
 * first use, from the "splits" plist in the resource folder, each value parsed into a PinLayout
 * with 10, and kept in a static field. SplitName scans that table for a layout equal by
 * NumberEquals, IsSplit and Is710Split build on it, and HasSleeperPin checks three fixed layouts
 * instead.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using Strike;



public class SplitsChecker

{

	// Cross-platform.  Load from resource folder.  Break out as dependency if necessary.

	static Dictionary<string,PinLayout> _splitLayouts;

	static Dictionary<string,PinLayout> splitLayouts

	{

		get 

		{

			// If the plist fails to parse, the table stays empty but non-null, so it is not
			// reloaded and no split is ever found.
			if ( _splitLayouts == null )

			{

				_splitLayouts = new Dictionary<string,PinLayout>();

				

				// Initialize all split layouts

				Hashtable pListData = null;

				if( PListManager.ParsePListFileInResourceFolder( "splits", ref pListData ) )

				{

					foreach( string key in pListData.Keys )

					{

						PinLayout pinLayout = new PinLayout( (string)(pListData[key]), 10 );

						_splitLayouts.Add( key, pinLayout );

					}

				}

			}

			return _splitLayouts;

		}

	}

	

	/// <summary>
	/// Returns the first matching name, or an empty string when the layout is not a known split.
	/// </summary>
	public static string SplitName ( PinLayout pinLayout ) 

	{

		foreach ( string key in splitLayouts.Keys ) 

		{

			if ( pinLayout.NumberEquals ( splitLayouts[key] ) )

			{

				return key;

			}

		}

		

		return string.Empty;

	}

	

	public static bool IsSplit ( PinLayout pinLayout )

	{

		return !(SplitName ( pinLayout ).Equals(string.Empty));

	}

	

	public static bool Is710Split ( PinLayout pinLayout )

	{

		// Relies on the plist holding an entry with exactly this key.
		PinLayout sevenTenSplitLayout = splitLayouts["The 7-10 Split!"]; // The 7-10 split

		if ( sevenTenSplitLayout == null )

		{

			Debug.LogError ( "Can't extract the 7-10 split from the splits.plist file" );

			return false;

		}

		

		return pinLayout.NumberEquals ( sevenTenSplitLayout );

	}

	

	/// <summary>
	/// True only when the layout equals one of the pin pairs 2 and 8, 3 and 9, or 1 and 5 by
	/// NumberEquals; the layouts are built anew on each call.
	/// </summary>
	public static bool HasSleeperPin ( PinLayout pinLayout )

	{

		PinLayout sleeperSplitLayout = new PinLayout ( "2,8", 10 );

		if ( pinLayout.NumberEquals ( sleeperSplitLayout ) )

		{

			return true;

		}

		

		sleeperSplitLayout = new PinLayout ( "3,9", 10 );

		if ( pinLayout.NumberEquals ( sleeperSplitLayout ) )

		{

			return true;

		}

		

		sleeperSplitLayout = new PinLayout ( "1,5", 10 );

		if ( pinLayout.NumberEquals ( sleeperSplitLayout ) )

		{

			return true;

		}

		

		return false;

	}

}
