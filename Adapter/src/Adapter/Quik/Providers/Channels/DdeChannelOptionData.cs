/*
 * Parses option rows from a DDE table into OptionDataModel objects and appends them to the
 * observable OptionDataList held in the QuikClass data. The constructor binds the channel to that
 * list, creating and storing one first if none exists, so the channel and every reader of
 * Data.OptionDataList share one collection. Each processed row is appended, and nothing here
 * removes or replaces earlier rows, so repeated tables grow the list. Disconnection is forwarded
 * to QuikClass.
 */
using Adapter.Model.Tables;
using Adapter.Quik.Providers.XlDde;
using System.Collections.ObjectModel;

namespace Adapter.Quik.Providers.Channels
{
    /// <summary>
    /// Channel for option market data, which is collected into an observable list for display.
    /// </summary>
    class DdeChannelOptionData : XlDdeChannel
    {
        /// <summary>
        /// ObservableCollection raises change notifications, so bound WPF views refresh as rows are
        /// added.
        /// </summary>
        private ObservableCollection<OptionDataModel> _observableCollection;
        private object _staticQuik;

        public DdeChannelOptionData(QuikClass staticQuik)
        {
            _staticQuik = staticQuik;
            // The null-coalescing assignment creates the collection only when Data.OptionDataList
            // is null and writes it back, so later readers of Data see the same instance this
            // channel fills.
            _observableCollection = staticQuik.Data.OptionDataList ?? (staticQuik.Data.OptionDataList = new ObservableCollection<OptionDataModel>());
        }

        protected override void ProcessTable(XlTable xt, string topic)
        {
            // Строка 0 - имена колонок
            for (int i = 1 + HeaderRowsCount; i < xt.HRows; ++i)
            {
                // Rows from 1 + HeaderRowsCount onward become options; row 0 supplies the column
                // names used by the switch.
                var option = new OptionDataModel();
                for (int j = 0; j < xt.WCols; ++j)
                {
                    var o = xt.Value[j, i];
                    if (o == null)
                        continue;

                    // A cell that is not a double gives 0 for the numeric cases.
                    var number = o as double? ?? 0;
                    switch (xt.Value[j, 0] as string)
                    {
                        case "OPTIONBASE":
                            option.BaseActiveCode = o.ToString();
                            break;
                        case "SHORTNAME":
                            option.BaseActiveName = o.ToString();
                            break;
                        case "OPTIONTYPE":
                            option.OptionType = o.ToString();
                            break;
                        case "STRIKE":
                            option.Strike = number;
                            break;
                        case "SETTLEPRICE":
                            option.SettlePrice = number;
                            break;
                        case "VOLATILITY":
                            option.Volatility = number;
                            break;
                        case "THEORPRICE":
                            option.TheoreticalPrice = number;
                            break;
                        case "DAYS_TO_MAT_DATE":
                            // The cast truncates toward zero, so 12.9 days becomes 12; a missing
                            // cell leaves the default value.
                            option.OptionExpirDate = (int)number;
                            break;
                    }
                }
                // Every row is appended, even one whose cells were all null.
                AddOptionDataModel(option);
            }
        }

        public override void Disconnected(bool isConnected)
        {
            ((QuikClass)_staticQuik).NotifyDdeDisconnection();
        }

        /// <summary>
        /// Adds one option row to the displayed list.
        /// </summary>
        public void AddOptionDataModel(OptionDataModel dl)
        {
            // Each Add raises one change notification, so a table of n rows produces n separate
            // updates.
            _observableCollection.Add(dl);
        }
    }
}
