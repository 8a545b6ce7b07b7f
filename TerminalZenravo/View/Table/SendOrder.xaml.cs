using BelbeNor.Table;

namespace TerminalZenravo.View.Table
{
    /// <summary>
    /// Окно новой заявки по инструменту таблицы инструментов
    /// </summary>
    public partial class SendOrder
    {
        private ISecurity _sec;

        /// <summary>
        /// Инструмент выбран пользователем (цена берется из него)
        /// </summary>
        public bool ManualSecChange { get; set; }

        public SendOrder(ISecurity sec)
        {
            InitializeComponent();
            UpdateSecInfo(sec);
        }

        public void UpdateSecInfo(ISecurity sec)
        {
            _sec = sec;
            TxblSecurity.Text = sec == null ? "" : sec.ClassCode + " " + sec.Seccode + " " + sec.ShortName;
        }

        /// <summary>
        /// Цена заявки - последняя цена инструмента с его точностью
        /// </summary>
        public void SetPrice()
        {
            if (_sec != null)
                TxbxPrice.Text = _sec.LastPrice.ToString("F" + _sec.Accuracy);
        }
    }
}
