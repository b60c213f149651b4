/*
 * Holds inspector-set scene names, collectible item types and a found count, with no methods.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.AKDebug
{
    public class CollectiblesFinder : MonoBehaviour
    {
        [SerializeField] private string[] sceneNames;
        [SerializeField] private List<ItemType> collectibles;

        private int collectiblesFound = default;
    }
}
