/*
 * Lays out the level buttons either on a circle around a pivot or in a vertical column, then moves
 * the pivot each frame so the selected button eases into place. LevelSelectionButton sets the
 * selected index. Update rotates or slides the pivot toward it. While the menu is not Locked, the
 * cancel button resets the pivot and returns to MainMenu.
 */
using Rewired;
using UnityEngine;

public class LevelSelectorMenu : MonoBehaviour
{
    public bool Locked { get; set; }

    [SerializeField]
    private bool circularMenu;

    [SerializeField]
    private Transform pivot;

    [SerializeField]
    private float distanceBetweenButtons;

    [SerializeField]
    private float angleBetweenButtons;

    [SerializeField]
    private float menuRadius;

    [SerializeField]
    private float selectionSpeed;

    [SerializeField]
    private SoundSwap goBackSwapSound;

    [SerializeField]
    private MainMenu mainMenu;

    private GameObject[] levelButtons;
    private int selectedItemsIndex;
    private Player player;

    private void Awake()
    {
        // Buttons are recorded in the pivot's child order, and LevelSelectionButton relies on that
        // order for its index.
        levelButtons = new GameObject[pivot.childCount];
        for(int i = 0; i < pivot.childCount; i++)
        {
            levelButtons[i] = pivot.GetChild(i).gameObject;
        }

        PositionButtons();

        // Input is read from player 0 only.
        player = ReInput.players.GetPlayer(0);
    }

    private void Update()
    {
        if (circularMenu)
        {
            // The target angle is index × -angle; with angleBetweenButtons = 30, index 3 aims for
            // -90°. Scaling Lerp's factor by deltaTime × speed makes the rotation ease in rather
            // than snap.
            pivot.localRotation = Quaternion.Lerp(pivot.localRotation, Quaternion.Euler(0, 0, selectedItemsIndex * -angleBetweenButtons), Time.deltaTime * selectionSpeed);
        }
        else
        {
            // Button i sits at y = -distance × i, so raising the pivot by index × distance brings
            // the selected button to where button 0 started. With distance 100 and index 2, the
            // pivot aims for y = 200.
            pivot.localPosition = Vector3.Lerp(pivot.localPosition, new Vector3(pivot.localPosition.x, selectedItemsIndex * distanceBetweenButtons, pivot.localPosition.z), Time.deltaTime * selectionSpeed);
        }

        // MainMenu sets Locked while its new-game popup is open, so cancel is ignored then.
        if(player.GetButtonDown("UI Cancel") && !Locked)
        {
            GoBack();
        }
    }

    private void PositionButtons()
    {
        if (circularMenu)
        {
            // Buttons are first moved off the pivot, so moving and turning it does not carry them
            // along.
            foreach (var levelButton in levelButtons)
            {
                levelButton.transform.SetParent(transform);
            }

            pivot.Translate(menuRadius, 0, 0);

            // SetParent keeps each button's world pose, so a button's offset within the pivot is
            // fixed by the pivot's rotation when it is attached. Button i ends up i × angle away
            // from button 0.
            for (int i = 0; i < levelButtons.Length; i++)
            {
                levelButtons[i].transform.SetParent(pivot);
                pivot.Rotate(0, 0, -angleBetweenButtons);
            }

            // Resetting the pivot turns all the attached buttons with it. A pivot rotation of
            // -index × angle then brings button index back to where it started.
            pivot.localRotation = Quaternion.identity;
        }
        else
        {
            // The loop starts at 1, so button 0 keeps its own position and every other button is
            // placed below it.
            for (int i = 1; i < levelButtons.Length; i++)
            {
                levelButtons[i].transform.localPosition = new Vector3(0, -distanceBetweenButtons * i, 0);
            }
        }
    }

    public void SetSelectedButtonsIdex(int index)
    {
        selectedItemsIndex = index;
    }

    public GameObject GetSelectedLevelButton()
    {
        return levelButtons[selectedItemsIndex];
    }

    /// <summary>
    /// Snaps the pivot back and resets the index to 0, so Update does not animate back and the next
    /// visit starts at the first level.
    /// </summary>
    void GoBack()
    {
        if (goBackSwapSound != null)
        {
            AudioManager.Instance.PlayUISound(goBackSwapSound);
        }

        if (circularMenu)
        {
            pivot.localRotation = Quaternion.identity;
        }
        else
        {
            pivot.localPosition = new Vector3(pivot.localPosition.x, 0, pivot.localPosition.z);
        }
        selectedItemsIndex = 0;
        mainMenu.ShowMainMenu();
    }
}
