/*
 * Shows open trades in the DtgdOrders grid and lets the user mark selected rows as virtual or real
 * inside a stored strategy. The first SetParam overload stores the StratetgyItem that both
 * context-menu handlers search. The other overload stores a single TradesOpen and leaves the
 * strategy as it was, so the handlers change nothing unless a strategy was set earlier on the same
 * instance. The handlers match selected rows to the strategy's trades by ticket numbers and set
 * flags, RealTicket and a color name on the strategy items. SetVisibilityColumns hides fixed
 * column indexes depending on a name.
 */
#region

using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using ModulSolution.Model;
using DralaTec.Model.OrderAndStopOrderModels;

#endregion

namespace ModulSolution.View.UC
{
    /// <summary>
    /// Interaction logic for UcInfoOrders.xaml
    /// </summary>
    public partial class UcInfoOrders
    {
        private TradesOpen _tradesOpen;

        

         /// <summary>
         /// Both menu handlers read this field and return without any change while it is null.
         /// </summary>
         private StratetgyItem _stratetgy; //—В—Г—В —Б–Њ—Е—А–∞–љ—П–µ–Љ –≤—Л–±—А–∞–љ–љ—Г—О —Б—В—А–∞—В–µ–≥–Є—О –≤ –Ї–Њ—В–Њ—А–Њ–є –љ–∞—Е–Њ–і–Є—В—Б—П –≤—Л–±—А–∞–љ–љ–∞—П –њ–Њ–Ј–Є—Ж–Є—П

        public UcInfoOrders()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the grid and keeps the strategy whose Trades the menu handlers update.
        /// </summary>
        public void SetParam(ObservableCollection<TradesOpen> trade, StratetgyItem stratetgy)
        {
            DtgdOrders.ItemsSource = trade;
            _stratetgy = stratetgy;
        }

        private void DtgdOrders_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DtgdOrders.SelectedIndex >= 0 && DtgdOrders.SelectedItems.Count > 0)
            {
                SetCntxMenuVisibility();
            }
        }

        /// <summary>
        /// Stores a single trade instead of a strategy, so _stratetgy keeps its earlier value, or
        /// null if it was never set.
        /// </summary>
        public void SetParam
            (ObservableCollection<TradesOpen> trade, TradesOpen tradesOpen)
        {
            DtgdOrders.ItemsSource = trade;
            _tradesOpen = tradesOpen;
        }

        /// <summary>
        /// Marks every strategy trade whose Ticket equals a selected row's Ticket as virtual. It
        /// sets both flags, copies RealTicket from the row, and sets the color name Green and an
        /// explanatory text. Each selected row is compared with all strategy trades, so items with
        /// duplicate tickets are all updated.
        /// </summary>
        private void MnitCreateVirual_OnClick(object sender, RoutedEventArgs e)
        {
            if (_stratetgy == null)
                return;
            foreach (TradesOpen trade in (DtgdOrders.SelectedItems))
            {
                foreach (var item in _stratetgy.Trades)
                {
                    if (trade.Ticket==item.Ticket)
                    {
                        item.VirtualOnOff = true;
                        item.BoolVirtual = true;
                        item.RealTicket = trade.Ticket;
                        item.TextBoxColor = "Green";
                        item.Virtual = "–Я–Њ–Ј–Є—Ж–Є—П —Б—З–Є—В–∞–µ—В—Б—П –≤–Є—А—В—Г–∞–ї—М–љ–Њ–є, —В.–µ. "+
                            " –њ–Њ —В–µ—А–Љ–Є–љ–∞–ї—Г –і–µ–є—Б—В–≤–Є—П –љ–µ –±—Г–і—Г—В –Ј–∞–Ї—А—Л–≤–∞—В—М –њ–Њ–Ј–Є—Ж–Є—О.";
                    }

                }


            }
        }

        private void MnitCreatReal_OnClick(object sender, RoutedEventArgs e)
        {
            if (_stratetgy == null)
                return;
            foreach (TradesOpen trade in (DtgdOrders.SelectedItems))
            {
                foreach (var item in _stratetgy.Trades)
                {
                    // Case one applies when the row's RealTicket points to this strategy trade and
                    // its OpenTypeOrder contains "stopoder"; both flags are cleared. For example,
                    // a row with Ticket 7 and RealTicket 5 matches the strategy trade with Ticket
                    // 5. Each continue makes the first matching case win for that pair.
                    if (trade.RealTicket == item.Ticket && trade.OpenTypeOrder.Contains("stopoder"))
                    {
                        item.BoolVirtual = false;
                        item.VirtualOnOff = false;
                        item.RealTicket = trade.RealTicket;
                        item.TextBoxColor = "Black";
                        continue;
                    }
                    else if (trade.Ticket == item.Ticket&&trade.RealTicket==0)
                    {
                        // Case two is a row never linked (RealTicket 0) whose Ticket equals the
                        // strategy trade; only BoolVirtual is cleared, and VirtualOnOff keeps its
                        // value.
                        item.BoolVirtual = false;
                        item.RealTicket = trade.Ticket;   
                        item.TextBoxColor = "Black";
                        continue;
                    }
                    
                    // Case three applies when the strategy trade's RealTicket already equals the
                    // row's Ticket, as MnitCreateVirual_OnClick writes it; both flags are cleared.
                    if (item.RealTicket == trade.Ticket)
                    {
                        item.TextBoxColor = "Black";
                        item.BoolVirtual = false;
                        item.VirtualOnOff = false;
                        item.RealTicket = trade.Ticket;
                        continue;
                    }

                }


            }
        }

        public void SetCntxMenuVisibility()
        {
        }

        /// <summary>
        /// Collapses columns by fixed index: the first marker hides 1, 2, 8, 10 and 11, and the
        /// second hides those plus 3, 6 and 7. Because Contains is tested in order, a name holding
        /// both markers takes the first branch, and any other name leaves the grid unchanged.
        /// Columns are only collapsed here, never shown again. The indexes follow the column order
        /// in the XAML, so reordering columns there changes what gets hidden.
        /// </summary>
        public void SetVisibilityColumns(string name)
        {
            if (name.Contains("–°—З–µ—В"))
            {
                DtgdOrders.Columns[1].Visibility = Visibility.Collapsed;
                DtgdOrders.Columns[2].Visibility = Visibility.Collapsed;
                DtgdOrders.Columns[8].Visibility = Visibility.Collapsed;
                DtgdOrders.Columns[10].Visibility = Visibility.Collapsed;
                DtgdOrders.Columns[11].Visibility = Visibility.Collapsed;
            }else if (name.Contains("–°—Д–Њ—А–Љ–Є—А–Њ–≤–∞–љ–Є–µ —Б—В–∞—В–Є—Б—В–Є–Ї–Є"))
            {
                DtgdOrders.Columns[1].Visibility = Visibility.Collapsed;
                DtgdOrders.Columns[2].Visibility = Visibility.Collapsed;
                DtgdOrders.Columns[3].Visibility = Visibility.Collapsed;
                DtgdOrders.Columns[6].Visibility = Visibility.Collapsed;
                DtgdOrders.Columns[7].Visibility = Visibility.Collapsed;
                DtgdOrders.Columns[8].Visibility = Visibility.Collapsed;
                DtgdOrders.Columns[10].Visibility = Visibility.Collapsed;
                DtgdOrders.Columns[11].Visibility = Visibility.Collapsed;
            }
        }
    }
}
