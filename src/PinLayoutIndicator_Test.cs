/*
 * Fills indicator widgets with fixed pin layouts: six standard layouts built from descriptions,
 * then ten mega lane layouts built from the pin totals of frames 1, 3, 5, 7 and 9, first with 55
 * as the third argument and then with it equal to the total.
 */
using UnityEngine;
using Strike;

public class PinLayoutIndicator_Test : MonoBehaviour
{
	public PinLayoutIndicator[] stdPinLayouts;
	public PinLayoutIndicator[] megaLanePinLayouts;

    /// <summary>
    /// Needs at least six standard indicators and ten mega lane indicators, because the two loops
    /// together fill indices 0 to 9.
    /// </summary>
    void Start()
    {
		// Standard
		stdPinLayouts[0].Configure(new PinLayout("1,2,3,4,5,6,7,8,9,10", 10));
		stdPinLayouts[1].Configure(new PinLayout("1,k2,3,k4,5,6,g7,8,9,g10", 10));
		stdPinLayouts[2].Configure(new PinLayout("1,2,3,4,5", 10));
		stdPinLayouts[3].Configure(new PinLayout("1", 10));
		stdPinLayouts[4].Configure(new PinLayout("1,2,3,4,5,8,9,10", 10));
		stdPinLayouts[5].Configure(new PinLayout("7,8,9,10", 10));
		
		// Mega Lane
		var index = 0;

		// Pins Up
		for (var frameNumber = 1; frameNumber <= 10; frameNumber += 2)
		{
			var totalPins = GameRulesJudicator.MegaLane_TotalPinsForFrameNumber(frameNumber);
			megaLanePinLayouts[index].Configure(new PinLayout(ePinType.Standard, totalPins, 55));
			++index;
		}

		// Pins Toppled
		for (var frameNumber = 1; frameNumber <= 10; frameNumber += 2)
		{
			var totalPins = GameRulesJudicator.MegaLane_TotalPinsForFrameNumber(frameNumber);
			megaLanePinLayouts[index].Configure(new PinLayout(ePinType.Standard, totalPins, totalPins));
			++index;
		}
    }
}
