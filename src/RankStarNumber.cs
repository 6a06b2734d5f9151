/*
 * Swaps the number model shown beside the lock stars for a prefab loaded from Resources by number,
 * keeping the old model's parent, layer and local transform. numberObject then points at the new
 * model, so a later call replaces it in turn.
 */
using Strike;
using UnityEngine;

public class RankStarNumber : MonoBehaviour
{
	public GameObject numberObject;

	public void ConfigureForNumber(int number)
	{
		// The path is built from the number, e.g. 5 loads stars/star_number_5; a missing prefab
		// makes Instantiate fail.
		GameObject prefab = Resources.Load("stars/star_number_" + number, typeof(GameObject)) as GameObject;
		
		GameObject newModel = Instantiate(prefab);
		ReplaceModel(numberObject, newModel);
		numberObject = newModel;
	}
	
	private void ReplaceModel(GameObject origModel, GameObject newModel)
	{
		GameObject origParentObject = origModel.transform.parent.gameObject;
		
		newModel.transform.SetParent(origParentObject.transform, false);
		
		origParentObject.SetChildrensLayer(origParentObject.layer, true);
		
		newModel.transform.localPosition = origModel.transform.localPosition;
		newModel.transform.localRotation = origModel.transform.localRotation;
		newModel.transform.localScale = origModel.transform.localScale;
		
		Destroy(origModel);
	}
}
