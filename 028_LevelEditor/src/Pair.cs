/// <summary>
/// Two values kept together, such as an object and the data or height it was stored with.
/// </summary>
public class Pair<TFirst, TSecond>
{
    public TFirst First;
    public TSecond Second;

    public Pair(TFirst first, TSecond second)
    {
        First = first;
        Second = second;
    }
}
