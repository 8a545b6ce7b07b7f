/*
 * Holds the DDE server name, the channel names under which each terminal table is exported, and
 * several account code strings, all as public static mutable fields that can be reassigned at
 * runtime before they are read.
 */
using System.Runtime.CompilerServices;

namespace Adapter.Quik
{
    public class Cfg
    {
        public static string DdeServer = "ZENTEDOR";
        public static string DdeChannelCurrentList = "CurrensiesList";
        public static string DdeChannelDealsList = "DealList";
        public static string DdeChannelLimiteToEmitent = "LimitsListB";
        public static string DdeChannelPositionToClientAccount = "PositionFortsToClientAccount";
        public static string DdeChannelStopOrders = "StopOrders";
        public static string DdeChannelOrders = "OrdersList";
        public static string DdeChannelLimiteByAccount = "LimiteByAccount";
        public static string DdeChannelportfel = "portfel";
        public static string DdeLimeiteByCash = "LimitsListMoney";
        public static string DdeAllTradesChannel = "AllTradesList";
        public static string DdeOption = "OptionList";
        public static string Ebs = "EBS";
        /// <summary>
        /// Verbatim strings keep the backslash literal rather than treating it as an escape.
        /// </summary>
        public static string Money = @"SBER\SLI";
        public static string ZalogMoney = @"SBER\SPI";
        public static string KliringMoney = @"SBER";
        public static string KliringZalogMoney = @"SBER";



        [MethodImpl(MethodImplOptions.NoInlining)]
        public Cfg()
        {
        }

        /// <summary>
        /// An explicit static constructor, even an empty one, makes the field initializers run at
        /// first use of the type rather than at an earlier point chosen by the runtime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Cfg()
        {
        }
    }
}
