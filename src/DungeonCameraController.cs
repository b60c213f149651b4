/*
 * Moves the camera room by room across a grid whose columns and rows are the distinct x and y
 * positions of positionsParent's children. Start waits until the end of the frame, places the
 * camera at the saved or default position, builds the grid and finds the current cell. Move shifts
 * the cell and sets a target. FixedUpdate glides toward the target, then hands control back to
 * Alex, enables the HUD item selector and disables the previous room's objects. The static saved
 * position lets a later Start begin where SavePosition left off, until ClearPosition is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DungeonCameraController : MonoBehaviour
{
    [SerializeField]
    private Transform startingPosition;
    [SerializeField]
    private Transform positionsParent;
    [SerializeField]
    private float movementSpeed;

    private float[] xPositions, yPositions;
    private int currentX, currentY;
    private Vector3? targetPosition = null;
    private bool ready = false;

    /// <summary>
    /// Set by SavePosition, read by Start and cleared by ClearPosition. It is static, so it
    /// outlives this component.
    /// </summary>
    public static Vector3? AlternativeStartingPosition { get; set; }

    private System.Collections.IEnumerator Start()
    {
        // We need to wait because the camera gets moved after this start.
        yield return new WaitForEndOfFrame();

        if (AlternativeStartingPosition != null)
        {
            AKUtils.SetPositionIgnoreZ(transform, AlternativeStartingPosition.Value);
        }
        else
        {
            AKUtils.SetPositionIgnoreZ(transform, startingPosition.position);
        }

        CalculatePositions();
        // Until this is set, SavePosition stores nothing, because the grid is not built yet.
        ready = true;
    }

    private void FixedUpdate()
    {
        MoveToTarget();
    }

    private void CalculatePositions()
    {
        Transform[] children = positionsParent.GetComponentsInChildren<Transform>();

        System.Collections.Generic.List<float> xPosList = new System.Collections.Generic.List<float>();
        System.Collections.Generic.List<float> yPosList = new System.Collections.Generic.List<float>();

        // Index 0 is skipped because GetComponentsInChildren returns positionsParent's own
        // transform first. Values are de-duplicated by exact float equality and sorted ascending.
        // For example, children at x 0, 0 and 20 give xPositions {0, 20}.
        for (int i = 1; i < children.Length; i++)
        {
            if (!xPosList.Contains(children[i].position.x))
                xPosList.Add(children[i].position.x);
            if (!yPosList.Contains(children[i].position.y))
                yPosList.Add(children[i].position.y);
        }

        xPosList.Sort();
        yPosList.Sort();

        xPositions = xPosList.ToArray();
        yPositions = yPosList.ToArray();

        CalculateCurrentPosition();
    }

    private void CalculateCurrentPosition()
    {
        for (int i = 0; i < xPositions.Length; i++)
        {
            // If the camera matches no grid value on an axis, that index keeps its previous value
            // (0 at first).
            if (Mathf.Approximately(this.transform.position.x, xPositions[i]))
                currentX = i;
        }
        for (int i = 0; i < yPositions.Length; i++)
        {
            if (Mathf.Approximately(this.transform.position.y, yPositions[i]))
                currentY = i;
        }

        CheckCameraBorders();
    }

    private void CheckCameraBorders()
    {
        // When the camera does not start in the leftmost column, the scene's ObjectFader is told
        // to target full alpha.
        if (currentX != 0)
        {
            FindObjectOfType<ObjectFader>().TargetAlpha = 1;
        }
    }

    public void Move(Direction direction)
    {
        switch (direction)
        {
            case Direction.Up:
                currentY++;
                break;

            case Direction.Down:
                currentY--;
                break;

            case Direction.Left:
                currentX--;
                break;

            case Direction.Right:
                currentX++;
                break;

            default:
                break;
        }

        // Up raises the row index, which means a higher y because rows are sorted ascending. The
        // target keeps the camera's current z.
        this.targetPosition = new Vector3(xPositions[currentX], yPositions[currentY], this.transform.position.z);
    }

    private void MoveToTarget()
    {
        if (targetPosition != null)
        {
            Vector2 targetPos = targetPosition.Value, currentPos = this.transform.position;

            // Moves movementSpeed units per second along a straight line and snaps once within one
            // step. For example, speed 10 with fixedDeltaTime 0.02 moves 0.2 per step, so a
            // remaining 0.15 snaps.
            if (Vector2.Distance(currentPos, targetPos) > movementSpeed * Time.fixedDeltaTime)
            {
                Vector2 direction = (targetPos - currentPos).normalized, movement = direction * movementSpeed * Time.fixedDeltaTime;
                transform.Translate(movement);
            }
            else
            {
                AKUtils.SetPositionIgnoreZ(transform, targetPos);
                targetPosition = null;
                AKUtils.RecoverAlexControl();
                if (HudController.Instance)
                    HudController.Instance.ItemSelectorState(true);
                DungeonRoom.DisableLastRoomGameObjects();
            }
        }
    }

    public bool Moving()
    {
        return targetPosition != null;
    }

    public Vector3 CurrentPosition()
    {
        // While moving, this reports the destination, so a save mid-transition stores the room
        // being entered.
        return !Moving() ? this.transform.position : targetPosition.Value;
    }

    public void SavePosition()
    {
        if (ready) AlternativeStartingPosition = CurrentPosition();
    }

    public static void ClearPosition()
    {
        AlternativeStartingPosition = null;
    }
}
