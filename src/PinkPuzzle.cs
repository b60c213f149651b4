/*
 * Base for symbol-sequence puzzles. Child blocks pass symbols to SendSymbol, which appends them
 * and plays a sound while the input is still a prefix of expectedSymbols. Subclasses then handle a
 * complete correct sequence or a definitely wrong one; any other input stays pending. An input
 * equal to alternativeSolution also counts as correct. PuzzleFinished, set by subclasses, makes
 * further symbols be ignored.
 */
using Assets.Scripts.Model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class PinkPuzzle : MonoBehaviour
{
    public AbstractSoundSwap correctSymbolSfx;
    public HirottaSymbol[] expectedSymbols;
    public HirottaSymbol[] alternativeSolution;
    protected List<HirottaSymbol> PressedSymbols { get; private set; } = new List<HirottaSymbol>();

    protected bool PuzzleFinished { get; set; } = false;

    public abstract void CorrectSequence();
    public abstract void WrongSequence();

    public void SendSymbol(HirottaSymbol symbol)
    {
        if (!PuzzleFinished)
        {
            PressedSymbols.Add(symbol);
            // The feedback sound follows expectedSymbols only, not the alternative solution.
            if (IsCorrectSoFar()) {
                AudioManager.Instance.PlaySound(correctSymbolSfx);
            }
            if (IsCorrectSequence())
            {
                CorrectSequence();
            }
            else if (IsWrongSequence())
            {
                WrongSequence();
            }
        }
    }

    private bool IsCorrectSequence()
    {
        // && binds tighter than ||, so either list must be non-empty and fully matched.
        return expectedSymbols != null && expectedSymbols.Length > 0 &&
            IsCorrect(expectedSymbols) ||
            alternativeSolution != null && alternativeSolution.Length > 0 && IsCorrect(alternativeSolution);            
    }

    /// <summary>
    /// Returns true once the puzzle is finished.
    /// </summary>
    protected bool IsCorrectSoFar()
    {
        if (!PuzzleFinished)
        {
            bool isCorrect = false;
            if (expectedSymbols != null && PressedSymbols != null)
            {
                isCorrect = true;
                // Example: with expected A, B, C and pressed A, B, the check passes; pressed A, C
                // fails at the second symbol.
                for (int i = 0; i < PressedSymbols.Count && isCorrect; i++)
                {
                    if (PressedSymbols[i] != expectedSymbols[i])
                    {
                        isCorrect = false;
                    }
                }
            }
            return isCorrect;
        }
        return true;
    }

    private bool IsCorrect(HirottaSymbol[] symbols)
    {
        bool isCorrect = true;
        // A length mismatch fails, so a correct prefix is not a full solution.
        if (symbols.Length == PressedSymbols.Count)
        {
            for (int i = 0; i < symbols.Length && isCorrect; i++)
            {
                isCorrect = symbols[i] == PressedSymbols[i];
            }
        }
        else
        {
            isCorrect = false;
        }
        return isCorrect;
    }

    private bool IsWrongSequence()
    {
        bool isWrong = false;
        // With no expected list, every input counts as wrong unless it is a prefix of the
        // alternative solution.
        if (expectedSymbols != null)
        {
            for (int i = 0; i < PressedSymbols.Count && !isWrong; i++)
            {
                isWrong = (PressedSymbols[i] != expectedSymbols[i]);
            }
        }
        else
        {
            isWrong = true;
        }
        // A prefix of the alternative solution is not wrong.
        return isWrong && !(alternativeSolution != null && PressedSymbols.SequenceEqual(alternativeSolution.Take(PressedSymbols.Count)));
    }
}
