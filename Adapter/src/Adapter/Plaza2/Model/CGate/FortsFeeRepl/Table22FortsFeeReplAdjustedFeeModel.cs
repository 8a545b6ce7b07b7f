/*
 * Builds one adjusted-fee record from a replication stream message. The list constructor and Parse
 * both create the instance and call SetValue. SetValue loops over the field descriptors and
 * assigns each recognised field, read at its Index, to the matching property. Buy and sell codes
 * are read as strings. All four fee amounts go through FormatUtil.DividedBy100000000, a different
 * helper from the one the deal records use for prices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.micexrts.cgate.message;
using BelbeNor;
using Lorvetra.Models.Mics.Common;

namespace Adapter.Plaza2.Model.CGate.FortsFeeRepl
{
    public class Table22FortsFeeReplAdjustedFeeModel : ViewModelBase
    {
        private Int64 _replId;
        private Int64 _replRev;
        private Int64 _replAct;
        private Int64 _idDeal;
        private DateTime _moment;
        private string _codeBuy;
        private string _codeSell;
        private Double _initialFeeBuy;
        private Double _initialFeeSell;
        private Double _adjustedFeeBuy;
        private Double _adjustedFeeSell;
        private Int64 _idRepo;
        private Int64 _idDealMultileg;

        /// <summary>
        /// These are auto-properties; the assignments in SetValue store values directly and call
        /// nothing on ViewModelBase.
        /// </summary>
        public Int64 ReplId { get; set; }
        public Int64 ReplRev { get; set; }
        public Int64 ReplAct { get; set; }
        public Int64 IdDeal { get; set; }
        public DateTime Moment { get; set; }
        public string CodeBuy { get; set; }
        public string CodeSell { get; set; }
        public Double InitialFeeBuy { get; set; }
        public Double InitialFeeSell { get; set; }
        public Double AdjustedFeeBuy { get; set; }
        public Double AdjustedFeeSell { get; set; }
        public Int64 IdRepo { get; set; }
        public Int64 IdDealMultileg { get; set; }

        /// <summary>
        /// Numeric properties start at 0, Moment at DateTime.MinValue and the two code strings at
        /// null.
        /// </summary>
        public Table22FortsFeeReplAdjustedFeeModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table22FortsFeeReplAdjustedFeeModel(List<FieldMessage> fields)
        {
            // Uses the same list both to build the message and as the name-to-index map, so
            // indexes must be valid for the message ToMessage produces.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Gives the same result as the list constructor for a message that already exists;
        /// fieldsName supplies the name-to-index map.
        /// </summary>
        public static Table22FortsFeeReplAdjustedFeeModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            Table22FortsFeeReplAdjustedFeeModel row = new Table22FortsFeeReplAdjustedFeeModel();


            row.SetValue(mes, fieldsName);
            return row;
        }

        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // The foreach walks a ToList copy. A null list throws ArgumentNullException here, and
            // an empty list leaves every property at its default.
            foreach (var fm in fieldsName.ToList())
            {
                // Names are matched exactly and case-sensitively. Unknown names are skipped, and a
                // repeated name keeps the last value.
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
                    case "moment":
                        Moment = mes.GetDateTime(fm.Index);
                        break;
                    case "code_buy":
                        // If code_buy or code_sell is not in the descriptor list, CodeBuy and
                        // CodeSell remain null, so readers of these properties must allow null.
                        CodeBuy = mes.GetString(fm.Index);
                        break;
                    case "code_sell":
                        CodeSell = mes.GetString(fm.Index);
                        break;
                    case "initial_fee_buy":
                        // Fees use FormatUtil.DividedBy100000000, while deal prices use
                        // DividedBy100000. Swapping the helpers would put fees and prices on
                        // scales that differ by a factor of a thousand.
                        InitialFeeBuy = FormatUtil.DividedBy100000000(mes.GetDecimal(fm.Index));
                        break;
                    case "initial_fee_sell":
                        InitialFeeSell =  FormatUtil.DividedBy100000000(mes.GetDecimal(fm.Index));
                        break;
                    case "adjusted_fee_buy":
                        AdjustedFeeBuy = FormatUtil.DividedBy100000000(mes.GetDecimal(fm.Index));
                        break;
                    case "adjusted_fee_sell":
                        AdjustedFeeSell = FormatUtil.DividedBy100000000(mes.GetDecimal(fm.Index));
                        break;
                    case "id_repo":
                        IdRepo = mes.GetInt64(fm.Index);
                        break;
                    case "id_deal_multileg":
                        IdDealMultileg = mes.GetInt64(fm.Index);
                        break;
                }
            }
        }
    }
}
