/*
 * Builds one multileg deal record from a replication stream message. Both the list constructor and
 * Parse create the instance and call SetValue. SetValue loops over the field descriptors and
 * copies each recognised name's value, read at its Index, into the matching property. Four
 * monetary fields (price, rate, swap price and buyback amount) go through
 * FormatUtil.DividedBy100000. Names not listed keep their defaults, and unknown names are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.micexrts.cgate.message;
using BelbeNor;
using Lorvetra.Models.Mics.Common;

namespace Adapter.Plaza2.Model.CGate.FortsDealsRepl
{
    public class Table19FortsDealsMultilegDealModel : ViewModelBase
    {
        private Int64 _replId;
        private Int64 _replRev;
        private Int64 _replAct;
        private Int64 _idDeal;
        private int _sessId;
        private int _isinId;
        private Int64 _idOrdBuy;
        private Int64 _idOrdSell;
        private int _amount;
        private Double _price;
        private Double _ratePrice;
        private Double _swapPrice;
        private Double _buybackAmount;
        private DateTime _moment;
        private int _nosystem;

        /// <summary>
        /// These are auto-properties, so SetValue's assignments store values directly without
        /// calling any member of ViewModelBase.
        /// </summary>
        public Int64 ReplId { get; set; }
        public Int64 ReplRev { get; set; }
        public Int64 ReplAct { get; set; }
        public Int64 IdDeal { get; set; }
        public int SessId { get; set; }
        public int IsinId { get; set; }
        public Int64 IdOrdBuy { get; set; }
        public Int64 IdOrdSell { get; set; }
        public int Amount { get; set; }
        public Double Price { get; set; }
        public Double RatePrice { get; set; }
        public Double SwapPrice { get; set; }
        public Double BuybackAmount { get; set; }
        public DateTime Moment { get; set; }
        public int Nosystem { get; set; }

        /// <summary>
        /// Every property stays at its default (0, 0.0, DateTime.MinValue) until SetValue runs.
        /// </summary>
        public Table19FortsDealsMultilegDealModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table19FortsDealsMultilegDealModel(List<FieldMessage> fields)
        {
            // ToMessage turns the same list into the message, so each descriptor's Index has to
            // point into that message for the reads in SetValue to succeed.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Reads an already built message: fieldsName supplies the name-to-index map, and the
        /// returned record holds only the fields it names.
        /// </summary>
        public static Table19FortsDealsMultilegDealModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            Table19FortsDealsMultilegDealModel row = new Table19FortsDealsMultilegDealModel();


            row.SetValue(mes, fieldsName);
            return row;
        }

        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // The loop enumerates a ToList copy. A null list throws ArgumentNullException, and an
            // empty list returns a record with all defaults.
            foreach (var fm in fieldsName.ToList())
            {
                // Matching is by exact, case-sensitive name, not by position, so the order here
                // (id_ord_buy before id_ord_sell) need not match the message or the deal table's
                // order. A duplicated name keeps the last value read.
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
                    case "id_ord_buy":
                        IdOrdBuy = mes.GetInt64(fm.Index);
                        break;
                    case "id_ord_sell":
                        IdOrdSell = mes.GetInt64(fm.Index);
                        break;
                    case "amount":
                        Amount = mes.GetInt32(fm.Index);
                        break;
                    case "price":
                        // Price, RatePrice, SwapPrice and BuybackAmount all use the same helper,
                        // so they share one scale; changing it for one field and not the others
                        // would make them inconsistent.
                        Price = FormatUtil.DividedBy100000(mes.GetDecimal(fm.Index));
                        break;
                    case "rate_price":
                        RatePrice = FormatUtil.DividedBy100000(mes.GetDecimal(fm.Index));
                        break;
                    case "swap_price":
                        SwapPrice = FormatUtil.DividedBy100000(mes.GetDecimal(fm.Index));
                        break;
                    case "buyback_amount":
                        BuybackAmount = FormatUtil.DividedBy100000(mes.GetDecimal(fm.Index));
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
