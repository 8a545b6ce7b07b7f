using System.Collections.Generic;
using System.Windows;
using DralaTec.Model.ModelsForRobots;

namespace ModulSolution.View.UC
{
	/// <summary>
	/// Interaction logic for UcTimeTradeView.xaml
	/// </summary>
	public partial class UcTimeTradeView
	{
        /// <summary>
        /// Holds the open-position time windows as TimeOpenPozModel items.
        /// </summary>
        private List<TimeOpenPozModel> list;

        public UcTimeTradeView()
        {
            InitializeComponent();
        }

        public void SetVisibileForRobotTest()
        {
        }

        public void SetControl()
        {
        }

        /// <summary>
        /// Takes the time-trading settings model that the panel loads from.
        /// </summary>
        public void LoadInitialSettings(TimeTradeModel timeTradeModel)
        {
        }

        /// <summary>
        /// Takes the time-trading settings model that the panel writes to.
        /// </summary>
        public void SaveInitialSettings(TimeTradeModel timeTradeModel)
        {
        }

		private void BtnDelete_OnClicktnDelete_Click(object sender, RoutedEventArgs e)
		{
		}

		private void BtnAddRow_Click(object sender, RoutedEventArgs e)
		{
		}

		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
		}

		private void DtgdTimeWork_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
		}

		/// <summary>
		/// Runs when the checkbox that limits new positions to set times is cleared.
		/// </summary>
		private void ChbxIsTimeOpenNewPosition_OnUnchecked(object sender, RoutedEventArgs e)
		{
			
		}

		private void ChbxIsTimeOpenNewPosition_OnChecked(object sender, RoutedEventArgs e)
		{
			
		}

		/// <summary>
		/// Takes one flag that sets whether the time-window grid is enabled.
		/// </summary>
		private void EnabledDtgdTime(bool tmp)
		{
		}
	}
}
