/*
 * Resets a dungeon room's rocks, enemies, spikes, sliding doors, death generators and acid
 * fountains when the player re-enters it. On Awake, each such object overlapping the room's
 * trigger is paired with an inactive copy that serves as its template, and Start hides the
 * originals. On entry, objects that need resetting are rebuilt from their templates and the rest
 * are reactivated. The static currentRoom and lastRoom let DisableLastRoomGameObjects hide the
 * room just left.
 */
using System.Collections.Generic;
using Assets.Scripts.Manager;
using Assets.Scripts.Props;
using UnityEngine;

public class DungeonRoom : MonoBehaviour {
    private static DungeonRoom lastRoom;

    /// <summary>
    /// Stays null until the first player entry into any room.
    /// </summary>
    private static DungeonRoom currentRoom;

    /// <summary>
    /// Maps each live object to its inactive template; when an object is recreated, the template is
    /// re-keyed to the new copy.
    /// </summary>
    private readonly Dictionary<GameObject, GameObject> clones = new Dictionary<GameObject, GameObject>();
    public static GameObject CurrentAlex { get; set; }

    void Awake() {
        FindObjectsInThisRoom();
    }

    void Start() {
        DisableGameObjects();
    }

    void OnTriggerEnter2D(Collider2D collider) {
        var notEnteredInRoom = false;
        if (collider.CompareTag("Player") && !IsIgnored(collider.gameObject)) {
            // This is true only when no room has been entered yet, so the first room resets even
            // before CurrentAlex matches.
            notEnteredInRoom = currentRoom == null;
            currentRoom = this;
        }

        if (collider.CompareTag("Player") && (CheckAlex(collider.gameObject) || notEnteredInRoom)) {
            ResetObjects();
        }
    }

    void OnTriggerExit2D(Collider2D collider) {
        if (collider.CompareTag("Player") && CheckAlex(collider.gameObject)) {
            lastRoom = this;
        }
    }

    void OnDestroy() {
        CurrentAlex = null;
    }

    void FindObjectsInThisRoom() {
        var collider = GetComponent<Collider2D>();
        // OverlapCollider fills at most the array's length, so only 100 overlaps are considered.
        var colliders = new Collider2D[100];
        var filter = new ContactFilter2D {
            useTriggers = true
        };
        collider.OverlapCollider(filter, colliders);
        foreach (var hit in colliders) {
            if (hit != null && IsResetable(hit.gameObject)) {
                // The copy is taken while the original is still in its starting state, under the
                // same parent.
                clones[hit.gameObject] = Instantiate(hit.gameObject, hit.gameObject.transform.parent);
                clones[hit.gameObject].SetActive(false);
            }
        }
    }

    void ResetObjects() {
        // Changes are gathered here and applied after the loop, because the dictionary cannot be
        // modified while it is being enumerated.
        var toRemove = new List<GameObject>();
        var toAdd = new List<GameObject>();
        var toAddValues = new List<GameObject>();
        foreach (var pair in clones) {
            if (pair.Value == null) continue;
            // Destroyed objects of any kind are rebuilt, while a rock that is still standing is
            // only reactivated and keeps its state.
            if (NeedsToBeReset(pair.Key)) {
                if (pair.Key) Destroy(pair.Key);
                var clone = Instantiate(pair.Value, pair.Value.transform.parent);
                clone.SetActive(true);
                toAdd.Add(clone);
                toAddValues.Add(clones[pair.Key]);
                toRemove.Add(pair.Key);
            } else {
                pair.Key.SetActive(true);
            }
        }

        foreach (var gameObject in toRemove) {
            clones.Remove(gameObject);
        }

        for (var i = 0; i < toAdd.Count; i++) {
            clones[toAdd[i]] = toAddValues[i];
        }
    }

    bool IsResetable(GameObject gameObject) {
        return !IsIgnored(gameObject) && (IsRock(gameObject) || IsEnemy(gameObject) || IsSpike(gameObject) ||
                                          IsSlidingDoor(gameObject) || IsDeathGenerator(gameObject) ||
                                          IsAcidFountain(gameObject));
    }

    /// <summary>
    /// A destroyed object always counts; rocks are the one resetable kind that is not listed here.
    /// </summary>
    bool NeedsToBeReset(GameObject gameObject) {
        return !gameObject || IsEnemy(gameObject) || IsSpike(gameObject) || IsSlidingDoor(gameObject) ||
               IsDeathGenerator(gameObject) || IsAcidFountain(gameObject);
    }

    bool IsIgnored(GameObject gameObject) {
        return gameObject.TryGetComponent<IgnoreRoomReset>(out _);
    }

    bool IsRock(GameObject gameObject) {
        // A Destroyable object is treated as a rock unless it also generates money or prizes.
        return gameObject.TryGetComponent<Destroyable>(out _)
               && !gameObject.TryGetComponent<MoneyGenerator>(out _)
               && !gameObject.TryGetComponent<SimplePrizeBlock>(out _)
               && !gameObject.TryGetComponent<PresetPrizeBlock>(out _);
    }

    bool IsEnemy(GameObject gameObject) {
        return gameObject.CompareTag("Enemy");
    }

    bool IsSpike(GameObject gameObject) {
        return gameObject.TryGetComponent<MovingSpikes>(out _);
    }

    bool IsSlidingDoor(GameObject gameObject) {
        return gameObject.TryGetComponent<SlidingDoor>(out _);
    }

    bool IsDeathGenerator(GameObject gameObject) {
        return gameObject.TryGetComponent<DeathGenerator>(out _);
    }

    bool IsAcidFountain(GameObject gameObject) {
        return gameObject.TryGetComponent<AcidFountain>(out _);
    }

    bool CheckAlex(GameObject alex) {
        return alex == CurrentAlex;
    }

    public static void DisableLastRoomGameObjects() {
        // Nothing is hidden when the player is back in the same room.
        if (lastRoom && currentRoom != lastRoom) {
            lastRoom.DisableGameObjects();
        }
    }

    void DisableGameObjects() {
        foreach (var obj in clones.Keys) {
            if (obj) obj.SetActive(false);
        }
    }
}
