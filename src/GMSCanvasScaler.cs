using UnityEngine.UI;

/// <summary>
/// Canvas scaler that scales against the reference camera's letterboxed view;
/// CameraResolutionController sets matchWidthOrHeight (0 letterbox, 1 pillarbox).
/// </summary>
public class GMSCanvasScaler : CanvasScaler
{
    public CameraResolutionController m_referenceCamera;
}
