/*
 * Each frame sizes this RectTransform to the largest targetAspectRatio box that fits the screen.
 */
using UnityEngine;

public class UIProjectionScaler : MonoBehaviour
{
    [SerializeField]
    private Vector2 targetAspectRatio = new Vector2(16, 9);
    private RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    private void LateUpdate()
    {
        float width = Screen.width;
        float height = Screen.height;

        // With 16:9, a 2560x1080 screen gets width 1080*16/9 = 1920, and a 1280x1024 screen gets
        // height 1280*9/16 = 720.
        if ((width / height) > (targetAspectRatio.x / targetAspectRatio.y)) // too wide
        {
            width = height * targetAspectRatio.x / targetAspectRatio.y;
        }
        else if ((width / height) < (targetAspectRatio.x / targetAspectRatio.y)) // too narrow
        {
            height = width * targetAspectRatio.y / targetAspectRatio.x;
        }
        // An exact ratio match skips both branches and uses the full screen size.
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }
}
