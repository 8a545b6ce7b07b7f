/*
 * Code-behind for a WPF stop-orders control that wraps its checkbox, type combo box and text
 * fields in properties and methods, and keeps a list of calculation-type names. The list is filled
 * either with the full list from the configuration or with a two-entry list, whichever setter ran
 * last.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ModulStops.Models;
using DralaTec.Model;


namespace ModulStops.UserControls
{
    public partial class UcModulStopsStopOrders
    {
        private OrderOpenCloseTypeModel orderOpenCloseTypeModel;
        private List<string> calcList;
        private StopOrdersForRobotModel stopOrdersModel;
        private BaseRobotModel robotModel;
        private List<LevelModel> levelModels = new List<LevelModel>();

        public bool IsVirtualStop { get { return (bool)ChbxIsRealStop.IsChecked; } set { ChbxIsRealStop.IsChecked = value; } }

        public int CmbxTypeStopSelectedIndex { get { return CmbxTypeStop.SelectedIndex; } set { CmbxTypeStop.SelectedIndex = value; } }

        /// <summary>
        /// The setter selects the first item whose ToString() equals the given string. If nothing
        /// matches, the current selection stays. A non-string value fails the cast once any item
        /// exists.
        /// </summary>
        public object CmbxTypeStopSelectedItem
        {
            get { return CmbxTypeStop.SelectedItem; }
            set
            {
                int i;
                for( i =0; i <CmbxTypeStop.Items.Count; i++)
                {
                    if(CmbxTypeStop.Items[i].ToString() ==(string)value)
                    {
                        CmbxTypeStop.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
        public System.Collections.IEnumerable CmbxTypeStopItemSource { set { CmbxTypeStop.ItemsSource = value; } }

        public UcModulStopsStopOrders()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Установить минимальный шаг изменения цены для инструмента
        /// </summary>
        /// <param name="minSetp">минимально возможный шаг изменения цены для инструмента</param>
        public void SetMinStep(double minSetp)
        {
            // "N10" gives ten decimals with group separators for the current culture, so 0.01
            // shows as "0.0100000000".
            TxbxMinStep.Text = "MinStep: " + minSetp.ToString("N10"); 
        }
        
        /// <summary>
        /// VisibleControlForTest- Видимость контрола для тестирования
        /// </summary>
        public void SetVisibleControlForTest()
        {
            // Shows the priority label and combo box, which are otherwise hidden.
            TxbxPrioriry.Visibility = Visibility.Visible;
            CmbxPriority.Visibility = Visibility.Visible;
        }

        public List<string> ListCalc{get { return calcList; }set { calcList = value; }}
        public void SetTypeCalc()
        {
            // Stores the configuration's own list reference, not a copy.
            ListCalc = Adapter.Config.ConfigTermins.TypeCalculationList;
        }

        public void SetTypeCalcModuls()
        {
            // Builds a new list holding only the trader and fixed-sum calculation types.
            ListCalc = new List<string>(){Adapter.Config.ConfigTermins.TypeCalculationTrader
                ,Adapter.Config.ConfigTermins.TypeCalculationFixSumm};
        }
    }
}
