/*
 * Describes purchasable ball packs as editor-made assets and loads the single pack list from
 * Resources on first request, caching it for later reads.
 */
using System;
using UnityEngine;

namespace Strike
{
	[Serializable]
	public class BlisterPack
	{
		public string name;

		public string description;

		public string productID;

		public string oldProductID;

		public eBallID[] contents;

		/// <summary>
		/// Linear scan of contents; true on the first matching ID, false when none match.
		/// </summary>
		public bool ContainsBall( eBallID targetID )
		{
			foreach( eBallID id in contents )
			{
				if( id == targetID )
				{
					return true;
				}
			}

			return false;
		}
	}

	[CreateAssetMenu( menuName = "Ball BlisterPacks" )]
	public class BallBlisterPacks : ScriptableObject
	{
		public BlisterPack[] ballPacks ;

		private static BallBlisterPacks _instance = null;
		public static BallBlisterPacks Instance
		{
			get
			{
				if( _instance == null )
				{
	                _instance = Resources.Load<BallBlisterPacks>("Blisterpacks/ball_blisterpacks" );
				}

				return _instance;
			}
		}
	}
}
