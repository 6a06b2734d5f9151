/*
 * Runs a timed screen transition between two cameras. Execute renders the source camera once into
 * a new render texture, then adds this component to the destination camera. Each frame, the
 * component passes elapsed progress and the captured frame to a shader that draws over the camera
 * image. When the duration ends, it raises the end event and destroys itself, and OnDestroy
 * releases the material and the captured texture.
 */
using System;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(Camera))]
public class PritelioCameraTransition : MonoBehaviour
{
    public event Action<PritelioCameraTransition> transitionStartEvent;

    public event Action<PritelioCameraTransition> transitionEndEvent;

    private const string variableProgress = "_T";

    private const string variableSecondTex = "_SecondTex";

    private const string variableAngle = "_Angle";

    private const string variableSmoothness = "_Smoothness";
    private const string keywordInvertRenderTexture = "INVERT_RENDERTEXTURE";
    /// <summary>
    /// 이전 화면
    /// </summary>
    public RenderTexture sourceRenderTexture;
    private Material material;

    /// <summary>
    /// 효과표시 시간
    /// </summary>
    public float duration;
    private float timePos = 0;
    private float progress = 0;

    Vector2 angle = new Vector2(1, 1);
    float smoothness = 0.5f;

    public static PritelioCameraTransition Execute(Camera sourceCamera, Camera destinationCamera, float duration)
    {
        // 원본 화면 캡쳐
        int downSampling = 1;
        // With downSampling at 1 the capture is full size; a value of 2 would halve both sides.
        RenderTexture renderTexture = new RenderTexture(sourceCamera.pixelWidth / downSampling, sourceCamera.pixelHeight / downSampling, 24,RenderTextureFormat.RGB565);
        renderTexture.Create();

        
        Rect backupViewPortRect = sourceCamera.rect;
        // A full viewport rect makes the capture fill the whole texture; the original rect is
        // restored after the render.
        sourceCamera.rect = new Rect(0, 0, 1, 1);
        sourceCamera.targetTexture = renderTexture;

        sourceCamera.gameObject.SetActive(true);
        sourceCamera.Render();
        // The source camera's GameObject is left inactive after this one-off render.
        sourceCamera.gameObject.SetActive(false);

        sourceCamera.targetTexture = null;
        sourceCamera.rect = backupViewPortRect;

        // AddComponent runs Awake at once but Start later, so a handler subscribed to
        // transitionStartEvent right after Execute returns still receives it.
        PritelioCameraTransition transition = destinationCamera.gameObject.AddComponent<PritelioCameraTransition>();
        transition.sourceRenderTexture = renderTexture;
        transition.duration = duration;
        return transition;
    }

    private void Awake()
    {
        string shaderName = "Shaders/TransitionSmoothLine";
        Shader shader = Resources.Load<Shader>(shaderName);
        material = new Material(shader);
    }

    private void Start()
    {
        if (transitionStartEvent != null)
        {
            transitionStartEvent(this);
        }
    }

    private void Update()
    {
        timePos += Time.deltaTime;
        // Lerp(0,1,t) equals t, so progress is the elapsed fraction; with duration 2, after 0.5 s
        // it is 0.25.
        float time = Mathf.Clamp01(timePos / duration);
        progress = Mathf.Lerp(0, 1, time);

        if (timePos >= duration)
        {
            if (transitionEndEvent != null)
            {
                transitionEndEvent(this);
            }
            // Removing the component triggers OnDestroy, which frees the material and the captured
            // texture.
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        if (material != null)
        {
            Destroy(material);
            material = null;
        }
        if (sourceRenderTexture != null)
        {
            sourceRenderTexture.Release();
            Destroy(sourceRenderTexture);
            sourceRenderTexture = null;
        }
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (material == null)
        {
            return;
        }

        material.DisableKeyword(keywordInvertRenderTexture);

        material.SetFloat(variableProgress, progress);
        material.SetTexture(variableSecondTex, sourceRenderTexture);
        material.SetVector(variableAngle, angle);
        material.SetFloat(variableSmoothness, smoothness);

        // Blit draws this camera's image through the shader, with progress, the captured frame,
        // angle and smoothness set as shader inputs just above.
        Graphics.Blit(source, destination, material);
    }
}
