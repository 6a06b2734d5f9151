using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DebugEventHandler : MonoBehaviour, ISelectHandler, IDeselectHandler,ISubmitHandler
#if UNITY_TVOS
,ITVMenuHandler, ITVPlayPauseHandler
#endif
{
    public void Awake()
    {
        Debug.LogFormat("Awake {0}", name);
    }

    public void OnEnable()
    {
        Debug.LogFormat("OnEnable {0}", name);
    }

    public void OnDisable()
    {
        Debug.LogFormat("OnDisable {0}", name);
    }

    public void OnSelect(BaseEventData eventData)
    {
        Debug.LogFormat("OnSelect {0}", name);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        Debug.LogFormat("OnDeselect {0}", name);
    }

    public void OnSubmit(BaseEventData eventData)
    {
        Debug.LogFormat("OnSubmit {0}", name);
    }

    public void OnTVMenu(BaseEventData eventData)
    {
        Debug.LogFormat("OnTVMenu {0}", name);
    }

    public void OnTVPlayPause(BaseEventData eventData)
    {
        Debug.LogFormat("OnTVPlayPause {0}", name);
    }
}
