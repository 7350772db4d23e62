public static class MathInt
{
    /// <summary>
    /// Clamps to [min, max], both inclusive.
    /// </summary>
    public static int Clamp(int value, int min, int max)
    {
        if (value < min)
            return min;
        if (value > max)
            return max;
        return value;
    }
}
