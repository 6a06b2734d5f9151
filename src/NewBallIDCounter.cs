/*
 * Tracks which balls in the sibling carousel should be badged as new. Viewed ball IDs are loaded
 * from a text file in persistent storage at Awake and written back at OnDestroy, one integer per
 * line. RefreshNewIDs rebuilds the new set from the carousel's current balls, limited to a fixed
 * list and minus the viewed ones. ItemSelected marks a ball viewed and clears its badge at once.
 */
using Strike;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

[RequireComponent(typeof(Carousel))]
public class NewBallIDCounter : MonoBehaviour
{
	private HashSet<eBallID> viewedIDs = new HashSet<eBallID>();
	private HashSet<eBallID> newIDs = new HashSet<eBallID>();

	/// <summary>
	/// Only these balls can ever be badged new; any other ball in the carousel is ignored.
	/// </summary>
	private readonly HashSet<eBallID> validBallIDs = new HashSet<eBallID>()
	{
		eBallID.Casino_Chip,
		eBallID.Pets_Hamster,
		eBallID.Planets_Moon,
		eBallID.Pro_RedHookSpecial,
		eBallID.Racing_Car,
		eBallID.RetroToys_Robot,
		eBallID.Sports_Basketball,
		eBallID.Tools_Carpenter,
		eBallID.VideoGames_FlightStick,
		eBallID.Weapons_Boomerang
	};
	
	private void Awake()
	{
		Restore();
	}
	
	private void OnDestroy()
	{
		Serialise();
	}

	private string SerialisationFilePath
	{
		get
		{
			return Application.persistentDataPath + "/viewed_balls.ballIDs";
		}
	}
	
	private void Serialise()
	{
		if (viewedIDs == null)
		{
			return;
		}

		// File.Create truncates any earlier file, so the whole viewed set is rewritten each time.
		FileStream stream = File.Create(SerialisationFilePath);
		if (stream != null)
		{
			List<eBallID> idList = new List<eBallID>(viewedIDs);
			
			StreamWriter writer = new StreamWriter(stream);
			foreach (eBallID ballID in idList)
			{
				writer.WriteLine(((int)ballID).ToString(CultureInfo.InvariantCulture));
			}
			writer.Close();
		}
	}
	
	private void Restore()
	{
		if (!File.Exists(SerialisationFilePath))
		{
			return;
		}
		FileStream stream = File.Open(SerialisationFilePath, FileMode.Open);
		if (stream != null)
		{
			StreamReader reader = new StreamReader(stream);
			List<eBallID> idList = null;
			
			try
			{
				idList = new List<eBallID>();
				string line;
				// One bad line fails the whole load and leaves the in-memory set as it was, which
				// is empty at Awake.
				while ((line = reader.ReadLine()) != null)
				{
					idList.Add((eBallID)int.Parse(line, CultureInfo.InvariantCulture));
				}
			}
			catch (System.Exception)
			{
				idList = null;
				Debug.LogError("Failed to load cached viewed Ball IDs from" + SerialisationFilePath);
			}
			
			reader.Close();
			
			if (idList != null)
			{
				viewedIDs.Clear();
				viewedIDs.UnionWith(idList);
			}
		}
	}

	private HashSet<eBallID> CalcActiveIDs()
	{
		Carousel carousel = GetComponent<Carousel>();

		HashSet<eBallID> activeIDs = new HashSet<eBallID>();

		foreach (GameObject obj in carousel.Children)
		{
			BallCarouselItem ballItem = obj.GetComponent<BallCarouselItem>();
			if (ballItem != null)
			{
				activeIDs.Add(ballItem.ballConfig.ballID);
			}
		}

		return activeIDs;
	}

	public void RefreshNewIDs()
	{
		newIDs.Clear();

		// Order matters: e.g. carousel balls Moon, Robot and one ball outside the list intersect
		// to Moon and Robot, and if Moon was viewed only Robot stays new.
		newIDs.UnionWith(CalcActiveIDs());
		newIDs.IntersectWith(validBallIDs);
		newIDs.ExceptWith(viewedIDs);
	}
	
	public bool IsNewItemID(eBallID ballID)
	{
		return newIDs.Contains(ballID);
	}
	
	public void ItemSelected(eBallID ballID)
	{
		// Adding an already viewed ID is harmless because the set ignores duplicates.
		viewedIDs.Add(ballID);

		if (newIDs.Contains(ballID))
		{
			newIDs.Remove(ballID);
		}
	}
}
