/*
 * On Start, puts the current match state's header material on this renderer when one exists. On
 * destroy, it destroys the renderer's material instance.
 */
using UnityEngine;

public class LaneHeader : MonoBehaviour 
{
	public void Start()
	{
		TournamentController tournament = TournamentController.instance;

	    MatchState currentState = tournament.CurrentMatchState();

		if (currentState != null && currentState.headerMaterial != null)
		{	
			Renderer laneHeaderRenderer = GetComponent<Renderer>();

            laneHeaderRenderer.material = currentState.headerMaterial;
        }
	}

	public void OnDestroy()
	{
		Renderer laneHeaderRenderer = GetComponent<Renderer>();
		Material laneHeaderMaterial = laneHeaderRenderer.material;

		if (laneHeaderMaterial != null) 
        {
			Destroy (laneHeaderMaterial);
		}
	}
}
