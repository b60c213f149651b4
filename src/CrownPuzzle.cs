/*
 * Pink puzzle that reads its expected symbols from HirottaStoneUI. A correct sequence shows the
 * crown exit, a wrong one activates the death object, and either way the component removes itself.
 */
using UnityEngine;

public class CrownPuzzle : PinkPuzzle {

    [SerializeField] private EndOfLevel crown;
    [SerializeField] private GameObject death;

    void Start()
    {
        crown.gameObject.SetActive(false);
        death.SetActive(false);
        expectedSymbols = HirottaStoneUI.symbols;
    }

    public override void CorrectSequence()
    {
        crown.Appear();
        PuzzleFinished = true;
        Destroy(this);
    }

    public override void WrongSequence()
    {
        death.SetActive(true);
        Destroy(this);
    }
}
