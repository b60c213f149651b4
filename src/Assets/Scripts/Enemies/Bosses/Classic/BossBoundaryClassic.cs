/*
 * Exposes an inspector-set horizontal direction for a boss boundary through the read-only
 * Direction.
 */
using UnityEngine;

namespace Assets.Scripts.Enemies.Bosses.Classic
{
    public class BossBoundaryClassic : MonoBehaviour
    {
        [SerializeField] private HorizontalDirection direction;
        public HorizontalDirection Direction => direction;
    }
}
