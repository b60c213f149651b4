using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Maintains a fixed aspect ratio while making letterbox
public class CameraResolutionController : MonoBehaviour
{
    public Vector2 targetRatio = new Vector2(16, 9);
    public float AspectRatio
    {
        get { return targetRatio.x / targetRatio.y; }
    }

    public UnityAction OnCameraResolutionChanged = null;

    public Camera currentCamera = null;

    public GMSCanvasScaler[] canvasses = null;

    private int width = 0;
    private int heigth = 0;
    private float currentAspectRatio = 0;

    private void Awake()
    {
        OnValidate();
        foreach (GMSCanvasScaler canvas in canvasses)
        {
            canvas.m_referenceCamera = this;
        }
    }

    private void OnValidate()
    {
        if (currentCamera == null)
        {
            currentCamera = GetComponent<Camera>();
        }
    }

    private void Start()
    {
        CheckCurrentAspectRatio();

        OnCameraResolutionChanged?.Invoke();
    }

    private void Update()
    {
        // Updates each time resolution changes
        if (currentCamera.pixelWidth != width || currentCamera.pixelHeight != heigth)
        {
            CheckCurrentAspectRatio();

            OnCameraResolutionChanged?.Invoke();
        }
    }

    // Updates ratio and resets letterboxes
    private void CheckCurrentAspectRatio()
    {
        currentAspectRatio = (float)Screen.width / Screen.height;
        AdjustFixedRatio(AspectRatio);

        width = currentCamera.pixelWidth;
        heigth = currentCamera.pixelHeight;
    }

    // Creates letterboxes
    private void AdjustFixedRatio(float targetAspect)
    {
        // determine the game window's current aspect ratio
        float windowAspect = (float)Screen.width / (float)Screen.height;

        // current viewport height should be scaled by this amount
        float scaleHeight = windowAspect / targetAspect;

        // get the camera's current viewport so we can modify it
        Rect rect = currentCamera.rect;

        if (scaleHeight < 1.0f)
        {
            rect.width = 1.0f;
            rect.height = scaleHeight;
            rect.x = 0;
            rect.y = (1.0f - scaleHeight) / 2.0f;

            foreach (GMSCanvasScaler canvas in canvasses)
            {
                canvas.matchWidthOrHeight = 0.0f;
            }
        }
        else
        {
            // add pillarbox
            float scaleWidth = 1.0f / scaleHeight;

            rect.width = scaleWidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scaleWidth) / 2.0f;
            rect.y = 0;

            foreach (GMSCanvasScaler canvas in canvasses)
            {
                canvas.matchWidthOrHeight = 1.0f;
            }
        }

        // set the camera's position and size
        currentCamera.rect = rect;
    }
}
