using UnityEngine;

[ExecuteInEditMode()]
public class LaneTVCamera : MonoBehaviour
{
	private Camera    _cam;

	public Camera cam
	{
		get
		{
			if(_cam == null)
			{
				_cam = GetComponent<Camera>();
			}
			
			return _cam;	
		}
	}
	
	void OnEnable()
	{
		// Use a fixed aspect ratio for the lane TV view.
		cam.aspect = 2.2666667f;
	}
}
