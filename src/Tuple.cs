/// <summary>
/// Pair of two values set in the constructor, read-only to outside code.
/// </summary>
public class Tuple<T1, T2>
{
    public Tuple(T1 first, T2 second)
    {
        this.first = first;
        this.second = second;
    }

    public T1 first { get; private set; }
    public T2 second { get; private set; }
}
