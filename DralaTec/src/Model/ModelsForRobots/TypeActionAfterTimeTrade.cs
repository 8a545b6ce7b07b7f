namespace DralaTec.Model.ModelsForRobots
{
    /// <summary>
    /// Действие по окончании диапазона времени торговли (окно диапазона времени торговли)
    /// </summary>
    public enum TypeActionAfterTimeTrade
    {
        KillCloseOrder,
        KillOpenAndCloseOrder,
        OnClosePositionOpenNewPoz,
        OnClosePozOpenAndCloseNewPoz
    }
}
