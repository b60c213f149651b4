/*
 * Rewrites one direction of an explicit-navigation button so it points at the first interactable
 * button in a priority list. This lets navigation skip buttons that are disabled or locked at
 * startup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NavigationTargetSelector : MonoBehaviour
{
    public Direction direction;
    public Button[] targetsByPriority;

    private IEnumerator Start()
    {
        // Waits two frames so that code which sets interactable after its own one-frame wait, such
        // as MainMenu.Start, has already run.
        yield return null;
        yield return null;
        Button button = GetComponent<Button>();
        if (button != null)
        {
            // Only explicit navigation has fixed targets to replace; buttons in other modes are
            // left as they are.
            if (button.navigation.mode == Navigation.Mode.Explicit)
            {
                // Navigation is a struct, so a copy is edited and then assigned back; editing
                // button.navigation in place would not stick.
                Navigation originalNav = button.navigation;
                switch (direction)
                {
                    case (Direction.Down):
                        originalNav.selectOnDown = GetTarget();
                        break;
                    case (Direction.Up):
                        originalNav.selectOnUp = GetTarget();
                        break;
                    case (Direction.Left):
                        originalNav.selectOnLeft = GetTarget();
                        break;
                    case (Direction.Right):
                        originalNav.selectOnRight = GetTarget();
                        break;
                }
                button.navigation = originalNav;
            }
        }
    }

    /// <summary>
    /// Returns the first interactable entry in array order, or null if none is interactable, which
    /// leaves that direction with no target.
    /// </summary>
    private Button GetTarget()
    {
        foreach (Button button in targetsByPriority)
        {
            if (button.interactable)
            {
                return button;
            }
        }
        return null;
    }
}
