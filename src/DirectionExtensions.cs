/// <summary>
/// Extension methods on Direction. Oppositte pairs Up with Down and Left with Right, and returns
/// Direction.None for any other value. IsOppositeTo compares a direction with the other one's
/// opposite. Because None maps to None, None.IsOppositeTo(None) returns true.
/// </summary>
public static class DirectionExtensions
{
    public static bool IsOppositeTo(this Direction thisDirection, Direction direction)
    {
        return thisDirection.Oppositte() == direction;
    }

    public static Direction Oppositte(this Direction thisDirection)
    {
        Direction oppositte = Direction.None;

        switch (thisDirection)
        {
            case Direction.Up:
                oppositte = Direction.Down;
                break;
            case Direction.Down:
                oppositte = Direction.Up;
                break;
            case Direction.Left:
                oppositte = Direction.Right;
                break;
            case Direction.Right:
                oppositte = Direction.Left;
                break;
        }

        return oppositte;
    }
}
