/*
 * A WPF window whose constructor loads its layout from the partial class's XAML, with event
 * handlers for selection changes in three combo boxes and for clicks on save and cancel buttons.
 */
namespace ModulSolution.View.ForvardTest
{
	#region Using Directives

	using Model;
	using System.CodeDom.Compiler;
	using System.Windows;
	using System.Windows.Controls;

	#endregion

	/// <summary>
	/// Interaction logic for EditForvardSymbol.xaml
	/// </summary>
	public partial class EditForvardSymbol : Window
	{
		private DataRobots _dataRobots;

		public EditForvardSymbol(Adapter.AllTerminals absAbsTerminal, DataRobots dataRobots, BelbeNor.Models.Storages storage, StratetgyItem strategyItem = null)
		{
			// InitializeComponent creates the controls declared in the XAML, so it must run before
			// any code in this window touches those controls.
			InitializeComponent();
		}

		#region Events

		private void CmbxNamesStratetgy_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
		}

		private void BtnSave_Click(object sender, RoutedEventArgs e)
		{
		}

		private void BtnCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void CmbxTypeClassCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}

		private void CmbxTypeInstrument_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}

		#endregion
	}
}
