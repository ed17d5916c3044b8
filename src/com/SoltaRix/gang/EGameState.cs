namespace com.SoltaRix.gang
{
    /// <summary>
    /// GamePlay while a level runs, GameOver once it is lost or left, GameEnd when it is passed.
    /// </summary>
    public enum EGameState
    {
        GamePlay,
        GameOver,
        GameEnd,
    }
}
