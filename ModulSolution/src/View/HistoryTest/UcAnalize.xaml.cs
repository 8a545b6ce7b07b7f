namespace ModulSolution.View.HistoryTest
{
    using ModulSolution.AdditionalClass;
    using ModulSolution.HelpClass.SortingClass;
    using ModulSolution.Model;
    using DralaTec.Model;
    using BelbeNor;
    using BelbeNor.BaseClass;
    using BelbeNor.CalcClasses.OptimizationClass;
    using BelbeNor.Common;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for UcAnalize.xaml
    /// </summary>
    public partial class UcAnalize : UserControl
    {
        /// <summary>
        /// Signals found by the last SetParam call; cleared at the start of each call and then
        /// replaced by a new collection.
        /// </summary>
        private ObservableCollection<AnalizeSignalModel> _listSignals;

        public UcAnalize()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds both charts and the signal list for the selected asset of a finished test. An
        /// early return after the clear leaves the previous grid source in place with its rows
        /// emptied.
        /// </summary>
        public void SetParam(BaseRobotModel brm)
        {
            //Очищаем список проанализированных сигналов
            _listSignals?.Clear();

            //Если испытание было завершено по ошибке, то нет смысла его анализировать,
            //т.к. в любой момент может выскочить NaNExceptions
            var task = (ModelHistory) brm.Task;
            // A test that ended with an error is not analysed at all, so the charts also keep
            // their previous state.
            if (task.Status == ScriptStatusEts.WhithError)
                return;

            //Формирую данные для графика
            var assetParam = brm.Param.Asset.FirstOrDefault(a => a.Name == brm.SelectAsset.Name);

            // FirstOrDefault yields null when no asset matches SelectAsset.Name; the child
            // controls and the line below then receive that null.
            AnalyzeMaeMfeUc.SetParam(assetParam);
            PeriodProfit.SetParam(assetParam);

            //Список проанализированных сигналов
            _listSignals = new ObservableCollection<AnalizeSignalModel>();

            var currentProperty = assetParam.ListDataForCalcIndicatrors;

            // Starts at 1, so the first statistic point is never checked; an empty or single-point
            // list gives an empty grid.
            for (var i = 1; i < currentProperty.Count; i++)
            {
                //Заполняю данные без доп анализа
                var currenStn = currentProperty[i];

                //Заполняем список сигналов
                var dtp = new AnalizeSignalModel {CurrentStatistic = currenStn};

                //Между сделками мы получили сигнал и установается только 1 рабочая сделка
                if (currenStn.Signal[SignalState.Work] > 0 && currenStn.Signal[SignalState.New] == 0 && currenStn.Signal[SignalState.Main] == 0
                    && currenStn.Signal[SignalState.Close] == 0 && currenStn.Signal[SignalState.Virtual] == 0 && currenStn.Signal[SignalState.Calc] == 0
                    && currenStn.Signal[SignalState.Control] == 0 && currenStn.Signal[SignalState.Off] == 0) //На каждом баре рассчитывается статистика, которая не используется в расчетах
                {
                    //Определяем следующую статистику, которую не должно быть или очень маловероятно, что посчитают в этот момент
                    //Следующего элемента массива нету, значит сигнал не дошел до выставления сделки
                    if (i == currentProperty.Count - 1)
                    {
                        // A work signal on the last point has no following point to confirm an
                        // order, so it is listed as an error.
                        dtp.CommentLine = "Не успели выставить.\r\nНет следующей временной точки.";
                        dtp.TypeLine = TypeLineForAnalize.Error;
                        _listSignals.Add(dtp);
                        continue; //следующий элемент
                    }

                    //Определяем следующую статистику, которая создается из потока следующего бара, т.к. это может приводить к расхождениям
                    var nextStn = currentProperty[i + 1];

                    //Поскольку в списке данные по баркам (данными по статистике) которые предыдущие сделки используют для отображения на графиках, то рабочая сделка
                    //может установится и не на следующем баре 
                    //Выясняю, была ли сделана какая-либо операция с ТС. Если есть Заявки на открытие, то это считаем, что мы отправили заявку. 
                    //Если нету заявок - фиксирую ошибку, как очень крупную
                    if (nextStn.EditDealCount == 0 && nextStn.GetListDealByState(DealState.WaitingActive).Count == 0
                        && nextStn.GetListDealByState(DealState.WaitingAcceptFromIDealer).Count == 0 && nextStn.GetListDealByState(DealState.WatingNewOnServer).Count == 0)
                    {
                        // The next point shows no edited deals and no deal waiting in any of the
                        // three pending states, so the signal produced no order.
                        dtp.CommentLine = $"Были сделки, но не выставили.\r\nDateStat={currenStn.DateStat}-{nextStn.DateStat}";
                        dtp.TypeLine = TypeLineForAnalize.YellowBold;
                        _listSignals.Add(dtp);
                        continue; //следующий элемент
                    }

                    //Мы установили заявку на следующем баре, это значит, что рабочая сделка поступила на сервер раньше, чем мы установили статистику. Ошибки не должно возникнуть
                    //После поступления заявки статистика должна учесть сделки
                    if (nextStn.DateStat > currenStn.DateStat)
                    {
                        // A signal matched here is listed once as Normal and skips the check below.
                        dtp.CommentLine = $"Поступил новый бар.\r\nDateStat={currenStn.DateStat}-{nextStn.DateStat}";
                        dtp.TypeLine = TypeLineForAnalize.Normal;
                        _listSignals.Add(dtp);
                        continue; //следующий элемент
                    }

                    //Если мы не выставили заявку на следующем баре, но мы наблюдаем в нее фиксации сделки
                    //То это практически 100%ная ошибка
                    if (nextStn.EditDealCount > 0 || nextStn.GetListDealByState(DealState.WaitingActive).Count > 0
                        || nextStn.GetListDealByState(DealState.WaitingAcceptFromIDealer).Count > 0 || nextStn.GetListDealByState(DealState.WatingNewOnServer).Count > 0)
                    {
                        // Reached only when the next point shows deal activity, because the
                        // no-activity case already continued above.
                        dtp.CommentLine = $"Проскочил стат.\r\nDateStat={currenStn.DateStat}-{nextStn.DateStat}";
                        dtp.TypeLine = TypeLineForAnalize.Error;
                        _listSignals.Add(dtp);
                    }
                }
            }

            // The grid is bound to the collection built in this call; the next call replaces it.
            DtgdAnalizeSignals.ItemsSource = _listSignals;
        }

        /// <summary>
        /// Обработка выбора сигналов в списке
        /// </summary>
        private void DtgdAnalizeSignals_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (DtgdAnalizeSignals.SelectedItems == null) return;

            // The collected ids are not used after the loop.
            var idsdealSelect = new List<int>();
            foreach (var obj in DtgdAnalizeSignals.SelectedItems)
                idsdealSelect.Add(((AnalizeSignalModel) obj).IdDealForSelect);
        }

        private void DtgdDeals_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DtgdDeals.SelectedItem == null) return;
            // The selected row is assumed to be an IStatisticDeal; any other type makes the cast
            // null and the call throws.
            SelfStrategy.WindowForLog.Instance().WriteLog((DtgdDeals.SelectedItem as IStatisticDeal).ConvertToString());
        }
    }
}
