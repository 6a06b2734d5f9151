/*
 * Holds the lane's width and its z span from foul line to end, plus a three-band oil pattern along
 * that span. The first oilWetLength fraction of the length returns oilWetAmount, the next
 * oilMediumLength fraction returns oilMediumAmount, and the rest returns oilDryAmount.
 * SetLaneWetness rescales the wet and medium amounts, and SetOilPattern sets the band lengths. The
 * ball reads OilAtPosition every frame as the floor for its coating.
 */
using UnityEngine;

public class LaneController : MonoBehaviour 
{
    [SerializeField] private float oilDryAmount;

    public LaneBoards laneBoards;

    private PhysicMaterial boardPhysicsMaterial;
    public PhysicMaterial BoardPhysicsMaterial
    {
        get {
            if (boardPhysicsMaterial == null) {
                boardPhysicsMaterial = laneBoards.GetComponent<Collider>().sharedMaterial;
            }
            return boardPhysicsMaterial;
        }
    }

    public float Width 
    {
        get { return width; }
    }

    public float Length 
    {
        // Defaults give 9 - (-9) = 18 units.
        get { return endZPos - foulLineZPos; }
    }

    public float FoulLineZPos
    {
        get { return foulLineZPos; }
    }

    /// <summary>
    /// Two units past the foul line.
    /// </summary>
    public float LaunchedLineZPos
    {
        get { return foulLineZPos + 2f;}
    }

    public float EndZPos
    {
        get { return endZPos; }
    }

    [SerializeField] private float width = 1.05f;
    [SerializeField] private float foulLineZPos = -9f;
    [SerializeField] private float endZPos = 9f;
    
    [Range(0, 1f)]
    [SerializeField] private float oilWetLength = 0.3f;
    [SerializeField] private float oilWetAmount = 0.9f;

    [Range(0, 1f)]
    [SerializeField] private float oilMediumLength = 0.4f;
    [SerializeField] private float oilMediumAmount = 0.5f;

    const float minWetness = 0.2f;
    const float maxWetness = 1;

    public void SetLaneWetness(float newWetnessPercent)
    {
        // Example: wetness 0.6 gives lerpVal 0.5, so medium is 0.45 and wet is 0.9. Wetness 0.2 or
        // less gives medium 0.25 and wet 0.5. Wet reaches its 0.9 cap halfway through the range.
        newWetnessPercent = Mathf.Clamp(newWetnessPercent, minWetness, maxWetness);
        var lerpVal = Mathf.InverseLerp(minWetness, maxWetness, newWetnessPercent);

        oilMediumAmount = Mathf.Lerp(0.25f, 0.65f, lerpVal);

        if (lerpVal < 0.5f) 
        {
            oilWetAmount = Mathf.Lerp(0.5f, 0.9f, lerpVal * 2f);
        } 
        else 
        {
            oilWetAmount = 0.9f;
        }
    }

    /// <summary>
    /// Both lengths are fractions of Length and are not checked. If they add to more than 1, no
    /// position reaches the dry band, because t.y is clamped to 1.
    /// </summary>
    public void SetOilPattern(float wetLength, float mediumLength)
    {
        oilWetLength = wetLength;
        oilMediumLength = mediumLength;
    }

    public float OilAtPosition(Vector3 position)
    {
        var t = Vector2.zero;
        t.x = Mathf.InverseLerp(width * -0.5f, width * 0.5f, position.x);
        // Example on the default lane: z = -3 gives t.y = 6/18 ≈ 0.33, which is past the 0.3 wet
        // band but under 0.7, so the medium amount is returned.
        t.y = Mathf.InverseLerp(foulLineZPos, endZPos, position.z);

        if (t.y < oilWetLength) 
        {
            return oilWetAmount;
        }
        if (t.y < oilWetLength + oilMediumLength) 
        {
            return oilMediumAmount;
        }
        // dry oil
        return oilDryAmount;
    }
}
