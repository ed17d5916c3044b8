/// <summary>
/// The ad network that AdManager routes its calls to. None switches ads off.
/// </summary>
public enum ADChannel
{
    None,
    Admob,
}
