/*
 * Displays a caller-supplied collection of PersonalLog entries in a data grid that uses row and
 * column virtualization.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using DralaTec.Model;

namespace ModulSolution.View.UC
{
	/// <summary>
	///     Логика взаимодействия для UcCommonLogsFroManageRobots.xaml
	/// </summary>
	public partial class UcCommonLogsFroManageRobots : UserControl
	{
		public UcCommonLogsFroManageRobots()
		{
			InitializeComponent();

			DtgdCommonLog.EnableColumnVirtualization = true;
			DtgdCommonLog.EnableRowVirtualization = true;
		}

		public void SetParam(ObservableCollection<PersonalLog> personalLog)
		{
			// The collection is bound directly, so later changes to it appear in the grid.
			DtgdCommonLog.ItemsSource = personalLog;
		}
	}
}
