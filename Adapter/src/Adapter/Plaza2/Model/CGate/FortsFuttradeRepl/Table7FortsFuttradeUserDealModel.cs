/*
 * Holds one row of a deal-table stream as a bindable object: thirty-five backing fields, each
 * exposed through a property whose setter stores the value and then calls OnPropertyChanged with
 * the property's name. Rows are built either by the static Parse, from a StreamDataMessage plus a
 * list of field descriptors, or by the constructor that takes only the descriptor list and first
 * turns it into a message with FieldMessage.ToMessage. Both paths end in the private SetValue,
 * which reads field i of the message through reflection and assigns it to the property tied to
 * index i. The descriptor list and the message's field order must therefore line up with the fixed
 * indices in SetValue. The parameterless constructor leaves every property at its type default.
 */
using System;
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsFuttradeRepl
{
    /// <summary>
    /// The base class supplies OnPropertyChanged, which every setter below calls, so this type
    /// depends on that base for all thirty-five properties.
    /// </summary>
    public class Table7FortsFuttradeUserDealModel : BelbeNor.ViewModelBase
    {
        /// <summary>
        /// SetValue fills these fields by fixed index, from _replId at index 0 to _codeTelsavelSell
        /// at index 34. Nothing checks ranges, so a zero or negative identifier is stored exactly
        /// as received.
        /// </summary>
        private Int64 _replId;
        private Int64 _replRev;
        private Int64 _replAct;
        private Int32 _sessId;
        private Int32 _isinId;
        private Int64 _idDeal;
        private Int64 _idDealMultileg;
        private Int64 _idRepo;
        private Int32 _pos;
        private Int32 _amount;
        private Int64 _idOrdBuy;
        private Int64 _idOrdSell;
        /// <summary>
        /// _price, _feeBuy and _feeSell are Double, so values are held in binary floating point; a
        /// value such as 0.1 cannot be stored exactly, and comparisons on these fields should allow
        /// for rounding.
        /// </summary>
        private Double _price;
        /// <summary>
        /// _moment stays DateTime.MinValue until the Moment setter runs; the model adds no
        /// time-zone handling and keeps whatever Kind the assigned value carries.
        /// </summary>
        private DateTime _moment;
        private Int32 _nosystem;
        private Int64 _xstatusBuy;
        private Int64 _xstatusSell;
        private Int32 _statusBuy;
        private Int32 _statusSell;
        private Int32 _extIdBuy;
        private Int32 _extIdSell;
        /// <summary>
        /// The String fields start as null, not empty, and SetValue can leave them null, because
        /// casting a null result to String succeeds.
        /// </summary>
        private String _codeBuy;
        private String _codeSell;
        private String _commentBuy;
        private String _commentSell;
        private Int32 _trustBuy;
        private Int32 _trustSell;
        private Int32 _hedgeBuy;
        private Int32 _hedgeSell;
        private Double _feeBuy;
        private Double _feeSell;
        private String _loginBuy;
        private String _loginSell;
        private String _codeTelsavelBuy;
        private String _codeTelsavelSell;

        /// <summary>
        /// Each setter writes the field before calling OnPropertyChanged, so a listener that reads
        /// the property back during the call sees the new value. The call happens on every
        /// assignment, including one that repeats the current value: setting ReplId to 5 twice
        /// calls it twice.
        /// </summary>
        public Int64 ReplId
        {
            get { return _replId; }
            set
            {
                _replId = value;
                // The literal must match the property name exactly; renaming the property without
                // changing this string would report a name that no longer exists.
                OnPropertyChanged("ReplId");
            }
        }

        public Int64 ReplRev
        {
            get { return _replRev; }
            set
            {
                _replRev = value;
                OnPropertyChanged("ReplRev");
            }
        }

        public Int64 ReplAct
        {
            get { return _replAct; }
            set
            {
                _replAct = value;
                OnPropertyChanged("ReplAct");
            }
        }

        public Int32 SessId
        {
            get { return _sessId; }
            set
            {
                _sessId = value;
                OnPropertyChanged("SessId");
            }
        }

        public Int32 IsinId
        {
            get { return _isinId; }
            set
            {
                _isinId = value;
                OnPropertyChanged("IsinId");
            }
        }

        public Int64 IdDeal
        {
            get { return _idDeal; }
            set
            {
                _idDeal = value;
                OnPropertyChanged("IdDeal");
            }
        }

        public Int64 IdDealMultileg
        {
            get { return _idDealMultileg; }
            set
            {
                _idDealMultileg = value;
                OnPropertyChanged("IdDealMultileg");
            }
        }

        public Int64 IdRepo
        {
            get { return _idRepo; }
            set
            {
                _idRepo = value;
                OnPropertyChanged("IdRepo");
            }
        }

        public Int32 Pos
        {
            get { return _pos; }
            set
            {
                _pos = value;
                OnPropertyChanged("Pos");
            }
        }

        public Int32 Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                OnPropertyChanged("Amount");
            }
        }

        public Int64 IdOrdBuy
        {
            get { return _idOrdBuy; }
            set
            {
                _idOrdBuy = value;
                OnPropertyChanged("IdOrdBuy");
            }
        }

        public Int64 IdOrdSell
        {
            get { return _idOrdSell; }
            set
            {
                _idOrdSell = value;
                OnPropertyChanged("IdOrdSell");
            }
        }

        public Double Price
        {
            get { return _price; }
            set
            {
                _price = value;
                OnPropertyChanged("Price");
            }
        }

        public DateTime Moment
        {
            get { return _moment; }
            set
            {
                _moment = value;
                OnPropertyChanged("Moment");
            }
        }

        public Int32 Nosystem
        {
            get { return _nosystem; }
            set
            {
                _nosystem = value;
                OnPropertyChanged("Nosystem");
            }
        }

        /// <summary>
        /// From here to the end the properties come in Buy and Sell pairs, and SetValue reads each
        /// Buy property from an odd index (15, 17, up to 33) and each Sell property from the
        /// following even one (16, 18, up to 34). The mapping comes only from the explicit indices
        /// in SetValue, not from declaration order, so moving declarations changes nothing.
        /// </summary>
        public Int64 XstatusBuy
        {
            get { return _xstatusBuy; }
            set
            {
                _xstatusBuy = value;
                OnPropertyChanged("XstatusBuy");
            }
        }

        public Int64 XstatusSell
        {
            get { return _xstatusSell; }
            set
            {
                _xstatusSell = value;
                OnPropertyChanged("XstatusSell");
            }
        }

        public Int32 StatusBuy
        {
            get { return _statusBuy; }
            set
            {
                _statusBuy = value;
                OnPropertyChanged("StatusBuy");
            }
        }

        public Int32 StatusSell
        {
            get { return _statusSell; }
            set
            {
                _statusSell = value;
                OnPropertyChanged("StatusSell");
            }
        }

        public Int32 ExtIdBuy
        {
            get { return _extIdBuy; }
            set
            {
                _extIdBuy = value;
                OnPropertyChanged("ExtIdBuy");
            }
        }

        public Int32 ExtIdSell
        {
            get { return _extIdSell; }
            set
            {
                _extIdSell = value;
                OnPropertyChanged("ExtIdSell");
            }
        }

        public String CodeBuy
        {
            get { return _codeBuy; }
            set
            {
                _codeBuy = value;
                OnPropertyChanged("CodeBuy");
            }
        }

        public String CodeSell
        {
            get { return _codeSell; }
            set
            {
                _codeSell = value;
                OnPropertyChanged("CodeSell");
            }
        }

        public String CommentBuy
        {
            get { return _commentBuy; }
            set
            {
                _commentBuy = value;
                OnPropertyChanged("CommentBuy");
            }
        }

        public String CommentSell
        {
            get { return _commentSell; }
            set
            {
                _commentSell = value;
                OnPropertyChanged("CommentSell");
            }
        }

        public Int32 TrustBuy
        {
            get { return _trustBuy; }
            set
            {
                _trustBuy = value;
                OnPropertyChanged("TrustBuy");
            }
        }

        public Int32 TrustSell
        {
            get { return _trustSell; }
            set
            {
                _trustSell = value;
                OnPropertyChanged("TrustSell");
            }
        }

        public Int32 HedgeBuy
        {
            get { return _hedgeBuy; }
            set
            {
                _hedgeBuy = value;
                OnPropertyChanged("HedgeBuy");
            }
        }

        public Int32 HedgeSell
        {
            get { return _hedgeSell; }
            set
            {
                _hedgeSell = value;
                OnPropertyChanged("HedgeSell");
            }
        }

        public Double FeeBuy
        {
            get { return _feeBuy; }
            set
            {
                _feeBuy = value;
                OnPropertyChanged("FeeBuy");
            }
        }

        public Double FeeSell
        {
            get { return _feeSell; }
            set
            {
                _feeSell = value;
                OnPropertyChanged("FeeSell");
            }
        }

        public String LoginBuy
        {
            get { return _loginBuy; }
            set
            {
                _loginBuy = value;
                OnPropertyChanged("LoginBuy");
            }
        }

        public String LoginSell
        {
            get { return _loginSell; }
            set
            {
                _loginSell = value;
                OnPropertyChanged("LoginSell");
            }
        }

        public String CodeTelsavelBuy
        {
            get { return _codeTelsavelBuy; }
            set
            {
                _codeTelsavelBuy = value;
                OnPropertyChanged("CodeTelsavelBuy");
            }
        }

        public String CodeTelsavelSell
        {
            get { return _codeTelsavelSell; }
            set
            {
                _codeTelsavelSell = value;
                OnPropertyChanged("CodeTelsavelSell");
            }
        }

        /// <summary>
        /// Calls no setter, so OnPropertyChanged is not called during construction; a caller that
        /// fills the object by hand triggers one call per property it sets.
        /// </summary>
        public Table7FortsFuttradeUserDealModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table7FortsFuttradeUserDealModel(List<FieldMessage> fields)
        {
            // FieldMessage.ToMessage builds a StreamDataMessage from the descriptor list so that
            // SetValue can be reused; the same list then also serves as the descriptors, so each
            // entry describes both where a value comes from and how it is read.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Builds a new model from a received message. For each index, fieldsName supplies the type
        /// whose "value" property is read and the name, alias and type passed to it. If SetValue
        /// throws, the partly filled object is dropped and the exception reaches the caller.
        /// </summary>
        public static Table7FortsFuttradeUserDealModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            Table7FortsFuttradeUserDealModel resultStruct = new Table7FortsFuttradeUserDealModel();
            // SetValue assigns the properties in index order from 0 to 34. Any handler already
            // attached observes ReplId first and CodeTelsavelSell last, with earlier properties updated
            // and later ones still at their defaults.
            resultStruct.SetValue(mes, fieldsName);

            return resultStruct;
        }

        /// <summary>
        /// For each index i it takes fieldsName[i].ClassType and calls Type.InvokeMember with
        /// BindingFlags.GetProperty to read the property named "value" on the object from
        /// mes.Fields.Get(i). It passes the descriptor's Name, Alias and Type as three arguments,
        /// so "value" is read as an indexed property. The boxed result is cast to the target
        /// property's type and assigned through its setter. fieldsName needs at least 35 entries
        /// and the message fields 0 to 34; otherwise indexing fails before all properties are set.
        /// </summary>
        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {


            // An exception thrown inside the "value" getter reaches the caller wrapped in
            // TargetInvocationException. SetValue runs only on a freshly created object in Parse
            // or the list constructor, so a failure part-way never leaves a half-filled model
            // visible to callers.
            ReplId = (Int64)fieldsName[0].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(0), new object[] { fieldsName[0].Name, fieldsName[0].Alias, fieldsName[0].Type });

            ReplRev = (Int64)fieldsName[1].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(1), new object[] { fieldsName[1].Name, fieldsName[1].Alias, fieldsName[1].Type });

            ReplAct = (Int64)fieldsName[2].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(2), new object[] { fieldsName[2].Name, fieldsName[2].Alias, fieldsName[2].Type });

            // (Int32) here unboxes, so it needs a boxed Int32 exactly: a boxed Int64 or Int16
            // throws InvalidCastException even when the number would fit. A null result throws
            // NullReferenceException instead of yielding 0.
            SessId = (Int32)fieldsName[3].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(3), new object[] { fieldsName[3].Name, fieldsName[3].Alias, fieldsName[3].Type });

            IsinId = (Int32)fieldsName[4].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(4), new object[] { fieldsName[4].Name, fieldsName[4].Alias, fieldsName[4].Type });

            // The Int64 properties follow the same unboxing rule, so a reader that returns a boxed
            // Int32 for this index fails even for a small value such as 7.
            IdDeal = (Int64)fieldsName[5].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(5), new object[] { fieldsName[5].Name, fieldsName[5].Alias, fieldsName[5].Type });

            IdDealMultileg = (Int64)fieldsName[6].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(6), new object[] { fieldsName[6].Name, fieldsName[6].Alias, fieldsName[6].Type });

            IdRepo = (Int64)fieldsName[7].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(7), new object[] { fieldsName[7].Name, fieldsName[7].Alias, fieldsName[7].Type });

            Pos = (Int32)fieldsName[8].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(8), new object[] { fieldsName[8].Name, fieldsName[8].Alias, fieldsName[8].Type });

            Amount = (Int32)fieldsName[9].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(9), new object[] { fieldsName[9].Name, fieldsName[9].Alias, fieldsName[9].Type });

            IdOrdBuy = (Int64)fieldsName[10].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(10), new object[] { fieldsName[10].Name, fieldsName[10].Alias, fieldsName[10].Type });

            IdOrdSell = (Int64)fieldsName[11].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(11), new object[] { fieldsName[11].Name, fieldsName[11].Alias, fieldsName[11].Type });

            // Price succeeds only when the reader returns a boxed Double; a boxed Single or
            // Decimal throws InvalidCastException, and no conversion between numeric types is
            // attempted.
            Price = (Double)fieldsName[12].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(12), new object[] { fieldsName[12].Name, fieldsName[12].Alias, fieldsName[12].Type });

            // A null result throws here too; Moment does not fall back to DateTime.MinValue.
            Moment = (DateTime)fieldsName[13].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(13), new object[] { fieldsName[13].Name, fieldsName[13].Alias, fieldsName[13].Type });

            Nosystem = (Int32)fieldsName[14].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(14), new object[] { fieldsName[14].Name, fieldsName[14].Alias, fieldsName[14].Type });

            XstatusBuy = (Int64)fieldsName[15].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(15), new object[] { fieldsName[15].Name, fieldsName[15].Alias, fieldsName[15].Type });

            XstatusSell = (Int64)fieldsName[16].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(16), new object[] { fieldsName[16].Name, fieldsName[16].Alias, fieldsName[16].Type });

            StatusBuy = (Int32)fieldsName[17].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(17), new object[] { fieldsName[17].Name, fieldsName[17].Alias, fieldsName[17].Type });

            StatusSell = (Int32)fieldsName[18].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(18), new object[] { fieldsName[18].Name, fieldsName[18].Alias, fieldsName[18].Type });

            ExtIdBuy = (Int32)fieldsName[19].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(19), new object[] { fieldsName[19].Name, fieldsName[19].Alias, fieldsName[19].Type });

            ExtIdSell = (Int32)fieldsName[20].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(20), new object[] { fieldsName[20].Name, fieldsName[20].Alias, fieldsName[20].Type });

            // For String the cast is a reference conversion, so a null result is stored as null,
            // while a non-string object throws InvalidCastException.
            CodeBuy = (String)fieldsName[21].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(21), new object[] { fieldsName[21].Name, fieldsName[21].Alias, fieldsName[21].Type });

            CodeSell = (String)fieldsName[22].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(22), new object[] { fieldsName[22].Name, fieldsName[22].Alias, fieldsName[22].Type });

            CommentBuy = (String)fieldsName[23].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(23), new object[] { fieldsName[23].Name, fieldsName[23].Alias, fieldsName[23].Type });

            CommentSell = (String)fieldsName[24].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(24), new object[] { fieldsName[24].Name, fieldsName[24].Alias, fieldsName[24].Type });

            TrustBuy = (Int32)fieldsName[25].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(25), new object[] { fieldsName[25].Name, fieldsName[25].Alias, fieldsName[25].Type });

            TrustSell = (Int32)fieldsName[26].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(26), new object[] { fieldsName[26].Name, fieldsName[26].Alias, fieldsName[26].Type });

            HedgeBuy = (Int32)fieldsName[27].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(27), new object[] { fieldsName[27].Name, fieldsName[27].Alias, fieldsName[27].Type });

            HedgeSell = (Int32)fieldsName[28].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(28), new object[] { fieldsName[28].Name, fieldsName[28].Alias, fieldsName[28].Type });

            FeeBuy = (Double)fieldsName[29].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(29), new object[] { fieldsName[29].Name, fieldsName[29].Alias, fieldsName[29].Type });

            FeeSell = (Double)fieldsName[30].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(30), new object[] { fieldsName[30].Name, fieldsName[30].Alias, fieldsName[30].Type });

            LoginBuy = (String)fieldsName[31].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(31), new object[] { fieldsName[31].Name, fieldsName[31].Alias, fieldsName[31].Type });

            LoginSell = (String)fieldsName[32].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(32), new object[] { fieldsName[32].Name, fieldsName[32].Alias, fieldsName[32].Type });

            CodeTelsavelBuy = (String)fieldsName[33].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(33), new object[] { fieldsName[33].Name, fieldsName[33].Alias, fieldsName[33].Type });

            // Index 34 is the last one read, so a descriptor list or message with more than 35
            // fields is accepted and the extra entries are ignored.
            CodeTelsavelSell = (String)fieldsName[34].ClassType.InvokeMember("value",
                System.Reflection.BindingFlags.GetProperty,
                null, mes.Fields.Get(34), new object[] { fieldsName[34].Name, fieldsName[34].Alias, fieldsName[34].Type });
        }
    }
}
