/*
 * Defines CPU opponent profiles as ScriptableObject assets that hold names, a picture, balls and
 * throwing parameters. It also adds an extension that loads such an asset from Resources by
 * profile id.
 */
using System.Collections.Generic;
using UnityEngine;
using Strike;

namespace Strike
{
	public static class CPUProfileExtension
	{
		public static CPUProfile LoadConfig(this eCPUProfileID profileID)
		{
			// An id with no mapped path returns null, just as Resources.Load does when no asset is
			// found.
			if(configAssetPaths.ContainsKey(profileID) == false) {
				return null;
			}
			
			return Resources.Load<CPUProfile>(configAssetPaths[profileID]);
		}
		
		static Dictionary<eCPUProfileID, string> configAssetPaths = new Dictionary<eCPUProfileID, string>() {
			{ eCPUProfileID.INVALID, "Opponents/cam_oflauge_profile" }
		};
	}
}


[CreateAssetMenu(menuName = "CPU Profile")]
public class CPUProfile : ScriptableObject, iProfile
{
	public eCPUProfileID restorationIdentifier;

	public string _firstName = string.Empty;
	public string firstName
	{
		get{
			return _firstName;
		}
		set{
			_firstName = value;
		}
	}

	public string _surname = string.Empty;
	public string surname
	{
		get{
			return _surname;
		}
		set{
			_surname = value;
		}
	}

	public string _nickname = string.Empty;
	public string displayName
	{
		get{
			return _nickname;
		}
	}

	public string fullName
	{
		get
		{
			// The parts are joined with a space even when one is empty, so a first name alone
			// gives a trailing space.
			return firstName + " " + surname;
		}
	}

	public Texture2D _photoTexture;
	public Texture2D picture
	{
		get
		{
			return _photoTexture;
		}
	}

	public int seed;

	public eBallID[] _ballIDs;
	public eBallID[] ballIDs
	{
		get{ return _ballIDs; }
		// Writes are ignored; the balls come only from the asset.
		set{ }
	}


	[Range(10, 60)]
	public float oneDartAvg = 20;
	public float threeDartAvg
	{
		get
		{
			// For example, the default one-dart average of 20 gives 60.
			return oneDartAvg * 3;
		}
	}

	[HideInInspector]
	public float shotHitRadius = 0.7f;
	public float shotMissRadius = 6;
	[Range(5, 40)]
	public float shotPitch = 15;
	[Range(-10, 10)]
	public float shotYaw = 1;
	public float throwTimeInterval = 0.8f;
}
