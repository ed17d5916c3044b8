namespace com.SoltaRix.gang
{
    /// <summary>
    /// OneClick clears a group on the first tap; TwoClick selects it first and clears it on a
    /// second tap inside it.
    /// </summary>
    public enum EClickMode
    {
        OneClick,
        TwoClick,
    }
}
