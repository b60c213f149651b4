/*
 * Starts a one-time camera direction change when the player or a camera object stays inside this
 * trigger, optionally only after another changer has fired. A coroutine delays the change until
 * the CameraMover stops moving, then hands the configured axes and speed to the CameraController.
 */
using System.Collections;
using Assets.Scripts.Manager;
using UnityEngine;

/*
 * When the Player or the camera collides with the trigger collider and the set conditions are true, start
 * the ChangeDirection Coroutine.
 */
public class CameraDirectionChanger : MonoBehaviour
{
    [SerializeField]
    private bool alexInsteadOfCamera;
    [SerializeField]
    private bool verticalMovement;
    [SerializeField]
    private bool horizontalMovement;
    [SerializeField]
    private float transitionSpeed = 10f;
    [SerializeField]
    private CameraDirectionChanger waitForAnother;

    public bool Used { get; private set; }

    private CameraMover cameraMover;

    private void Awake()
    {
        cameraMover = FindObjectOfType<CameraMover>();
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        // Used lets each changer fire at most once. An unset waitForAnother counts as satisfied,
        // so changers can be chained to fire in order.
        if (!Used && (!waitForAnother || waitForAnother.Used))
        {
            if (alexInsteadOfCamera)
            {
                // Unity still delivers trigger callbacks to disabled components, so enabled is
                // checked explicitly.
                if (enabled && collider.CompareTag("Player"))
                {
                    StartCoroutine(ChangeDirectionCoroutine());
                    Used = true;
                    enabled = false;
                }
            }
            else
            {
                if (collider.TryGetComponent<CameraController>(out _))
                {
                    StartCoroutine(ChangeDirectionCoroutine());
                    Used = true;
                }
                else if (collider.TryGetComponent(out AircraftCamera aircraftCamera))
                {
                    aircraftCamera.Stop();
                }
            }
        }
    }

    private IEnumerator ChangeDirectionCoroutine()
    {
        while (cameraMover.IsMoving())
        {
            // Polls once per frame, so the new direction is applied only after the current camera
            // movement ends.
            yield return new WaitForEndOfFrame();
        }
        FindObjectOfType<CameraController>().ChangeDirection(verticalMovement, horizontalMovement, transitionSpeed);
    }

}
