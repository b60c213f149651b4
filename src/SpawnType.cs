/// <summary>
/// Chooses between spawning everything and spawning a random selection.
/// </summary>
public enum SpawnType
{
    SpawnAll,
    SpawnRandom
}
