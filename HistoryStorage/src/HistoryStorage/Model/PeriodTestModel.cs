using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BelbeNor;
using DralaTec.Model;
using HistoryStorage.Logic;
using BelbeNor.Models;

namespace HistoryStorage.Model
{
    /// <summary>
    /// хранит настройки тестируемех ценн
    /// </summary>
    public class PeriodTestModel:ViewModelBase
    {
        /// <summary>
        /// Starts as an empty string rather than null, so it can be read before any instrument is
        /// chosen.
        /// </summary>
        private string _symbolFromManyTest = "";
        private int _numberTest = 0;
        private ISymbolDetailModel _symbolDetail;
        private int _candleCountVisibleOnChart;
        private string _progressTets;
        private bool _isTickTestFromFile;
        private bool _isOneSource;
        private List<ISymbolDetailModel> _symbolsDetail;
        private int _countCandleMaxOnSeries;
        private DateTime _dateMaxOnSeries;
        private bool _allPeriod;
        private bool _barCountPeriod;
        private int _barCount;
        private int _barCountCur;
        private bool _mostRecentPeriod;
        private int _mostRecentCount;
        private string _mostRecentType;
        private DateTime _startPeriodMostRecentPeriod;
        private DateTime _maxDateMostRecentPeriod;
        private bool _varPeriod;
        private string _varPeriodType;
        private DateTime _startVarPeriod;
        private DateTime _endVarPeriod;
        private int _startBarPeriod;
        private int _endBarPeriod;
        private bool _isChangePeriod;
        private bool _isTimePeriod;
        private DateTime _startTimePeriod;
        private DateTime _endTimePeriod;
        private bool _isCommonTest;
        private bool _isStepTest;
        private bool _isExactTesting;
        private bool _isPause;
        private DateTime _lastTimeUpdateStep;
        private int _curStepTesting;
        private int _speedChange;
        private int _speedChangeTime;
        private bool _isOneStep;
        private int _curTestElemet;
        private int _countTestElements;
        private List<ReadFromFiles> _listSource;
        private List<BelbeNor.Table.IOrdersLog> _listOrdersLog;
        private List<HistoryStorage.Qsh.Reader.OrdLogEntry> _listOrdersLogQsh;
        /// <summary>
        /// Start and end indices into whichever order log list is in use for this test.
        /// </summary>
        private int _startIndexOrdersLog;
        private int _endIndexOrdersLog;
        private bool _isTestRun;
        private int _candleCount;
        private DateTime _nextDateTime;
        private DateTime _curDateTime;
        private DateTime _dateLastTrade;
        private int _stepNumber;
        private bool _isScanerTest;
        private string _periodTestStirng;
        private bool _isForvardTest;
        private BelbeNor.CommonSettings.Forvard.ForvardSettingModel _forvardSetting;
        private BelbeNor.CommonSettings.Forvard.OptimizationSettingModel _optimizationSetting;

        /// <summary>
        /// All fields keep their defaults here. The lists and settings objects start as null and
        /// the DateTime fields as DateTime.MinValue until they are set from outside.
        /// </summary>
        public PeriodTestModel()
        {
        }


        /// <summary>
        /// В случае тестирования нескольких инструментов, первый попавщийся
        /// </summary>
        public string SymbolFromManyTest
        {
            // This property and NumberTest raise no change notification, so a bound view will not
            // refresh when they change.
            get { return _symbolFromManyTest; }
            set { _symbolFromManyTest = value; }
        }

        /// <summary>
        /// Номер текущего выбранного тестируемого инструмента
        /// </summary>
        public int NumberTest
        {
            get { return _numberTest; }
            set { _numberTest = value; }
        }

        /// <summary>
        /// описание тестируемого инсторумента
        /// </summary>
        public ISymbolDetailModel symbolDetail
        {
            get { return _symbolDetail; }
            set { _symbolDetail = value; ChangedPropertyNotify(); }
        }

    

        /// <summary>
        /// Максимальное количество свечей отрисованное на графике
        /// </summary>
       public int CandleCountVisibleOnChart
        {
            get { return _candleCountVisibleOnChart; }
            set { _candleCountVisibleOnChart = value; ChangedPropertyNotify(); }
        }


        /// <summary>
        /// прогерсс тестирования
        /// </summary>
       public string ProgressTets
        {
            get { return _progressTets; }
            set { _progressTets = value;  ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Если истина, то в историческом файле присутствуют временые метки с точностью до секунды
        /// </summary>
        public bool IsTickTestFromFile
        {
            get { return _isTickTestFromFile; }
            set { _isTickTestFromFile = value; ChangedPropertyNotify(); }
        }

       

        /// <summary>
        /// Если тестируется один инструмент
        /// </summary>
        public bool IsOneSource
        {
            get { return _isOneSource; }
            set { _isOneSource = value; ChangedPropertyNotify(); }
        }


        /// <summary>
        /// Описание инструментов на которых запускается тестирование
        /// </summary>
        public List<ISymbolDetailModel> SymbolsDetail
        {
            get { return _symbolsDetail; }
            set { _symbolsDetail = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Максимальное количество свечей, отрисованых на графике,
        /// т.е количество свечей от начала до текущей информации
        /// </summary>
        public int CountCandleMaxOnSeries
        {
            // Count of candles drawn so far, from the start up to the current data;
            // DateMaxOnSeries holds the matching latest time.
            get { return _countCandleMaxOnSeries; }
            set { _countCandleMaxOnSeries = value;  ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Время последней отрисованной свечи на графике, т.е. максимальное время
        /// </summary>
        public DateTime DateMaxOnSeries
        {
            get { return _dateMaxOnSeries; }
            set { _dateMaxOnSeries = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// 1
        /// Если тестирование будет проходить на всем времени
        /// </summary>
        public bool AllPeriod
        {
            get { return _allPeriod; }
            set { _allPeriod = value; ChangedPropertyNotify(); }
        }

       
        /// <summary>
        /// 2
        /// Если настроен период по количество баров
        /// </summary>
        public bool BarCountPeriod
        {
            get { return _barCountPeriod; }
            set { _barCountPeriod = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Введенное количество баров
        /// </summary>
        public int BarCount
        {
            get { return _barCount; }
            set { _barCount = value;  ChangedPropertyNotify(); }
        }

       /// <summary>
       /// Реальное количество баров
       /// </summary>
       public int BarCountCur
        {
            get { return _barCountCur; }
            set { _barCountCur = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Если настроен период по последнему периоду
        /// </summary>
        public bool MostRecentPeriod
        {
            get { return _mostRecentPeriod; }
            set { _mostRecentPeriod = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Введенное количество последних
        /// </summary>
        public int MostRecentCount
        {
            get { return _mostRecentCount; }
            set { _mostRecentCount = value;  ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Типы последнего периода
        /// </summary>
        public const string MostRecentDay = "День", MostRecentWeek = "Неделя", MostRecentMonth = "Месяц";

        /// <summary>
        /// Тип выбранного последнего, ДЕнь/неделя/месяц
        /// </summary>
        public string MostRecentType
        {
            get { return _mostRecentType; }
            set { _mostRecentType = value;  ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Начальная дата для типа последних периодов от начала
        /// </summary>
        public DateTime StartPeriodMostRecentPeriod
        {
            get { return _startPeriodMostRecentPeriod; }
            set { _startPeriodMostRecentPeriod = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Последняя дата для типа последних периодов от начала
        /// </summary>
        public DateTime MaxDateMostRecentPeriod
        {
            get { return _maxDateMostRecentPeriod; }
            set { _maxDateMostRecentPeriod = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Если настроен плавающий период
        /// </summary>
        public bool VarPeriod
        {
            get { return _varPeriod; }
            set { _varPeriod = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// имя плавающего периода
        /// </summary>
        public string VarPeriodType
        {
            get { return _varPeriodType; }
            set { _varPeriodType = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// начало выбранного периода
        /// </summary>
        public DateTime StartVarPeriod
        {
            get { return _startVarPeriod; }
            set { _startVarPeriod = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Конец выбранного периода
        /// </summary>
        public DateTime EndVarPeriod
        {
            get { return _endVarPeriod; }
            set { _endVarPeriod = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Точно такая же хрень, только определяемая количеством баров
        /// </summary>
        public int StartBarPeriod
        {
            get { return _startBarPeriod; }
            set { _startBarPeriod = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// End bar of the floating period given as a bar number; it pairs with StartBarPeriod.
        /// </summary>
        public int EndBarPeriod
        {
            get { return _endBarPeriod; }
            set { _endBarPeriod = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Если настроен период интревалов дат тестирования
        /// </summary>
        public bool IsChangePeriod
        {
            get { return _isChangePeriod; }
            set { _isChangePeriod = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Если настроено время периода тестирования
        /// </summary>
        public bool IsTimePeriod
        {
            get { return _isTimePeriod; }
            set { _isTimePeriod = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Начало интервала тестирования
        /// </summary>
        public DateTime StartTimePeriod
        {
            get { return _startTimePeriod; }
            set { _startTimePeriod = value;  ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Конец интервала тестирования
        /// </summary>
        public DateTime EndTimePeriod
        {
            get { return _endTimePeriod; }
            set { _endTimePeriod = value;  ChangedPropertyNotify(); }
        }



        /// <summary>
        /// Если тестируем общие интервалы, запуск робота в общем потоке
        /// </summary>
        public bool IsCommonTest
        {
            get { return _isCommonTest; }
            set { _isCommonTest = value;  ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Режим теста - по шагам
        /// </summary>
        public bool IsStepTest
        {
            get { return _isStepTest; }
            set { _isStepTest = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Точное тестирование - по бидам/аскам или среднее
        /// </summary>
        public bool IsExactTesting
        {
            get { return _isExactTesting; }
            set { _isExactTesting = value; ChangedPropertyNotify(); }
        }


        /// <summary>
        /// Задержка теста
        /// </summary>
        public bool IsPause
        {
            get { return _isPause; }
            set { _isPause = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Последние обновление в max скорости самого теста
        /// </summary>
        public DateTime LastTimeUpdateStep
        {
            // Time of the last step update at maximum test speed.
            get { return _lastTimeUpdateStep; }
            set { _lastTimeUpdateStep = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Следующий шаг при тестировании (1 обычный, 0 - паузинг)
        /// </summary>
        public int CurStepTesting
        {
            // Following the description, 1 means a normal step and 0 means paused.
            get { return _curStepTesting; }
            // The value is stored and notified before it is logged, so listeners already see the
            // new step by the time the log line is written.
            set { _curStepTesting = value;
                ChangedPropertyNotify();
                // Every change of the step is written to the log as a warning, so moving the
                // slider often produces many log lines.
                BelbeNor.Logs.Log.MyWriteWarning("StepNumber  слайдер " + value);
            }
        }

        /// <summary>
        /// Скорость тестирования
        /// </summary>
        public int SpeedChange
        {
            get { return _speedChange; }
            // Test speed; SpeedChangeTime holds the minimum for this speed.
            set { _speedChange = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Минимальное значение скорость тестирования
        /// </summary>
        public int SpeedChangeTime
        {
            get { return _speedChangeTime; }
            set { _speedChangeTime = value; ChangedPropertyNotify(); }
        }

       


        /// <summary>
        /// Однократный тест
        /// </summary>
        public bool IsOneStep
        {
            get { return _isOneStep; }
            set { _isOneStep = value;  ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Текущий тестируемый элемент в форме тестирования
        /// </summary>
        public int CurTestElemet
        {
            get { return _curTestElemet; }
            set { _curTestElemet = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Общее количество тестируемых инструментов
        /// </summary>
        public int CountTestElements
        {
            get { return _countTestElements; }
            set { _countTestElements = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// список тестируемых результатов
        /// </summary>
        public List<ReadFromFiles> ListSource
        {
            get { return _listSource; }
            set { _listSource = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Хранит список заявок(стаканов) для данного теста
        /// </summary>
        public List<BelbeNor.Table.IOrdersLog> ListOrdersLog
        {
            get { return _listOrdersLog; }
            set { _listOrdersLog = value; ChangedPropertyNotify(); }
        }


        /// <summary>
        /// Хранит список заявок(стаканов) для данного теста
        /// </summary>
        public List<HistoryStorage.Qsh.Reader.OrdLogEntry> ListOrdersLogQsh
        {
            get { return _listOrdersLogQsh; }
            set { _listOrdersLogQsh = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Стартовый - конечный индекс заявок(стаканов) для данного теста
        /// </summary>
        public int StartIndexOrdersLog
        {
            get { return _startIndexOrdersLog; }
            set { _startIndexOrdersLog = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// End index into the order log for this test; it pairs with StartIndexOrdersLog.
        /// </summary>
        public int EndIndexOrdersLog
        {
            get { return _endIndexOrdersLog; }
            set { _endIndexOrdersLog = value; ChangedPropertyNotify(); }
        }


        /// <summary>
        /// Если истина - производим тестирование
        /// </summary>
        public bool IsTestRun
        {
            // Bound views read this flag to decide whether a test is running, so it must be set
            // through the property rather than the field to keep them in sync.
            get { return _isTestRun; }
            set
            {
                // The log line is written before the field changes and before notification, so the
                // log records the requested state even if a listener fails afterwards.
                BelbeNor.Logs.Log.MyWriteWarning("setIsTestRun=" + value);
                _isTestRun = value;
                //обновить интерфейс
                ChangedPropertyNotify();
            }
        }

        /// <summary>
        /// количество свечей в тесте
        /// </summary>
        public int CandleCount
        {
            get { return _candleCount; }
            // Number of candles in the test; setting it notifies bound views like the other
            // properties do.
            set { _candleCount = value; 
                ChangedPropertyNotify();                
            }
        }

       

        /// <summary>
        /// Дата следущей поступившей информации.Т.е. для чего?, чтобы закешировать, предыдущий был образован на uу или на сделке
        /// </summary>
        public DateTime NextDateTime
        {
            get { return _nextDateTime; }
            set { _nextDateTime = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Дата текущей отправленной информации
        /// </summary>
        public DateTime CurDateTime
        {
            get { return _curDateTime; }
            set { _curDateTime = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Дата последнего времени пришедшего агрегата.
        /// Для рассчета последнего бартимешириза 
        /// </summary>
        public DateTime DateLastTrade
        {
            get { return _dateLastTrade; }
            // Time of the last incoming aggregate, used when working out the last bar time.
            set { _dateLastTrade = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// номер обновления шага 
        /// </summary>
        public int StepNumber
        {
            get { return _stepNumber; }
            set { _stepNumber = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Если истина - запускам тест
        /// </summary>
        public bool IsScanerTest
        {
            get { return _isScanerTest; }
            set { _isScanerTest = value; ChangedPropertyNotify(); }
        }        

        /// <summary>
        /// Поля для отображение параметров тестирования
        /// </summary>
        public string PeriodTestStirng
        {
            get { return _periodTestStirng; }
            set { _periodTestStirng = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Формирует строку параметров тестирования - для отображения на форме тестирования
        /// </summary>
        public void SetStringPeriod()
        {
            string res = "";
            // Only one period kind reaches the text, checked in the order AllPeriod,
            // BarCountPeriod, MostRecentPeriod, VarPeriod, IsChangePeriod; if several flags are
            // true, the first one wins and the others are ignored. If none is set, the period part
            // is empty.
            res = AllPeriod ? "Полный период " : 
                BarCountPeriod ? "Количество баров " + BarCountCur :
                MostRecentPeriod ? " Последний период " + MostRecentType + " " + MostRecentCount :
                VarPeriod ? VarPeriodType + " " + StartVarPeriod + " - " + EndVarPeriod :
                IsChangePeriod ? " Период изменения дат тестирования " : "";
            // The time window is appended after the period part with no separator, so the two
            // texts run together, for example "Полный период Время тестирования  10:00:00 -
            // 18:45:00". Only the time of day is shown; the date parts of StartTimePeriod and
            // EndTimePeriod are dropped.
            res += IsTimePeriod ? "Время тестирования  " + StartTimePeriod.TimeOfDay + " - " + EndTimePeriod.TimeOfDay : "";
            // The result goes through the PeriodTestStirng setter so the form bound to it is
            // notified; writing the field directly would leave the display stale.
            PeriodTestStirng = res;
        }

       


        /// <summary>
        /// Управление тестом на форви тестирование
        /// </summary>
        public bool IsForvardTest
        {
            get { return _isForvardTest; }
            set { _isForvardTest = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// настойки форви тестирования
        /// </summary>
        public BelbeNor.CommonSettings.Forvard.ForvardSettingModel ForvardSetting
        {
            get { return _forvardSetting; }
            set { _forvardSetting = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Настройки оптимизации
        /// </summary>
        public BelbeNor.CommonSettings.Forvard.OptimizationSettingModel OptimizationSetting
        {
            get { return _optimizationSetting; }
            set { _optimizationSetting = value; ChangedPropertyNotify(); }
        }

        /// <summary>
        /// Копирует параметры 
        /// </summary>
        /// <param name="periodModel"></param>
        public void Copy(PeriodTestModel periodModel)
        {
            // Only the period, time window, forward-test, optimization and portfolio settings are
            // copied. The live test state (progress, step, speed, dates, instruments, sources and
            // order logs) stays as it was in this instance. BarCountCur and the most-recent-period
            // bounds are not copied either.
            this.AllPeriod = periodModel.AllPeriod;
            this.BarCount = periodModel.BarCount;
            this.BarCountPeriod = periodModel.BarCountPeriod;
            this.MostRecentType = periodModel.MostRecentType;
            this.MostRecentCount = periodModel.MostRecentCount;
            this.MostRecentPeriod = periodModel.MostRecentPeriod;
            this.StartVarPeriod = periodModel.StartVarPeriod;
            this.EndVarPeriod = periodModel.EndVarPeriod;
            this.VarPeriod = periodModel.VarPeriod;
            this.IsChangePeriod = periodModel.IsChangePeriod;
            this.IsTimePeriod = periodModel.IsTimePeriod;
            this.StartTimePeriod = periodModel.StartTimePeriod;
            this.EndTimePeriod = periodModel.EndTimePeriod;
            this.IsForvardTest = periodModel.IsForvardTest;
            // ForvardSetting and OptimizationSetting are assigned by reference, so both models
            // then share the same settings objects, and a change made through one is seen through
            // the other.
            this.ForvardSetting = periodModel.ForvardSetting;
            this.OptimizationSetting = periodModel.OptimizationSetting;
            // The portfolio properties are auto-properties without change notification, so copying
            // them does not refresh any bound view, unlike the other properties set here.
            this.PortfelCountOptim = periodModel.PortfelCountOptim;
            this.IsPortfelOptimization = periodModel.IsPortfelOptimization;
            this.PortfelMaxRobots = periodModel.PortfelMaxRobots;
            this.PortfelMinRobots =periodModel.PortfelMinRobots;
        }

        /// <summary>
        /// Хранит ссылки на роботов для текущего теста
        /// </summary>
        public List<BaseRobotModel> BrmListPortfelTest;
        /// <summary>
        /// Из какого файла брать данные для теста TypeSourceForPortfelTest = “txt”,”qsh”,”db”
        /// </summary>
        public string TypeSourceForPortfelTest;
        /// <summary>
        /// Если равно истине то используем файлы для обновления CompositeGlass
        /// </summary>
        public bool IsUseOrdersLogForTest;
        /// <summary>
        /// минимальное количество роботов в портфеле
        /// </summary>
        public int PortfelMinRobots { get; set; }
        /// <summary>
        /// максимальное количество роботов в протфеле
        /// </summary>
        public int PortfelMaxRobots { get; set; }
        /// <summary>
        /// Если истина - производим синтез робота
        /// </summary>
        public bool IsPortfelOptimization { get; set; }
        /// <summary>
        /// Количество оптимизируемых портфелей
        /// </summary>
        public int PortfelCountOptim { get; set; }

        private void ChangedPropertyNotify([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
