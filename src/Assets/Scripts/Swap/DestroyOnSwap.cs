/*
 * Swap handler that destroys its object; by default it ignores swaps until one frame after Start
 * begins.
 */
using System.Collections;

using UnityEngine;

namespace Assets.Scripts.Swap
{
    public class DestroyOnSwap : AbstractSwap
    {
        [SerializeField]
        private bool waitForStart = true;
        private bool started;

        private IEnumerator Start()
        {
            // started turns true only after this one-frame wait, so with waitForStart set a swap
            // during the first frame is ignored.
            yield return null;
            started = true;
        }

        public override void Swap()
        {
            if (!waitForStart || started)
            {
                Destroy(gameObject);
            }
        }
    }
}
