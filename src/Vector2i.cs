/// <summary>
/// An integer position, such as a street tile's cell or a world unit. It is a dictionary key, so
/// Equals and GetHashCode match ==.
/// </summary>
public struct Vector2i
{
    public static readonly Vector2i zero = new Vector2i(0, 0);

    public int x;
    public int y;

    public Vector2i(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2i operator +(Vector2i a, Vector2i b)
    {
        return new Vector2i(a.x + b.x, a.y + b.y);
    }

    public static Vector2i operator -(Vector2i a, Vector2i b)
    {
        return new Vector2i(a.x - b.x, a.y - b.y);
    }

    public static Vector2i operator *(Vector2i a, int factor)
    {
        return new Vector2i(a.x * factor, a.y * factor);
    }

    public static Vector2i operator /(Vector2i a, int divisor)
    {
        // C# integer division truncates toward zero, so (-17, 33) / 16 gives (-1, 2) and (17, 33)
        // / 16 gives (1, 2).
        return new Vector2i(a.x / divisor, a.y / divisor);
    }

    public static bool operator ==(Vector2i a, Vector2i b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(Vector2i a, Vector2i b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        // A null or any boxed value that is not a Vector2i gives false.
        return obj is Vector2i other && this == other;
    }

    public override int GetHashCode()
    {
        // Equal vectors always hash alike, as Dictionary keys need. For example, (1, 0) hashes to
        // 73856093 and (0, 1) to 1. A large x makes the product wrap unless the build checks
        // overflow.
        return (x * 73856093) ^ y;
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }
}
