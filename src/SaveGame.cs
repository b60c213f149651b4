/*
 * Holds one save's level, score, lives, money, owned items, preset item index and three progress
 * flags.
 */
using System;

[Serializable]
public struct SaveGame
{
    public string level;
    public int score;
    public int lives;
    public int money;
    public ItemType[] items;
    public int currentPresetItem;
    public bool talkedToAllNpcs;
    public bool boughtAnyItem;
    public bool levelSelectionUsed;
}
