/*
 * Trigger sensor that tracks the objects now overlapping it, leaving out listed objects and tags.
 * Edge reports that none remain and Solid that at least one does. Before any trigger entry both
 * return false, because the list is created lazily on the first entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class EdgeDetector : MonoBehaviour
{
    [SerializeField] private List<GameObject> gameObjectsToIgnore;
    [SerializeField] private List<string> tagsToIgnore;

    private List<GameObject> objectsCollding;


    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (objectsCollding == null)
        {
            objectsCollding = new List<GameObject>();
        }
        // Filtering happens on entry only, and duplicates are skipped so each object counts once.
        if (!objectsCollding.Contains(collider.gameObject) && !gameObjectsToIgnore.Contains(collider.gameObject)
            && !tagsToIgnore.Contains(collider.tag))
        {
            objectsCollding.Add(collider.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (objectsCollding != null && objectsCollding.Contains(collider.gameObject))
        {
            objectsCollding.Remove(collider.gameObject);
        }
    }

    public bool Edge()
    {
        return objectsCollding != null && objectsCollding.Count == 0;
    }
    
    public bool Solid()
    {
        return objectsCollding != null && objectsCollding.Count > 0;
    }
}
