/*
 * Glides the camera toward a target at a fixed speed. An unrounded real position is kept so that
 * slow speeds still advance, while the visible transform is rounded each frame. While a target is
 * set the CameraController is disabled; on arrival the camera snaps to the target, the controller
 * is reenabled and any callback runs once.
 */
using System;
using UnityEngine;
using Assets.Scripts.Manager;

public class CameraMover : MonoBehaviour
{
    private float speed;

    private Vector3? target;

    // Also disables camera controller
    // till it gets to the target
    private CameraController cameraController;

    private Action callback;

    // Real position gets passed to the privite fields
    // so the small distances are respected
    private Vector3 realPosition;

    private void Start()
    {
        cameraController = GetComponent<CameraController>();
    }

    void Update()
    {
        if (target != null)
        {
            // The step is speed times frame time along the straight line to the target; for
            // example, speed 4 at 0.02 s gives 0.08 units.
            Vector3 additionalPositon = (target.Value - realPosition).normalized * speed * Time.deltaTime;
            // Arrival is declared when the step would not shorten the distance or would cross the
            // target on any axis, seen as a sign flip, so the camera never overshoots.
            if (
                Vector3.Distance(realPosition + additionalPositon, target.Value) >=
                Vector3.Distance(realPosition, target.Value) ||
                !SameSigned(target.Value - realPosition, target.Value - (realPosition + additionalPositon)))
            {
                transform.position = target.Value;
                target = null;
                cameraController.enabled = true;
                if (callback != null)
                {
                    // Cleared before the call, so a callback that starts a move with its own
                    // callback keeps that new callback.
                    Action arrived = callback;
                    callback = null;
                    arrived.Invoke();
                }
            }
            else
            {
                // Restoring the unrounded position before translating lets fractional progress
                // accumulate; the rounded copy is only what gets drawn.
                transform.position = realPosition;
                transform.Translate(additionalPositon);
                realPosition = transform.position;
                transform.position = AKUtils.Round32(transform.position);
            }
        }
    }

    public void Move(float speed, Vector2 target)
    {
        cameraController.enabled = false;
        this.speed = speed;
        this.target = new Vector3(target.x, target.y, transform.position.z);
        realPosition = transform.position;
    }

    public void Move(float speed, Vector2 target, Action callback)
    {
        Move(speed, target);
        // Set after Move, which leaves the callback alone, so a plain Move call keeps any pending
        // callback.
        this.callback = callback;
    }

    public void SetY(float y)
    {
        AKUtils.SetPositionIgnoreZ(transform, new Vector3(transform.position.x, y, transform.position.z));
    }

    public bool IsMoving()
    {
        return target != null;
    }

    public bool SameSigned(float value1, float value2)
    {
        // Zero matches either sign, since the product is then 0.
        return value1 * value2 >= 0;
    }

    public bool SameSigned(Vector3 value1, Vector3 value2)
    {
        return SameSigned(value1.x, value2.x) && SameSigned(value1.y, value2.y) && SameSigned(value1.z, value2.z);
    }
}
