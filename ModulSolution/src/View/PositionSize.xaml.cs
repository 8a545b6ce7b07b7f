/*
 * A window that edits the position-size settings of a PositionSizeModel. The constructor copies
 * the model's fields into the controls and then runs the sizing checkbox handler once to set which
 * boxes are enabled. Accept checks the leverage split when leverage is on, writes every field back
 * into the model and closes. Cancel closes without writing anything. Picking a money source in the
 * combo box can fill the deposit box from the portfolio money model.
 */
namespace ModulSolution.View
{
	using Adapter;
	using DralaTec.Model;
	using DralaTec.Model.Portfels;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Controls;
	/// <summary>
	/// Логика взаимодействия для PositionSize.xaml
	/// </summary>
	public partial class PositionSize : Window
	{
	    private PositionSizeModel _posSize;
	    /// <summary>
	    /// Item source of the money-source combo box. The selection handler passes the chosen
	    /// string on to GetMoney.
	    /// </summary>
	    private List<string> _listSourceSumm = new List<string>();
	    private string _clientCode;
	    private string _account;
	    private bool _isRealTorg;
	    /// <summary>
	    /// May be null, and GetMoney then does nothing.
	    /// </summary>
	    private PortfelMoneyModel _portfelMoney;
	    public PositionSize(PositionSizeModel posSize, AllTerminals abstractTerminal, PortfelMoneyModel portfelMoney, string clientCode, string account, bool isRealTorg)
	    {
		    InitializeComponent();
		    _posSize = posSize;
		    _portfelMoney = portfelMoney;
		    _clientCode = clientCode;
		    _account = account;
		    _isRealTorg = isRealTorg;
		    CmbxTypeSourceInititalSumm.ItemsSource = _listSourceSumm;
		    // The window shows the size model it edits; Accept writes the fields back into it.
		    TxbxDeposit.Value = posSize.Deposit;
		    ChbxIsFixContracts.IsChecked = posSize.IsFixContract;
		    TxbxFixContract.Value = posSize.FixContract;
		    ChbxIsFixSumm.IsChecked = posSize.IsFixSumm;
		    TxbxFixSumm.Value = posSize.FixSumm;
		    ChbxIsPercentsOfDeposit.IsChecked = posSize.IsPercentsOfDeposit;
		    TxbxPercentsOfDeposit.Value = posSize.PercentsOfDeposit;
		    ChbxIsFromScript.IsChecked = posSize.IsFromScript;
		    ChbxUseLavarage.IsChecked = posSize.IsUseLeverage;
		    // The model keeps the leverage as a share of the deposit, the window as percents.
		    TxbxLeverageLong.Value = posSize.LeverageLong * 100;
		    TxbxLeverageShort.Value = posSize.LeverageShort * 100;
		    ChbxUseGoForCalcPozFuture.IsChecked = posSize.IsCalcFromGo;
		    TxbxKoefGo.Value = posSize.KoefGo;
		    ChbxIsUseFractionalContract.IsChecked = posSize.IsUseFractionalContract;
		    // The sender is null here, so none of the exclusion branches run. The call only sets
		    // which value boxes are enabled from the loaded flags, or disables all three when
		    // script sizing is on.
		    ChbxIsChecked_OnClick(null, null);
		    // Sets the grid's first state from the loaded flag. The leverage Checked and Unchecked
		    // handlers keep it in step after that.
		    GridUseLavarage.IsEnabled = ChbxUseLavarage.IsChecked == true;
	    }
	    private void BtnAccept_Click(object sender, RoutedEventArgs e)
	    {
		    if(ChbxUseLavarage.IsChecked == true)
		    {
			    double leverageLong;
			    double leverageShort;
			    // The TryParse results are ignored. Text that can't be parsed leaves the value at
			    // 0, so "60" and "abc" sum to 60 and fail the check below.
			    double.TryParse(TxbxLeverageLong.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out leverageLong);
			    double.TryParse(TxbxLeverageShort.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out leverageShort);
			    var sumLeverage = leverageLong + leverageShort;
			    // This is an exact comparison. 60 and 40 pass, while 60 and 40.5 are rejected and
			    // nothing is written back.
			    if(100.0 != sumLeverage)
			    {
				    MessageBox.Show(this, "The sum of long and short leverage must be 100%.", Title, MessageBoxButton.OK, MessageBoxImage.Error);
				    return;
			    }
		    }
		    // Reached only when leverage is off or the sum check passed. Every field is then
		    // copied into the model given to the constructor.
		    _posSize.Deposit = TxbxDeposit.Value;
		    _posSize.IsFixContract = ChbxIsFixContracts.IsChecked == true;
		    _posSize.FixContract = TxbxFixContract.Value;
		    _posSize.IsFixSumm = ChbxIsFixSumm.IsChecked == true;
		    _posSize.FixSumm = TxbxFixSumm.Value;
		    _posSize.IsPercentsOfDeposit = ChbxIsPercentsOfDeposit.IsChecked == true;
		    _posSize.PercentsOfDeposit = TxbxPercentsOfDeposit.Value;
		    _posSize.IsFromScript = ChbxIsFromScript.IsChecked == true;
		    _posSize.IsUseLeverage = ChbxUseLavarage.IsChecked == true;
		    // Percents are turned back into shares, so 60 in the box becomes 0.6 in the model.
		    _posSize.LeverageLong = TxbxLeverageLong.Value / 100;
		    _posSize.LeverageShort = TxbxLeverageShort.Value / 100;
		    _posSize.IsCalcFromGo = ChbxUseGoForCalcPozFuture.IsChecked == true;
		    _posSize.KoefGo = TxbxKoefGo.Value;
		    _posSize.IsUseFractionalContract = ChbxIsUseFractionalContract.IsChecked == true;
		    this.Close();
	    }
	    private void BtnCancel_Click(object sender, RoutedEventArgs e)
	    {
		    // The model is left untouched.
		    this.Close();
	    }
	    private void CmbxTypeSourceInititalSumm_SelectionChanged(object sender, SelectionChangedEventArgs e)
	    {
		    var typeMoney = CmbxTypeSourceInititalSumm.SelectedItem as string;
		    if(!string.IsNullOrEmpty(typeMoney))
		    {
			    // The current client code and the chosen source name select which money amount is
			    // loaded.
			    GetMoney(_clientCode, typeMoney);
		    }
	    }
	    private void GetMoney(string clientCode, string typeMoney)
	    {
		    if(_portfelMoney == null)
		    {
			    return;
		    }
		    var obj = _portfelMoney.GetMoney(clientCode, typeMoney);
		    // A negative result leaves the deposit box as it was. Zero and above replace its text.
		    if(obj >= 0)
		    {
			    TxbxDeposit.Text = obj.ToString();
		    }
	    }
	    private void ChbxUseLavarage_OnChecked(object sender, RoutedEventArgs e)
	    {
		    GridUseLavarage.IsEnabled = true;
	    }
	    private void ChbxUseLavarage_OnUnchecked(object sender, RoutedEventArgs e)
	    {
		    GridUseLavarage.IsEnabled = false;
	    }
	    /// <summary>
	    /// Makes fixed contracts, fixed sum and percent of deposit exclusive of each other, and
	    /// enables only the value box of the one that is checked.
	    /// </summary>
	    private void ChbxIsChecked_OnClick(object sender, RoutedEventArgs e)
	    {
		    // Script sizing takes precedence. All three value boxes are disabled, and the other
		    // checkboxes keep their states.
		    if(ChbxIsFromScript.IsChecked == true)
		    {
			    TxbxFixContract.IsEnabled = false;
			    TxbxFixSumm.IsEnabled = false;
			    TxbxPercentsOfDeposit.IsEnabled = false;
			    return;
		    }
		    // The clicked box keeps its new state and the other two are cleared. Unchecking one
		    // therefore leaves all three unchecked.
		    if(sender == ChbxIsFixContracts)
		    {
			    ChbxIsFixSumm.IsChecked = false;
			    ChbxIsPercentsOfDeposit.IsChecked = false;
		    }
		    else if(sender == ChbxIsFixSumm)
		    {
			    ChbxIsFixContracts.IsChecked = false;
			    ChbxIsPercentsOfDeposit.IsChecked = false;
		    }
		    else if(sender == ChbxIsPercentsOfDeposit)
		    {
			    ChbxIsFixContracts.IsChecked = false;
			    ChbxIsFixSumm.IsChecked = false;
		    }
		    // For example, checking fixed sum leaves only the fixed-sum box enabled.
		    TxbxFixContract.IsEnabled = ChbxIsFixContracts.IsChecked == true;
		    TxbxFixSumm.IsEnabled = ChbxIsFixSumm.IsChecked == true;
		    TxbxPercentsOfDeposit.IsEnabled = ChbxIsPercentsOfDeposit.IsChecked == true;
	    }
	}
}
