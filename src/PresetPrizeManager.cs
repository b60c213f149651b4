using UnityEngine;
using Assets.Scripts.Manager;

/// <summary>
/// Script to manage which pickable prefabs are instantiated in each level.
/// </summary>
public class PresetPrizeManager : MonoBehaviour
{
    [SerializeField] private GameObject deathPrefab;
    [SerializeField] private ItemType[] pickables;

    /// <summary>
    /// Static so the drop sequence and its position survive scene reloads; only the first
    /// instance's pickables list is ever used.
    /// </summary>
    private static ItemType[] staticPicakables;
    public static int current { get; set; }

    private InventoryManager manager;

    private void Start()
    {
        manager = GetComponent<InventoryManager>();
        if (staticPicakables == null)
            staticPicakables = pickables;
    }

    /// <summary>
    /// Should be called after an enemy has died, to see which pickable should be instantiated.
    /// </summary>
    public GameObject GetPickable()
    {
        // Wraps around: with 4 entries, the fifth call drops entry 0 again.
        if (current >= staticPicakables.Length)
            ResetCurrentPickable();

        GameObject pickable;

        // Death is not in the item dictionary, so it is mapped to its own prefab.
        if (ItemType.Death.Equals(staticPicakables[current]))
            pickable = deathPrefab;
        else
            pickable = manager.GetItemPrefab(staticPicakables[current]);

        current++;

        return pickable;
    }

    /// <summary>
    /// This method resets the pickable to the first one.
    /// </summary>
    public static void ResetCurrentPickable()
    {
        current = 0;
    }
}
