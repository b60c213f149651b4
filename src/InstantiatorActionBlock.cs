/*
 * Block action that spawns one prefab per use at its target, in list order, removing each used
 * entry. A use after the list is empty removes this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstantiatorActionBlock : AbstractActionBlock
{
    [SerializeField] private List<PrefabTarget> prefabsToInstantiate;

    public override void OnBlockUsed()
    {
        if (prefabsToInstantiate.Count > 0)
        {
            Instantiate(prefabsToInstantiate[0].prefab, prefabsToInstantiate[0].target.position, Quaternion.identity);
            prefabsToInstantiate.RemoveAt(0);
        }
        else
        {
            Destroy(this);
        }
    }
}
