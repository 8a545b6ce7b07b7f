using System;
using System.ComponentModel;

namespace BelbeNor.Robot
{
    /// <summary>
    /// Параметры запуска и тестирования робота
    /// </summary>
    public interface IService
    {
        /// <summary>
        /// Every member is get-only, so the robot reads these run and test settings but cannot
        /// change them through this interface.
        /// </summary>
        bool PauseTest { get; }
        int CandleCountVisibleOnChart { get; }
        DateTime ServerTime { get; }
        bool IsRealAction { get; }
        string TypeTorg { get; }
        string TypeTimeFrame { get; }
        int TimeFrame { get; }
        bool IsDecompress { get; }
        string TypeTimeFrameSource { get; }
        int TimeFrameSource { get; }
        bool IsTypeRobotAdviser { get; }
        bool IsPretradeEmulation { get; }
        bool IsParamChange { get; }
        bool IsOpenByCloseCandleBeforeAnySeconds { get; }
        bool IsCloseByCloseCandleBeforeAnySeconds { get; }
        int PreTradeCandle { get; }
        /// <summary>
        /// AllPeriod, BarCountPeriod, MostRecentPeriod and VarPeriod sit next to the values each
        /// one uses: BarCount, MostRecentCount and MostRecentType, StartVarPeriod and EndVarPeriod.
        /// </summary>
        bool AllPeriod { get; }
        bool BarCountPeriod { get; }
        int BarCount { get; }
        bool MostRecentPeriod { get; }
        int MostRecentCount { get; }
        string MostRecentType { get; }
        bool VarPeriod { get; }
        DateTime StartVarPeriod { get; }
        DateTime EndVarPeriod { get; }
        BackgroundWorker Woker { get; }
        bool IsExactTesting { get; }
        int Step { get; }
        bool IsStepTesting { get; }
        int LastBarStetTest { get; }
        int StartCandleTest { get; }
        bool IsManyTest { get; }
        string Account { get; }
        string ClientCode { get; }
    }
}
