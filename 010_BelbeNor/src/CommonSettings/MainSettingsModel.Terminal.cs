using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelbeNor.CommonSettings
{
    /// <summary>
    /// Настройки окна настроек терминала, которых нет в группах настроек
    /// </summary>
    [KnownType(typeof(List<TerminalClassesAndSecurityCodesIbTws>))]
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
    }

    /// <summary>
    /// Терминал IB TWS в настройках
    /// </summary>
    [Serializable]
    public class TerminalClassesAndSecurityCodesIbTws
    {
    }
}
