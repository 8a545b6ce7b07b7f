/*
 * A dialog for creating or editing a robot that runs on a strategy item. The constructor fills the
 * combo boxes and the stop, order and trade-time child views from the robot model. The selection
 * handlers then cascade: the class code refills the instrument list, the instrument sets the stop
 * view's minimum step, and the client-code pair sets the account fields. Accept validates the
 * inputs. If the instrument or account changed, it resets the robot's trade history and logs the
 * switch, then writes every input back into the same robot and closes with DialogResult true.
 * Template export builds a fresh robot from the script's public fields and saves it as XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ModulSolution.Model;
using Adapter;
using ClassControlsAndStyle.Dialogs;
using ModulSolution.Config;
using ModulStops.Logic;
using DralaTec.Indicators;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using BelbeNor.Config;
using BelbeNor.Table;

namespace ModulStops.View
{
  /// <summary>
  ///   Логика взаимодействия для AddNewRobot.xaml
  /// </summary>
  public partial class AddNewRobot
  {
    /// <summary>
    /// The robot passed in is edited in place, so the caller's instance receives every value saved
    /// by CheckParamScript.
    /// </summary>
    private BaseRobotModel _currentrobot;
    private AllTerminals _allTerminals;
    private StratetgyItem _stratetgyItem;
    /// <summary>
    /// Installed as the robot's script whenever the instrument, client code or account changes on
    /// accept.
    /// </summary>
    private DralaTec.Script _reservScript;
    /// <summary>
    /// Filled from the client-code combo; they stay empty until an AccountsPair is selected, and an
    /// empty client code fails validation.
    /// </summary>
    private string _selectedAccount = "";
    private string _selectedClientCode = "";

    /// <summary>
    ///   Конструктор
    /// </summary>
    /// <param name="robot"></param>
    /// <param name="absAbsTerminal"></param>
    /// <param name="stratetgyItem"></param>
    /// <param name="reservScript"></param>
    public AddNewRobot(BaseRobotModel robot, AllTerminals absAbsTerminal, StratetgyItem stratetgyItem, DralaTec.Script reservScript)
    {
      InitializeComponent();
      Owner = absAbsTerminal.MainSettings.Owner;
      _reservScript = reservScript;
      _stratetgyItem = stratetgyItem;
      _allTerminals = absAbsTerminal;
      _currentrobot = robot;

      // Guid.Empty marks a robot that has never been accepted; CheckParamScript gives it a new
      // Guid. Only new robots get the three default close-position entries below.
      if (_currentrobot.GuidRobotItem == Guid.Empty)
      {
        Title = Title + " на стратегии " + _stratetgyItem.NameStratetgy + " версии " + _stratetgyItem.Version +
                ModulSolution.Config.Config.GetCodeEts(288);
        List<TimeOpenPozModel> timeOpenPozList = _currentrobot.TimeTradeModel.TimeOpenPozModelslist;
        // Each default entry is disabled (IsUse false), closes positions, applies on all seven
        // days, and has start equal to end; year 1 means only the time of day matters.
        timeOpenPozList.Add(new TimeOpenPozModel
        {
          IsUse = false,
          IsClosePoz = true,
          TimeBeforeEnd = 15,
          TypeAction = CfgBelbeNor.TypeTimeActionClose,
          TimeStart = new DateTime(1, 1, 1, 14, 0, 0),
          TimeEnd = new DateTime(1, 1, 1, 14, 0, 0),
          IsTorgFriday = true,
          IsTorgMonday = true,
          IsTorgSaturday = true,
          IsTorgSunday = true,
          IsTorgThursday = true,
          IsTorgTuesday = true,
          IsTorgWednesday = true
        });
        timeOpenPozList.Add(new TimeOpenPozModel
        {
          IsUse = false,
          IsClosePoz = true,
          TimeBeforeEnd = 15,
          TypeAction = CfgBelbeNor.TypeTimeActionClose,
          TimeStart = new DateTime(1, 1, 1, 18, 45, 0),
          TimeEnd = new DateTime(1, 1, 1, 18, 45, 0),
          IsTorgFriday = true,
          IsTorgMonday = true,
          IsTorgSaturday = true,
          IsTorgSunday = true,
          IsTorgThursday = true,
          IsTorgTuesday = true,
          IsTorgWednesday = true
        });
        timeOpenPozList.Add(new TimeOpenPozModel
        {
          IsUse = false,
          IsClosePoz = true,
          TimeBeforeEnd = 15,
          TypeAction = CfgBelbeNor.TypeTimeActionClose,
          TimeStart = new DateTime(1, 1, 1, 23, 45, 0),
          TimeEnd = new DateTime(1, 1, 1, 23, 45, 0),
          IsTorgFriday = true,
          IsTorgMonday = true,
          IsTorgSaturday = true,
          IsTorgSunday = true,
          IsTorgThursday = true,
          IsTorgTuesday = true,
          IsTorgWednesday = true
        });
        // SetTradeDays runs on every entry in the list, not only the three just added.
        foreach (TimeOpenPozModel timeOpenPoz in timeOpenPozList)
          timeOpenPoz.SetTradeDays();
      }
      else
      {
        Title = ModulSolution.Config.Config.GetCodeEts(294) + _stratetgyItem.NameStratetgy + " версии " +
                _stratetgyItem.Version + ModulSolution.Config.Config.GetCodeEts(288);
      }

      // Index 0 is the fallback; the loop moves the selection to the pair whose account and client
      // code both match the robot's.
      CmbxTypeClientCode.ItemsSource = _allTerminals.GetPairClienCodesAccount();
      CmbxTypeClientCode.SelectedIndex = 0;
      for (int i = 0; i < CmbxTypeClientCode.Items.Count; i++)
      {
        var it = CmbxTypeClientCode.Items[i] as AccountsPair;
        if (it != null && it.Account == _currentrobot.Account && it.ClientCode == _currentrobot.ClientCode)
        {
          CmbxTypeClientCode.SelectedIndex = i;
          break;
        }
      }

      // With no pairs available, a single placeholder pair is built from the robot's ExceptionJob
      // so the combo still has an item to show.
      if (CmbxTypeClientCode.Items.Count == 0)
      {
        var clientCodes = new List<AccountsPair>();
        clientCodes.Add(new AccountsPair { AccountClientCode = _currentrobot.ExceptionJob });
        CmbxTypeClientCode.ItemsSource = clientCodes;
        CmbxTypeClientCode.SelectedIndex = 0;
      }

      TxbxName.Text = _currentrobot.Name;
      if (!String.IsNullOrEmpty(_currentrobot.Name) &&
          _currentrobot.Instrument + ModulSolution.Config.Config.GetCodeEts(330) +
          _currentrobot.StopOrdersForRobot.TypeStopLimit == _currentrobot.Name)
        TxbxName.Text = "";

      // The instrument list is filled by CmbxTypeClassCode_SelectionChanged. The instrument
      // restore below can only match if that handler has already filled the list for this class
      // code.
      CmbxTypeClassCode.ItemsSource = _allTerminals.GetClasscodeList();
      CmbxTypeClassCode.SelectedIndex = 0;
      if (_currentrobot.TypeClassCode != null && CmbxTypeClassCode.Items.Contains(_currentrobot.TypeMarket))
        CmbxTypeClassCode.SelectedValue = _currentrobot.TypeMarket;

      // A robot with no TypeMarket yet takes the currently selected class code.
      if (CmbxTypeClassCode.SelectedItem != null && String.IsNullOrEmpty(_currentrobot.TypeMarket))
        _currentrobot.TypeMarket = CmbxTypeClassCode.SelectedItem.ToString();

      if (_currentrobot.Instrument != null && CmbxTypeInstrument.Items.Contains(_currentrobot.Instrument))
        CmbxTypeInstrument.SelectedValue = _currentrobot.Instrument;

      TxbxTag.Text = _currentrobot.Tag;
      StopsView.SetTypeCalcModuls();
      StopsView.LoadInitialSettings(_currentrobot, _currentrobot.StopOrdersForRobot, _currentrobot.OrderOpenCloseType);
      OrdersView.LoadInitialSettings(_allTerminals, _stratetgyItem, _currentrobot.OrderOpenCloseType, _currentrobot.StopOrdersForRobot, Adapter.Config.ConfigTermins.ModulNameAutoStop);
      OrdersView.SetCollapsedAutoStop();
      UcTimeTrade.LoadInitialSettings(_currentrobot.TimeTradeModel);
      // Entry 0 of ParamOptimizationsRobot holds the size-lot flag, so the list must have at least
      // one item; CheckParamScript writes it back to the same slot.
      ChbxIsSizeLot.IsChecked = _currentrobot.ParamOptimizationsRobot[0].ValueBool;
      // These handlers are removed by UnsubscribeTemplates, which only the cancel button calls.
      _currentrobot.OrderOpenCloseType.Templates.OnExportTemplate += OnTemplateExport;
      _currentrobot.OrderOpenCloseType.Templates.OnImportTemplate += OnTemplateImport;
    }
    private void CmbxTypeClassCode_SelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
    {
      var comboBox = sender as ComboBox;
      if (comboBox != null)
      {
        var selectedClassCode = comboBox.SelectedItem;
        if (selectedClassCode != null)
        {
          // Instruments are sorted alphabetically and the first is selected, which leads into the
          // instrument handler and its minimum-step update.
          IList<string> paspers = _allTerminals.GetSeccodeList(selectedClassCode.ToString());
          CmbxTypeInstrument.ItemsSource = paspers.OrderBy(s => s);
          CmbxTypeInstrument.SelectedIndex = 0;
        }
      }
    }
    private void CmbxTypeInstrument_SelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
    {
      // The security is looked up by instrument and the current class code; the stop view's
      // minimum step changes only when a security is found.
      var security = ((ComboBox)sender).SelectedItem != null
        ? _allTerminals.GetSecurity(((ComboBox)sender).SelectedItem.ToString(), CmbxTypeClassCode.SelectedItem.ToString())
        : null;
      if (security != null && !String.IsNullOrEmpty(((ComboBox)sender).SelectedItem.ToString()))
        StopsView.SetMinStep(security.MinStep);
    }
    private void ButtonCancel_Click(object sender, RoutedEventArgs routedEventArgs)
    {
      UnsubscribeTemplates();
      Close();
    }

    private void CmbxTypeClientCode_SelectionChanged(object sender, SelectionChangedEventArgs o)
    {
      var sd = sender as ComboBox;
      if (sd != null && sd.SelectedItem is AccountsPair)
      {
        SetSelectedAccount(sd.SelectedItem as AccountsPair);
        // The size-lot controls are disabled when the client code equals the account, which also
        // holds when both are empty.
        SetSizeLotDisabled(_selectedClientCode == _selectedAccount);
      }
    }
    private void SetSelectedAccount(AccountsPair selectedS)
    {
      _selectedAccount = selectedS.Account;
      _selectedClientCode = selectedS.ClientCode;
      // The real-stop flag is pushed to the stop view only for pairs that carry an account.
      if (!String.IsNullOrEmpty(selectedS.Account))
        StopsView.SetRealStop(selectedS.IsRealStop);
    }
    private void SetSizeLotDisabled(bool isVisibility)
    {
      TxblSizeLot.IsEnabled = !isVisibility;
      ChbxIsSizeLot.IsEnabled = !isVisibility;
    }
    /// <summary>
    ///   Делает подписи параметров скрипта белого цвета.
    /// </summary>
    public void WhiteForegroundTxbl()
    {
      TxblTypeClientCodeError.Visibility = Visibility.Hidden;
      TxblTypeClientCode.Foreground = System.Windows.Media.Brushes.White;
      TxblTypeInstrumentError.Visibility = Visibility.Hidden;
      TxblTypeInstrument.Foreground = System.Windows.Media.Brushes.White;
    }
    private void ButtonAccept_Click(object sender, RoutedEventArgs o)
    {
      // Error markers from a previous attempt are cleared before validating again.
      WhiteForegroundTxbl();

      Tag = false;
      try
      {
        // CheckParamScript returns true on failure; the window then stays open and DialogResult is
        // not set.
        if (CheckParamScript(_currentrobot))
          return;
        // The demo and licence flags are copied from the strategy item only after validation has
        // passed.
        _currentrobot.IsDemka = _stratetgyItem.IsDemka;
        _currentrobot.IsLicens = _stratetgyItem.IsLicens;
        DialogResult = true;
        Close();
      }
      catch
      {
      }
    }
    /// <summary>
    ///   Проверям параметры скрипта.
    /// </summary>
    /// <returns></returns>
    private bool CheckParamScript(BaseRobotModel robot)
    {
      // Validation collects the hash codes of the labels whose inputs failed, then matches each
      // label against that list to mark it.
      List<int> errorHashCodes = new List<int>();
      if (String.IsNullOrEmpty(_selectedClientCode))
        errorHashCodes.Add(TxblTypeClientCode.GetHashCode());

      // The instrument is invalid when nothing is selected, when its text is empty, or when it
      // equals ConfigTermins.Unknown.
      if (String.IsNullOrEmpty(CmbxTypeInstrument.SelectedValue ==
               null
          ? null
          : CmbxTypeInstrument.SelectedValue.ToString()) ||
          CmbxTypeInstrument.SelectedValue.ToString() == Adapter.Config.ConfigTermins.Unknown)
        errorHashCodes.Add(TxblTypeInstrument.GetHashCode());

      if (errorHashCodes.Count > 0)
      {
        // Each failing label turns OrangeRed and its error text becomes visible; one message
        // dialog then covers all failures.
        foreach (int errorHashCode in errorHashCodes)
        {
          if (TxblTypeClientCode.GetHashCode() == errorHashCode.GetHashCode())
          {
            TxblTypeClientCode.Foreground = System.Windows.Media.Brushes.OrangeRed;
            TxblTypeClientCodeError.Visibility = Visibility.Visible;
          }
          if (TxblTypeInstrument.GetHashCode() == errorHashCode.GetHashCode())
          {
            TxblTypeInstrument.Foreground = System.Windows.Media.Brushes.OrangeRed;
            TxblTypeInstrumentError.Visibility = Visibility.Visible;
          }
        }
        new DialogMessage("Неверно сформированные параметры",
          "Ваша стратегия не будет работать пока все параметры не будут введены");
        return true;
      }

      // The stop view validates its own parameters against the selected class code and shows its
      // own feedback; a failure stops the save here.
      if (!StopsView.CheckParamStop(CmbxTypeClassCode.SelectedItem.ToString()))
        return true;

      if (CmbxTypeInstrument.SelectedValue.ToString() != robot.Instrument ||
          _selectedClientCode != robot.ClientCode ||
          _selectedAccount != robot.Account)
      {
        robot.ScriptRobot = _reservScript;
        robot.TradeList.Clear();
        robot.PersonalLogs.Clear();
        robot.StatisticRobot.TradeDealsList.Clear();
        robot.FinInfoBaseInstruments.Positions.Clear();
        robot.Raise_AddTradesOpen(robot.TradeList);
        robot.CurPosition = 0;

        // The log text pairs the old client code and instrument with the new ones. The personal
        // log was just cleared, so its message gets number 1; the common log is not cleared, so
        // its message is numbered after the existing entries.
        PersonalLog message = new PersonalLog();
        message.ClientCode = robot.ClientCode;
        message.DateTimeMessage = _allTerminals.TimeServer;
        message.NameStatetgy = robot.NameScript;
        message.NameRobot = robot.Name;
        message.NumberMessage = robot.PersonalLogs.Count + 1;
        string text = ModulSolution.Config.Config.GetCodeEts(504) + robot.ClientCode +
                      ModulSolution.Config.Config.GetCodeEts(646) + robot.Instrument +
                      ModulSolution.Config.Config.GetCodeEts(674) + _selectedClientCode +
                      ModulSolution.Config.Config.GetCodeEts(646) + CmbxTypeInstrument.SelectedValue +
                      ModulSolution.Config.Config.GetCodeEts(724);
        message.Message = text;
        robot.PersonalLogs.Insert(0, message);

        message = new PersonalLog();
        message.ClientCode = robot.ClientCode;
        message.DateTimeMessage = _allTerminals.TimeServer;
        message.NameStatetgy = robot.NameScript;
        message.NameRobot = robot.Name;
        message.NumberMessage = robot.CommonLogs.Count + 1;
        message.Message = text;
        robot.CommonLogs.Insert(0, message);

        // The cached counts are refreshed after the clears and inserts, then the log events are
        // raised and the text is written to the terminal log.
        robot.CountCommonLogs = robot.CommonLogs.Count;
        robot.CountPersonalLogs = robot.PersonalLogs.Count;
        robot.CountTradeList = robot.TradeList.Count;
        robot.CountDeals = robot.StatisticRobot.TradeDealsList.Count;
        robot.Raise_OnAddPersonalLog(message);
        robot.Raise_AddCommonLog(message);
        _allTerminals.Raise_AddWriteToLog(text);
      }

      // Dialog values are written back only after validation and the change-reset. TypeClassCode
      // comes from SelectedItem and TypeMarket from SelectedValue of the same combo.
      robot.ClientCode = _selectedClientCode;
      robot.Account = _selectedAccount;
      robot.Name = TxbxName.Text;
      robot.Instrument = CmbxTypeInstrument.SelectedValue.ToString();
      robot.TypeRobot = Adapter.Config.ConfigTermins.TypeRobotRobot;
      robot.TypeClassCode = CmbxTypeClassCode.SelectedItem.ToString();
      robot.TypeMarket = CmbxTypeClassCode.SelectedValue.ToString();
      robot.TypeTimeframe = CfgBelbeNor.TypeTimeFrameNotUse;
      robot.NameScript = _stratetgyItem.NameStratetgy;
      robot.ParamOptimizationsRobot[0].ValueBool = Convert.ToBoolean(ChbxIsSizeLot.IsChecked);
      // Each child view saves into the sub-model it loaded in the constructor.
      StopsView.SaveInitialSettings(robot.StopOrdersForRobot, robot);
      OrdersView.SaveInitialSettings(robot.OrderOpenCloseType);
      UcTimeTrade.SaveInitialSettings(robot.TimeTradeModel);
      robot.Tag = TxbxTag.Text;
      robot.IsAcceptNewParamScript = false;
      robot.IsCompressComplete = false;
      if (robot.GuidRobotItem == Guid.Empty)
        robot.GuidRobotItem = Guid.NewGuid();
      // A blank name gets the same generated form that the constructor clears, built here after
      // the instrument and stop type have been saved.
      if (String.IsNullOrEmpty(robot.Name))
        robot.Name = robot.Instrument + ModulSolution.Config.Config.GetCodeEts(330) +
                     robot.StopOrdersForRobot.TypeStopLimit;
      return false;
    }
    private void UnsubscribeTemplates()
    {
      _currentrobot.OrderOpenCloseType.Templates.OnExportTemplate -= OnTemplateExport;
      _currentrobot.OrderOpenCloseType.Templates.OnImportTemplate -= OnTemplateImport;
    }
    private void OnTemplateImport(string str)
    {
    }
    /// <summary>
    /// The template robot gets a fresh LogicModulStops, and reflection scans its public fields.
    /// Indicator fields get their parameters tied to the template robot and are added to its
    /// indicator list; ParamOptimization fields are added as optimisation parameters.
    /// CheckParamScript then applies the dialog's current inputs to this template robot before it
    /// is written to the strategy directory under the name str.
    /// </summary>
    private void OnTemplateExport(string str)
    {
      var templateRobot = new BaseRobotModel();
      templateRobot.ScriptRobot = new LogicModulStops();
      FieldInfo[] fields = templateRobot.ScriptRobot.GetType().GetFields();
      foreach (FieldInfo field in fields)
      {
        object value = field.GetValue(templateRobot.ScriptRobot);
        if (value is CreateInidicator)
        {
          var indicator = value as CreateInidicator;
          indicator.param.Symbol = templateRobot.Instrument;
          // Interval is overwritten only for a positive timeframe; otherwise the indicator keeps
          // its own interval.
          if (templateRobot.Timeframe > 0)
            indicator.param.Interval = templateRobot.Timeframe;
          indicator.param.TypeInterval = templateRobot.TypeTimeframe;
          indicator.param.NameForControl = field.Name;
          templateRobot.IndicatorsRobot.Add(indicator.param);
        }
        if (value is ParamOptimization)
          templateRobot.ParamOptimizationsRobot.Add(value as ParamOptimization);
      }
      CheckParamScript(templateRobot);
      XmlHistory.SetXmlDataTemplates(templateRobot, _stratetgyItem.GetPathDir(), str);
    }
  }
}
