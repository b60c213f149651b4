/*
 * A serializable set of flags naming the key objects that InventoryManager grants when a scene
 * starts.
 */
using UnityEngine;

[System.Serializable]
public class StartingKeyObjects
{
    public bool sunStoneMedallion;
    public bool letterToKingOfNibana;
    public bool hirottaStone;
    public bool moonlightStoneMedallion;
    public bool goldCrown;
}
