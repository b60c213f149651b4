/// <summary>
/// Names the two triggers for activation: colliding with Alex, or Alex punching.
/// </summary>
public enum ActivationType
{
    CollisionWithAlex,
    AlexPunch
}
