/*
 * Holds an item's description text, which the inventory menu copies and translates.
 */
using UnityEngine;

public class ItemDescription : MonoBehaviour
{
    [TextArea]
    public string description;
}
