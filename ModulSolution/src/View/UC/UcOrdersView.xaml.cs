namespace ModulSolution.View.UC
{
    using System.Windows;
    using System.Windows.Controls;
    using ModulSolution.Library;
    using ModulSolution.Model;
    using ModulSolution.View.Forms;
    using Adapter;
    using DevExpress.Xpf.Docking;
    using DralaTec.Model;
    using System.Collections.Generic;
    using ModulSolution.View.UC.OrderViewContorl;

    /// <summary>
    /// Interaction logic for UcOrdersView.xaml
    /// </summary>
    public partial class UcOrdersView
    {
        // Модель ордеров
        private OrderOpenCloseTypeModel _model;

        // Имя модуля
        private string _nameModul;

        // Новый робот ?
        bool _newRobot = true;

        // Первая загрузка формы ?
        private bool _firstLoad;

        // Стоп-ордера робота, переданные из формы
        private StopOrdersForRobotModel _realSendStopOrderFromForm;

        // Модель видимости реальных серий
        private OrderOpenCloseTypeModel _visibleRealSeries;

        // Модель события
        private OrderOpenCloseTypeModel _modelEvents;

        // Выбранный элемент стратегииа
        private StratetgyItem _stratetgyItem;

        // Терминалы
        private AllTerminals _allTerminals;

        // Созданные страницы настроек по пунктам дерева
        private readonly Dictionary<object, UIElement> _pages = new Dictionary<object, UIElement>();

        /// <summary>
        /// Модель ордеров, которую правят страницы настроек
        /// </summary>
        public OrderOpenCloseTypeModel CurrentOrderOpenCloseTypeModel => _model;

        /// <summary>
        /// Робот, ордера которого правятся (задает окно робота), и серия, выбранная ему главной
        /// </summary>
        public BaseRobotModel Robot { get; set; }
        public BelbeNor.BaseClass.ICandlesSeries MySeries { get; set; }

        /// <summary>
        /// Закрыть форму
        /// </summary>
        public delegate void CloseForm();

        /// <summary>
        /// Выбор полей для теста
        /// </summary>
        public delegate void SaveForTest();

        /// <summary>
        /// Закрыть событие
        /// </summary>
        public event CloseForm OnCloseForm;

        /// <summary>
        /// Выбрать поля
        /// </summary>
        public event SaveForTest OnSaveForTest;
       
        /// <summary>
        /// Инициализация компонентов
        /// </summary>
        public UcOrdersView()
        {
            // InitializeComponent builds the tree and the GridWizard grid from the XAML and wires
            // SelectedItemChanged to TrvSetting_OnSelectedItemChanged. Fields generated for named
            // elements such as TrvOrders, TwiOpenOrders or GridWizard stay null until this call
            // returns, so no code touching them may run before it.
            InitializeComponent();
        }

        #region Новый робот ? 
        /// <summary>
        /// Новый робот ?
        /// </summary>
        public bool NewRobot { get; set; } = true;
        #endregion

        #region Взимозависимые параметры из ордеров

        #region Авто-стоп 
        /// <summary>
        /// Взимозависимые параметры из ордеров. Авто-стоп
        /// </summary>
        public void SetCollapsedAutoStop()
        {
        }
        #endregion // Авто-стоп

        #region Ребаланс
        /// <summary>
        /// Взимозависимые параметры из ордеров. Ребаланс
        /// </summary>
        public void SetCollapsedRm()
        {
        }
        #endregion

        #region Опционный реадйер
        /// <summary>
        /// Взимозависимые параметры из ордеров. Опционный реадйер
        /// </summary>
        public void SetCollapsedOptionRehedger()
        {
        }
        #endregion

        #region Тестирование
        /// <summary>
        /// Взимозависимые параметры из ордеров. Тестирование
        /// </summary>
        public void SetCollapsedTest()
        {
        }
        /// <summary>
        /// Взимозависимые параметры из ордеров. Тестирование. Установить параметры Эмуляции GlassView по умолчанию
        /// </summary>
        public void SetCollapsedTestGlassView()
        {
        }
        #endregion

        #region Выбор контроля над счетами 
        /// <summary>
        /// Взимозависимые параметры из ордеров. Выбор контроля над счетами
        /// </summary>
        public void SetColorControl()
        {
        }
        #endregion

        #region Таблица сделок
        /// <summary>
        /// Взимозависимые параметры из ордеров. Таблица сделок
        /// </summary>
        public void SetCollapsedCopyDeals()
        {
        }
        #endregion

        #region Pairs Trading
        /// <summary>
        /// Взимозависимые параметры что инструмент <code>#PAIRS_TRADING</code> существует
        /// </summary>
        public void SetCollapsedPairTrade()
        {
        }
        #endregion

        #region Portfel testing
        /// <summary>
        /// Взимозависимые параметры что инструмент существует
        /// </summary>
        public void SetCollapsedPortfelTesting()
        {
        }
        #endregion
        #endregion

        #region Выбор TreeViewItem
        /// <summary>
        /// Выбор TreeViewItem
        /// </summary>
        private void TrvSetting_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_model == null || e.NewValue == null) return;
            // Each page is created once and then shown again, so its edits stay until saving.
            if (!_pages.TryGetValue(e.NewValue, out var page))
            {
                if (e.NewValue == TwiOpenOrders)
                {
                    var open = new UcOpenOrdersView(_model, this, _nameModul ?? "");
                    open.LoadInitialSettings();
                    page = open;
                }
                else if (e.NewValue == TwiPostponedOrders) page = new UcPostponedOrdersView(_model, this, _realSendStopOrderFromForm, _nameModul);
                else if (e.NewValue == TwiActiveDeactiveOrders) page = new UcActiveDeactiveOrders(_model, this, _nameModul);
                else if (e.NewValue == TwiOrderByCloseTime) page = new UcOrderByCloseTime(_model, this, _nameModul);
                else if (e.NewValue == TwiChart) page = new UcChartService(_model, this);
                else if (e.NewValue == TwiComission) page = new UcComissionTrading(_allTerminals, _model, this);
                else if (e.NewValue == TwiCommon) page = new UcCommonService(_model, this);
                else if (e.NewValue == TwiSeriesData) page = new UcSaveSeriesData(_model, this);
                else if (e.NewValue == TwiGlass) page = new UcGlassSetting(_model.GlassSetting, this);
                if (page == null) return;
                _pages[e.NewValue] = page;
            }
            GridWizard.Children.Clear();
            GridWizard.Children.Add(page);
        }
        #endregion

        
        #region Проверка параметров изменения состояния активный/Неактивный 
        /// <summary>
        /// Проверка параметров изменения состояния активный/Неактивный
        /// </summary>
        public bool CheckParamValueActiveDeactive()
        {
            // The check reports success for every call, so a caller that gates switching between
            // active and inactive on this result always goes ahead.
            return true;
        }
        #endregion

        #region Методы


        #region Загрузка первоначальных настроек 
        /// <summary>
        /// Загрузка первоначальных настроек
        /// </summary>
        public void LoadInitialSettings(Adapter.AllTerminals allTerminals, StratetgyItem stratetgyItem, OrderOpenCloseTypeModel model, StopOrdersForRobotModel realSendStopOrderFromForm, string nameModul)
        {
            _allTerminals = allTerminals;
            _stratetgyItem = stratetgyItem;
            _model = model;
            _realSendStopOrderFromForm = realSendStopOrderFromForm;
            _nameModul = nameModul;
            _firstLoad = true;
            _pages.Clear();
            GridWizard.Children.Clear();
            if (TwiOpenOrders.IsSelected) TwiOpenOrders.IsSelected = false;
            TwiOpenOrders.IsSelected = true;
        }
        #endregion // Загрузка первоначальных настроек

        #region Возникновение события закрытия формы 
        /// <summary>
        /// Возникновение события закрытия формы
        /// </summary>
        public void Raise_CloseForm()
        {
            OnCloseForm?.Invoke();
        }
        #endregion // Возникновение события закрытия формы 

        #region Возникновение события когда выбраны поля для теста
        /// <summary>
        /// Возникновение события когда выбраны поля для теста
        /// </summary>
        public void Raise_SaveForTest()
        {
            OnSaveForTest?.Invoke();
        }
        #endregion

        #region Сохранение модели для тестирования
        /// <summary>
        /// Сохранение модели для тестирования
        /// </summary>
        public void SaveTestInitialSettings(OrderOpenCloseTypeModel model, bool isGlassView = false)
        {
            Raise_SaveForTest();
            if (model != null && _model != null && model != _model) model.Copy(_model);
        }
        #endregion

        #region Сохранение первоначальных настроек
        /// <summary>
        /// Сохранение первоначальных настроек
        /// </summary>
        /// <param name="model">Модель для сохранения</param>
        public void SaveInitialSettings(OrderOpenCloseTypeModel model)
        {
            Raise_CloseForm();
            if (model != null && _model != null && model != _model) model.Copy(_model);
        }
        #endregion

        #region Изменение параметров
        /// <summary>
        /// Изменение параметров
        /// </summary>
        /// <param name="model">Модель для сохранения</param>
        public bool ChagneParam(OrderOpenCloseTypeModel model)
        {
            // The result is true for any model passed in, null included, since the model is not
            // read before returning; callers relying on false to reject a change never get it from
            // here.
            return true;
        }
        #endregion
        #endregion
}
}
