/// <summary>
/// Where an AdSdkBase shows its banner.
/// </summary>
public enum BannerLocation
{
    Top,
    Bottom,
}
