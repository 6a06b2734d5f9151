/*
 * Builds the location carousel at Awake by cloning templateObject once for each eLocation value
 * that has a config, skipping UserChooses. Each clone is parented under this object and given an
 * item ID and config. Its placeholder model is swapped for the config's icon model, and its lock
 * stars are set to the required rank. The template and this builder are then destroyed, so the
 * build runs once.
 */
using Strike;
using System;
using UnityEngine;

[RequireComponent(typeof(Carousel))]
public class LocationCarouselBuilder : MonoBehaviour
{
	public GameObject templateObject;
	
	private void Awake()
	{
		int index = 0;
		foreach (eLocation requiredLocationID in Enum.GetValues(typeof(eLocation)))
		{
			if (requiredLocationID == eLocation.UserChooses)
			{
				continue;
			}

			LocationConfig locationConfig = requiredLocationID.LoadConfig();
			if (locationConfig == null)
			{
				Debug.LogWarning("no matching location config for location '" + requiredLocationID + "'");
				continue;
			}
			
			GameObject newObject = Instantiate(templateObject);
			newObject.transform.SetParent(transform, false);
		
			newObject.name = requiredLocationID.ToString();

			LocationCarouselItem locationItem = newObject.GetComponent<LocationCarouselItem>();

			// IDs step by 10 from StandardLocation, using a counter that advances only for built
			// items; e.g. the third location built gets StandardLocation + 20.
			locationItem.itemID = (eCarouselItemID)((int)eCarouselItemID.StandardLocation + index * 10);
			locationItem.locationConfig = requiredLocationID.LoadConfig();

			GameObject origModel = locationItem.locationObject;
			GameObject newModel = Instantiate(locationConfig.iconModel);
			ReplaceModel(origModel, newModel);
			locationItem.locationObject = newModel;
			
			// Configure the star ranking required for this location
			RankStarNumber lockedStarsScript = locationItem.lockedStarsObject.GetComponent<RankStarNumber>();
			lockedStarsScript.ConfigureForNumber(locationConfig.rankStarsRequired);
			
			index ++;
		}
		
		// Destroy the template now as it's no longer needed
		Destroy(templateObject);
		
		// Destroy the builder
		Destroy(this);
	}
	
	private void ReplaceModel(GameObject origModel, GameObject newModel)
	{
		GameObject origParentObject = origModel.transform.parent.gameObject;
		
		newModel.transform.SetParent(origParentObject.transform, false);
		
		// Applies the parent's layer to its children, including the newly parented model.
		origParentObject.SetChildrensLayer(origParentObject.layer, true);
		
		// Copying the local transform puts the new model exactly where the placeholder sat.
		newModel.transform.localPosition = origModel.transform.localPosition;
		newModel.transform.localRotation = origModel.transform.localRotation;
		newModel.transform.localScale = origModel.transform.localScale;
		
		Destroy(origModel);
	}
}
