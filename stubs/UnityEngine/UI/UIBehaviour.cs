// Stand-in for the Unity engine (UnityEngine.EventSystems.UIBehaviour): base of the UI components, a plain MonoBehaviour.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}
	}
}
