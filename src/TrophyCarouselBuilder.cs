/*
 * Builds the trophy carousel at Awake by cloning templateObject for each eTrophy value that has a
 * config, skipping NoTrophy. Each clone gets its config, and everything under its icon root is
 * replaced by the config's icon model on the root's layer. The template and the builder are then
 * destroyed.
 */
using Strike;
using System;
using UnityEngine;

[RequireComponent(typeof(Carousel))]
public class TrophyCarouselBuilder : MonoBehaviour
{
	public GameObject templateObject;
	
	private void Awake()
	{
		int index = 0;
		foreach (eTrophy requiredTrophyID in Enum.GetValues(typeof(eTrophy)))
		{
			if (requiredTrophyID == eTrophy.NoTrophy)
			{
				continue;
			}
			
			TrophyConfig trophyConfig = requiredTrophyID.LoadConfig();
			if (trophyConfig == null)
			{
				Debug.LogWarning("no matching trophy config for trophy '" + requiredTrophyID + "'");
				continue;
			}
			
			GameObject newObject = Instantiate(templateObject);
			newObject.transform.SetParent(transform, false);
			
			newObject.name = requiredTrophyID.ToString();
			
			TrophyCarouselItem trophyItem = newObject.GetComponent<TrophyCarouselItem>();
			
			// Only the config is set here; itemID keeps the template's value.
			trophyItem.trophyConfig = trophyConfig;
			
			// Remove the old icon model and replace it
			foreach (Transform childTransform in trophyItem.iconRootObject.transform)
			{
				// Destroy is deferred to the end of the frame, and the new model is added after
				// this loop, so it is not among the children removed.
				Destroy(childTransform.gameObject);
			}
			
			// Build the new icon model
			GameObject newModel = Instantiate(trophyConfig.iconModel);
			GameObject modelParent = trophyItem.iconRootObject;
			newModel.transform.SetParent(modelParent.transform, false);
			modelParent.SetChildrensLayer(modelParent.layer, true);
			
			index ++;
		}
		
		// Destroy the template now as it's no longer needed
		Destroy(templateObject);
		
		// Destroy the builder
		Destroy(this);
	}
}
