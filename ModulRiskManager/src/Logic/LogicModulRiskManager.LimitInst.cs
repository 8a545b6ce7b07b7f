using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.CommonSettings;
using BelbeNor.Table;

namespace ModulRiskManager.Logic
{
    /// <summary>Логика для модуля риск менеджер</summary>
    public partial class LogicModulRiskManager : ModulScriptModel
    {
    }

    /// <summary>
    /// Класс для лимитов на позицию
    /// </summary>
    public class LimitInst
    {
        /// <summary>
        /// Аккаунт на счете
        /// </summary>
        public PositionsAccount PosAcc { get; set; }

        /// <summary>
        /// Сокращенное имя бумаги
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Значение лимита на длинную позицию
        /// </summary>
        public int LimitLong { get; set; }

        /// <summary>
        /// Значение лимита на короткую позицию
        /// </summary>
        public int LimitShort { get; set; }
    }
}
