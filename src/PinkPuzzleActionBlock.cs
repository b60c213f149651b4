/*
 * Block action that sends its configured symbol to the nearest PinkPuzzle among its parents each
 * time it is used.
 */
using UnityEngine;

public class PinkPuzzleActionBlock : MonoBehaviour, IBlockAction
{
    [SerializeField] private HirottaSymbol symbol;

    private PinkPuzzle parentPuzzle;

    void Start()
    {
        parentPuzzle = GetComponentInParent<PinkPuzzle>();
    }

    public void OnBlockUsed() {
        parentPuzzle.SendSymbol(symbol);
    }
}
