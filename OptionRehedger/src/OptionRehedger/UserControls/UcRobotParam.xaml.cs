/*
 * Loads named parameters from a robot model into text boxes and combo boxes, keeps a collection of
 * price levels shown in a sorted grid, and writes both back on save. Levels are generated from a
 * start price, a step and the instrument's minimum price step, or are added, edited and deleted by
 * hand through a dialog. Each level is identified by the tag "Level_TypeOrder". On save, every
 * level marked LevelCreate that has no trade with that tag becomes a new entry in the robot's
 * trade list. Deleted or replaced levels queue their tags in a pending list: CheckCurrentLevel
 * prunes and reports that list, and DelFromTradeList uses it to flag matching trades.
 * LoadRobotParam must run before those two methods because they read the stored robot, and
 * SetMinStep or UpdateSymbolTest must run before levels are generated, or every price offset is
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ClassControlsAndStyle.Dialogs;
using ModulSolution.Logic;
using ModulSolution.Model.Interface;
using OptionRehedger.Config;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Config;
using BelbeNor.Models;
using BelbeNor.Table;

namespace OptionRehedger.UserControls
{
    /// <summary>
    /// Логика взаимодействия для UcRobotParam.xaml
    /// </summary>
    public partial class UcRobotParam : IUcForModuls
    {
        /// <summary>
        /// Робот
        /// </summary>
        private BaseRobotModel _robot;

        /// <summary>
        /// Коллекция Уровней
        /// </summary>
        private ObservableCollection<LevelHedg> _levels;

        /// <summary>
        /// Инструмент (поставляемый из вне, для хеджа)
        /// </summary>
        private ISecurity _security;

        /// <summary>
        /// Минимальных шаг цены инструмента
        /// </summary>
        private double _minStep;

        /// <summary>
        /// Уровни для удаления и закрытия
        /// </summary>
        private List<string> _levelDel;

        public UcRobotParam()
        {
            // InitializeComponent must run first because the following lines fill the controls it
            // creates. Item sources are assigned before SelectedIndex, so index 0 selects
            // "Фиксированная".
            InitializeComponent();
            // BtnCreateLevel compares these strings literally: "Нижняя" skips the levels above the
            // start price, "Расчитываемая" skips those below, and any other value builds both.
            CmbxTypeCreateOrders.ItemsSource = new List<string> { "Фиксированная", "Расчитываемая", "Нижняя" };
            // "Лимитная" and "Стоп" set both a generated level's TypeOrder text and its BUY/SELL
            // side. SaveRobotParam stores index 0 and index 1 as the TYPEORDER and ISSTOPORDER
            // flags.
            CmbxTypeOrder.ItemsSource = new List<string> {"Лимитная", "Стоп"};
            _levelDel = new List<string>();
            Tag = "ROBOT";
            _levels = new ObservableCollection<LevelHedg>();
            CmbxTypeCreateOrders.SelectedIndex = 0;
            // Choosing an entry here fires CmbxTypeGrid_SelectionChanged, which shows the
            // level-editing controls only for CfgLedder.TypeGridSimple.
            CmbxTypeGrid.ItemsSource = CfgLedder.ListTypeGrid;
        }

        #region Interface
        /// <summary>
        /// Получить тукущую котировку
        /// </summary>
        public void GetCurMarketPrice()
        {
            // Only SetMinStep supplies a security; without one, the start price text is left
            // unchanged.
            if (_security != null) TxbxStrartPrice.Text = _security.LastPrice.ToString();
        }

        /// <summary>
        /// Обновит шаг цены инструмента для тестирования
        /// </summary>
        /// <param name="symbolDetail"></param>
        public void UpdateSymbolTest(ISymbolDetailModel symbolDetail)
        {
            // Only the step is updated and the security stays as it was, so GetCurMarketPrice has
            // no effect unless SetMinStep was called earlier.
            _minStep = symbolDetail.MinStep;
        }

        /// <summary>
        /// Устанавливает шаг цены для бумаги
        /// </summary>
        /// <param name="step"></param>
        /// <param name="price"></param>
        /// <param name="sec"></param>
        public void SetMinStep(double step, double price, ISecurity sec)
        {
            // This step feeds every price offset in BtnCreateLevel. While it is zero, all
            // generated levels and their profit prices equal the start price.
            _minStep = step;
            TxbxStrartPrice.Text = price.ToString();
            _security = sec;
        }
        
        /// <summary>
        /// Загрузит параметры робота
        /// </summary>
        public void LoadRobotParam(BaseRobotModel robot, UserModulLogic userLogic = null, bool isTest = false)
        {
            // The robot is stored before SetVariableScript because that method appends to _robot's
            // parameter list; CheckCurrentLevel and DelFromTradeList later read its trade list.
            _robot = robot;
            SetVariableScript(_robot.ScriptRobot);

            // Per-level values arrive as parallel lists, one entry per level at the same index.
            // They default to empty, so a missing LEVELS parameter leaves nothing to build.
            List<double> listLev = new List<double>();
            List<double> listQ = new List<double>();
            List<double> listProfitSell = new List<double>();
            List<double> listStop = new List<double>();
            List<string> listTypeOrder = new List<string>();
            List<string> listOperation = new List<string>();
            List<int> listLevelAction = new List<int>();
            List<int> listLevelACurAction = new List<int>();
            List<string> listLevelLastActionTime = new List<string>();

            // Each parameter is matched on its exact NameParam. Unknown names are ignored, and a
            // name seen twice keeps the later value.
            foreach (var item in robot.ParamOptimizationsRobot)
            {
                if (item.NameParam == "STEPLADDER") TxbxStepLedder.Text = item.ValueInt.ToString();
                if (item.NameParam == "PRICESTART") TxbxStrartPrice.Text = item.Value.ToString();
                if (item.NameParam == "QTY") TxbxQty.Text = item.Value.ToString();
                if (item.NameParam == "PROFIT") TxbxProfit.Text = item.ValueInt.ToString();
                if (item.NameParam == "COUNTLEVERLEDGE") TxbxCountLevel.Text = item.ValueInt.ToString();
                if (item.NameParam == "PROGRESSEXIT") TxbxStopOtstupActive.Text = item.ValueInt.ToString();
                if (item.NameParam == "TYPEGRID") CmbxTypeGrid.SelectedItem = item.ValueString;
                if (item.NameParam == "DISTANCEMARKETADD") TxbxDistanceActivatedBuyOpenOrders.Text = item.ValueInt.ToString();
                // TYPEORDER and ISSTOPORDER drive the same combo: a true TYPEORDER selects limit
                // (index 0) and a true ISSTOPORDER selects stop (index 1). A false flag changes
                // nothing, so if both are true, the one later in the list wins.
                if (item.NameParam == "TYPEORDER")
                {
                    if (item.ValueBool) CmbxTypeOrder.SelectedIndex = 0;
                }
                if (item.NameParam == "TYPELOTCOUNT") CmbxTypeCreateOrders.SelectedItem = item.ValueString;


                if (item.NameParam == "LEVELS") listLev = item.ListDouble;
                if (item.NameParam == "QTYLEVELS") listQ = item.ListDouble;
                if (item.NameParam == "PROFITLEVELS") listProfitSell = item.ListDouble;
                if (item.NameParam == "TYPEORDERLEVELS") listTypeOrder = item.ListString;
                if (item.NameParam == "OPERATIONLEVELS") listOperation = item.ListString;
                if (item.NameParam == "STOPLEVELS") listStop = item.ListDouble;
                if (item.NameParam == "ISSTOPORDER")
                {
                    if (item.ValueBool) CmbxTypeOrder.SelectedIndex = 1;
                }

                if (item.NameParam == "TYPELEVELACTION") listLevelAction = item.ListInt;
                if (item.NameParam == "TYPECURLEVELACTION") listLevelACurAction = item.ListInt;
                if (item.NameParam == "LEVELLASTACTIONTIME") listLevelLastActionTime = item.ListString;
            }

            try
            {
                // When no LEVELS list is present, _levels is kept as is, so a control reused for
                // another robot keeps the previous levels.
                if (listLev.Count > 0)
                {
                    LevelHedg levelNew;
                 
                    _levels = new ObservableCollection<LevelHedg>();

                    // The LEVELS list sets the level count. The two action lists are read only
                    // when long enough and otherwise fall back to 0, and a missing last-action
                    // time becomes the time string of a default DateTime (midnight). The other
                    // lists are indexed directly.
                    for (int j = 0; j < listLev.Count; j++)
                    {
                        levelNew = new LevelHedg
                        {
                            Level = listLev[j],
                            Quantity = listQ[j],
                            LevelProfit = listProfitSell[j],
                            LevelStop = listStop[j],
                            TypeOrder = listTypeOrder[j],
                            Operation = listOperation[j],
                            LevelAction = listLevelAction.Count > j ? listLevelAction[j] : 0,
                            LevelCurAction = listLevelACurAction.Count > j ? listLevelACurAction[j] : 0,
                            LevelLastActionTime = listLevelLastActionTime.Count <= j ? new DateTime().ToLongTimeString() : listLevelLastActionTime[j]
                        };

                        _levels.Add(levelNew);
                    }
                }
            }
            catch { }

         
            // The grid is bound to a sorted projection, highest level first, not to _levels
            // itself. That is why every handler that changes _levels reassigns ItemsSource to show
            // the change.
            DtgdSellLevel.ItemsSource = _levels.OrderByDescending(o => o.Level);
        }

        /// <summary>
        /// Сохраняет параметры робота
        /// </summary>
        public void SaveRobotParam(BaseRobotModel robot)
        {
            // The levels are flattened into parallel lists in _levels order, matching how
            // LoadRobotParam reads them back by index.
            List<double> listLev = new List<double>();
            List<double> listQ = new List<double>();
            List<double> listProfitSell = new List<double>();
            List<double> listStop = new List<double>();
            List<string> listTypeOrder = new List<string>();
            List<string> listOperation = new List<string>();
            List<int> listLevelAction = new List<int>();
            List<int> listLevelACurAction = new List<int>();
            List<string> listLevelLastActionTime = new List<string>();
            List<bool> listLevelCreate = new List<bool>();

            foreach (var item in _levels)
            {

                listLev.Add(item.Level);
                listProfitSell.Add(item.LevelProfit);
                listStop.Add(item.LevelStop);
                listQ.Add(item.Quantity);
                listTypeOrder.Add(item.TypeOrder);
                listOperation.Add(item.Operation);
                listLevelAction.Add(item.LevelAction);
                listLevelACurAction.Add(item.LevelCurAction);
                listLevelLastActionTime.Add(item.LevelLastActionTime);
                listLevelCreate.Add(item.LevelCreate);

            }

            // Text boxes are parsed with Convert, so empty or non-numeric text throws and stops
            // the save partway through the parameter list. A combo with no selection throws on
            // SelectedItem.ToString(). The lists are assigned as objects, not copied.
            foreach (var item in robot.ParamOptimizationsRobot)
            {

                if (item.NameParam == "STEPLADDER") item.ValueInt = Convert.ToInt32(TxbxStepLedder.Text);
                if (item.NameParam == "DISTANCEMARKETADD") item.ValueInt = Convert.ToInt32(TxbxDistanceActivatedBuyOpenOrders.Text);
                if (item.NameParam == "PRICESTART") item.Value = Convert.ToDouble(TxbxStrartPrice.Text);
                if (item.NameParam == "QTY") item.Value = Convert.ToDouble(TxbxQty.Text);
                if (item.NameParam == "PROFIT") item.ValueInt = Convert.ToInt32(TxbxProfit.Text);
                if (item.NameParam == "COUNTLEVERLEDGE") item.ValueInt = Convert.ToInt32(TxbxCountLevel.Text);
                if (item.NameParam == "PROGRESSEXIT") item.ValueInt = Convert.ToInt32(TxbxStopOtstupActive.Text);
                if (item.NameParam == "TYPEGRID") item.ValueString = CmbxTypeGrid.SelectedItem.ToString();
                if (item.NameParam == "TYPELOTCOUNT") item.ValueString = CmbxTypeCreateOrders.SelectedItem.ToString();
                // With a type-order entry selected, exactly one of the two flags ends up true;
                // with no selection (index -1), both become false.
                if (item.NameParam == "TYPEORDER") item.ValueBool = Convert.ToBoolean(CmbxTypeOrder.SelectedIndex == 0);
                if (item.NameParam == "ISSTOPORDER") item.ValueBool = Convert.ToBoolean(CmbxTypeOrder.SelectedIndex == 1);
                if (item.NameParam == "LEVELS") item.ListDouble = listLev;
                if (item.NameParam == "PROFITLEVELS") item.ListDouble = listProfitSell;
                if (item.NameParam == "QTYLEVELS") item.ListDouble = listQ;
                if (item.NameParam == "STOPLEVELS") item.ListDouble = listStop;
                if (item.NameParam == "TYPELEVELACTION") item.ListInt = listLevelAction;
                if (item.NameParam == "TYPECURLEVELACTION") item.ListInt = listLevelACurAction;
                if (item.NameParam == "LEVELLASTACTIONTIME") item.ListString = listLevelLastActionTime;
                if (item.NameParam == "TYPEORDERLEVELS") item.ListString = listTypeOrder;
                if (item.NameParam == "OPERATIONLEVELS") item.ListString = listOperation;
                if (item.NameParam == "CREATELEVELS") item.ListBool = listLevelCreate;
            }
            // Runs after the parameters are written and adds trade entries for levels marked
            // LevelCreate.
            CreateLevels(robot);
        }
        #endregion

     
        /// <summary>
        /// Создаст уровни и передаст в ТрейдЛист
        /// </summary>
        /// <param name="robot"></param>
        void CreateLevels(BaseRobotModel robot)
        {
            // For each level with LevelCreate set, builds a trade entry plus one opening deal. It
            // skips a level when the trade list already holds a trade whose OpenTradeModel.Tag
            // equals the level's tag, so repeated saves add nothing twice.
            bool isDeal = false;
            TradesOpen levTr;
            DealsOpenClose deal;
            foreach (var level in _levels)
            {
                if (!level.LevelCreate)
                    continue;

                isDeal = false;

                for (var j = 0; j < robot.TradeList.Count; j++)                
                {
                    // The tag is the level price formatted with the current culture, then "_" and
                    // the order type. For example, level 105.5 with "Стоп" gives "105.5_Стоп", or
                    // "105,5_Стоп" under a comma-decimal culture. Only the open trade's tag is
                    // compared here, not the stop-order tag.
                    if (level.Level.ToString() + "_" + level.TypeOrder == robot.TradeList[j].OpenTradeModel.Tag)
                    {
                        isDeal = true;
                    }
                }

                if (isDeal)
                    continue;

                levTr = new TradesOpen();

                // Quantity is stored as an absolute value because direction comes from Operation,
                // where any value other than "BUY" becomes "SELL". Price and signal price are both
                // the level price.
                levTr.OpenTradeModel.Balance = Math.Abs(level.Quantity);
                levTr.OpenTradeModel.Quantity = Math.Abs(level.Quantity);
                levTr.OpenTradeModel.Status = CfgBelbeNor.Performed;
                levTr.OpenTradeModel.Seccode = robot.Instrument;
                levTr.OpenTradeModel.ClassCode = robot.TypeClassCode;
                // new DateTime() is the default value (year 1, midnight), not the current time;
                // the deal below uses the same value.
                levTr.OpenTradeModel.Date = new DateTime();
                levTr.OpenTradeModel.Operation = level.Operation == "BUY" ? "BUY" : "SELL";
                levTr.OpenTradeModel.Tag = level.Level.ToString() + "_" + level.TypeOrder;
                levTr.OpenTradeModel.Id = "0";
                levTr.OpenTradeModel.SignalPrice = level.Level;
                levTr.OpenTradeModel.Price = level.Level;

                levTr.Symbol = robot.Instrument;
                levTr.ClassCode = robot.TypeClassCode;

                deal = new DealsOpenClose();
                // The deal mirrors the trade: BUY maps to LONG and anything else to SHORT, and the
                // level tag is kept as CommentDeal.
                deal.Direction = level.Operation == "BUY" ? "LONG" : "SHORT";
                deal.CommentDeal = level.Level.ToString() + "_" + level.TypeOrder;
                deal.DateDeal = new DateTime();
                deal.OperationDeal = level.Operation == "BUY" ? "BUY" : "SELL";
                deal.PriceDeal = level.Level;
                deal.SeccodeDeal = robot.Instrument;
                deal.QuantityDeal = Math.Abs(level.Quantity);

                levTr.Deals.Add(deal);

                robot.TradeList.Add(levTr);
            }
        }

        /// <summary>
        /// Обновить переменные робота если они обновленны в скрипте
        /// изменились в протоколе оптимизации
        /// </summary>
        void SetVariableScript(Script logic)
        {
            // GetFields without flags returns the public fields of the script's runtime type; only
            // fields holding a ParamOptimization are used.
            FieldInfo[] fies = logic.GetType().GetFields();

            FieldInfo field;

            for (int i = 0; i < fies.Length; i++)
            {
                field = fies[i];
                object fild = field.GetValue(logic);

                ParamOptimization paramOptim;

                if (fild is ParamOptimization)
                {
                    paramOptim = fild as ParamOptimization;
                    // The field name is written into the ParamOptimization object itself, even
                    // when that object is not added below.
                    paramOptim.NameVariable = field.Name;

                    // A parameter is added only if none in the robot already has this
                    // NameVariable, so values loaded from a saved robot keep precedence over the
                    // script's own objects.
                    var lastParam = _robot.ParamOptimizationsRobot.Count(k => k.NameVariable == field.Name);
                    if (lastParam == 0)
                        _robot.ParamOptimizationsRobot.Add(paramOptim);

                }
            }
        }

        private void BtnAddSellLevel_Click(object sender, RoutedEventArgs e)
        {
            // New manual levels start as SELL. The dialog edits this object, and the level is kept
            // only when DialogResult is true.
            LevelHedg levelNew = new LevelHedg();
            levelNew.Operation = "SELL";
            AddNewLevel form = new AddNewLevel(levelNew);
            form.ShowDialog();
            var letest = form.DialogResult;
            if (letest == true)
            {
                _levels.Add(levelNew);
                DtgdSellLevel.ItemsSource = _levels.OrderByDescending(o => o.Level);
            }
        }

        private void BtnDeleteSellLevel_Click(object sender, RoutedEventArgs e)
        {

            // An empty grid skips the confirmation, but the grid is still rebound at the end.
            if (DtgdSellLevel.Items.Count > 0)
            {

                LevelHedg levelNew;

                if (new DialogOkCancel("Удалить уровень?", "Внимание").Result == MessageBoxResult.OK)
                {
                    // Selected rows are walked from last to first. Each level's tag is queued in
                    // _levelDel before the object leaves _levels, so trades already placed on it
                    // can still be found by CheckCurrentLevel and DelFromTradeList.
                    int i = DtgdSellLevel.SelectedItems.Count - 1;

                    while (i >= 0)
                    {
                        levelNew = DtgdSellLevel.SelectedItems[i] as LevelHedg;
                        if (levelNew != null)
                        {
                            string s = levelNew.Level.ToString() + "_" + levelNew.TypeOrder;
                            DelLevelAndKill(s);
                            _levels.Remove(levelNew);
                        }
                        i--;
                    }
                }
               
            }

            DtgdSellLevel.ItemsSource = _levels.OrderByDescending(o => o.Level);
        }

        void DtgdSellLevel_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            if (grid == null) return;

            // Editing is offered only when exactly one row is selected, and the dialog works on
            // that level object. The grid is rebound whatever the outcome, so a changed price
            // re-sorts.
            if (DtgdSellLevel.SelectedItems.Count == 1)
            {
                AddNewLevel form = new AddNewLevel(grid.SelectedItem as LevelHedg);
                form.ShowDialog();
            }
            DtgdSellLevel.ItemsSource = _levels.OrderByDescending(o => o.Level);
        }

        private void BtnCreateLevel_Click(object sender, RoutedEventArgs e)
        {
            LevelHedg levelNew;

            // With the checkbox ticked, every current level is queued for deletion by tag and the
            // collection is cleared, so the new ladder replaces the old one. Otherwise new levels
            // are appended to the existing ones.
            bool? act = ChbxOnlyNewLevel.IsChecked;

            if (act == true)
            {
                foreach (var level in _levels)
                {
                    var s = level.Level.ToString() + "_" + level.TypeOrder;
                    DelLevelAndKill(s);
                }

                _levels.Clear();
            }

            // Start price, profit and step are parsed before any level is built. Bad text throws
            // here, after the clearing above has already happened.
            double levStart = Convert.ToDouble(TxbxStrartPrice.Text);
            int profit = Convert.ToInt32(TxbxProfit.Text);
            int step = Convert.ToInt32(TxbxStepLedder.Text);

            // Levels above the start are built unless the mode is "Нижняя": level i is start +
            // step·minStep·(i+1). Limit orders sell here and stop orders buy. For example, start
            // 100, step 5, minStep 0.01 and two levels with limit orders give SELL at 100.05 and
            // 100.10.
            if (CmbxTypeCreateOrders.SelectedItem.ToString() != "Нижняя")
            {
                // The count text is re-parsed on each pass; zero or a negative count produces no
                // levels.
                for (int i = 0; i < Convert.ToInt32(TxbxCountLevel.Text); i++)
                {
                    levelNew = new LevelHedg();

                    levelNew.Level = levStart + step * _minStep * (i + 1);
                    levelNew.Quantity = Convert.ToDouble(TxbxQty.Text);
                    levelNew.LevelAction = Convert.ToInt32(TxbxLevelAction.Text);
                    levelNew.TypeOrder = CmbxTypeOrder.SelectedItem.ToString() == "Лимитная" ? "Лимитная" : "Стоп";
                    levelNew.Operation = CmbxTypeOrder.SelectedItem.ToString() == "Лимитная" ? "SELL" : "BUY";
                    // The profit price lies profit·minStep away on the favourable side: above the
                    // level for BUY, below it for SELL. With profit 10 and minStep 0.01, a SELL at
                    // 100.05 gets 99.95.
                    levelNew.LevelProfit = levelNew.Operation == "BUY" ? levelNew.Level + profit * _minStep : levelNew.Level - profit * _minStep;
                    _levels.Add(levelNew);
                }
            }

            // Levels below the start are built unless the mode is "Расчитываемая", mirroring the
            // loop above: start − step·minStep·(i+1), with limit orders buying and stop orders
            // selling. The example values give BUY at 99.95 and 99.90 with profit prices 100.05
            // and 100.00; "Фиксированная" runs both loops.
            if (CmbxTypeCreateOrders.SelectedItem.ToString() != "Расчитываемая")
            {
                for (int i = 0; i < Convert.ToInt32(TxbxCountLevel.Text); i++)
                {
                    levelNew = new LevelHedg();

                    levelNew.Level = levStart - step * _minStep * (i + 1);
                    levelNew.Quantity = Convert.ToDouble(TxbxQty.Text);
                    levelNew.LevelAction = Convert.ToInt32(TxbxLevelAction.Text);
                    levelNew.TypeOrder = CmbxTypeOrder.SelectedItem.ToString() == "Лимитная" ? "Лимитная" : "Стоп";
                    levelNew.Operation = CmbxTypeOrder.SelectedItem.ToString() == "Лимитная" ? "BUY" : "SELL";
                    levelNew.LevelProfit = levelNew.Operation == "BUY" ? levelNew.Level + profit * _minStep : levelNew.Level - profit * _minStep;
                    _levels.Add(levelNew);
                }
            }

            DtgdSellLevel.ItemsSource = _levels.OrderByDescending(o => o.Level);
        }


        /// <summary>
        /// Добавит уровень для удаления и закрытия
        /// </summary>
        /// <param name="lev"></param>
        void DelLevelAndKill(string lev)
        {
            // Tags are appended without a duplicate check, so a tag queued twice appears twice and
            // is reported twice by CheckCurrentLevel.
            _levelDel.Add(lev);
        }

        /// <summary>
        /// Проверит какие трейды мы должны закрыть (на какие номера уровней они установлены)
        /// </summary>
        /// <returns></returns>
        public string CheckCurrentLevel()
        {
            // Returns each pending tag that still has trades, followed by "/", for example
            // "99.9_Лимитная/". An empty string means nothing to close, and a tag matching several
            // trades is appended once per trade.
            var result = "";

            //берем номер удаляемого уровня
            int del = _levelDel.Count - 1;

            // Walking backwards keeps the indices valid when RemoveAt drops a tag.
            while (del >= 0)
            {
                var level = _levelDel[del];
                bool isDel = true;

                //уровень снова есть в коллекции - удалять не нужно
                foreach (var levelHedg in _levels)
                {
                    // A pending tag whose level exists again, for example after regenerating the
                    // same ladder, is dropped from the queue so its trades are not closed.
                    if (levelHedg.Level.ToString() + "_" + levelHedg.TypeOrder == level)
                    {
                        _levelDel.RemoveAt(del);
                        isDel = false;
                        break;
                    }
                }

                // Tags with no matching level stay in _levelDel, so a later DelFromTradeList still
                // sees them.
                if (isDel)
                {
                    //перебираем все трейды
                    foreach (var levelTradesOpen in _robot.TradeList)
                    {
                        //при нахождии трейда с удаляемым уровнем
                        if (levelTradesOpen.OpenTradeModel.Tag == level || levelTradesOpen.OpenStopOrderTradeModel.Tag == level)
                        {
                            result = result + level + "/";
                        }
                    }
                }
                del--;
            }
            return result;

        }




        /// <summary>
        /// Помечает для удаления трейды с закрытыми уровнями
        /// </summary>
        public void DelFromTradeList()
        {
            // Sets the robot-wide flag, then flags each trade whose open or stop-order tag matches
            // a pending tag. Trades are only marked, not removed, and _levelDel is not cleared.
            // Calling CheckCurrentLevel first prunes the tags of re-created levels; otherwise
            // their trades are marked too.
            _robot.IsDelTradeOpenFromTradeList = true;

            int i = _levelDel.Count - 1;
            TradesOpen itDel;

            while (i >= 0)
            {
                string level = _levelDel[i];
                int j = _robot.TradeList.Count - 1;

                while (j >= 0)
                {
                    itDel = _robot.TradeList[j];

                    if (itDel.OpenTradeModel.Tag == level || itDel.OpenStopOrderTradeModel.Tag == level)
                    {
                        _robot.TradeList[j].IsDelTradeOpen = true;
                    }
                    j--;
                }
                i--;
            }
        }

        #region GRH


        private void ChbxIsUseCommonProfit_OnChecked(object sender, RoutedEventArgs e)
        {
            // The column is found by its header text "PROFIT", so a different header in the grid
            // definition leaves it untouched.
            foreach (var column in DtgdSellLevel.Columns)
            {
                if (column.Header.ToString() == "PROFIT")
                    column.Visibility = Visibility.Collapsed;
            }
        }

        private void ChbxIsUseCommonProfit_OnUnchecked(object sender, RoutedEventArgs e)
        {
            foreach (var column in DtgdSellLevel.Columns)
            {
                if (column.Header.ToString() == "PROFIT")
                    column.Visibility = Visibility.Visible;
            }
        }

        private void BtnSetMarketPrice_Click(object sender, RoutedEventArgs e)
        {
            GetCurMarketPrice();
        }

        /// <summary>
        /// Выбор типа сетки
        /// </summary>
        private void CmbxTypeGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;

            // A cleared selection leaves every panel as it was.
            if (combo == null || combo.SelectedItem == null) return;

            // Every level-related control is hidden first and shown again only for
            // CfgLedder.TypeGridSimple, so any other grid type shows just the common fields.
            TxblProfit.Visibility = Visibility.Collapsed;
            TxbxProfit.Visibility = Visibility.Collapsed;
            TxblLevelAction.Visibility = Visibility.Collapsed;
            TxbxLevelAction.Visibility = Visibility.Collapsed;
            TxblDistanceActivatedBuyOpenOrders.Visibility = Visibility.Collapsed;
            TxbxDistanceActivatedBuyOpenOrders.Visibility = Visibility.Collapsed;
            CmbxTypeCreateOrders.Visibility = Visibility.Collapsed;
            TxblTypeCreateOrders.Visibility = Visibility.Collapsed;
            ChbxOnlyNewLevel.Visibility = Visibility.Collapsed;
            TxblOnlyNewLevel.Visibility = Visibility.Collapsed;
            BtnCreateLevel.Visibility = Visibility.Collapsed;
            BtnAddSellLevel.Visibility = Visibility.Collapsed;
            BtnDeleteSellLevel.Visibility = Visibility.Collapsed;
            TxblLevelBuySell.Visibility = Visibility.Collapsed;
            DtgdSellLevel.Visibility = Visibility.Collapsed;

            if (combo.SelectedItem.ToString() == CfgLedder.TypeGridSimple)
            {
                TxblProfit.Visibility = Visibility.Visible;
                TxbxProfit.Visibility = Visibility.Visible;
                TxblLevelAction.Visibility = Visibility.Visible;
                TxbxLevelAction.Visibility = Visibility.Visible;
                TxblDistanceActivatedBuyOpenOrders.Visibility = Visibility.Visible;
                TxbxDistanceActivatedBuyOpenOrders.Visibility = Visibility.Visible;
                CmbxTypeCreateOrders.Visibility = Visibility.Visible;
                TxblTypeCreateOrders.Visibility = Visibility.Visible;
                ChbxOnlyNewLevel.Visibility = Visibility.Visible;
                TxblOnlyNewLevel.Visibility = Visibility.Visible;
                BtnCreateLevel.Visibility = Visibility.Visible;
                BtnAddSellLevel.Visibility = Visibility.Visible;
                BtnDeleteSellLevel.Visibility = Visibility.Visible;
                TxblLevelBuySell.Visibility = Visibility.Visible;
                DtgdSellLevel.Visibility = Visibility.Visible;
            }
        }

        private void CmbxTypeOrder_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;

            // The panel is disabled before the null check, so clearing the selection also leaves
            // it disabled. It is enabled only for "Стоп".
            GridOtsupStop.IsEnabled = false;

            if (combo == null || combo.SelectedItem == null) return;

            if (combo.SelectedItem.ToString() == "Стоп")
                GridOtsupStop.IsEnabled = true;
        }

        #endregion


    }
}
