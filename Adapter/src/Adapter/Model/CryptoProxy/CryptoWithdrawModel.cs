/*
 * A plain data holder for one withdrawal: the key pair used, the coin, the amount, the destination
 * wallet address and its name, deposit and withdrawal enabled flags, the minimum withdrawal amount
 * and the fee. Unlike the other models here it does not derive from ViewModelBase, so its setters
 * raise no change notifications and bound views will not refresh when values change.
 */
namespace Adapter.Model.CryptoProxy
{
    public class CryptoWithdrawModel
   {
        #region Поля

        /// <summary>
        /// String fields start as null, so callers must check them before use.
        /// </summary>
        private string _pubKey = null;

        /// <summary>
        /// Публичный ключ кто вывел средство
        /// </summary>
        public string PubKey
        {
            get
            {
                return _pubKey;
            }
            set
            {
                _pubKey = value;
            }
        }

        private string _seckKey = null;
        /// <summary>
        /// Приватный ключ
        /// </summary>
        public string SecKey
        {
            get
            {
                return _seckKey;
            }
            set
            {
                _seckKey = value;
            }
        }
     

        private string _assetCoin = null;
        /// <summary>
        /// Валюта на что потратили например: "BTC"
        /// </summary>
        public string AssetCoin
        {
            get
            {
                return _assetCoin;
            }
            set
            {
                _assetCoin = value;
            }
        }
        /// <summary>
        /// Amount is decimal while MinWithdrawAmount and WithdrawFee are double. C# has no implicit
        /// conversion between these types, so comparing, say, an Amount of 0.5 with a minimum of
        /// 0.001 needs an explicit cast such as (double)Amount.
        /// </summary>
        private decimal _amount;

        /// <summary>
        /// потрателное на биржу  значение
        /// </summary>
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        private string _adress = null;

        /// <summary>
        /// Адрес криптокошелька
        /// </summary>
        public string Adress
        {
            get
            {
                return _adress;
            }
            set
            {
                _adress = value;
            }
        }
        private string _adressName = null;

        /// <summary>
        /// Адрес вывода имя криптокошелька например btc_usdt
        /// </summary>
        public string AdressName
        {
            get
            {
                return _adressName;
            }
            set
            {
                _adressName = value;
            }
        }

        /// <summary>
        /// Both status flags default to false, so a new model reports deposit and withdrawal as
        /// disabled until they are set.
        /// </summary>
        private bool _isDepositStatusEnable;

        public bool isDepositStatusEnable
        {
            get
            {
                return _isDepositStatusEnable;
            }

            set
            {
                _isDepositStatusEnable = value;
            }
        }

        private bool _isWithDrawStatusEnable;

        public bool isWithDrawStatusEnable
        {
            get
            {
                return _isWithDrawStatusEnable;
            }

            set
            {
                _isWithDrawStatusEnable = value;
            }
        }

        /// <summary>
        /// Defaults to 0, as does WithdrawFee, until a caller fills it in.
        /// </summary>
        private double _minWithdrawAmount;

        public double MinWithdrawAmount
        {
            get { return _minWithdrawAmount; }
            set { _minWithdrawAmount = value; }
        }

        private double _withdrawFee;

        public double WithdrawFee
        {
            get { return _withdrawFee; }
            set { _withdrawFee = value; }
        }
        #endregion
    }
}
