/*
 * Node in the custom menu navigation graph: holds its neighbors in four directions and its
 * selector sprites, and on Submit calls OnSubmit(null) on every AbstractSubmitHandler on the same
 * object, as collected in Start.
 */
using UnityEngine;

public class Selectable : MonoBehaviour
{
    public Sprite selectorRemake;
    public Sprite selectorRetro;
    public Selectable selectableAbove;
    public Selectable selectableBelow;
    public Selectable selectableOnTheLeft;
    public Selectable selectableOnTheRight;
    
    private AbstractSubmitHandler[] submitHandlers;

    void Start()
    {
        submitHandlers = GetComponents<AbstractSubmitHandler>();
    }

    public void Submit()
    {
        foreach(AbstractSubmitHandler submitHandler in submitHandlers)
        {
            submitHandler.OnSubmit(null);
        }
    }
}
