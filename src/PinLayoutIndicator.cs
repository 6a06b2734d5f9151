using UnityEngine;
using UnityEngine.UI;

public class PinLayoutIndicator : MonoBehaviour {
	
	public GameObject pinIconPrefab;
	
	private GameObject[] pinIcons;
	
	public bool drawNumbers							= true;
	public int maxVisibleRowsWithinRect				= 4;
	
	private Color EmptyPinColour {
		get { return new Color(0.5f, 0.5f, 0.5f, 0.6f); }
	}
	
	private Color StandardPinColour {
		get { return Color.white; }
	}
	
	private Color GlassPinColour {
		get { return Color.green; }
	}
	
	private Color KingPinColour {
		get { return Color.red; }
	}
	
	void Awake() {
		Image background 	= GetComponent<Image>();
		// Only the background is hidden; the object still provides the layout rect for the pin
		// icons.
		background.color		= Color.clear;
	}
	
	void BuildIcons(int total) {
		ClearIcons();
		
		pinIcons = new GameObject[total];
		
		// Pins are numbered from 1, and icon i is stored at index i-1.
		for (int i=1; i<=total; i++) {
			GameObject pinIcon 	= GameObject.Instantiate(pinIconPrefab);
			pinIcon.name 		= "Pin " + i;
			
			pinIcons[i-1] 		= pinIcon;
			
			Text numberLabel	= pinIcon.GetComponentInChildren<Text>();
			numberLabel.gameObject.SetActive(drawNumbers);
			if (drawNumbers) {
				numberLabel.text	= string.Format("{0}", i);
			} else {
				numberLabel.text	= string.Empty;
			}
			
			AdjustFontSize(numberLabel);
			
			pinIcon.layer		= gameObject.layer;
			// Passing false keeps the prefab's local layout instead of its world position.
			pinIcon.transform.SetParent(transform, false);
			pinIcon.transform.localScale = Vector3.one;
		}
	}
	
	void ClearIcons() {
		if (pinIcons == null) { return; }
		
		foreach (GameObject icon in pinIcons) {
			GameObject.Destroy(icon);
		}
		
		pinIcons = null;
	}
	
	/// <summary>
	/// Desired behaviour: font size of pin icon should be equal to the size/10 of the icon
	/// </summary>
	/// <param name='label'>
	/// Label.
	/// </param>
	void AdjustFontSize(Text label) {
		RectTransform rect	= GetComponent<RectTransform>();
		
		// Scales the prefab font against a 70-unit reference height, e.g. a 140-high rect doubles
		// it.
		float fontSizeRatio	= rect.rect.height / 70.0f;
		
		label.fontSize		= Mathf.RoundToInt(label.fontSize * fontSizeRatio);		
	}
	
	void LayoutIcons() {
		Vector2 radiusOfEachPin	= Vector2.zero;		
		// A larger row count makes each pin smaller; the height is 15% above the width.
		radiusOfEachPin.x		= 1.0f / maxVisibleRowsWithinRect;		// makes two pins appear side by side and 1/2 of the width		
		radiusOfEachPin.y		= radiusOfEachPin.x * 1.15f;			// makes sure pins don't overlap verticall		
		
		float stepX				= 1.0f / maxVisibleRowsWithinRect;
		float stepY				= 1.0f / maxVisibleRowsWithinRect;
		
		int maxPins				= 1;
		int currentPin			= 1;
		int currentRow			= 1;
		
		foreach (GameObject icon in pinIcons) {
			Vector2 placement	= Vector2.zero;			
			
			placement.x			= (currentPin-1) * stepX;	// where's the icon on the x axis?
			placement.x			+= 0.5f;					// Center the row of pins
			// Each row is shifted left by half a step, giving a triangle of 1, 2, 3... pins from
			// the bottom up.
			placement.x			+= (currentRow-1) * (stepX * -0.5f);		// offset the current row in depending on which row we are :D
			
			placement.y			= stepY * 0.5f;				// where's the icon on the y axis?
			placement.y			+= (currentRow-1) * stepY;
			
			RectTransform rect	= icon.GetComponent<RectTransform>();
			rect.anchorMin		= new Vector2(placement.x - (radiusOfEachPin.x/2.0f), placement.y - (radiusOfEachPin.y/2.0f));
			rect.anchorMax		= new Vector2(placement.x + (radiusOfEachPin.x/2.0f), placement.y + (radiusOfEachPin.y/2.0f));
			
			rect.offsetMin		= Vector2.zero;
			rect.offsetMax		= Vector2.zero;
			
			// Row n holds n pins, so pins 1, 2-3, 4-6, 7-10 fill rows 1 to 4.
			if (++currentPin > maxPins) {
				currentRow++;
				maxPins++;
				currentPin		= 1;

			}

		}
		
	}
	
	public void Configure(PinLayout pinLayout) {
		
		// If we don't have the right number of icons, we must rebuild them first:
		if (pinIcons == null || pinLayout.MaxPinNumberAllowed != pinIcons.Length) {
			BuildIcons(pinLayout.MaxPinNumberAllowed);
			LayoutIcons();			
		}
		
		int i				= 1;
		
		foreach (GameObject pinIcon in pinIcons) {
			// Icons without a matching pin number in the layout are drawn as empty.
			Strike.PinNumber pinNumber		= null;
			foreach (Strike.PinNumber curPinNumber in pinLayout.pinNumbers) {
				if (curPinNumber.number == i) {
					pinNumber		= curPinNumber;
					break;
				}
			}
			
			ConfigurePinIcon(pinIcon, pinNumber);
			
			
			i++; // increment for the next pin.
		}
	}
	
	private void ConfigurePinIcon(GameObject pinIcon, Strike.PinNumber pinNumber) {
		// Configure the pin Icon's image:
		Image image	= pinIcon.GetComponent<Image>();
		
		if (pinNumber != null) {
			switch (pinNumber.type) {
			case Strike.ePinType.Standard:
			case Strike.ePinType.DuckPin:
			case Strike.ePinType.RubberBandDuckPin:
			case Strike.ePinType.CandlePin:
				image.color	= StandardPinColour;
				break;
				
			case Strike.ePinType.Glass:
				image.color	= GlassPinColour;
				break;
				
			case Strike.ePinType.KingPin:
				image.color	= KingPinColour;
				break;
			}
		} else {
			image.color = EmptyPinColour;
		}
		
		// Configure the pin Number's label:
		Text[] labels	= pinIcon.GetComponentsInChildren<Text>(true);		
		if (pinNumber != null) {
			// The first Text found, including inactive ones, is taken as the number label.
			labels[0].color	= Color.white;
			
		} else {
			// Fully transparent hides the number of a missing pin while keeping its label active.
			labels[0].color = new Color(0,0,0,0);
		}
	}
}
