using System.Collections.Generic;
using System.Collections.ObjectModel;
using ModulRebalance.Models.StatisticMoney;
using DralaTec.Model;

namespace ModulRebalance.Config
{
    /// <summary>
    /// Модуль ребалансировки
    /// </summary>
    public static class CfgModulRebalance
    {
        /// <summary>
        /// All shared state lives here and is created once per application domain, so every caller
        /// sees the same collections and status texts.
        /// </summary>
        static CfgModulRebalance()
        {
            // The status values are display texts compared as strings, so changing one here
            // changes what any stored or compared status must equal.
            TransferStatusWait = "Ожидается";
            StatMoney = new ObservableCollection<StatMoneyAccountModel>();
            // StatAccountsList is a plain list with no change notification, while StatMoney and
            // StatMoneyCommon are observable collections that bindings can follow.
            StatAccountsList = new List<StatMoneyAccountModel>();
            StatMoneyCommon = new ObservableCollection<ModulRebalance.Models.StatisticMoney.StatMoneyCommonModel>();
            TransferStatusWithDraw = "Снятие";
            TransferStatusDeposit = "Зачисление";
            TransferStatusSucsess = "Выполнен";
            TransferStatusCancel = "Отменен";
            TransferStatusError = "Ошибка";
        }

        #region Свойства
        /// <summary>
        /// Статус перевода - в ожидании
        /// </summary>
        public static string TransferStatusWait;
        /// <summary>
        /// Статус перевода - Снятие
        /// </summary>
        public static string TransferStatusWithDraw;
        /// <summary>
        /// Статус перевода - Зачисление
        /// </summary>
        public static string TransferStatusDeposit;
        /// <summary>
        /// Статус перевода - Успешно
        /// </summary>
        public static string TransferStatusSucsess;
        /// <summary>
        /// Статус перевода - Отменен
        /// </summary>
        public static string TransferStatusCancel;
        /// <summary>
        /// Статус перевода - Ошибка
        /// </summary>
        public static string TransferStatusError;
        /// <summary>
        /// Список счетов
        /// </summary>
        public static List<StatMoneyAccountModel> StatAccountsList;
		/// <summary>
		/// Коллекция счетов
		/// </summary>
        public static ObservableCollection<StatMoneyAccountModel> StatMoney;
		/// <summary>
		/// Коллекция для общего подсчета эквити по всем счетам со временем
		/// </summary>
        public static ObservableCollection<StatMoneyCommonModel> StatMoneyCommon;


        #endregion
    }
}
