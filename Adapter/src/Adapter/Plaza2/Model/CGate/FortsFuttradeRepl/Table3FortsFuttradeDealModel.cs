/*
 * Holds one record of deals from the FortsFuttradeRepl stream as a set of properties, each of
 * whose setters calls OnPropertyChanged after storing its value. A record is filled from a
 * StreamDataMessage together with a list of FieldMessage descriptors: SetValue walks the list and,
 * for each descriptor whose name it knows, reads that field from the message with a typed getter
 * and assigns the matching property. Parse wraps that in a try and returns null on any failure,
 * while the list-taking constructor converts the list with FieldMessage.ToMessage and lets errors
 * escape. Properties whose names are absent from the list keep their type defaults.
 */
using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsFuttradeRepl
{
    /// <summary>
    /// Данные из потока FortsFuttradeRepl - Таблица 3: futdeals - таблица заключенных фьючерсных сделок
    /// </summary>
    public class Table3FortsFuttradeDealModel : BelbeNor.ViewModelBase
    {
        #region Поля

        /// <summary>
        /// The three repl* fields are filled from message fields of the same names, and each is
        /// read as a long; like every field here, each is set only if its name appears in the
        /// descriptor list.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;
        private int _sessId;
        private int _isinId;
        private long _idDeal;
        private long _idDealMultileg;
        private long _idRepo;
        private int _pos;
        private int _amount;
        private long _idOrdBuy;
        private long _idOrdSell;
        /// <summary>
        /// Price and both fee fields are read with GetDouble, so they hold floating-point values as
        /// delivered by the message.
        /// </summary>
        private double _price;
        private DateTime _moment;
        private int _nosystem;
        /// <summary>
        /// From here on, most fields come in Buy/Sell pairs, one per side of the deal; each side is
        /// read from its own message field with a _buy or _sell suffix.
        /// </summary>
        private long _xstatusBuy;
        private long _xstatusSell;
        private int _statusBuy;
        private int _statusSell;
        private int _extIdBuy;
        private int _extIdSell;
        /// <summary>
        /// String fields stay null when their names are absent from the descriptor list, so readers
        /// of these properties must allow for null.
        /// </summary>
        private string _codeBuy;
        private string _codeSell;
        private string _commentBuy;
        private string _commentSell;
        private int _trustBuy;
        private int _trustSell;
        private int _hedgeBuy;
        private int _hedgeSell;
        private double _feeBuy;
        private double _feeSell;
        private string _loginBuy;
        private string _loginSell;
        private string _codeTelsavelBuy;
        private string _codeTelsavelSell;

        #endregion

        #region Свойства

        /// <summary>
        /// Every property follows this pattern: the setter stores the value and then calls
        /// OnPropertyChanged with no argument. There is no equality check, so assigning the same
        /// value again still makes the call.
        /// </summary>
        public long ReplId
        {
            get { return _replId; }
            set { _replId = value; OnPropertyChanged(); }
        }

        public long ReplRev
        {
            get { return _replRev; }
            set { _replRev = value; OnPropertyChanged(); }
        }

        public long ReplAct
        {
            get { return _replAct; }
            set { _replAct = value; OnPropertyChanged(); }
        }

        public int SessId
        {
            get { return _sessId; }
            set { _sessId = value; OnPropertyChanged(); }
        }

        public int IsinId
        {
            get { return _isinId; }
            set { _isinId = value; OnPropertyChanged(); }
        }

        public long IdDeal
        {
            get { return _idDeal; }
            set { _idDeal = value; OnPropertyChanged(); }
        }

        public long IdDealMultileg
        {
            get { return _idDealMultileg; }
            set { _idDealMultileg = value; OnPropertyChanged(); }
        }

        public long IdRepo
        {
            get { return _idRepo; }
            set { _idRepo = value; OnPropertyChanged(); }
        }

        public int Pos
        {
            get { return _pos; }
            set { _pos = value; OnPropertyChanged(); }
        }

        public int Amount
        {
            get { return _amount; }
            set { _amount = value; OnPropertyChanged(); }
        }

        public long IdOrdBuy
        {
            get { return _idOrdBuy; }
            set { _idOrdBuy = value; OnPropertyChanged(); }
        }

        public long IdOrdSell
        {
            get { return _idOrdSell; }
            set { _idOrdSell = value; OnPropertyChanged(); }
        }

        public double Price
        {
            get { return _price; }
            set { _price = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Moment is the only DateTime property; SetValue fills it with GetTime, and it keeps
        /// default(DateTime) when "moment" is not in the list.
        /// </summary>
        public DateTime Moment
        {
            get { return _moment; }
            set { _moment = value; OnPropertyChanged(); }
        }

        public int Nosystem
        {
            get { return _nosystem; }
            set { _nosystem = value; OnPropertyChanged(); }
        }

        public long XstatusBuy
        {
            get { return _xstatusBuy; }
            set { _xstatusBuy = value; OnPropertyChanged(); }
        }

        public long XstatusSell
        {
            get { return _xstatusSell; }
            set { _xstatusSell = value; OnPropertyChanged(); }
        }

        public int StatusBuy
        {
            get { return _statusBuy; }
            set { _statusBuy = value; OnPropertyChanged(); }
        }

        public int StatusSell
        {
            get { return _statusSell; }
            set { _statusSell = value; OnPropertyChanged(); }
        }

        public int ExtIdBuy
        {
            get { return _extIdBuy; }
            set { _extIdBuy = value; OnPropertyChanged(); }
        }

        public int ExtIdSell
        {
            get { return _extIdSell; }
            set { _extIdSell = value; OnPropertyChanged(); }
        }

        public string CodeBuy
        {
            get { return _codeBuy; }
            set { _codeBuy = value; OnPropertyChanged(); }
        }

        public string CodeSell
        {
            get { return _codeSell; }
            set { _codeSell = value; OnPropertyChanged(); }
        }

        public string CommentBuy
        {
            get { return _commentBuy; }
            set { _commentBuy = value; OnPropertyChanged(); }
        }

        public string CommentSell
        {
            get { return _commentSell; }
            set { _commentSell = value; OnPropertyChanged(); }
        }

        public int TrustBuy
        {
            get { return _trustBuy; }
            set { _trustBuy = value; OnPropertyChanged(); }
        }

        public int TrustSell
        {
            get { return _trustSell; }
            set { _trustSell = value; OnPropertyChanged(); }
        }

        public int HedgeBuy
        {
            get { return _hedgeBuy; }
            set { _hedgeBuy = value; OnPropertyChanged(); }
        }

        public int HedgeSell
        {
            get { return _hedgeSell; }
            set { _hedgeSell = value; OnPropertyChanged(); }
        }

        public double FeeBuy
        {
            get { return _feeBuy; }
            set { _feeBuy = value; OnPropertyChanged(); }
        }

        public double FeeSell
        {
            get { return _feeSell; }
            set { _feeSell = value; OnPropertyChanged(); }
        }

        public string LoginBuy
        {
            get { return _loginBuy; }
            set { _loginBuy = value; OnPropertyChanged(); }
        }

        public string LoginSell
        {
            get { return _loginSell; }
            set { _loginSell = value; OnPropertyChanged(); }
        }

        public string CodeTelsavelBuy
        {
            get { return _codeTelsavelBuy; }
            set { _codeTelsavelBuy = value; OnPropertyChanged(); }
        }

        public string CodeTelsavelSell
        {
            get { return _codeTelsavelSell; }
            set { _codeTelsavelSell = value; OnPropertyChanged(); }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Leaves every field at its default; Parse uses it to create an empty model before
        /// SetValue fills it.
        /// </summary>
        public Table3FortsFuttradeDealModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table3FortsFuttradeDealModel(List<FieldMessage> fields)
        {
            // The message is built from the same list that then drives the field selection. Unlike
            // Parse, there is no try here, so an exception from ToMessage or from a getter escapes
            // the constructor.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// разбор набора полей одной записи
        /// </summary>
        /// <param name="mes"></param>
        /// <param name="fieldsName"></param>
        public static Table3FortsFuttradeDealModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Starts as null so that a failure inside the try still returns null.
            Table3FortsFuttradeDealModel model = null;
            try
            {
                model = new Table3FortsFuttradeDealModel();
                // SetValue assigns properties one by one, so an exception partway leaves the model
                // partly filled; that model is dropped in the catch below.
                model.SetValue(mes, fieldsName);
            }
            catch (Exception)
            {
                // Any exception becomes a null result, with no detail kept, so callers must check
                // for null before using the model.
                model = null;
            }

            return model;
        }

        /// <summary>
        /// заполнение полей модели из записи
        /// </summary>
        /// <param name="mes"></param>
        /// <param name="fieldsName"></param>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Only the Name of each descriptor is used. Names that match none of the checks below
            // are skipped silently, and a name listed twice reads and assigns the same field
            // twice, calling OnPropertyChanged each time. For example, a list with just "price"
            // and "amount" sets Price and Amount and leaves the other 33 properties at their
            // defaults.
            fieldsName.ForEach(k =>
            {
                // The checks use exact, case-sensitive string equality and are independent ifs
                // rather than else-if, so each descriptor is compared against all 35 names. A
                // spelling or case mismatch, such as "ReplId", sets nothing and raises no error.
                if (k.Name == "replId")
                {
                    // Each getter takes a literal field name rather than k.Name, so the literal in
                    // the test and the one in the getter must stay identical when either is
                    // edited.
                    ReplId = mes.GetLong("replId");
                }
                if (k.Name == "replRev")
                {
                    ReplRev = mes.GetLong("replRev");
                }
                if (k.Name == "replAct")
                {
                    ReplAct = mes.GetLong("replAct");
                }
                if (k.Name == "sess_id")
                {
                    SessId = mes.GetInt("sess_id");
                }
                if (k.Name == "isin_id")
                {
                    IsinId = mes.GetInt("isin_id");
                }
                if (k.Name == "id_deal")
                {
                    IdDeal = mes.GetLong("id_deal");
                }
                if (k.Name == "id_deal_multileg")
                {
                    IdDealMultileg = mes.GetLong("id_deal_multileg");
                }
                if (k.Name == "id_repo")
                {
                    IdRepo = mes.GetLong("id_repo");
                }
                // Pos and Amount are read as int, while the deal and order identifiers nearby are
                // read as long; the getter used must match the declared property type.
                if (k.Name == "pos")
                {
                    Pos = mes.GetInt("pos");
                }
                if (k.Name == "amount")
                {
                    Amount = mes.GetInt("amount");
                }
                if (k.Name == "id_ord_buy")
                {
                    IdOrdBuy = mes.GetLong("id_ord_buy");
                }
                if (k.Name == "id_ord_sell")
                {
                    IdOrdSell = mes.GetLong("id_ord_sell");
                }
                if (k.Name == "price")
                {
                    Price = mes.GetDouble("price");
                }
                if (k.Name == "moment")
                {
                    // GetTime supplies the DateTime for Moment directly, so any time-zone handling
                    // depends on that getter.
                    Moment = mes.GetTime("moment");
                }
                if (k.Name == "nosystem")
                {
                    Nosystem = mes.GetInt("nosystem");
                }
                // The xstatus pair is read with GetLong, but the status pair just below is read
                // with GetInt.
                if (k.Name == "xstatus_buy")
                {
                    XstatusBuy = mes.GetLong("xstatus_buy");
                }
                if (k.Name == "xstatus_sell")
                {
                    XstatusSell = mes.GetLong("xstatus_sell");
                }
                if (k.Name == "status_buy")
                {
                    StatusBuy = mes.GetInt("status_buy");
                }
                if (k.Name == "status_sell")
                {
                    StatusSell = mes.GetInt("status_sell");
                }
                if (k.Name == "ext_id_buy")
                {
                    ExtIdBuy = mes.GetInt("ext_id_buy");
                }
                if (k.Name == "ext_id_sell")
                {
                    ExtIdSell = mes.GetInt("ext_id_sell");
                }
                // The code, comment, login and code_telsavel pairs are read with GetString and
                // assigned as returned, with no trimming or null check.
                if (k.Name == "code_buy")
                {
                    CodeBuy = mes.GetString("code_buy");
                }
                if (k.Name == "code_sell")
                {
                    CodeSell = mes.GetString("code_sell");
                }
                if (k.Name == "comment_buy")
                {
                    CommentBuy = mes.GetString("comment_buy");
                }
                if (k.Name == "comment_sell")
                {
                    CommentSell = mes.GetString("comment_sell");
                }
                if (k.Name == "trust_buy")
                {
                    TrustBuy = mes.GetInt("trust_buy");
                }
                if (k.Name == "trust_sell")
                {
                    TrustSell = mes.GetInt("trust_sell");
                }
                if (k.Name == "hedge_buy")
                {
                    HedgeBuy = mes.GetInt("hedge_buy");
                }
                if (k.Name == "hedge_sell")
                {
                    HedgeSell = mes.GetInt("hedge_sell");
                }
                // Each side's fee is read separately, so the two sides can carry different values
                // for the same deal.
                if (k.Name == "fee_buy")
                {
                    FeeBuy = mes.GetDouble("fee_buy");
                }
                if (k.Name == "fee_sell")
                {
                    FeeSell = mes.GetDouble("fee_sell");
                }
                if (k.Name == "login_buy")
                {
                    LoginBuy = mes.GetString("login_buy");
                }
                if (k.Name == "login_sell")
                {
                    LoginSell = mes.GetString("login_sell");
                }
                if (k.Name == "code_telsavel_buy")
                {
                    CodeTelsavelBuy = mes.GetString("code_telsavel_buy");
                }
                // This is the last name in the sequence; a new column added to the record needs a
                // field, a property and a matching check of this form added here, or its value is
                // silently ignored.
                if (k.Name == "code_telsavel_sell")
                {
                    CodeTelsavelSell = mes.GetString("code_telsavel_sell");
                }
            });
        }

        #endregion
    }
}
