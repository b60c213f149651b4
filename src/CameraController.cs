/*
 * Positions the camera each frame, either snapping it to a target taken from the hero's position
 * or, while relocating or overridden, handing a timed glide to CameraMover. On each enabled axis
 * the target only advances one way: up or right with Max normally, down or left with Min when
 * reversed. An override pins an axis to a fixed value until the camera passes it. ChangeDirection
 * starts a relocation that ends once the camera has reached the hero on every moving axis.
 * CameraMover disables this component while gliding and reenables it on arrival.
 */
using UnityEngine;
using Assets.Scripts.Manager;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private bool verticalMovement;

    [SerializeField]
    private bool horizontalMovement;

    [SerializeField]
    private bool reversed;

    public float relocationSpeed;

    private CameraMover cameraMover;

    private bool relocating;

    private float? verticalOverride;

    private float? horizontalOverride;

    private void Awake()
    {
        cameraMover = FindObjectOfType<CameraMover>();
    }

    void Update()
    {
        if (relocating || verticalOverride != null || horizontalOverride != null)
        {
            // Move disables this component, so this branch runs again only after CameraMover
            // reaches the target and reenables it; the target is then recomputed.
            cameraMover.Move(relocationSpeed, CameraTarget());
        }
        else
        {
            FollowPlayer();
        }

        // An override clears once the camera has moved beyond it in the advancing direction; for
        // example, when not reversed with an x override of 10, a camera at x 10.5 drops it.
        CheckOverrides();
    }

    // cameraMover could set enabled to false while moving the camera,
    // so there might be a problem in the next frame when the camera positionis not properly set
    private void LateUpdate()
    {
        if (relocating)
        {
            CheckRelocationFinished();
        }
    }

    private void FollowPlayer()
    {
        Vector2 target = CameraTarget();
        transform.position = new Vector3(target.x, target.y, transform.position.z);
    }

    private Vector2 CameraTarget()
    {
        return new Vector2(HorizontalTarget(), VerticalTarget());
    }

    private float HorizontalTarget()
    {
        float value;
        if (horizontalOverride != null)
        {
            value = horizontalOverride.Value;
        }
        else if (horizontalMovement)
        {
            if (reversed)
            {
                // In reversed mode the camera follows the hero only toward lower x: hero at 4 and
                // camera at 6 gives 4, but hero at 8 and camera at 6 keeps 6.
                value = Mathf.Min(AKUtils.Alex().transform.position.x, transform.position.x);
            }
            else
            {
                value = Mathf.Max(AKUtils.Alex().transform.position.x, transform.position.x);
            }
        }
        else
        {
            value = transform.position.x;
        }
        // The result passes through AKUtils.Round32, so the camera is snapped in the same way as
        // the other movers in these files.
        return AKUtils.Round32(value);
    }

    private float VerticalTarget()
    {
        float value;
        if (verticalOverride != null)
        {
            value = verticalOverride.Value;
        }
        else if (verticalMovement)
        {
            if (reversed)
            {
                value = Mathf.Min(AKUtils.Alex().transform.position.y, transform.position.y);
            }
            else
            {
                // Not reversed, the camera only follows the hero upward, as the relocation and
                // override checks expect.
                value = Mathf.Max(AKUtils.Alex().transform.position.y, transform.position.y);
            }
        }
        else
        {
            value = transform.position.y;
        }
        return AKUtils.Round32(value);
    }

    /// <summary>
    /// Changing axes sets relocating, so the camera glides toward the hero at the given speed
    /// instead of jumping; CheckRelocationFinished clears the flag.
    /// </summary>
    public void ChangeDirection(bool verticalMovement, bool horizontalMovement, float speed)
    {
        this.verticalMovement = verticalMovement;
        this.horizontalMovement = horizontalMovement;
        relocationSpeed = speed;
        relocating = true;
    }

    /// <summary>
    /// A null argument leaves any existing override on that axis untouched, so x and y can be set
    /// by separate calls; speed is replaced either way.
    /// </summary>
    public void Override(float speed, float? x, float? y)
    {
        relocationSpeed = speed;
        if (x != null)
        {
            horizontalOverride = x;
        }
        if (y != null)
        {
            verticalOverride = y;
        }
    }

    private void CheckOverrides()
    {
        if (reversed)
        {
            if (horizontalOverride != null && transform.position.x < horizontalOverride.Value)
            {
                horizontalOverride = null;
            }
            if (verticalOverride != null && transform.position.y < verticalOverride.Value)
            {
                verticalOverride = null;
            }
        }
        else
        {
            if (horizontalOverride != null && transform.position.x > horizontalOverride.Value)
            {
                horizontalOverride = null;
            }
            if (verticalOverride != null && transform.position.y > verticalOverride.Value)
            {
                verticalOverride = null;
            }
        }
    }

    /// <summary>
    /// An axis that does not move counts as done from the start. A moving axis is done once the
    /// camera reaches or passes the hero in the advancing direction: when not reversed, camera y 5
    /// against hero y 4.8 finishes that axis.
    /// </summary>
    private void CheckRelocationFinished()
    {
        bool horizontal = !horizontalMovement;
        bool vertical = !verticalMovement;
        if (reversed)
        {
            if (horizontalMovement && transform.position.x <= AKUtils.Alex().transform.position.x)
            {
                horizontal = true;
            }
            if (verticalMovement && transform.position.y <= AKUtils.Alex().transform.position.y)
            {
                vertical = true;
            }
        }
        else
        {
            if (horizontalMovement && transform.position.x >= AKUtils.Alex().transform.position.x)
            {
                horizontal = true;
            }
            if (verticalMovement && transform.position.y >= AKUtils.Alex().transform.position.y)
            {
                vertical = true;
            }
        }
        if (horizontal && vertical)
        {
            relocating = false;
        }
    }
}
