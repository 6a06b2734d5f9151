/*
 * Keeps an icon's locked look in step with the profile. It asks the sibling iIconLockDelegate
 * whether the item is locked, swaps every mesh under the icon root between its normal renderer and
 * a SilhouetteRenderer, and shows the locked-stars object only while locked. It reconfigures on
 * Start, on each enable and on every profile update while enabled.
 */
using UnityEngine;

[RequireComponent(typeof(iIconLockDelegate))]
public class IconLockConfigurator : MonoBehaviour
{
	private iIconLockDelegate iconLockDelegate;

	public void Start()
	{
		iconLockDelegate = gameObject.GetComponent<iIconLockDelegate>();
		Configure();
	}

	/// <summary>
	/// On the first enable the delegate has not been fetched yet, because Start runs after
	/// OnEnable, so Configure returns early here and Start does the first pass.
	/// </summary>
	public void OnEnable()
	{
		ProfileManager.profileUpdatedEvent += ProfileUpdated;
		Configure();
	}
	
	public void OnDisable()
	{
		ProfileManager.profileUpdatedEvent -= ProfileUpdated;
	}

	private void ProfileUpdated(object sender, System.EventArgs e)
	{
		Configure();
	}

	private void Configure()
	{
		if (iconLockDelegate == null)
		{
			return;
		}
		
		bool itemLocked = iconLockDelegate.IsItemLocked();
		
		ConfigureSilhouetteScriptInChildren(iconLockDelegate.IconRootObject, itemLocked);

		if (iconLockDelegate.LockedStarsObject != null)
		{
			iconLockDelegate.LockedStarsObject.SetActive(itemLocked);
		}
	}

	private void ConfigureSilhouetteScriptInChildren(GameObject parentObject, bool enableSilhouette)
	{
		// Walks the hierarchy depth first; each child recurses after its own mesh is handled, so
		// every descendant is covered.
		foreach (Transform childTransform in parentObject.transform)
		{
			GameObject childObject = childTransform.gameObject;

			if (childObject == parentObject)
			{
				continue;
			}
			
			// The whole stars subtree is skipped before the recursive call, so its meshes are
			// never silhouetted or hidden.
			if (childObject == iconLockDelegate.LockedStarsObject)
			{
				continue;
			}

			MeshFilter meshFilter = childObject.GetComponent<MeshFilter>();

			if (meshFilter != null)
			{
				SilhouetteRenderer silhouetteRenderer = childObject.GetComponent<SilhouetteRenderer>();
				
				if (enableSilhouette)
				{
					if (silhouetteRenderer == null)
					{
						childObject.AddComponent<SilhouetteRenderer>();
					}
				}
				else
				{
					if (silhouetteRenderer != null)
					{
						Destroy(silhouetteRenderer);
					}
				}

				// Disable original model
				MeshRenderer meshRenderer = childObject.GetComponent<MeshRenderer>();

				if (meshRenderer != null)
				{
					// While locked the silhouette replaces the mesh's own rendering; unlocking
					// re-enables the renderer after queuing the silhouette component for
					// destruction.
					meshRenderer.enabled = !enableSilhouette;
				}
			}
			
			ConfigureSilhouetteScriptInChildren(childObject, enableSilhouette);
		}
	}
}
