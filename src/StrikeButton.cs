using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// Attach this component to all buttons across the app.  Intended to provide some commonality in button behaviour
/// as well as implement special logic to handle certain situations.  
/// 
/// Currently, it provides acommon selection indicator when a button gets 'selected' due to using a controller.
/// </summary>
public class StrikeButton : MonoBehaviour, ISelectHandler, IDeselectHandler, ISubmitHandler, IPointerClickHandler
{
    public AudioClip selectSFXClip;
    public AudioClip submitSFXClip;
	public AudioSource audioSource;
	
	// some buttons like the LoadGameButtons or the MenuSelectButtons don't look good with a selection marker in
	// the normal state because they are quite narrow.  For those cases the selection marker is not shown unless
	// of course the button is selected.
	public bool forceNormalAsSelected;



	private CanvasGroup _canvasGroup;

	private CanvasGroup ParentCanvasGroup
	{
		get
		{
			if (_canvasGroup == null)
			{
				_canvasGroup = GetComponentInParent<CanvasGroup>();
			}

			return _canvasGroup;
		}
	}



	/*
	 * Selection Marker
	 */ 

	public bool useSelectionMarker = true;

	private GameObject _selectionMarker;

	private GameObject selectionMarker
	{
		get
		{
			// No marker is made when input is not from a controller, so callers get null.
			if (!StrikeDevice.IsControllerInput)
				return null;

			if (_selectionMarker == null)
			{
				GameObject prefab = (GameObject)Resources.Load("Prefabs/Selection Marker");

				_selectionMarker = Instantiate(prefab);
				_selectionMarker.name = string.Format("{0} Selection Marker", name);
				
				RectTransform rectTransform = selectionMarker.GetComponent<RectTransform>();
				RectTransform buttonTransform = GetComponent<RectTransform>();
				
				// Parenting is done before the reset, so the position and rotation below are
				// relative to the button.
				rectTransform.SetParent(transform, true); // WorldPositionStays
				
				// position the selection marker to cover the button
				_selectionMarker.transform.localPosition = Vector3.zero;
				_selectionMarker.transform.localRotation = Quaternion.identity;
				

				Image image = GetComponent<Image>();

				if (image == null)
					image = GetComponentInChildren<Image>();

				if (image != null)
                {
					// Scales the marker to the button height measured against the sprite height;
					// image.sprite must be set.
					float scale = buttonTransform.sizeDelta.y / image.sprite.rect.height;
					_selectionMarker.transform.localScale = 
							new Vector3(scale, scale, 1f);
				}

				Vector2 size = buttonTransform.sizeDelta;
				// Divides out the scale so that after scaling the marker is 20 wide and 10 tall
				// larger than the button.
				size /= rectTransform.localScale;
				size.x += 20f;
				size.y += 10f;

				rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
				rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
			}

			return _selectionMarker;
		}
	}

	void ShowSelectionMarker(bool show)
	{
		// If show is false and we have no selection marker then there is nothing to do.
		if (!show && _selectionMarker == null)
			return;

		if (useSelectionMarker && selectionMarker != null)
			selectionMarker.gameObject.SetActive(show);
	}

	void Awake()
	{
		// If we don't already have an Audio Source attached then add one on now.
		if (audioSource == null)
		{
			// The added source plays clips as raw UI sound, with no effects or reverb.
			audioSource = gameObject.AddComponent<AudioSource>();
			
			audioSource.playOnAwake = false;
			audioSource.bypassEffects = true;
			audioSource.bypassListenerEffects = true;
			audioSource.bypassReverbZones = true;
		}
	}

	/*
	 * MonoBehaviour Overrides
	 */ 

	void Start()
	{
		// pressed color is same as highlighted color on iOS otherwise the button will
		// stay highlighted after a 'tap'.  Normal state should still be 'normal'.
		if (StrikeDevice.IsTouchInput)
		{
			Button button = GetComponent<Button>();
			// Touch taps cannot leave a button looking highlighted.
			button.animationTriggers.highlightedTrigger = button.animationTriggers.normalTrigger;
		}

		if (forceNormalAsSelected)
		{
			Button button = GetComponent<Button>();
			// Narrow buttons show the highlighted look even in the normal state.
			button.animationTriggers.normalTrigger = button.animationTriggers.highlightedTrigger;
		}
	}

	void OnCanvasGroupChanged()
	{
		if (ParentCanvasGroup == null)
			return;

		// While the group is not interactable the marker is hidden, even on buttons that show it
		// in the normal state.
		if (ParentCanvasGroup.interactable)
		{
			if (forceNormalAsSelected)
				ShowSelectionMarker(true);
		}
		else
		{
			ShowSelectionMarker (false);
		}	
	}




	/*
	 * Interface Implementations
	 */ 
	public void OnSelect(BaseEventData eventData)
    {
        PlaySFX(selectSFXClip);
		ShowSelectionMarker(true);
    }
    
	public void OnDeselect(BaseEventData eventData)
    {
		// Buttons that show the marker in the normal state keep it after deselection.
		ShowSelectionMarker(forceNormalAsSelected);
    }

	public void OnSubmit(BaseEventData eventData)
	{
		PlaySFX(submitSFXClip);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		PlaySFX(submitSFXClip);
	}

    private void PlaySFX(AudioClip sfx)
    {
        if (sfx != null)
			audioSource.PlayOneShot(sfx);   
    }
}
