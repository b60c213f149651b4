/*
 * Finds the scene's GrizzlyBearCinematic on start and passes the finished-climbing call on to it.
 */
using UnityEngine;

public class FunkyMonkey : MonoBehaviour
{
    private GrizzlyBearCinematic cinematic;

    private void Start()
    {
        cinematic = FindObjectOfType<GrizzlyBearCinematic>();
    }

    public void FunkyMonkeyFinishedClimbing()
    {
        cinematic.FunkyMonkeyFinishedClimbing();
    }
}
