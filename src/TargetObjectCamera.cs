/*
 * Frames the target's combined renderer bounds with this camera. It aims at the bounds center,
 * adjusted by the axis flags and the offset, then backs off along its view direction until the
 * largest extent plus the border fits. Framing runs in Start, and in Update whenever the target
 * differs from the last framed object or realTimeTracking is set. ForceRefresh clears that record
 * so one reframe happens.
 */
using UnityEngine;

public class TargetObjectCamera : MonoBehaviour {

    public GameObject targetObject;
    [Range(0, 100)]
    public float border;

    public Vector3 offset;

    public bool realTimeTracking;

    public bool xAxis = true;
    public bool yAxis = true;
    public bool zAxis = true;

    GameObject configuredObject;

    Camera cam;

    void Awake()
    {
        cam = GetComponent<Camera>();
    }

    // Use this for initialization
    void Start () {

        if (targetObject != null)
        {
            FocusOnGameObject(targetObject);
        }
    }

    void Update()
    {
        if (targetObject == null)
            return;

        if (targetObject == configuredObject && !realTimeTracking)
            return;
        FocusOnGameObject(targetObject);
    }

    void FocusOnGameObject(GameObject gameObject)
    {
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        // With no renderers it returns before configuredObject is set, so Update retries every
        // frame.
        if (renderers.Length == 0)
            return;
        Bounds bounds = renderers[0].bounds;
        foreach (Renderer renderer in renderers)
        {
            bounds.Encapsulate (renderer.bounds);
        }
        Vector3 center = bounds.center;
        if (!xAxis)
        {
            // A disabled axis pins that center coordinate to world zero before the offset is
            // added.
            center.x = 0;
        }
        if (!yAxis)
        {
            center.y = 0;
        }
        if (!zAxis)
        {
            center.z = 0;
        }
        center += offset;

        bounds.center = center;

        cam.transform.LookAt(bounds.center, Vector3.up);
        Vector3 size = bounds.extents;
        float maxSize = Mathf.Max(size.x, size.y, size.z)+border;
        // With a fieldOfView of 60, tan(21°) is about 0.384, so a maxSize of 2 puts the camera
        // about 5.2 units from the center.
        float distance = maxSize/ (Mathf.Tan(0.35f * cam.fieldOfView * Mathf.Deg2Rad));
        cam.transform.position = bounds.center + cam.transform.forward * -1 * distance;
        configuredObject = gameObject;
    }

    public void ForceRefresh()
    {
        configuredObject = null;
    }
}
