using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelbeNor.CommonSettings
{
    /// <summary>
    /// Настройки окна настроек терминала, которых нет в группах настроек
    /// </summary>
    [KnownType(typeof(List<TerminalClassesAndSecurityCodesIbTws>))]
    [KnownType(typeof(TerminalClassesAndSecurityCodes))]
    [KnownType(typeof(List<AllInstrForTrwModel>))]
    public partial class MainSettingsModel
    {
        /// <summary>
        /// Глубина сохранения цен кластерных свечей
        /// </summary>
        public int DeepSaveClasterPrice { get; set; }

        /// <summary>
        /// Загружать скрипт (.cs) при запуске
        /// </summary>
        public bool AutoLoadScirpt { get; set; }

        public string PathToCsFile { get; set; }

        /// <summary>
        /// Терминалы IB TWS
        /// </summary>
        public List<TerminalClassesAndSecurityCodesIbTws> TerminalIbTwsEntitys { get; set; } = new List<TerminalClassesAndSecurityCodesIbTws>();

        /// <summary>
        /// Подключение TrCon: инструменты по классам, переподключение, история
        /// </summary>
        public TerminalClassesAndSecurityCodes TerminaltrCon { get; set; } = new TerminalClassesAndSecurityCodes();
        public List<AllInstrForTrwModel> AllAvalibleInstrudents { get; set; } = new List<AllInstrForTrwModel>();
        public bool AutoConnectToTransaqConnector { get; set; }
        public string StartTimeReconnectTransaqConnector { get; set; }
        public string StopTimeReconnectTransaqConnector { get; set; }
        public int DepthHistory { get; set; }
        public bool DontLoadHistoryTicks { get; set; }
    }

    /// <summary>
    /// Выбранные инструменты терминала по классам
    /// </summary>
    [Serializable]
    public class TerminalClassesAndSecurityCodes
    {
        public List<AllInstrForTrwModel> ClassesAndSecurityCodes { get; set; } = new List<AllInstrForTrwModel>();
    }

    /// <summary>
    /// Терминал IB TWS в настройках
    /// </summary>
    [Serializable]
    public class TerminalClassesAndSecurityCodesIbTws
    {
    }
}
