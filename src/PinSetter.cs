using System.Collections.Generic;
using Strike;
using UnityEngine;

/// <summary>
/// Sets the pins of a layout on its lane and reports which of them fell. It stands at the head pin's spot; the rows
/// run back from there, pin 7 on the left.
/// </summary>
public class PinSetter : MonoBehaviour
{
	public float pinSpacing = 0.3048f;
	public float rowSpacing = 0.2639f;

	private Dictionary<int, PinController> pins = new Dictionary<int, PinController>();
	private Dictionary<int, ePinType> pinTypes = new Dictionary<int, ePinType>();
	private PinLayout arrangedLayout;

	public Vector3 headPinPos
	{
		get { return transform.position; }
	}

	public void ArrangePins(PinLayout layout)
	{
		arrangedLayout = layout;
		foreach (PinController pin in pins.Values)
		{
			pin.gameObject.SetActive(false);
		}

		foreach (PinNumber pinNumber in layout.pinNumbers)
		{
			PinController pin;
			if (!pins.TryGetValue(pinNumber.number, out pin) || pinTypes[pinNumber.number] != pinNumber.type)
			{
				if (pin != null)
				{
					Destroy(pin.gameObject);
				}
				pin = Instantiate(pinNumber.type.LoadConfig().model).GetComponent<PinController>();
				pin.transform.SetParent(transform, false);
				// Online, the pins belong to the player of the lane.
				PhotonView view = GetComponent<PhotonView>();
				if (view != null)
				{
					pin.photonView.viewID = view.viewID + pinNumber.number;
					pin.photonView.ownerId = view.ownerId;
				}
				pins[pinNumber.number] = pin;
				pinTypes[pinNumber.number] = pinNumber.type;
			}

			pin.gameObject.SetActive(true);
			pin.layoutPos = PositionForPinNumber(pinNumber.number, pin.height);
			pin.Reset(pinNumber);
		}
	}

	private Vector3 PositionForPinNumber(int number, float pinHeight)
	{
		int row = 1;
		while (row * (row + 1) / 2 < number)
		{
			row++;
		}
		int indexInRow = number - row * (row - 1) / 2 - 1;
		return new Vector3((indexInRow - (row - 1) * 0.5f) * pinSpacing, pinHeight * 0.5f, (row - 1) * rowSpacing);
	}

	/// <summary>
	/// Finished when no pin can still topple another and every ball on the lane is past its end or has stopped.
	/// </summary>
	public bool IsPinActivityFinished()
	{
		foreach (PinController pin in pins.Values)
		{
			if (pin.IsStillAbleToToppleOverOtherPins())
			{
				return false;
			}
		}

		LaneController lane = GetComponentInParent<LaneController>();
		foreach (BallController ball in lane.GetComponentsInChildren<BallController>())
		{
			Rigidbody body = ball.GetComponent<Rigidbody>();
			if (!body.isKinematic && ball.transform.position.z < lane.EndZPos && body.velocity.sqrMagnitude > 0.01f)
			{
				return false;
			}
		}
		return true;
	}

	public PinLayout ToppledPinLayout
	{
		get { return PinsWhere(true); }
	}

	public PinLayout RemainingPinLayout
	{
		get { return PinsWhere(false); }
	}

	private PinLayout PinsWhere(bool toppled)
	{
		if (arrangedLayout == null)
		{
			return null;
		}

		List<PinNumber> pinNumbers = new List<PinNumber>();
		foreach (PinNumber pinNumber in arrangedLayout.pinNumbers)
		{
			if (pins[pinNumber.number].isToppledOver() == toppled)
			{
				pinNumbers.Add(pinNumber);
			}
		}
		return new PinLayout(pinNumbers, arrangedLayout.MaxPinNumberAllowed);
	}
}
