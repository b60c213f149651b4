using System.Linq;
using UnityEngine;

namespace CommonFunctions
{
    /// <summary>
    /// Tile collision queries for the walking Alex: his own box collider, in its current shape
    /// (standing or crouching), placed at a world position and tested against the colliders on the
    /// solid and ladder layers. Colliders of the asking object itself are ignored. Touching is not
    /// overlapping, so standing on a floor is not being inside it.
    /// </summary>
    public static class Solids
    {
        public const string SOLID_LAYER = "Solid";
        public const string LADDER_LAYER = "Ladder";
        /// <summary>
        /// Ladders that are also ground to stand on (ladder type 1): solid unless the walker is
        /// climbing one.
        /// </summary>
        public const string SOLID_LADDER_LAYER = "Solid Ladder";

        /// <summary>
        /// Shrinks the box so that rounding errors of positions on the 1/32 grid do not count as an
        /// overlap.
        /// </summary>
        private const float TOLERANCE = 0.001f;

        public static bool IsSolid(float x, float y, GameObject self, bool excludeLadder)
        {
            return Overlaps(x, y, self, SOLID_LAYER, false) || (!excludeLadder && Overlaps(x, y, self, SOLID_LADDER_LAYER, false));
        }

        public static bool IsSolidLadder(float x, float y, GameObject self)
        {
            return Overlaps(x, y, self, SOLID_LADDER_LAYER, false);
        }

        /// <summary>
        /// Like IsSolidLadder, but the trigger areas around a solid ladder count too.
        /// </summary>
        public static bool IsSolidLadderArea(float x, float y, GameObject self)
        {
            return Overlaps(x, y, self, SOLID_LADDER_LAYER, true);
        }

        public static bool IsLadder(float x, float y, GameObject self)
        {
            return Overlaps(x, y, self, LADDER_LAYER, true);
        }

        private static bool Overlaps(float x, float y, GameObject self, string layerName, bool withTriggers)
        {
            BoxCollider2D box = self.GetComponent<BoxCollider2D>();
            Vector3 scale = self.transform.lossyScale;
            Vector2 center = new Vector2(x + box.offset.x * scale.x, y + box.offset.y * scale.y);
            Vector2 size = new Vector2(Mathf.Abs(box.size.x * scale.x) - TOLERANCE, Mathf.Abs(box.size.y * scale.y) - TOLERANCE);
            Collider2D[] hits = Physics2D.OverlapBoxAll(center, size, 0, 1 << LayerMask.NameToLayer(layerName));
            return hits.Any(hit => (withTriggers || !hit.isTrigger) && !hit.transform.IsChildOf(self.transform));
        }
    }
}
