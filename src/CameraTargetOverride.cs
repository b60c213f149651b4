/*
 * Overrides the camera's target on one or both axes with the position of a configured Transform
 * when the player or the camera enters this trigger.
 */
using UnityEngine;

/*
 * When Camera or Alex collides with the trigger collider, calls the camera's method override passing
 * the target's position.
 */
public class CameraTargetOverride : MonoBehaviour
{
    [SerializeField]
    private bool alexInsteadOfCamera;
    [SerializeField]
    private bool overrideVertical;
    [SerializeField]
    private bool overrideHorizontal;
    [SerializeField]
    private Transform target;
    [SerializeField]
    private float transitionSpeed = 10f;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (alexInsteadOfCamera)
        {
            // Trigger messages also reach disabled components. Disabling after the first player
            // entry makes this mode fire once, while camera mode fires on every entry.
            if (enabled && collider.CompareTag("Player"))
            {
                Override(FindObjectOfType<CameraController>());
                enabled = false;
            }
        }
        else
        {
            if (collider.TryGetComponent(out CameraController cameraController))
            {
                Override(cameraController);
            }
        }
    }

    private void Override(CameraController cameraController)
    {
        // A null coordinate leaves that axis alone. For example, with only overrideHorizontal set,
        // the target's x and a null y are passed.
        float? forcedX = overrideHorizontal ? (float?)target.position.x : null;
        float? forcedY = overrideVertical ? (float?)target.position.y : null;
        cameraController.Override(transitionSpeed, forcedX, forcedY);
    }

}
