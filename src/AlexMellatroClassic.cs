using Assets.Scripts.Manager;
using UnityEngine;

/// <summary>
/// Forwards end-of-match and death calls to the scene's MellatroClassic and GameController.
/// </summary>
public class AlexMellatroClassic : MonoBehaviour
{
    private MellatroClassic mellatro;

    void Start()
    {
        mellatro = FindObjectOfType<MellatroClassic>();
    }

    public void FinishMatch()
    {
        mellatro.FinishMatch();
    }

    public void Die()
    {
        GameController.Instance.AlexDies();
    }
}
