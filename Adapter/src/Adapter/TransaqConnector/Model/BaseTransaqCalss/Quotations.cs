using System.ComponentModel;

namespace Adapter.TransaqConnector.Model.BaseTransaqCalss
{
    /// <summary>
    /// Quote for one instrument. Each field holds whatever value it is given, with no validation or
    /// range check.
    /// </summary>
    public class Quotations : INotifyPropertyChanged
    {
        //идентификатор инструмента (numeric)
        private int _secid;
        //уникальный идентификатор площадки для данного инструмента 
        //(информацию об идентификаторах возможных площадок можно получить в команде get_boards) (string)
        private string _board;
        //код бумаги/инструмента (string)
        private string _seccode;
        //стоимость 1 пункта цены (numeric)
        private double _pointCost;
        //цена открытия (numeric)
        private double _open;
        //лучшая цена предложения на покупку (numeric)
        private double _bid;
        //лучшая цена предложения на продажу (numeric)
        private double _offer;
        //цена последней сделки (numeric) 
        private double _last;
        //изменение цены за день
        private double _change;
        //цена закрытия (численное) 
        private double _closeprice;
        //статус инструмента (string)
        private string _status;
        //текущий статус торговли инструментом (string)
        private string _tradingstatus;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing while no handler is subscribed. It is protected so derived classes can
        /// announce changes; none of the setters below call it.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public int Secid
        {
            get { return _secid; }
            set { _secid = value; }
        }

        public string Board
        {
            get { return _board; }
            set { _board = value; }
        }

        public string Seccode
        {
            get { return _seccode; }
            set { _seccode = value; }
        }

        public double PointCost
        {
            get { return _pointCost; }
            set { _pointCost = value; }
        }

        public double Open
        {
            get { return _open; }
            set { _open = value; }
        }

        /// <summary>
        /// Bid and Offer are stored independently, so nothing here keeps Bid at or below Offer.
        /// </summary>
        public double Bid
        {
            get { return _bid; }
            set { _bid = value; }
        }

        public double Offer
        {
            get { return _offer; }
            set { _offer = value; }
        }

        public double Last
        {
            get { return _last; }
            set { _last = value; }
        }

        public double Change
        {
            get { return _change; }
            set { _change = value; }
        }

        public double Closeprice
        {
            get { return _closeprice; }
            set { _closeprice = value; }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Separate from Status: both strings are stored as given, and neither is checked against
        /// the other.
        /// </summary>
        public string Tradingstatus
        {
            get { return _tradingstatus; }
            set { _tradingstatus = value; }
        }
    }
}
