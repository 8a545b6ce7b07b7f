/*
 * Holds static Russian display labels, tooltips and default parameter text for an arbitrage
 * module's menus, instrument groups, trade directions and pair-trade conditions. The static
 * constructor fills every field once, before the class is first used, and builds each list from
 * fields it has already set. All values are public mutable statics shared by every caller, so
 * instances carry no state.
 */
namespace ModulArbitrage.Config
{
    using System.Collections.Generic;

    public class CfgModulArbitrage
    {
        public static string NameSumMenuArbitrage;
        public static string NameSumMenuKorelation;
        public static string GroupArbi1;
        public static string GroupArbi2;

        /// <summary>
        /// Holds the first-instrument label, then the second. The list receives the values
        /// GroupArbi1 and GroupArbi2 had when it was built, so reassigning those fields later
        /// leaves the list unchanged.
        /// </summary>
        public static List<string> GroupArbiList;
        
        public static string ConditionPairTradeFrequencyCheckPriceSecond;
        public static string ConditionPairTradeDevation;
        public static string ConditionPairTradeIngnorVol;
        public static string ConditionPairTradeMaxVol;
        public static string ConditionPairTradeMinSpred;
        public static string ConditionPairTradeProfit;
        public static string ConditionPairTradeMinProfit;

        /// <summary>
        /// Five condition labels for opening a pair trade.
        /// </summary>
        public static List<string> ConditionPairOpenTradeList;
        /// <summary>
        /// Six condition labels for closing a pair trade. The first four are shared with the open
        /// list, the spread condition is dropped, and the two profit conditions are added.
        /// </summary>
        public static List<string> ConditionPairCloseTradeList;

        /// <summary>
        /// Each condition has a Tooltip text and a Param default, both kept as strings. Nothing
        /// here parses the numeric text.
        /// </summary>
        public static string TooltipConditionPairTradeFrequencyCheckPriceSecond;
        public static string ParamConditionPairTradeFrequencyCheckPriceSecond;
        public static string TooltipConditionPairTradeDevation;
        public static string ParamConditionPairTradeDevation;
        public static string TooltipConditionPairTradeIngnorVol;
        public static string ParamConditionPairTradeIngnorVol;
        public static string TooltipConditionPairTradeMaxVol;
        public static string ParamConditionPairTradeMaxVol;
        public static string TooltipConditionPairTradeMinSpred;
        public static string ParamConditionPairTradeMinSpred;
        public static string TooltipConditionPairTradeProfit;
        public static string ParamConditionPairTradeProfit;
        public static string TooltipConditionPairTradeMinProfit;
        public static string ParamConditionPairTradeMinProfit;

        public static string DirPairTradeOpen;
        public static string DirPairTradeClose;
        public static List<string> DirPairTradeList;
        
        /// <summary>
        /// Does nothing. All values live in statics set by the static constructor, so an instance
        /// holds nothing of its own.
        /// </summary>
        public  CfgModulArbitrage()
        {

        }

        /// <summary>
        /// Runs once, before the first static access or instance creation. Each list copies the
        /// current values of its fields, so those fields must be assigned before the list is built.
        /// Reordering these steps would leave null entries in the lists.
        /// </summary>
        static CfgModulArbitrage()
        {
            NameSumMenuArbitrage = "Анализ состояния данных для Арбитража";
            NameSumMenuKorelation = "Анализ состояния ликвидности данных для Арбитража";
            GroupArbi1 = "Данные первого инструмента";
            GroupArbi2 = "Данные второго инструмента";

            DirPairTradeOpen = "ОТКРЫТЬ";
            DirPairTradeClose = "ЗАКРЫТЬ";
            DirPairTradeList = new List<string>
            {
                DirPairTradeOpen,
                DirPairTradeClose
            };

            GroupArbiList = new List<string>
            {
                GroupArbi1,
                GroupArbi2
            };
         
            ConditionPairTradeFrequencyCheckPriceSecond = "Частота проверки цен (сек)";
            ConditionPairTradeDevation = "Отклонение (в шагах цены)";
            ConditionPairTradeIngnorVol = "Игнорировать при объемах ниже";
            ConditionPairTradeMaxVol = "Минимальный объем при котором срабатывает торговля";
            ConditionPairTradeMinSpred = "Отклонение относительного курса (эталон-курс исп.) %";
            
            ConditionPairTradeProfit = "Считать сделку успешной если > 0.0";
            ConditionPairTradeMinProfit = "Остановить, если стало меньше 0.0";
            
            // This list matches the close list only at indexes 0 to 3. At index 4 it holds the
            // spread label, while the close list holds the profit label there. Code that indexes
            // both lists by position must not assume the same meaning past index 3.
            ConditionPairOpenTradeList = new List<string>
                                             {
                                                 ConditionPairTradeFrequencyCheckPriceSecond, // Частота проверки цен (сек)
                                                 ConditionPairTradeDevation, // Отклонение (в шагах цены)
                                                 ConditionPairTradeIngnorVol, //  Игнорировать при объемах ниже
                                                 ConditionPairTradeMaxVol,
                                                 ConditionPairTradeMinSpred
                                             };

          ConditionPairCloseTradeList = new List<string>
                                             {
                                                 ConditionPairTradeFrequencyCheckPriceSecond,  // Частота проверки цен (сек)
                                                 ConditionPairTradeDevation, // Отклонение (в шагах цены)
                                                 ConditionPairTradeIngnorVol, //  Игнорировать при объемах ниже
                                                 ConditionPairTradeMaxVol,
                                                 ConditionPairTradeProfit,
                                                 ConditionPairTradeMinProfit
                                             };
            
            // Tooltips are literal copies rather than references to the label fields, so changing
            // a label leaves its tooltip unchanged. The max-volume and spread tooltips differ from
            // their labels.
            TooltipConditionPairTradeFrequencyCheckPriceSecond = "Частота проверки цен (сек)";
            ParamConditionPairTradeFrequencyCheckPriceSecond = "1";
            
            TooltipConditionPairTradeDevation = "Отклонение (в шагах цены)";
            ParamConditionPairTradeDevation = "1.0";

            TooltipConditionPairTradeIngnorVol = "Игнорировать при объемах ниже";
            ParamConditionPairTradeIngnorVol = "1000.0";

            TooltipConditionPairTradeMaxVol = "Номинал";
            ParamConditionPairTradeMaxVol = "1000.0";

            TooltipConditionPairTradeMinSpred = "Отклонение %";
            ParamConditionPairTradeMinSpred = "0.1";
            
            TooltipConditionPairTradeProfit = "Считать сделку успешной если > 0.0";
            ParamConditionPairTradeProfit = "0.0";

            TooltipConditionPairTradeMinProfit = "Остановить, если стало меньше 0.0";
            ParamConditionPairTradeMinProfit = "3";
           
        }
    }
}
