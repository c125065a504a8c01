/// <summary>
/// オプションの付き方
/// </summary>
public enum StatusOpCost
{
    BASE = 0,
    PLUS,
    MINUS,
}
