using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ModulEldaTro.Config
{
    /// <summary>
    /// Реализует класс конфигурации модуля
    /// </summary>
    public static class CfgModulEldaTro
    {
        #region Fields

        #region МЕНЮ МОДУЛЯ
        /// <summary>
        /// имя меню для модуля
        /// </summary>
        public static string NameMenuEldaTro;

        /// <summary>
        /// имя подменю "параметры" - стратегия копицования сделок
        /// </summary>
        public static string NameSumMenuCopyDeals;

        /// <summary>
        /// имя подменю "параметры" - стратегия установки/сброса позиций
        /// </summary>
        public static string NameSumMenuSetResetPostion;

        /// <summary>
        /// имя подменю "параметры" - группы счетов
        /// </summary>
        public static string NameSumMenuGroupAccounts;

        /// <summary>
        /// имя подменю "сводная"  
        /// </summary>
        public static string NameSumMenuSummonary;

        #endregion МЕНЮ МОДУЛЯ

        #region ВИДЫ ИНСТРУМЕНТОВ

        /// <summary>
        /// список поддреживаемых панелей
        /// </summary>
        public static List<string> TypeProductDuList;

        #endregion ВИДЫ ИНСТРУМЕНТОВ

        #region СОНАПРАВЛЕННОСТЬ РОБОТОВ

        /// <summary>
        /// совпадает
        /// </summary>
        public static string TypeCodirectionalTrue;

        /// <summary>
        ///  не совпадает
        /// </summary>
        public static string TypeCodirectionalFalse;

        /// <summary>
        /// список возможных подборок для карзины отбора роботов по сонаправленности
        /// </summary>
        public static List<string> TypeCodirectionalList;

        #endregion СОНАПРАВЛЕННОСТЬ РОБОТОВ

        #region ОБЪЕМ РОБОТА

        /// <summary>
        /// на депозите
        /// </summary>
        public static string TypeVolumeDeposit;

        /// <summary>
        /// по ссылкам на контракт
        /// </summary>
        public static string TypeVolumeRefContracts;

        /// <summary>
        /// в деньгах
        /// </summary>
        public static string TypeVolumeMoney;

        /// <summary>
        /// в контрактах
        /// </summary>
        public static string TypeVolumeContract;

        /// <summary>
        /// список видов возможных для объема у робота
        /// </summary>
        public static List<string> TypeVolumeList;

        #endregion ОБЪЕМ РОБОТА

        #region КОПИРОВАНИЕ СДЕЛОК

        /// <summary>
        /// копировать заявки мастера
        /// </summary>
        public static string CopyOpen = "копировать заявки";

        /// <summary>
        /// копировать сделки мастера
        /// </summary>
        public static string CopyDeal = "копировать сделки";

        /// <summary>
        /// комментарий заявки субсчета - копия заявки мастера (за ним номер)
        /// </summary>
        public static string CopyOrderMaster = "Копия заявки ";

        /// <summary>
        /// комментарий заявки субсчета - копия сделки мастера (за ним номер)
        /// </summary>
        public static string CopyDealMaster = "Копия сделки ";

        /// <summary>
        /// направления заявок и сделок терминала
        /// </summary>
        public static string Buy = Adapter.Config.ConfigTermins.Buy;
        public static string Sell = Adapter.Config.ConfigTermins.Sell;

        /// <summary>
        /// вид лимита срочного рынка - денежные средства
        /// </summary>
        public static string Bts = "Ден.средства";

        #endregion КОПИРОВАНИЕ СДЕЛОК

        #endregion Fields

        #region Constructors

        /// <summary>
        /// инициализирует все статические данные
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static CfgModulEldaTro()
        {
            //меню модуля
            #region МЕНЮ МОДУЛЯ
            NameMenuEldaTro = "Слэйв Ду";
            // These captions are also entries in TypeProductDuList below. Changing a caption here
            // changes that list's content too.
            NameSumMenuCopyDeals = "стратегия копирования сделок";
            NameSumMenuSetResetPostion = "стратегия установки/сброса позиций";
            NameSumMenuGroupAccounts = "группы счетов";
            // All captions must be assigned before TypeProductDuList is built. The list copies the
            // current string references, so a caption assigned later would be stored there as
            // null.
            NameSumMenuSummonary = "сводная";
            #endregion МЕНЮ МОДУЛЯ

            //виды инструментов
            #region ВИДЫ ИНСТРУМЕНТОВ
            TypeProductDuList = new List<string> { NameMenuEldaTro, NameSumMenuCopyDeals, NameSumMenuSetResetPostion };
            #endregion ВИДЫ ИНСТРУМЕНТОВ


            //созонаправленность
            #region СОНАПРАВЛЕННОСТЬ РОБОТОВ
            TypeCodirectionalTrue = "совпадает";
            // Both values must be set before TypeCodirectionalList below is created, or that list
            // would hold nulls.
            TypeCodirectionalFalse = "не совпадает";

            // The list holds the same string instances as the two fields, so a selected item can
            // be compared with either field by value or by reference. Order: "совпадает" first,
            // then "не совпадает".
            TypeCodirectionalList = new List<string> {TypeCodirectionalTrue, TypeCodirectionalFalse};
            #endregion СОНАПРАВЛЕННОСТЬ 

            //виды робота
            #region ОБЪЕМ РОБОТА
            // варианты
            TypeVolumeDeposit = "на депозите";
            // All four captions must be assigned before TypeVolumeList is built. Otherwise the
            // list would capture null entries.
            TypeVolumeRefContracts = "по ссылкам на контракт";
            TypeVolumeMoney = "в деньгах";
            // TypeVolumeList uses a different order than these assignments: contracts, money,
            // contract references, deposit. The list order, not this one, is what consumers
            // enumerate.
            TypeVolumeContract = "в контрактах";

            //список базовых типов объемов
            TypeVolumeList = new List<string> {TypeVolumeContract, TypeVolumeMoney, TypeVolumeRefContracts, TypeVolumeDeposit};
            #endregion ОБЪЕМ РОБОТА
        }

        #endregion Constructors
    }
}
