/*
 * Reports this button's position in the level list to LevelSelectorMenu when it is selected. When
 * it is submitted, it starts a new game through MainMenu, using the GameObject's name as the scene
 * to load.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelSelectionButton : MonoBehaviour, ISelectHandler, ISubmitHandler
{
    [SerializeField]
    private MainMenu mainMenu;

    [SerializeField]
    private StartingKeyObjects startingKeyObjects;

    private LevelSelectorMenu levelSelectorMenu;

    private void Awake()
    {
        levelSelectorMenu = GetComponentInParent<LevelSelectorMenu>();
    }

    public void OnSelect(BaseEventData eventData)
    {
        // The sibling index lines up with LevelSelectorMenu's button array, which is filled from
        // the pivot's children in child order.
        levelSelectorMenu.SetSelectedButtonsIdex(transform.GetSiblingIndex());
    }

    public void OnSubmit(BaseEventData eventData)
    {
        // The GameObject name serves as the scene name, so renaming the object changes which level
        // loads.
        mainMenu.NewGame(name, startingKeyObjects);
    }
}
