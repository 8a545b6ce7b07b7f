namespace BelbeNor.Models.FileSettingsModel
{
    /// <summary>
    /// Таймфреймы файла в порядке списка таймфреймов CfgStorages
    /// </summary>
    public enum ETimeFrame
    {
        Tick,
        Min1,
        Min5,
        Min10,
        Min15,
        Min30,
        Hour1,
        Hour2,
        Hour4,
        Day,
        Week,
        Month
    }
}
