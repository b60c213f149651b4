/*
 * A door trigger that fades a set of sprites once the player has crossed it, instead of running a
 * trigger action.
 */
using UnityEngine;

public class ObjectFader : DungeonDoor {
    [SerializeField] Direction hiddenSide;
    [SerializeField] SpriteRenderer[] objectsToHide;
    [SerializeField] float fadeSpeed;
    public float TargetAlpha {
        get; set;
    }

    void Update() {
        for (var i = 0; i < objectsToHide.Length; i++) {
            UpdateAlpha(objectsToHide[i]);
        }
    }

    protected override void OnTriggerAction() {
    }

    protected override void OnTriggerExit2D(Collider2D collision) {
        if (collision.CompareTag("Player")) {
            Direction direction = CalculateRelativeDirection(collision);
            // Only a full crossing counts, meaning the exit side is opposite the entry side.
            // Leaving toward hiddenSide sets the target alpha to 1, and any other side sets it to
            // 0.
            if (direction.IsOppositeTo(entryDirection)) {
                TargetAlpha = direction != hiddenSide ? 0 : 1;
            }
        }
    }

    /// <summary>
    /// Alpha moves toward TargetAlpha at fadeSpeed per second and is clamped to 0..1; with
    /// fadeSpeed 2 at 60 fps, it changes about 0.033 per frame.
    /// </summary>
    void UpdateAlpha(SpriteRenderer objectToHide) {
        Color color = objectToHide.color;
        if (TargetAlpha > objectToHide.color.a) {
            color.a += fadeSpeed * Time.deltaTime;
        } else if (TargetAlpha < objectToHide.color.a) {
            color.a -= fadeSpeed * Time.deltaTime;
        }

        if (color.a > 1) {
            color.a = 1;
        } else if (color.a < 0) {
            color.a = 0;
        }

        objectToHide.color = color;
    }
}
