/*
 * Prize block that spawns whatever PresetPrizeManager currently offers. A buyable prize is made
 * free and given a pick-up delay.
 */
using UnityEngine;

public class PresetPrizeBlock : MonoBehaviour, IBlockAction
{
    [SerializeField] private float itemPickDelay;

    /// <summary>
    /// Static, so every block shares the first manager found in the scene.
    /// </summary>
    private static PresetPrizeManager presetPrizeManager;

    private void Start()
    {
        if (!presetPrizeManager)
        {
            presetPrizeManager = FindObjectOfType<PresetPrizeManager>();
        }
    }

    public void OnBlockUsed()
    {
        // When the manager yields no prefab, nothing is spawned.
        GameObject prizePrefab = presetPrizeManager.GetPickable();
        
        if (prizePrefab)
        {
            GameObject prize = Instantiate(prizePrefab, transform.position, new Quaternion());
            if (prize.TryGetComponent(out BuyableItem item))
            {
                // Only prizes carrying BuyableItem are made free and delayed. Other prizes are
                // spawned as they are.
                item.price = 0;
                prize.AddComponent<PickDelay>().Delay(itemPickDelay);
            }
        }
    }
}
