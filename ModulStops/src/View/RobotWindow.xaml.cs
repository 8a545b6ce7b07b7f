/*
 * Shows one strategy's robots in a docking panel and lets the user start, stop, add, clone, edit,
 * delete and clear them, and close their positions. The constructor binds the grid to the
 * strategy's own robot list and subscribes to each robot's common-log event. It also loads the
 * stored common logs and runs CheckTask on every robot, so a robot that duplicates a running one
 * is stopped. Selecting a row rebuilds the personal-log, order and deal collections from that
 * robot and moves those three event subscriptions to it. Robot events can arrive on any thread and
 * are re-posted to the stored dispatcher. Save runs after add, clone, copy, edit and bulk delete,
 * and on application exit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Adapter;
using Adapter.Config;
using ClassControlsAndStyle.Dialogs;
using DevExpress.Xpf.Docking;
using ModulSolution.Logic;
using ModulSolution.Model;
using ModulSolution.View.UC.UcForStopModul;
using DralaTec;
using ModulStops.Config;
using ModulStops.Logic;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Statistics;
using BelbeNor.BaseClass;

namespace ModulStops.View {
  /// <summary>
  ///   Interaction logic for RobotWindow.xaml
  /// </summary>
  public partial class RobotWindow : DocumentPanel {
    #region Fields

    /// <summary>
    /// Grid source; the constructor replaces it with the strategy's BaseRobotModelList itself, so
    /// adding or removing here changes the list that Save writes.
    /// </summary>
    internal ObservableCollection<BaseRobotModel> RobotModels = new ObservableCollection<BaseRobotModel>();
    /// <summary>
    /// Supplies the terminal for each robot in the clear-data handlers and reports errors from
    /// loading robot data.
    /// </summary>
    private readonly AllTerminals _allTerminals;

    /// <summary>
    /// Root folder passed to History.SaveBaseRobotModel.
    /// </summary>
    private readonly string _pathSaveFile;
    /// <summary>
    /// The initializers on this and the next field are replaced by the full constructor; the
    /// parameterless one keeps them.
    /// </summary>
    private readonly RobotsItem _robotItem = new RobotsItem();
    private readonly LogicModuls _logicModul = new LogicModuls();
    /// <summary>
    /// Thread that owns the UI collections; the event handlers test CheckAccess against it.
    /// </summary>
    private readonly Dispatcher _dispatcher;

    private readonly History _history;
    /// <summary>
    /// Robot whose personal-log, deal and order events this window is subscribed to; it starts as a
    /// fresh instance so the first unsubscribe has a target.
    /// </summary>
    private BaseRobotModel _selectedItemRobotModels = new BaseRobotModel();

    /// <summary>
    /// Backing fields for the lazily created collections exposed by the properties at the end of
    /// the class.
    /// </summary>
    private ObservableCollection<PersonalLog> _personalLogs;
    private ObservableCollection<PersonalLog> _commonLogs;
    private ObservableCollection<IStatisticDeal> _deals;
    private ObservableCollection<TradesOpen> _orders;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Loads no XAML and leaves _history, _dispatcher and _allTerminals null, so Save, the log
    /// handlers and the terminal lookups depend on the other constructor.
    /// </summary>
    public RobotWindow() {
    }

    /// <summary>
    /// Loads the UI, stores dependencies, wires events, loads common logs, then checks every robot
    /// for duplicates.
    /// </summary>
    public RobotWindow(RobotsItem robotItem, AllTerminals term, string path, LogicModuls logicModul, Dispatcher dispatcher, History history) {
      #region Загрузка Ui

      // Must run before DtgdRobot, UcInfoCommonLogs and other named controls are touched below.
      InitializeComponent();
      _history = history;
      _dispatcher = dispatcher;
      _logicModul = logicModul;
      _robotItem = robotItem;
      RobotModels = robotItem.BaseRobotModelList;
      _allTerminals = term;
      Caption = robotItem.Stratetgy.NameStratetgy;
      _pathSaveFile = path;

      #endregion

      #region Привязка событий

      DtgdRobot.ItemsSource = RobotModels;
      // Hooks application shutdown so Save runs once more on exit.
      Application.Current.Exit += Application_Exit;
      DataContext = _robotItem.Stratetgy;

      // Removing before adding keeps this window's handler subscribed at most once per robot.
      foreach (BaseRobotModel item in RobotModels) {
        item.OnAddCommonLog -= AddCommonLog;
        item.OnAddCommonLog += AddCommonLog;
      }

      #endregion Привязка событий

      #region Подгрузка общих логов

      // The stored common logs are copied only when this window's collection is still empty; a
      // null list is skipped. The getter creates the empty collection on first access.
      if (CommonLogs.Count == 0 && robotItem.Stratetgy.CommonLogs != null) {
        for (int i = 0; i < robotItem.Stratetgy.CommonLogs.Count; i++) {
          CommonLogs.Add(robotItem.Stratetgy.CommonLogs[i]);
        }
      }
      UcInfoCommonLogs.SetParam(CommonLogs);

      #endregion Подгрузка общих логов

      // Order matters: with two running robots A and B on the same account, client code and
      // instrument, A is stopped because B runs; B is then checked, finds A stopped, and keeps
      // running.
      foreach (BaseRobotModel item in _robotItem.BaseRobotModelList) {
        CheckTask(item);
      }
    }

    #endregion Constructors

    /// <summary>
    /// Проверка, что нет другого запущенного робота с тем же счётом, кодом клиента и инструментом.
    /// Если такой есть, робот останавливается.
    /// </summary>
    /// <returns></returns>
    private bool CheckTask(BaseRobotModel model) {
      // Skips the model itself by reference and any robot that isn't running; the first running
      // robot matching on all three fields stops the model and gives false. An empty list or no
      // match gives true.
      foreach (var robot in _robotItem.BaseRobotModelList) {
        if (robot == model) { continue; }
        if (!robot.IsRun) { continue; }
        if (robot.Account == model.Account && robot.ClientCode == model.ClientCode && robot.Instrument == model.Instrument) {
          model.IsRun = false;
          return false;
        }
      }
      return true;
    }

    #region Methods

    /// <summary>
    ///   Загрузка
    /// </summary>
    public void Load() {
    }

    /// <summary>
    ///   Запуск при выходе из программы
    /// </summary>
    private void Application_Exit(object sender, ExitEventArgs e) {
      Save();
    }

    /// <summary>
    ///   Сохранить данные
    /// </summary>
    public void Save() {
      // Writes the list returned after virtual deals are removed, not RobotModels itself; for a
      // strategy named A the relative path is \A\BaseRobotModel under _pathSaveFile.
      var newRobotItem = _logicModul.RemoveVirtualDealsFromTradeListBeforeSave(_robotItem);
      _history.SaveBaseRobotModel(newRobotItem.BaseRobotModelList, _pathSaveFile, "\\" + _robotItem.Stratetgy.NameStratetgy + "\\" + "BaseRobotModel");
    }

    /// <summary>
    ///   Запуск или остановка выбранного робота флажком в строке
    /// </summary>
    private void CheckRun_OnClick(object sender, RoutedEventArgs e) {
      // With no selected row, nothing is logged.
      if (DtgdRobot.SelectedIndex < 0) {
        return;
      }
      var robot = DtgdRobot.SelectedItem as BaseRobotModel;
      if (robot == null) {
        return;
      }
      // CheckTask runs before the log choice, so a robot it stops is logged with PAUSEROBOT
      // instead of STARTROBOT.
      if (!CheckTask(robot)) {
        new DialogMessage("Нет выбраного робота!!!", "ВНИМАНИЕ");
      }
      if (robot.IsRun) {
        _logicModul.SetLogRobotOnandOff("STARTROBOT", robot, false);
      } else {
        _logicModul.SetLogRobotOnandOff("PAUSEROBOT", robot, false);
      }
    }

    /// <summary>
    ///   Запуск всех отмеченных роботов
    /// </summary>
    private void BtnStart_OnClick(object sender, RoutedEventArgs e) {
      // Only checked rows are handled; the start log is written for each checked robot not yet
      // running, before the duplicate test, and IsRun becomes true only when CheckTask passes.
      foreach (BaseRobotModel item in RobotModels) {
        if (item.Check) {
          if (!item.IsRun) {
            _logicModul.SetLogRobotOnandOff("STARTROBOT", item, false);
          }
          if (CheckTask(item)) {
            item.IsRun = true;
          } else {
            new DialogMessage("Нет выбраного робота!!!", "ВНИМАНИЕ");
          }
        }
      }
    }

    /// <summary>
    ///   Установить или снять чекбоксы на всех строках
    /// </summary>
    private void CheckAll_OnClick(object sender, RoutedEventArgs e) {
      // Rows that fail CheckTask keep their Check value and are also set not running by that call;
      // a null IsChecked from a three-state box leaves every row unchanged.
      for (int i = 0; i < RobotModels.Count; i++) {
        var checkBox = sender as CheckBox;
        if (checkBox == null) {
          continue;
        }
        if (!CheckTask(RobotModels[i])) {
          continue;
        }
        if (checkBox.IsChecked.HasValue) {
          RobotModels[i].Check = checkBox.IsChecked.Value;
        }
      }
    }

    private void Check_OnChecked(object sender, RoutedEventArgs e) {
    }

    /// <summary>
    ///   Остановка всех отмеченных роботов
    /// </summary>
    private void BtnStop_OnClick(object sender, RoutedEventArgs e) {
      // Every checked robot is set not running, but the pause log is written only for robots that
      // were running and not flagged IsAutomatStop.
      foreach (var item in RobotModels) {
        if (item.Check) {
          if (item.IsRun && !item.IsAutomatStop) {
            _logicModul.SetLogRobotOnandOff("PAUSEROBOT", item, false);
          }
          item.IsRun = false;
        }
      }
    }

    /// <summary>
    ///   Добавить робота вручную
    /// </summary>
    private void ButtonAddRow_OnClick(object sender, RoutedEventArgs e) {
      // AddNewRobot edits newItem in place; a ClientCode still null after the dialog is treated as
      // a cancel, and nothing is added or saved.
      BaseRobotModel newItem = new BaseRobotModel();
      var newLogicModule = new LogicModulStops();
      // The events are first wired with a fresh LogicModulStops so the dialog works on a wired
      // robot.
      _logicModul.AddEvenForModuls(newItem, _robotItem.Stratetgy, new LogicModulStops());
      new AddNewRobot(newItem, _allTerminals, _robotItem.Stratetgy, newLogicModule).ShowDialog();
      if (newItem.ClientCode == null) {
        return;
      }
      // the dialog may have given the robot its reserve logic: the robot trades through it
      _logicModul.AddEvenForModuls(newItem, _robotItem.Stratetgy, (ModulScriptModel)newItem.ScriptRobot);

      RobotModels.Add(newItem);
      newItem.OnAddCommonLog += AddCommonLog;
      // Assigns the same collection again; the Add above already reaches the grid through the
      // observable collection.
      DtgdRobot.ItemsSource = RobotModels;
      Save();
    }

    /// <summary>
    ///   Клонирование выбранной строки
    /// </summary>
    private void MnitCopyRobot_OnClick(object sender, RoutedEventArgs e) {
      if (DtgdRobot.SelectedIndex < 0) {
        return;
      }

      // The deep copy gets a new event script, id and empty trade list, is stopped and has
      // position 0, so it shares no run state with its source; its Check value is kept.
      var newItem = (BaseRobotModel)ConfigTermins.DeepClone(DtgdRobot.SelectedItem as BaseRobotModel);
      newItem.EventBaseScript = new BaseEventScript();
      newItem.IsRun = false;
      newItem.CurPosition = 0;
      newItem.GuidRobotItem = Guid.NewGuid();
      newItem.TradeList.Clear();
      // The common-log handler is attached explicitly after cloning, as for robots added through
      // the dialog.
      newItem.OnAddCommonLog += AddCommonLog;
      RobotModels.Add(newItem);
      _logicModul.AddEvenForModuls(newItem, _robotItem.Stratetgy, new LogicModulStops());
      Save();
    }

    /// <summary>
    ///   Запуск формы с информацией для редактирования и сохранения в файл
    /// </summary>
    private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e) {
      // Convert.ToBoolean of a null DialogResult gives false, so closing the dialog without a
      // result counts as cancel and nothing is rewired, logged or saved.
      if (DtgdRobot.SelectedIndex < 0) {
        return;
      }
      var robot = DtgdRobot.SelectedItem as BaseRobotModel;
      if (robot == null) {
        return;
      }
      var newItem = new LogicModulStops();
      var window = new AddNewRobot(robot, _allTerminals, _robotItem.Stratetgy, newItem);
      window.ShowDialog();
      if (Convert.ToBoolean(window.DialogResult)) {
        _logicModul.AddEvenForModuls(robot, _robotItem.Stratetgy, (ModulScriptModel)robot.ScriptRobot);
        _logicModul.SetLogRobotOnandOff("EDITROBOT", robot, false);
        Save();
      }
    }

    /// <summary>
    ///   Редактирование робота двойным щелчком по строке
    /// </summary>
    private void DtgdRobot_OnMouseDoubleClick(object sender, MouseButtonEventArgs e) {
      // Same flow as the edit menu item, reading the robot from the grid that raised the event.
      if (DtgdRobot.SelectedIndex < 0) {
        return;
      }
      var robot = ((DataGrid)sender).SelectedItem as BaseRobotModel;
      if (robot == null) {
        return;
      }
      var newItem = new LogicModulStops();
      var window = new AddNewRobot(robot, _allTerminals, _robotItem.Stratetgy, newItem);
      window.ShowDialog();
      if (Convert.ToBoolean(window.DialogResult)) {
        _logicModul.AddEvenForModuls(robot, _robotItem.Stratetgy, (ModulScriptModel)robot.ScriptRobot);
        _logicModul.SetLogRobotOnandOff("EDITROBOT", robot, false);
        Save();
      }
    }

    /// <summary>
    ///   Убрать выбранного робота из списка
    /// </summary>
    private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e) {
      // The robot leaves both the logic list and the grid list; no Save is called here, so the
      // file changes on the next Save.
      if (DtgdRobot.SelectedIndex < 0) {
        return;
      }
      if (new DialogOkCancel("Убрать робота из списка?!?!", "ВНИМАНИЕ").Result == MessageBoxResult.OK) {
        var robot = DtgdRobot.SelectedItem as BaseRobotModel;
        _logicModul.BaseRobotModelList.Remove(robot);
        RobotModels.Remove(robot);
      }
    }

    /// <summary>
    ///   Удаление отмеченных роботов
    /// </summary>
    private void BtnDelete_OnClick(object sender, RoutedEventArgs e) {
      // Builds the 1-based positions of checked rows joined by arrows; with rows 0 and 2 of 3
      // checked it gives "1 --> 3". Only its emptiness is tested.
      try {
        var sb = new StringBuilder();
        for (int i = 0; i < RobotModels.Count; i++) {
          if (RobotModels[i].Check) {
            sb.Append(i + 1);
            if (i < RobotModels.Count - 1) {
              sb.Append(" --> ");
            }
          }
        }
        if (sb.Length == 0) {
          new DialogMessage("Роботов с сделками нет!", "ВНИМАНИЕ");
          return;
        }
        if (new DialogOkCancel("Удалить 1 и 2 этап у данных роботов!", "ВНИМАНИЕ").Result != MessageBoxResult.OK)
          return;
        // After RemoveAt the next item moves into index j, so j is stepped back to examine it;
        // checked rows 1 and 2 are both removed.
        for (int j = 0; j < RobotModels.Count; j++) {
          if (RobotModels[j].Check) {
            _logicModul.BaseRobotModelList.Remove(RobotModels[j]);
            RobotModels.RemoveAt(j);
            j--;
          }
        }
        Save();
      } catch {
        // ignored
      }
    }

    /// <summary>
    ///   Копирование отмеченных роботов
    /// </summary>
    private void BtnCopy_OnClick(object sender, RoutedEventArgs e) {
      // Same empty-selection test as BtnDelete, using the positions of checked rows.
      try {
        var sb = new StringBuilder();
        for (int i = 0; i < RobotModels.Count; i++) {
          if (RobotModels[i].Check) {
            sb.Append(i + 1);
            if (i < RobotModels.Count - 1) {
              sb.Append(" --> ");
            }
          }
        }
        if (sb.Length == 0) {
          new DialogMessage("Роботов с сделками нет!", "ВНИМАНИЕ");
          return;
        }
        if (new DialogOkCancel("Удалить 1 и 2 этап и остановить данных роботов!", "ВНИМАНИЕ").Result == MessageBoxResult.OK) {
          // Count is read on each pass, so clones appended inside the loop are visited too; they
          // are unchecked, so they are not copied again.
          for (int j = 0; j < RobotModels.Count; j++) {
            if (RobotModels[j].Check) {
              // Each checked robot gets a reset clone with a new id and empty trades, wired to its
              // own LogicModulStops.
              var newItem = (BaseRobotModel)ConfigTermins.DeepClone(RobotModels[j]);
              newItem.EventBaseScript = new BaseEventScript();
              newItem.IsRun = false;
              newItem.Check = false;
              newItem.CurPosition = 0;
              newItem.GuidRobotItem = Guid.NewGuid();
              newItem.TradeList.Clear();
              newItem.OnAddCommonLog += AddCommonLog;
              RobotModels.Add(newItem);
              _logicModul.AddEvenForModuls(newItem, _robotItem.Stratetgy, new LogicModulStops());
            }
          }
        }
        Save();
      } catch {
        // ignored
      }
    }

    /// <summary>
    ///   Очистка данных у всех роботов
    /// </summary>
    private void MnitClearDataAll_OnClick(object sender, RoutedEventArgs e) {
      // This handler goes over every robot, checked or not; running ones carry IsClearData set to
      // true only while SetStatisticAfterClearData runs.
      if (new DialogOkCancel("Удалить 1 и 2 этап у данных роботов!", "ВНИМАНИЕ").Result != MessageBoxResult.OK)
        return;
      for (int j = 0; j < RobotModels.Count; j++) {
        var terminal = _allTerminals.GetTerminal(RobotModels[j]);
        if (RobotModels[j].IsRun) {
          RobotModels[j].IsClearData = true;
          terminal.CommonLogic.SetStatisticAfterClearData(RobotModels[j]);
          RobotModels[j].IsClearData = false;
        } else {
          terminal.CommonLogic.SetStatisticAfterClearData(RobotModels[j]);
        }
      }
    }

    /// <summary>
    ///   Очистка данных и остановка всех роботов
    /// </summary>
    private void MnitClearDataAndStopAll_OnClick(object sender, RoutedEventArgs e) {
      // Running robots are stopped before their statistics are cleared and remain stopped; stopped
      // ones are only cleared.
      if (new DialogOkCancel("Удалить 1 и 2 этап и остановить у данных роботов!", "ВНИМАНИЕ").Result != MessageBoxResult.OK)
        return;
      for (int j = 0; j < RobotModels.Count; j++) {
        var terminal = _allTerminals.GetTerminal(RobotModels[j]);
        if (RobotModels[j].IsRun) {
          RobotModels[j].IsRun = false;
          terminal.CommonLogic.SetStatisticAfterClearData(RobotModels[j]);
          RobotModels[j].IsClearData = false;
        } else {
          terminal.CommonLogic.SetStatisticAfterClearData(RobotModels[j]);
        }
      }
    }

    /// <summary>
    ///   Очистка данных выбранного робота
    /// </summary>
    private void MnitClearData_OnClick(object sender, RoutedEventArgs e) {
      // The confirmation comes before the selection test, so it shows even when no row is
      // selected.
      if (new DialogOkCancel("Удалить 1 и 2 этап у робота!", "ВНИМАНИЕ").Result != MessageBoxResult.OK)
        return;
      var robot = DtgdRobot.SelectedItem as BaseRobotModel;
      if (robot == null) {
        return;
      }
      // IsClearData stays set from before the log event until after the clear; a running robot is
      // stopped for the clear and started again, and a stopped one stays stopped.
      robot.IsClearData = true;
      _logicModul.SetLogRobotOnandOff("EvClearDataTerminalRobot", robot, false);
      var terminal = _allTerminals.GetTerminal(robot);
      if (robot.IsRun) {
        robot.IsRun = false;
        terminal.CommonLogic.SetStatisticAfterClearData(robot);
        robot.IsRun = true;
      } else {
        terminal.CommonLogic.SetStatisticAfterClearData(robot);
      }
      robot.IsClearData = false;
    }

    /// <summary>
    ///   Очистка данных и остановка выбранного робота
    /// </summary>
    private void MnitClearDataAndStop_OnClick(object sender, RoutedEventArgs e) {
      // Unlike MnitClearData_OnClick, the robot is left stopped after its statistics are cleared.
      if (new DialogOkCancel("Удалить 1 и 2 этап и остановить данных роботов!", "ВНИМАНИЕ").Result != MessageBoxResult.OK)
        return;
      var robot = DtgdRobot.SelectedItem as BaseRobotModel;
      if (robot == null) {
        return;
      }
      var terminal = _allTerminals.GetTerminal(robot);
      robot.IsClearData = true;
      _logicModul.SetLogRobotOnandOff("EvClearDataAndStopTerminalRobot", robot, false);
      robot.IsRun = false;
      terminal.CommonLogic.SetStatisticAfterClearData(robot);
      robot.IsClearData = false;
    }

    /// <summary>
    ///   Закрыть позицию выбранного робота
    /// </summary>
    private void MnitClosePos_OnClick(object sender, RoutedEventArgs e) {
      // Confirms, then closes the selected robot's position through ClosePosition with the plain
      // close event name.
      if (new DialogOkCancel("Закрыть позицию для выбранного робота!", "ВНИМАНИЕ").Result == MessageBoxResult.OK) {
        var robot = DtgdRobot.SelectedItem as BaseRobotModel;
        if (robot == null) {
          return;
        }
        ClosePosition(robot, "EvClosePositionTerminalRobot");
      }
    }

    /// <summary>
    ///   Закрыть позицию у всех отмеченных роботов
    /// </summary>
    private void MnitClosePosAll_OnClick(object sender, RoutedEventArgs e) {
      // Only checked robots are closed; each one not running asks for a second confirmation inside
      // ClosePosition.
      if (new DialogOkCancel("Закрыть позиции у данных роботов!", "ВНИМАНИЕ").Result != MessageBoxResult.OK)
        return;
      for (int j = 0; j < RobotModels.Count; j++) {
        if (RobotModels[j].Check) {
          ClosePosition(RobotModels[j], "EvClosePositionTerminalRobot");
        }
      }
    }

    /// <summary>
    ///   Закрыть позицию у всех отмеченных роботов и остановить их
    /// </summary>
    private void MnitCloseAndStopAll_OnClick(object sender, RoutedEventArgs e) {
      if (new DialogOkCancel("Закрыть позиции у данных роботов!", "ВНИМАНИЕ").Result != MessageBoxResult.OK)
        return;
      for (int j = 0; j < RobotModels.Count; j++) {
        if (RobotModels[j].Check) {
          // IsStoprobot is set before ClosePosition, which receives the clear-and-stop event name
          // for its log entry.
          RobotModels[j].IsStoprobot = true;
          ClosePosition(RobotModels[j], "EvClearDataAndStopTerminalRobot");
        }
      }
    }

    /// <summary>
    ///   Закрыть позицию выбранного робота и остановить его
    /// </summary>
    private void MnitCloseAndStop_OnClick(object sender, RoutedEventArgs e) {
      if (new DialogOkCancel("Закрыть позицию для выбранного робота!", "ВНИМАНИЕ").Result != MessageBoxResult.OK)
        return;
      var robot = DtgdRobot.SelectedItem as BaseRobotModel;
      if (robot == null) {
        return;
      }
      // Same steps as the bulk variant, for the selected robot only.
      robot.IsStoprobot = true;
      ClosePosition(robot, "EvClearDataAndStopTerminalRobot");
    }

    /// <summary>
    ///   Закрыть позицию робота
    /// </summary>
    private void ClosePosition(BaseRobotModel model, string evname) {
      // Logs the event, then flags every open trade for order kill, position close and removal,
      // and flags the model to drop them. A running robot is stopped while its trades are marked
      // and then set running again. A stopped robot needs a second confirmation and is then set
      // running, so even a stopped robot ends up running.
      _logicModul.SetLogRobotOnandOff(evname, model, false);
      if (model.IsRun) {
        model.IsDelTradeOpenFromTradeList = true;
        model.IsRun = false;
        for (int j = 0; j < model.TradeList.Count; j++) {
          model.TradeList[j].IsKillOrdersTradeOpen = true;
          model.TradeList[j].IsClosePosTradeOpen = true;
          model.TradeList[j].IsDelTradeOpen = true;
        }
        model.IsRun = true;
        return;
      }
      if (new DialogOkCancel("Закрыть позицию для робота !", "ВНИМАНИЕ").Result != MessageBoxResult.OK)
        return;
      model.IsDelTradeOpenFromTradeList = true;
      for (int j = 0; j < model.TradeList.Count; j++) {
        model.TradeList[j].IsKillOrdersTradeOpen = true;
        model.TradeList[j].IsClosePosTradeOpen = true;
        model.TradeList[j].IsDelTradeOpen = true;
      }
      model.IsRun = true;
    }

    /// <summary>
    /// Событие выделения робота в таблице
    /// </summary>
    private void DtgdRobot_OnSelectionChanged(object sender, SelectionChangedEventArgs args) {
      // A null or non-grid sender is ignored; otherwise the selected item, possibly null, goes to
      // SelectItemRobot.
      DataGrid dataGrid = sender as DataGrid;
      if (dataGrid == null) {
        return;
      }
      SelectItemRobot(dataGrid.SelectedItem as BaseRobotModel);
    }

    private void SelectItemRobot(BaseRobotModel robot) {
      // Panels are rebuilt even for a null robot, which empties them, but subscriptions move only
      // to a non-null robot, so after deselection the last robot stays subscribed.
      UpdateDataAfterSelectRobot(robot);
      if (robot == null) {
        return;
      }
      // The previous robot is unsubscribed first, so reselecting the same robot still leaves one
      // subscription of each handler.
      if (_selectedItemRobotModels != null) {
        _selectedItemRobotModels.OnAddPersonalLog -= AddPersonalLog;  //Отписываемся от событий робота
        _selectedItemRobotModels.OnAddNewDeal -= AddDeal;
        _selectedItemRobotModels.OnAddTradesOpen -= UpdateOrders;
      }
      robot.OnAddPersonalLog += AddPersonalLog;   //Подписываем события на вывод логов
      robot.OnAddNewDeal += AddDeal;
      robot.OnAddTradesOpen += UpdateOrders;
      _selectedItemRobotModels = robot;
    }

    private void UpdateDataAfterSelectRobot(BaseRobotModel robot) {
      try {
        // Each section gives the user control a new collection filled from the robot, then stores
        // on the robot how many items were loaded. With a null robot all three panels get empty
        // collections.
        PersonalLogs = new ObservableCollection<PersonalLog>();
        #region Подгрузка персональных логов
        if (robot != null) {
          for (int i = 0; i < robot.PersonalLogs.Count; i++) {
            PersonalLogs.Add(robot.PersonalLogs[i]);
          }
        }
        UcInfoPersonalLogs.SetParam(PersonalLogs);
        if (robot != null) {
          robot.CountPersonalLogs = robot.PersonalLogs.Count;
        }
        #endregion Подгрузка персональных логов

        #region Подгрузка ордеров

        Orders = new ObservableCollection<TradesOpen>();
        if (robot != null) {
          for (int i = 0; i < robot.TradeList.Count; i++) {
            Orders.Add(robot.TradeList[i]);
          }
        }
        UcInfoOrders.SetParam(Orders, _robotItem.Stratetgy);
        if (robot != null) {
          robot.CountTradeList = robot.TradeList.Count;
        }
        #endregion Подгрузка ордеров

        #region Подгрузка персональных сделок

        Deals = new ObservableCollection<IStatisticDeal>();
        if (robot != null) {
          for (int i = 0; i < robot.StatisticRobot.TradeDealsList.Count; i++) {
            Deals.Add(robot.StatisticRobot.TradeDealsList[i]);
          }
        }
        UcInfoDeals.SetParam(Deals);
        if (robot != null) {
          robot.CountDeals = robot.StatisticRobot.TradeDealsList.Count;
        }

        #endregion Подгрузка персональных сделок

      } catch (Exception ex) {
        // Errors are reported through _allTerminals instead of being thrown to the selection
        // handler.
        _allTerminals.Raise_OnSomething("Ошибка в методе загрузке данных робота -> " + ex.Message);
      }
    }

    /// <summary>
    ///   Добавить общий лог
    /// </summary>
    /// <param name="log"> лог </param>
    private void AddCommonLog(PersonalLog log) {
      // On the dispatcher thread the log is inserted at the top; from any other thread the same
      // call is queued with BeginInvoke and runs again there.
      if (_dispatcher.CheckAccess()) {
        CommonLogs.Insert(0, log);
        // The label shows the count of the strategy's CommonLogs, not of this window's copy.
        TxblCountCommonLogs.Text = _robotItem.Stratetgy.CommonLogs.Count.ToString();
      } else
        _dispatcher.BeginInvoke(new Action(() => AddCommonLog(log)));
    }

    /// <summary>
    ///   Добавить персональный лог
    /// </summary>
    /// <param name="log"> лог </param>
    private void AddPersonalLog(PersonalLog log) {
      // New personal logs go to the top, as common logs do, on the dispatcher thread only.
      if (_dispatcher.CheckAccess()) {
        PersonalLogs.Insert(0, log);
      } else
        _dispatcher.BeginInvoke(new Action(() => AddPersonalLog(log)));
    }

    /// <summary>
    ///   Обновить данные в окне
    /// </summary>
    /// <param name="order"> </param>
    private void UpdateOrders(List<TradesOpen> order) {
      // The list passed in is read later on the dispatcher thread, not copied when the call is
      // queued.
      if (_dispatcher.CheckAccess()) {
        OrdersNewUpdate(order);
      } else
        _dispatcher.BeginInvoke(new Action(() => UpdateOrders(order)));
    }

    /// <summary>
    /// Обновление данных в таблице робота
    /// </summary>
    /// <param name="orders"></param>
    private void OrdersNewUpdate(List<TradesOpen> orders) {
        // Clears and refills the existing collection, keeping the instance that UcInfoOrders
        // received through SetParam.
        Orders.Clear();
        for (int i = 0; i < orders.Count; i++)
        {
            Orders.Add(orders[i]);
        }
    }

    private void AddDeal(IStatisticDeal deal) {
      if (_dispatcher.CheckAccess()) {
        UpdateCollecionDealGrid(deal);
      } else
        _dispatcher.BeginInvoke(new Action(() => AddDeal(deal)));
    }

    private void UpdateCollecionDealGrid(IStatisticDeal deal) {
      // Contains uses the deal's equality, so a deal raised twice appears once.
      if (!Deals.Contains(deal)) {
        Deals.Add(deal);
      }
    }

    #endregion Methods

    #region Свойства

    /// <summary>
    /// Raised by the collection setters below with the property name, whenever a different instance
    /// is assigned.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChangedInfo;

    protected void RaisePropertyChangedInfo(string propertyName) {
      // The handler is copied to a local before the null test, so an unsubscribe between the test
      // and the call can't cause a null invocation.
      var handler = PropertyChangedInfo;
      if (handler != null) {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    public ObservableCollection<PersonalLog> PersonalLogs {
      // Created on first read; the setter raises only when a different reference is assigned, so
      // each rebuild in UpdateDataAfterSelectRobot raises it.
      get { return _personalLogs ?? (_personalLogs = new ObservableCollection<PersonalLog>()); }
      set {
        if (_personalLogs != value) {
          _personalLogs = value;
          RaisePropertyChangedInfo("PersonalLogs");
        }
      }
    }

    public ObservableCollection<PersonalLog> CommonLogs {
      // Same lazy creation and change test as PersonalLogs; filled once by the constructor and
      // then by AddCommonLog.
      get { return _commonLogs ?? (_commonLogs = new ObservableCollection<PersonalLog>()); }
      set {
        if (_commonLogs != value) {
          _commonLogs = value;
          RaisePropertyChangedInfo("CommonLogs");
        }
      }
    }

    public ObservableCollection<IStatisticDeal> Deals {
      // Same pattern; replaced on each selection and then added to by UpdateCollecionDealGrid.
      get { return _deals ?? (_deals = new ObservableCollection<IStatisticDeal>()); }
      set {
        if (_deals != value) {
          _deals = value;
          RaisePropertyChangedInfo("Deals");
        }
      }
    }

    public ObservableCollection<TradesOpen> Orders {
      // Same pattern; replaced on each selection, then cleared and refilled in place by
      // OrdersNewUpdate.
      get { return _orders ?? (_orders = new ObservableCollection<TradesOpen>()); }
      set {
        if (_orders != value) {
          _orders = value;
          RaisePropertyChangedInfo("Orders");
        }
      }
    }

    #endregion
  }
}
