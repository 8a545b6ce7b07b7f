using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace BelbeNor.Config
{
    /// <summary>
    /// Справочник ребалансировки: счёт биржи и его кошельки по валютам.
    /// </summary>
    [Serializable]
    public class RebalanceDirectoryModel
    {
        public string Name { get; set; }

        public string Account { get; set; }

        public string ClientCode { get; set; }

        public string Exchange { get; set; }

        public ObservableCollection<RebalanceWalletInfoModel> ListWalletInfo { get; set; } = new ObservableCollection<RebalanceWalletInfoModel>();

        /// <summary>
        /// Кошелёк валюты currency или null
        /// </summary>
        public RebalanceWalletInfoModel GetWallet(string currency)
        {
            return ListWalletInfo.FirstOrDefault(w => w.Currency == currency);
        }
    }

    /// <summary>
    /// Кошелёк валюты: адрес, ограничения и комиссии перевода.
    /// </summary>
    [Serializable]
    public class RebalanceWalletInfoModel
    {
        public string Currency { get; set; }

        public string Wallet { get; set; }

        public string Tag { get; set; }

        public double MinDeposit { get; set; }

        public double MinVol { get; set; }

        public int MinVolAccuracy { get; set; }

        public double ComisInputOfFunds { get; set; }

        public double ComisWithdrawal { get; set; }

        /// <summary>
        /// Ожидание зачисления, секунд
        /// </summary>
        public int TimeAwaitDeposit { get; set; }
    }
}
