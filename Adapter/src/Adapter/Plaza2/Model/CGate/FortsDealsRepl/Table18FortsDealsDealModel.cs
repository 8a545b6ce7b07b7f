/*
 * Builds one deal record from a replication stream message. Both the list constructor and Parse
 * hand the work to SetValue. SetValue walks the field descriptors and copies each recognised
 * field, located by its Index, into the matching property. Unrecognised names are skipped and
 * absent ones leave property defaults, so any subset of fields can be loaded. The price is passed
 * through FormatUtil.DividedBy100000 on the way in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.micexrts.cgate.message;
using BelbeNor;
using Lorvetra.Models.Mics.Common;

namespace Adapter.Plaza2.Model.CGate.FortsDealsRepl
{
    public class Table18FortsDealsDealModel : ViewModelBase
    {
        private Int64 _replId;
        private Int64 _replRev;
        private Int64 _replAct;
        private Int64 _idDeal;
        private int _sessId;
        private int _isinId;
        private int _pos;
        private int _amount;
        private Int64 _idOrdSell;
        private Int64 _idOrdBuy;
        private Double _price;
        private DateTime _moment;
        private int _nosystem;

        /// <summary>
        /// These are auto-properties, so the assignments in SetValue store values directly and call
        /// nothing on ViewModelBase.
        /// </summary>
        public Int64 ReplId { get; set; }
        public Int64 ReplRev { get; set; }
        public Int64 ReplAct { get; set; }
        public Int64 IdDeal { get; set; }
        public int SessId { get; set; }
        public int IsinId { get; set; }
        public int Pos { get; set; }
        public int Amount { get; set; }
        public Int64 IdOrdSell { get; set; }
        public Int64 IdOrdBuy { get; set; }
        public Double Price { get; set; }
        public DateTime Moment { get; set; }
        public int Nosystem { get; set; }

        /// <summary>
        /// Leaves every property at its default (0, 0.0, DateTime.MinValue); Parse fills the
        /// properties afterwards.
        /// </summary>
        public Table18FortsDealsDealModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table18FortsDealsDealModel(List<FieldMessage> fields)
        {
            // The same list both produces the message and serves as the field map, so each
            // descriptor's Index must address a slot in whatever ToMessage builds from that list.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Gives the same result as the list constructor, but reads from a message that is already
        /// built; fieldsName maps field names to slot indexes within mes.
        /// </summary>
        public static Table18FortsDealsDealModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            Table18FortsDealsDealModel row = new Table18FortsDealsDealModel();


            row.SetValue(mes, fieldsName);
            return row;
        }

        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // ToList makes the loop enumerate a copy of the list. A null list throws
            // ArgumentNullException here, and an empty one yields a record of defaults.
            foreach (var fm in fieldsName.ToList())
            {
                // Names match exactly and case-sensitively, and unknown names fall through with no
                // effect. A repeated name overwrites the earlier value: entries "amount" with 5
                // and then 7 leave Amount at 7.
                switch (fm.Name)
                {
                    case "replID":
                        ReplId = mes.GetInt64(fm.Index);
                        break;
                    case "replRev":
                        ReplRev = mes.GetInt64(fm.Index);
                        break;
                    case "replAct":
                        ReplAct = mes.GetInt64(fm.Index);
                        break;
                    case "id_deal":
                        IdDeal = mes.GetInt64(fm.Index);
                        break;
                    case "sess_id":
                        SessId = mes.GetInt32(fm.Index);
                        break;
                    case "isin_id":
                        IsinId = mes.GetInt32(fm.Index);
                        break;
                    case "pos":
                        Pos = mes.GetInt32(fm.Index);
                        break;
                    case "amount":
                        Amount = mes.GetInt32(fm.Index);
                        break;
                    case "id_ord_sell":
                        IdOrdSell = mes.GetInt64(fm.Index);
                        break;
                    case "id_ord_buy":
                        IdOrdBuy = mes.GetInt64(fm.Index);
                        break;
                    case "price":
                        // The price is read as a decimal and converted by
                        // FormatUtil.DividedBy100000 into the Double property, so any change to
                        // that helper changes every stored deal price.
                        Price = FormatUtil.DividedBy100000(mes.GetDecimal(fm.Index));
                        break;
                    case "moment":
                        Moment = mes.GetDateTime(fm.Index);
                        break;
                    case "nosystem":
                        Nosystem = mes.GetInt32(fm.Index);
                        break;
                }
            }
        }
    }
}
