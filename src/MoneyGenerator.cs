/*
 * Block action that spawns a random money bag at the block's position each use, with a timed
 * self-destruct and a pickup delay.
 */
using UnityEngine;

public class MoneyGenerator : MonoBehaviour, IBlockAction {
    [SerializeField] private GameObject[] moneyBags;
    [SerializeField] private float secondsToDestroyBags;
    [SerializeField] private float itemPickDelay;

    public void OnBlockUsed() {
        GameObject bag = Instantiate(RandomBag(), transform.position, new Quaternion());
        // Deactivating first postpones the added component's Awake and OnEnable until seconds has
        // been set.
        bag.SetActive(false);
        bag.AddComponent<DestroyAfterSeconds>().seconds = secondsToDestroyBags;
        bag.SetActive(true);
        bag.AddComponent<PickDelay>().Delay(itemPickDelay);
    }

    private GameObject RandomBag()
    {
        // The integer overload excludes the upper bound, so every bag has an equal chance.
        return moneyBags[Random.Range(0, moneyBags.Length)];
    }
}
