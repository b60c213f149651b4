/*
 * Moves a dungeon camera one room across this door when the player enters its trigger, and walks
 * Alex to a point past the door. The side Alex came from is stored on entry. If he leaves the
 * trigger on that same side, the camera is moved back the opposite way. Subclasses can replace the
 * entry action and the exit handling.
 */
using UnityEngine;

public class DungeonDoor : MonoBehaviour
{

    [SerializeField]
    private Axis axis;
    [SerializeField]
    private float alexDisplacement;

    protected Direction entryDirection;

    /// <summary>
    /// One camera controller shared by every door, looked up by the first door to start.
    /// </summary>
    private static DungeonCameraController dungeonCameraController;

    protected virtual void Start()
    {
        if (!dungeonCameraController)
        {
            dungeonCameraController = FindObjectOfType<DungeonCameraController>();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            entryDirection = CalculateRelativeDirection(collision);
            OnTriggerAction();
        }
    }

    protected virtual void OnTriggerAction()
    {
        dungeonCameraController.Move(entryDirection);
        MoveAlex();
    }

    private void MoveAlex()
    {
        AlexCinematicMovement cinematicMovement = AKUtils.AlexCinematicMovement();
        Vector3 alexPosition = cinematicMovement.transform.position;
        // Alex ends the walk in the Walk state only if his animator reports movement at the moment
        // of entry.
        CinematicMovementType movementType = AKUtils.AlexAnimator().GetBool("onMove") ? CinematicMovementType.Walk : CinematicMovementType.None;
        if (axis is Axis.Horizontal)
        {
            if (entryDirection is Direction.Right)
            {
                // For example, a door at x 10 with displacement 2 sends Alex to x 12 when he
                // enters heading right, or to x 8 heading left.
                alexPosition.x = transform.position.x + alexDisplacement;
            }
            else // entryDirection is Direction.Left
            {
                alexPosition.x = transform.position.x + -alexDisplacement;
            }
        }
        else // axis is Axis.Vertical
        {
            if (entryDirection is Direction.Up)
            {
                alexPosition.y = transform.position.y + alexDisplacement;
            }
            else // entryDirection is Direction.Down
            {
                alexPosition.y = transform.position.y + -alexDisplacement;
            }
        }

        cinematicMovement.MoveToPosition(alexPosition, CinematicMovementType.None, null, HorizontalDirection.None, movementType);
    }

    protected virtual void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Direction currentDirection = CalculateRelativeDirection(collision);
            // Leaving on the entry side means Alex turned back, so the camera returns.
            if (currentDirection == entryDirection)
            {
                dungeonCameraController.Move(entryDirection.Oppositte());
            }
        }
    }

    protected Direction CalculateRelativeDirection(Collider2D collision)
    {
        if (axis.Equals(Axis.Horizontal))
        {
            // The result is the way Alex is heading. A position left of the door, such as x 9
            // against 10, gives Right.
            return collision.transform.position.x < transform.position.x ?
                Direction.Right : Direction.Left;
        }
        else
        {
            return collision.transform.position.y < transform.position.y ?
                Direction.Up : Direction.Down;
        }
    }

    private void OnValidate()
    {
        // Keeps the displacement non-negative, since the sign comes from the entry direction.
        if (alexDisplacement < 0)
        {
            alexDisplacement = 0;
        }
    }

}
