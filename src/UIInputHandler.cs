/*
 * On controller-input devices, moves UI selection to this object on the first Update after it is
 * re-enabled, remembering the previous selection if it lay outside this hierarchy; disabling hands
 * selection back to that object when focus is still inside.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIInputHandler : MonoBehaviour
{
    bool selectObject;
    GameObject finishSelObject;

    private void Awake()
    {
        if (!StrikeDevice.IsControllerInput)
        {
            Destroy(this);
            return;
        }

        // The first enable leaves selection alone; only OnDisable sets this flag, so just a later
        // re-enable grabs focus.
        selectObject = false;
    }

    private void OnDisable()
    {
        selectObject = true;

        if (finishSelObject == null)
            return;

        GameObject currentSelected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        if (currentSelected != null && currentSelected.transform.IsChildOf(transform))
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(finishSelObject);
            finishSelObject = null;
        }

    }
    void Update()
    {
        if (selectObject)
        {
            selectObject = false;

            GameObject currentSelected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
            if(currentSelected != null && !currentSelected.transform.IsChildOf(transform))
            {
                finishSelObject = currentSelected;
            }

            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
}
