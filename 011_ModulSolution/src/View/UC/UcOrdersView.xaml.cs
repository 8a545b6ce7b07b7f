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
        }
        #endregion // Загрузка первоначальных настроек

        #region Возникновение события закрытия формы 
        /// <summary>
        /// Возникновение события закрытия формы
        /// </summary>
        public void Raise_CloseForm()
        {
        }
        #endregion // Возникновение события закрытия формы 

        #region Возникновение события когда выбраны поля для теста
        /// <summary>
        /// Возникновение события когда выбраны поля для теста
        /// </summary>
        public void Raise_SaveForTest()
        {
        }
        #endregion

        #region Сохранение модели для тестирования
        /// <summary>
        /// Сохранение модели для тестирования
        /// </summary>
        public void SaveTestInitialSettings(OrderOpenCloseTypeModel model, bool isGlassView = false)
        {
        }
        #endregion

        #region Сохранение первоначальных настроек
        /// <summary>
        /// Сохранение первоначальных настроек
        /// </summary>
        /// <param name="model">Модель для сохранения</param>
        public void SaveInitialSettings(OrderOpenCloseTypeModel model)
        {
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
