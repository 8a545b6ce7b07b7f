using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelbeNor.Robot;
using BelbeNor.BaseClass;
using BelbeNor.Config;
using BelbeNor.Models;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Data;
using DralaTec.Model.Statistics;
using System.Xml.Serialization;
using BelbeNor;
using System.Windows.Threading;
using DralaTec.ScanerModel;
using DralaTec.Logic;
using DralaTec.Config;

namespace DralaTec
{
    /// <summary>
    /// Класс cкрипта. В данном класс содержится вся неоходимая информация для тестирования и работы робота. На основе атрибутов
    /// и полей класса формируется форма параметров робота, статистики и графического вывода информации. Для этого класса необходимо 
    /// написать только метод Execute(), в котором и осуществляется логика торговой системы на конкретном системе.
    /// </summary>
    public partial class Script
    {
        /// <summary>
        /// Программа для включения и отключения стратегии по времени(настройки задаются формой запуска робота)
        /// </summary>
        public DralaTec.Model.ActivationDeactivationModel ActivationOpenSetting = new DralaTec.Model.ActivationDeactivationModel();

        public DralaTec.Model.ActivationDeactivationModel ActivationCloseSetting = new DralaTec.Model.ActivationDeactivationModel();
        /// <summary>
        /// Обработчики панели настроек робота: сброс стратегии, обновление инструментов и полей скрипта
        /// </summary>
        public Action<bool, bool> ResetStrategyRobot;
        public Action UpdateSymbol;
        public Action<Script> UpdateVariableScript;
        /// <summary>
        ///  Класс с настройками для торгового робота(для работы с боевым контуром)
        /// </summary>
        BaseRobotModel brm;

        /// <summary>
        /// Флаг нужно ли отправлять заявки на открытые позиций в рынок
        /// </summary>
        bool  _sendMess;
        /// <summary>
        /// Флаг нужно ли закрывать пзицию по истечению времени прогрева индикаторов
        /// </summary>
        bool _isCloseByBar;

        /// <summary>
        /// Порядковый номер бара по которому будет совершена сделка
        /// </summary>
        int indexInsert;
        /// <summary>
        /// Флаг выполненной предторговой проверки
        /// </summary>
        bool isDoPreTestingActive;
        /// <summary>
        /// Флаг предторговой проверки -Пройдена успешно
        /// </summary>
        bool _isPreTestActive;
        /// <summary>
        /// Флаг выполнения предторговой проверки на открытой позиции
        /// </summary>
        bool isDoPreTestingClose;

        public DralaTec.Model.Statistics.TableDataModulModel AllTables = new DralaTec.Model.Statistics.TableDataModulModel();
        public List<ScanerModel.ScanerParamModel> MainTableColumn = new List<ScanerModel.ScanerParamModel>();
        DralaTec.Model.Statistics.TableDataModel tables;
        IFinInfoInstrument finInfo;
        ICandlesSeries candles;
        int candleCount;

        Dictionary<string, int> _singalListLong;
        Dictionary<string, int> _singalListShort;

        List<IStatisticDeal> deals;
        IStatistic statistic;
        IStatisticDay statisticDay;

        IService service;
        int indexBar;
        double marketPosition;

        bool isManyOpenOnOneCandle;

        bool isOneDynamicTable;

        InnerClassForTranslateParam _innerClass;

        int nClickButtonReCalculatePostions;

        bool isUseRiskFromScript;

        Dispatcher mainDispatcher;

        List<IPosition> _shortPos = new List<IPosition>();
        List<IPosition> _longPos = new List<IPosition>();

        StepTestingLogic stepInstance;

        DefaultParamModel _defaultParamModel;
        DescriptionParamStratetgiesModel _desParamStratetgy;

        
        /// <summary>
        /// The signal dictionaries exist only after the brm constructor or SetParam has run. An
        /// instance built with the parameterless constructor has them null, and this call would
        /// throw.
        /// </summary>
        internal void ClearSignal()
        {
            _singalListLong.Clear();
            _singalListShort.Clear();
        }

        /// <summary>
        /// Не используется - нужно при тестировании индикаторов
        /// </summary>
        /// <param name="count">Количество свечей</param>
        internal void SetCandleCountForTest(int count)
        {
            this.candleCount = count;
        }


        /// <summary>
        /// Не используется - нужно при тестировании индикаторов
        /// </summary>
        public int CandleCount
        {
            get { return this.candleCount; }
            internal set
            {
                this.candleCount = value;
            }
        }

        /// <summary>
        /// Конструктор для тестового контура
        /// </summary>
        public Script()
        {
        }
        /// <summary>
        /// Конструктор для боевого контура
        /// </summary>
        /// <param name="brm">Класс с настройками для торгового робота(для работы с боевым контуром)</param>
        public Script(DralaTec.Model.BaseRobotModel brm)
        {
            // This reset mirrors SetParam. Both create new signal dictionaries, clear the pre-test
            // flags and store brm before the block flags are read from it. The block flags need
            // brm to be set first, so brm must not be null.
            candles = null;
            _singalListLong = new Dictionary<string, int>();
            _singalListShort = new Dictionary<string, int>();
            _sendMess = false;
            isDoPreTestingActive = false;
            isDoPreTestingClose = false;
            nClickButtonReCalculatePostions = 1;
            _isPreTestActive = true;
            nClickButtonReCalculatePostions = 0;
            this.brm = brm;

            SetStandartBlockRobotUse();
        }
        /// <summary>
        /// Установка параметров для боевого контура
        /// </summary>
        /// <param name="brm">Класс с настройками для торгового робота(для работы с боевым контуром)</param>
        internal void SetParam(DralaTec.Model.BaseRobotModel brm)
        {
            candles = null;
            _singalListLong = new Dictionary<string, int>();
            _singalListShort = new Dictionary<string, int>();
            nClickButtonReCalculatePostions = 1;
            _sendMess = false;
            isDoPreTestingActive = false;
            isDoPreTestingClose = false;
            _isPreTestActive = true;
            nClickButtonReCalculatePostions = 0;
            this.brm = brm;
            SetStandartBlockRobotUse();
        }

        /// <summary>
        ///  Класс с настройками для торгового робота
        /// </summary>
        internal BaseRobotModel Brm
        {
            get { return this.brm; }
            set
            {
                this.brm = value;
            }
        }

        /// <summary>
        /// Установка по умолчанию флагов использования внутренних блоков
        /// </summary>
        void SetStandartBlockRobotUse()
        {
            // Blocks are read in list order, so if a block type appears more than once, the last
            // one sets the flag. A flag whose block type is absent keeps its prior value, which is
            // false on a new instance.
            foreach (var item in brm.BlockSetting.Block)
            {
                if (item.TypeBlock == TypeRobotBlock.DefaultSTW)
                {
                    IsUseInnerTimeWork = item.IsActive;
                }
                else if (item.TypeBlock == TypeRobotBlock.DefaultSettingRiskSingl)
                {
                    IsUseInnerRisk = item.IsActive;
                }
                else if (item.TypeBlock == TypeRobotBlock.DefaultSettingStopMarket)
                {
                    IsUseInnerStop = item.IsActive;
                }

            }
        }

        /// <summary>
        /// Флаг - Используются ли внутренние настройки по времени
        /// </summary>
        bool IsUseInnerTimeWork { get; set; }
        /// <summary>
        /// Флаг - Используются ли внутренние настройки по количеству открытых лотов
        /// </summary>
        bool IsUseInnerRisk { get; set; }
        /// <summary>
        /// Флаг - Используются ли внутренние настройки по стоп-заявкам
        /// </summary>
        bool IsUseInnerStop { get; set; }



        public TableDataModel Tables
        {
            get { return this.tables; }
            internal set
            {
                this.tables = value;
            }
        }


        public IFinInfoInstrument FinInfo
        {
            get { return this.finInfo; }
            set
            {
                this.finInfo = value;
            }
        }

        public ICandlesSeries Candles
        {
            get { return this.candles; }
            set
            {
                this.candles = value;
            }
        }

       
        /// <summary>
        /// A strategy overrides this with its trading logic. The base does nothing.
        /// </summary>
        public virtual void Execute()
        {
           
        }

      

        internal void SetMarketPosition()
        {
            // Открытые длинные и короткие позиции робота и его итоговая позиция
            GetLongPosition();
            GetShortPosition();
            marketPosition = _longPos.Sum(p => Math.Abs(p.Pos)) - _shortPos.Sum(p => Math.Abs(p.Pos));
        }
       


        public List<IStatisticDeal> Deals
        {
            get { return this.deals; }
            private set
            {
                this.deals = value;
            }
        }

        public IStatistic Statistic
        {
            get { return this.statistic; }
            private set
            {
                this.statistic = value;
            }
        }

        public IStatisticDay StatisticDay
        {
            get { return this.statisticDay; }
            private set
            {
                this.statisticDay = value;
            }
        }

        public IService Service
        {
            get { return this.service; }
            set
            {
                this.service = value;
            }
        }

        public int IndexBar
        {
            get { return this.indexBar; }
            internal set
            {
                this.indexBar = value;
            }
        }

        public double MarketPosition
        {
            get { return this.marketPosition; }
            set
            {
                this.marketPosition = value;
            }
        }

       

        /// <summary>
        /// Флаг - разрешает несколько открытий одно и тоже позиции на одном бару.
        /// True- разрешает, false - не разрешает.
        /// </summary>
        public bool IsManyOpenOnOneCandle
        {
            get { return this.isManyOpenOnOneCandle; }
            set
            {
                this.isManyOpenOnOneCandle = value;
            }
        }

        /// <summary>
        /// Флаг - Создает одну или множество динаических таблиц: Если флаг true то таблица будет одна для всех инструментов. Если false - таблицу для каждого инструмента
        /// </summary>
        public bool IsOneDynamicTable
        {
            get { return this.isOneDynamicTable; }
            set
            {
                this.isOneDynamicTable = value;
            }
        }

        /// <summary>
        /// Функция для удаления позиции(для режима оптимизации)
        /// </summary>
        /// <param name="pos">Позиция</param>
        public void ClearPostition(IPosition pos)
        {
            var robot = OrderRobot;
            if (robot == null) return;
            robot.FinInfoBaseInstruments.Positions.Remove(pos);
            robot.TradeList.RemoveAll(t => t.PositionTrade == pos);
            robot.Raise_AddTradesOpen(robot.TradeList);
        }

        bool UseSignalOrNow(string dir)
        {
            bool res = false;

                res = true;


            return res;
        }


        /// <summary>
        /// Бар по которому были забиты позиции
        /// </summary>
        int lastSignalBarTransaction;

        /// <summary>
        /// Бар по которому были забиты позиции
        /// </summary>
        int LastSignalBarTransaction
        {
            get { return this.lastSignalBarTransaction; }
            set
            {
                this.lastSignalBarTransaction = value;
            }
        }


        bool CheckWasSingalOnthisCandle(string dir)
        {
            bool res = true;     

            // The check depends only on whether the current bar equals the bar of the last
            // transaction. It returns false on that bar and true on any other bar.
            if (this.indexBar == LastSignalBarTransaction)
            {
                res = false;
            }



            return res;
        }




       void GetNubmerCandleForTestNotUseTimeFrame()
        {
          
        }
        

        void SendSignal()
        {

        }


        void PlotSeriesProfitAndStop(InnerClassForTranslateParam inn)
        {

          

        }

        



        double GetPriceProfit(InnerClassForTranslateParam inn)
        {
            double res = 0;


  

            return res;
        }

        double GetPriceStop(InnerClassForTranslateParam inn)
        {
            double res = 0;
   

            return res;
        }



        internal double PriceForOrders(int bar, string symbol, string classCode, bool isMarket, bool isBuy)
        {
            double res = 0;

            return res;
        }

        /// <summary>
        /// Скрипт остановил робота (RobotStop)
        /// </summary>
        public event Action<string> OnStopLogic;

        /// <summary>
        /// Останавливает работу робота. Все открытые позиции будут закрыты в соответствии с сигналом выхода из позиции
        /// </summary>
        /// <param name="mes">Сообщение</param>
        public void RobotStop(string mes = "")
        {
            OnStopLogic?.Invoke(mes);
            var robot = OrderRobot;
            if (robot == null) return;
            robot.IsAutomatStop = true;
            robot.IsRun = false;
            if (!string.IsNullOrEmpty(mes))
                AddLogRobot(mes);
        }


        /// <summary>
        /// Сливает две открытые позиции в одну. Цена позиции усредняется
        /// </summary>
        /// <param name="pos">Первая позиция</param>
        /// <param name="posSecond">Вторая позиция</param>
        public void MergeTwoOpenOrder(IPosition pos, IPosition posSecond, bool mergeClose = false)
        {
            var inn = CreateCommand(Cfg.EnumTypeCommand.MergeTwoOpenOrder, IndexBar, "", null);
            inn.Pos = pos;
            inn.PosSecond = posSecond;
            inn.MergeDealClose = mergeClose;
            inn.Symbol = pos.Symbol;
            inn.ClassCode = pos.ClassCode;
            SendCommand(inn);
        }


        /// <summary>
        /// Снятие лимитной заявки
        /// </summary>
        /// <param name="pos">Позиция</param>
        /// <param name="bar">Номер бара</param>
        /// <param name="comment">Комментарий</param>
        public void KillOrderOpen(int bar, IPosition pos, string comment = "")
        {
            KillPositionOrder(Cfg.EnumTypeCommand.KillOrderOpen, pos, bar, comment, true, false);
        }
        /// <summary>
        /// Снятие стоп-заявки
        /// </summary>
        /// <param name="pos">Позиция</param>
        /// <param name="bar">Номер бара</param>
        /// <param name="comment">Комментарий</param>
        public void KillStopOrderOpen(int bar, IPosition pos, string comment = "")
        {
            KillPositionOrder(Cfg.EnumTypeCommand.KillStopOrderOpen, pos, bar, comment, true, true);
        }


        /// <summary>
        /// Снятие лимитной заявки
        /// </summary>
        /// <param name="pos">Позиция</param>
        /// <param name="bar">Номер бара</param>
        /// <param name="comment">Комментарий</param>
        public void KillOrderClose(int bar, IPosition pos, string comment = "")
        {
            KillPositionOrder(Cfg.EnumTypeCommand.KillOrderClose, pos, bar, comment, false, false);
        }
        /// <summary>
        /// Снятие стоп-заявки
        /// </summary>
        /// <param name="pos">Позиция</param>
        /// <param name="bar">Номер бара</param>
        /// <param name="comment">Комментарий</param>
        public void KillStopOrderClose(int bar, IPosition pos, string comment = "")
        {
            KillPositionOrder(Cfg.EnumTypeCommand.KillStopOrderClose, pos, bar, comment, false, true);
        }

        int GetNumBar(bool isClosePosByCLoseCandle, bool isBeforeTimeClose)
        {
            int res = 0;
            if (brm.Status == RobotStates.Realtime)
            {
            }
            return res;
        }

        /// <summary>
        /// The last candle used to close positions during step testing, set internally.
        /// </summary>
        internal int LastCandleForStepTestingClose { get; set; }




        bool GetSecondsToEndCandle(bool isOpen, int bar)
        {
            bool res = false;
         
            return res;
        }

      

        /// <summary>
        /// The result is true only when GetSecondsToEndCandle returns true.
        /// </summary>
        public bool CheckTimeCloseBeforeEndCandle(bool isOpen, int bar)
        {
            bool res = false;
            var isTest = GetSecondsToEndCandle(isOpen, bar);

            if (isTest == true)
            {
                res = true;
            }

            return res;
        }





        int GetSecondsTimeFrame()
        {
            int res = 1;


            return res;
        }


     



        void SetAddInfoOrder(InnerClassForTranslateParam inn, AddInfoToOrder add)
        {
            if (add != null)
            {

            }
        }

        IPosition RetrunLongPos(InnerClassForTranslateParam inn)
        {
            IPosition res = null;

            
 


            return res;
        }


        /// <summary>
        /// Открытие длинной позиции по фиксированной цене исполнения заявки. На текущих торгах становление заявки произойдет только в том случае,
        /// если цена market+2setps - в этом случав лимитная заявка выдается всем участникам. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка.</param>
        /// <param name="lot">Количество лотов (без масштабирования)</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition BuyAtClose(int bar, double lot, string comment, AddInfoToOrder add = null)
        {
            // Uses the script's current instrument, finInfo, so it has to be set before the call.
            return BuyAtClose(finInfo, bar, lot, comment, add);
        }
        /// <summary>
        /// Открытие длинной позиции по фиксированной цене исполнения заявки. На текущих торгах становление заявки произойдет только в том случае,
        /// если цена market+2setps - в этом случав лимитная заявка выдается всем участникам. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="symbol">Инструмент, на котором необходимо создать ордер</param>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="lot">Количество лотов(без масштабирования)</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition BuyAtClose(IFinInfoInstrument symbol, int bar, double lot, string comment, AddInfoToOrder add = null)
        {
            return OpenPosition(Cfg.EnumTypeCommand.BuyAtClose, symbol, bar, true, CfgBelbeNor.EnumTypeOrders.Limit, GetClosePrice(symbol, bar), lot, comment, add);
        }
        /// <summary>
        /// Открытие длинной позиции по фиксированной цене исполнения заявки. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred.
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="price">Цена заявки</param>
        /// <param name="lot">Количество лотов (без масштабирования)</param>
        /// <param name="comment">Команднтарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition BuyAtLimit(int bar, double price, double lot, string comment, AddInfoToOrder add = null)
        {


            // Sends the order to the current finInfo instrument.
            return BuyAtLimit(finInfo, bar, price, lot, comment, add);
        }
        /// <summary>
        /// Открытие длинной позиции по фиксированной цене исполнения заявки.
        /// </summary>
        /// <param name="symbol">Инструмент, на котором необходимо создать ордер</param>
        /// <param name="bar">>Бар по которому совершается сделка</param>
        /// <param name="price">Цена заявки</param>
        /// <param name="lot">Количество лотов (без масштабирования)</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition BuyAtLimit(IFinInfoInstrument symbol, int bar, double price, double lot, string comment, AddInfoToOrder add = null)
        {
            return OpenPosition(Cfg.EnumTypeCommand.BuyAtLimit, symbol, bar, true, CfgBelbeNor.EnumTypeOrders.Limit, price, lot, comment, add);
        }
        /// <summary>
        /// Открытие длинной позиции по рыночной цене исполнения заявки. На текущих торгах становление заявки произойдет только в том случае,
        /// если цена market+2setps - в этом случав лимитная заявка выдается всем участникам. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="lot">Количество лотов (без масштабирования)</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition BuyAtMarket(int bar, double lot, string comment, AddInfoToOrder add = null)
        {
            // Sends the order to the current finInfo instrument.
            return BuyAtMarket(finInfo, bar, lot, comment, add);
        }
        /// <summary>
        /// Открытие длинной позиции по рыночной цене исполнения заявки. На текущих торгах становление заявки произойдет только в том случае,
        /// если цена market+2setps - в этом случав лимитная заявка выдается всем участникам. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="symbol">Инструмент, на котором необходимо создать ордер</param>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="lot">Количество лотов (без масштабирования)</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition BuyAtMarket(IFinInfoInstrument symbol, int bar, double lot, string comment, AddInfoToOrder add = null)
        {
            return OpenPosition(Cfg.EnumTypeCommand.BuyAtMarket, symbol, bar, true, CfgBelbeNor.EnumTypeOrders.Market, 0, lot, comment, add);
        }
        /// <summary>
        /// Покупка стоп более высокой (того же самого) актива по текущей цене. При достижении заданной в параметре цены открывается заявка на покупку по максимально доступной цене
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="price">Цена стоп-заявки</param>
        /// <param name="lot">Количество лотов (без масштабирования)</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition BuyGreater(int bar, double price, double lot, string comment, AddInfoToOrder add = null)
        {
            return BuyGreater(finInfo, bar, price, lot, comment, add);
        }
        /// <summary>
        /// Покупка стоп более высокой (того же самого) актива по текущей цене. При достижении заданной в параметре цены открывается заявка на покупку по максимально доступной цене
        /// </summary>
        /// <param name="symbol">Инструмент, на котором необходимо создать ордер</param>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="price">Цена стоп-заявки</param>
        /// <param name="lot">Количество лотов (без масштабирования)</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition BuyGreater(IFinInfoInstrument symbol, int bar, double price, double lot, string comment, AddInfoToOrder add = null)
        {
            return OpenPosition(Cfg.EnumTypeCommand.BuyGreater, symbol, bar, true, CfgBelbeNor.EnumTypeOrders.Stop, price, lot, comment, add);
        }
        /// <summary>
        /// Закрытие длинной позиции по фиксированной цене isполнения заявки. На текущих торгах становление заявки произойдет только в том случае,
        /// если цена market+2setps - в этом случав лимитная заявка выдается всем участникам. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="pos">Позиция</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        public void SellAtClose(int bar, IPosition pos, string comment, AddInfoToOrder add = null)
        {
            ClosePosition(Cfg.EnumTypeCommand.SellAtClose, pos, bar, CfgBelbeNor.EnumTypeOrders.Limit, GetClosePrice(FinInfo, bar), 0, comment, add);
        }
        /// <summary>
        /// Лимитная заявка на закрытие длинной позиции по цене указанной в price. При входе позиции сразу выставляется заявка.
        /// В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в цены high-spred low+spred.
        /// В режиме тестирования на истории можно задавать цену превышающую  high-spred, low+spred - в этом случае проверка на 
        /// проколы картировки отменяется
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="price">Цена</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        public void SellAtProfit(int bar, IPosition pos, double price, string comment, AddInfoToOrder add = null)
        {
            ClosePosition(Cfg.EnumTypeCommand.SellAtProfit, pos, bar, CfgBelbeNor.EnumTypeOrders.Limit, price, 0, comment, add);
        }
        /// <summary>
        /// Лимитная заявка на закрытие длинной позиции по цене equal: PriceActivation + bar.Open - position.TrallingPosition.MaxMinPriceOpenPosition 
        /// или PriceActivation + bar.Open - (position.TrallingPosition.MaxMinPriceOpenPosition*position.TrallingPosition.ValuePercentOtstup/100). 
        /// При входе позиции заявка не выставляется. Заявка выставляется на закрытие позиции, 
        /// если текущая цена высокая (или низкая) относительно максимальной (или минимальной) цены сделки на некоторую величину.
        /// В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="priceActivation">Цена активации</param>
        /// <param name="otstupFromMinMax">Отступ от максимальной или минимальной цены позиции</param>
        /// <param name="isPercentOtstupFromMinMax">Флаг указывает true - отступ в процентах от минимальной/максимальной цены</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        public void SellAtTrallingProfit(int bar, IPosition pos, double priceActivation, double otstupFromMinMax, bool isPercentOtstupFromMinMax, string comment, AddInfoToOrder add = null)
        {
            var inn = CreateCommand(Cfg.EnumTypeCommand.SellAtTrallingProfit, bar, comment, add);
            inn.TrallingProfitPriceActivation = priceActivation;
            inn.TrallingProfitOtstupFromMinMax = otstupFromMinMax;
            inn.TrallingProfitIsPercentsFromMinMax = isPercentOtstupFromMinMax;
            ClosePosition(Cfg.EnumTypeCommand.SellAtTrallingProfit, pos, bar, CfgBelbeNor.EnumTypeOrders.Limit, priceActivation, 0, comment, add, tralling: inn);
        }
        /// <summary>
        /// Стоп-заявка на закрытие длинной позиции. При входе позиции заявка сразу выставляется сервером
        /// и ждет, пока цена дойдет в указанную позицию. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="price">Цена</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        public void SellAtStop(int bar, IPosition pos, double price, string comment, AddInfoToOrder add = null)
        {
            ClosePosition(Cfg.EnumTypeCommand.SellAtStop, pos, bar, CfgBelbeNor.EnumTypeOrders.Stop, price, 0, comment, add);
        }
        /// <summary>
        /// Закрытие длинной позиции по рыночной цене исполнения заявки. На текущих торгах становление заявки произойдет только в том случае,
        /// если цена market+2setps - в этом случав лимитная заявка выдается всем участникам. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        public void SellAtMarket(int bar, IPosition pos, string comment, AddInfoToOrder add = null)
        {
            ClosePosition(Cfg.EnumTypeCommand.SellAtMarket, pos, bar, CfgBelbeNor.EnumTypeOrders.Market, 0, 0, comment, add);
        }


        IPosition RetrunShortPos(InnerClassForTranslateParam inn)
        {
            IPosition res = null;


 

            return res;
        }

        /// <summary>
        /// Открытие короткой позиции по фиксированной цене исполнения заявки. На текущих торгах становление заявки произойдет только в том случае,
        /// если цена market-2setps - в этом случав лимитная заявка выдается всем участникам. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="lot">Количество лотов(без масштабирования)</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition ShortAtClose(int bar, double lot, string comment, AddInfoToOrder add = null)
        {
            // Uses the current finInfo instrument.
            return ShortAtClose(finInfo, bar, lot, comment, add);
        }
        /// <summary>
        /// Открытие короткой позиции по фиксированной цене исполнения заявки. На текущих торгах становление заявки произойдет только в том случае,
        /// если цена market-2setps - в этом случав лимитная заявка выдается всем участникам. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="symbol">Инструмент, на котором необходимо создать ордер</param>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="lot">Количество лотов(без масштабирования)</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition ShortAtClose(IFinInfoInstrument symbol, int bar, double lot, string comment, AddInfoToOrder add = null)
        {
            return OpenPosition(Cfg.EnumTypeCommand.ShortAtClose, symbol, bar, false, CfgBelbeNor.EnumTypeOrders.Limit, GetClosePrice(symbol, bar), lot, comment, add);
        }       
        /// <summary>
        /// Открытие короткой позиции по фиксированной цене исполнения заявки. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="price">Цена заявки</param>
        /// <param name="lot">Количество лотов (без масштабирования)</param>
        /// <param name="comment">Команднтарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition ShortAtLimit(int bar, double price, double lot, string comment, AddInfoToOrder add = null)
        {


            return ShortAtLimit(finInfo, bar, price, lot, comment, add);
        }
        /// <summary>
        /// Открытие короткой позиции по фиксированной цене исполнения заявки.
        /// </summary>
        /// <param name="symbol">Инструмент, на котором необходимо создать ордер</param>
        /// <param name="bar">>Бар по которому совершается сделка</param>
        /// <param name="price">Цена заявки</param>
        /// <param name="lot">Количество лотов (без масштабирования)</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition ShortAtLimit(IFinInfoInstrument symbol, int bar, double price, double lot, string comment, AddInfoToOrder add = null)
        {
            return OpenPosition(Cfg.EnumTypeCommand.ShortAtLimit, symbol, bar, false, CfgBelbeNor.EnumTypeOrders.Limit, price, lot, comment, add);
        }
        /// <summary>
        /// Открытие короткой позиции по рыночной цене исполнения заявки. На текущих торгах становление заявки произойдет только в том случае,
        /// если цена market-2setps - в этом случав лимитная заявка выдается всем участникам. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="lot">Количество лотов(без масштабирования)</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition ShortAtMarket(int bar, double lot, string comment, AddInfoToOrder add = null)
        {
            // Uses the current finInfo instrument.
            return ShortAtMarket(finInfo, bar, lot, comment, add);
        }
        /// <summary>
        /// Открытие короткой позиции по рыночной цене исполнения заявки. На текущих торгах становление заявки произойдет только в том случае,
        /// если цена market-2setps - в этом случав лимитная заявка выдается всем участникам. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="symbol">Инструмент, на котором необходимо создать ордер</param>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="lot">Количество лотов(без масштабирования)</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition ShortAtMarket(IFinInfoInstrument symbol, int bar, double lot, string comment, AddInfoToOrder add = null)
        {
            return OpenPosition(Cfg.EnumTypeCommand.ShortAtMarket, symbol, bar, false, CfgBelbeNor.EnumTypeOrders.Market, 0, lot, comment, add);
        }
        /// <summary>
        /// Покупка стоп более низкой (того же самого) актива по текущей цене. При достижении заданной в параметре цены открывается заявка на покупку по максимально доступной цене
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="price">Цена стоп-заявки</param>
        /// <param name="lot">Количество лотов (без масштабирования)</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition ShortLess(int bar, double price, double lot, string comment, AddInfoToOrder add = null)
        {
            return ShortLess(finInfo, bar, price, lot, comment, add);
        }

        /// <summary>
        /// Покупка стоп более низкой (того же самого) актива по текущей цене. При достижении заданной в параметре цены открывается заявка на покупку по максимально доступной цене
        /// </summary>
        /// <param name="symbol">Инструмент, на котором необходимо создать ордер</param>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="price">Цена стоп-заявки</param>
        /// <param name="lot">Количество лотов (без масштабирования)</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        /// <returns>Вернет позицию</returns>
        public IPosition ShortLess(IFinInfoInstrument symbol, int bar, double price, double lot, string comment, AddInfoToOrder add = null)
        {
            return OpenPosition(Cfg.EnumTypeCommand.ShortLess, symbol, bar, false, CfgBelbeNor.EnumTypeOrders.Stop, price, lot, comment, add);
        }
        /// <summary>
        /// Закрытие короткой позиции по фиксированной цене исполнения заявки. На текущих торгах становление заявки произойдет только в том случае,
        /// если цена market-2setps - в этом случав лимитная заявка выдается всем участникам. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        public void CoverAtClose(int bar, IPosition pos, string comment, AddInfoToOrder add = null)
        {
            ClosePosition(Cfg.EnumTypeCommand.CoverAtClose, pos, bar, CfgBelbeNor.EnumTypeOrders.Limit, GetClosePrice(FinInfo, bar), 0, comment, add);
        }
        /// <summary>
        /// Лимитная заявка на закрытие короткой позиции по цене указанной в price. При входе позиции сразу выставляется заявка.
        /// В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в цены high-spred low+spred.
        /// В режиме тестирования на истории можно задавать цену превышающую  high-spred, low+spred - в этом случае проверка на 
        /// проколы картировки отменяется
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="price">Цена</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        public void CoverAtProfit(int bar, IPosition pos, double price, string comment, AddInfoToOrder add = null)
        {
            ClosePosition(Cfg.EnumTypeCommand.CoverAtProfit, pos, bar, CfgBelbeNor.EnumTypeOrders.Limit, price, 0, comment, add);
        }
        /// <summary>
        /// Лимитная заявка на закрытие короткой позиции по цене equal: PriceActivation + position.TrallingPosition.MaxMinPriceOpenPosition - bar.Open
        /// или  PriceActivation + (position.TrallingPosition.MaxMinPriceOpenPosition*position.TrallingPosition.ValuePercentOtstup/100)-bar.Open. При входе позиции заявка не выставляется. Заявка выставляется на закрытие позиции, 
        /// если текущая цена высокая (или низкая) относительно максимальной (или минимальной) цены сделки на некоторую величину.
        /// В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred.
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="priceActivation">Цена активации</param>
        /// <param name="otstupFromMinMax">Отступ от максимальной или минимальной цены позиции</param>
        /// <param name="isPercentOtstupFromMinMax">Флаг указывает true - отступ в процентах от минимальной/максимальной цены</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        public void CoverAtTrallingProfit(int bar, IPosition pos, double priceActivation, double otstupFromMinMax, bool isPercentOtstupFromMinMax, string comment, AddInfoToOrder add = null)
        {
            var inn = CreateCommand(Cfg.EnumTypeCommand.CoverAtTrallingProfit, bar, comment, add);
            inn.TrallingProfitPriceActivation = priceActivation;
            inn.TrallingProfitOtstupFromMinMax = otstupFromMinMax;
            inn.TrallingProfitIsPercentsFromMinMax = isPercentOtstupFromMinMax;
            ClosePosition(Cfg.EnumTypeCommand.CoverAtTrallingProfit, pos, bar, CfgBelbeNor.EnumTypeOrders.Limit, priceActivation, 0, comment, add, tralling: inn);
        }
        /// <summary>
        /// Стоп-заявка на закрытие короткой позиции. При входе позиции заявка сразу выставляется сервером
        /// и ждет, пока цена дойдет в указанную позицию. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="price">Цена</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        public void CoverAtStop(int bar, IPosition pos, double price, string comment, AddInfoToOrder add = null)
        {
            ClosePosition(Cfg.EnumTypeCommand.CoverAtStop, pos, bar, CfgBelbeNor.EnumTypeOrders.Stop, price, 0, comment, add);
        }
        /// <summary>
        /// Закрытие короткой позиции по рыночной цене исполнения заявки. На текущих торгах становление заявки произойдет только в том случае,
        /// если цена market-2setps - в этом случав лимитная заявка выдается всем участникам. В режиме оптимизации заявка считается исполненной, если в картировке по инструментам цена попала в 
        /// в цены high-spred low+spred
        /// </summary>
        /// <param name="bar">Бар по которому совершается сделка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="add">Дополнительные параметры ордера</param>
        public void CoverAtMarket(int bar, IPosition pos, string comment, AddInfoToOrder add = null)
        {
            ClosePosition(Cfg.EnumTypeCommand.CoverAtMarket, pos, bar, CfgBelbeNor.EnumTypeOrders.Market, 0, 0, comment, add);
        }

        /// <summary>
        /// Функция отправляет стандартные (установленые в форме булевые выражения по Профиту и/или по Стопу 
        /// и/или по Проскальзывания) стоп заявки 
        /// </summary>
        /// <param name="bar">Номер бара по котоурму отправляется стоп</param>
        /// <param name="pos">Позиция</param>
        /// <param name="comment">Внутренний комментарий робота (используется для идентификации заявок)</param>
        void UseStopOrdersFromSettings(int bar, IPosition pos, string comment)
        {
            // Профит и стоп - отступы формы от цены входа; позиция, выход которой уже выставлен, пропускается
            var stops = OrderRobot?.StopOrdersForRobot;
            if (stops == null || pos.ExitIsActive || pos.EntryPrice <= 0)
                return;
            var side = pos.IsLong ? 1 : -1;
            SendStandartStopFromForm(bar, pos, comment,
                stops.LimitPrice > 0 ? GetPriceFromForm(pos.EntryPrice, side * stops.LimitPrice, stops.LimitPriceType) : 0,
                stops.SlOtstup > 0 ? GetPriceFromForm(pos.EntryPrice, -side * stops.SlOtstup, stops.SlOtstupType) : 0, 0);
        }

        /// <summary>
        /// Цена, отстоящая от price на change пунктов (шагов цены) или процентов; 0 при другом виде отступа
        /// </summary>
        double GetPriceFromForm(double price, double change, string pointOrPercent)
        {
            var sec = FinInfo ?? OrderRobot?.FinInfoBaseInstruments.FinInfo;
            if (pointOrPercent == CfgBelbeNor.StopsTypePricePercent)
                return GetValueScale(sec, price + price / 100 * change);
            if (pointOrPercent == CfgBelbeNor.StopsTypePricePoint)
                return GetValueScale(sec, price + change * sec.Security.MinStep);
            return 0;
        }
        /// <summary>
        /// Метод для внутреннего использования(Функция отправляет стандартные (установленые в форме булевые выражения по Профиту и/или по Стопу 
        /// и/или по Проскальзывания) стоп заявки
        /// </summary>
        /// <param name="bar">Номер бара по котоурму отправляется стоп</param>
        /// <param name="comment">Внутренний комментарий робота (используется для идентификации заявок)</param>
        public void SendStandartStopFromForm(int bar, string comment)
        {
            foreach (var pos in GetPositon())
                UseStopOrdersFromSettings(bar, pos, comment);
        }


        /// <summary>
        /// Метод для внутреннего использования(Функция отправляет стандартные (установленые в форме булевые выражения по Профиту и/или по Стопу 
        /// и/или по Проскальзывания) стоп заявки
        /// </summary>
        /// <param name="bar">Номер бара по котоурму отправляется стоп</param>
        /// <param name="pos">Позиция</param>
        /// <param name="comment">Внутренний комментарий робота (используется для идентификации заявок)</param>
        public void SendStandartStopFromForm(int bar, IPosition pos, string comment)
        {
            UseStopOrdersFromSettings(bar, pos, comment);
        }

        /// <summary>
        /// Метод для внутреннего использования(Функция отправляет стандартные (установленые в форме булевые выражения по Профиту и/или по Стопу 
        /// и/или по Проскальзывания) стоп заявки
        /// </summary>
        /// <param name="bar">Номер бара по котоурму отправляется стоп</param>
        /// <param name="pos">Позиция</param>
        /// <param name="comment">Внутренний комментарий робота (используется для идентификации заявок)</param>
        /// <param name="profit">Профит позиции</param>
        /// <param name="stop">Стом позиции</param>
        /// <param name="priceActivation">Цена активации</param>
        public void SendStandartStopFromForm(int bar, IPosition pos, string comment, double profit, double stop, double priceActivation)
        {
            // Заданные цены профита и стопа выставляются заявками на закрытие позиции
            if (profit > 0)
            {
                if (pos.IsLong) SellAtProfit(bar, pos, profit, comment);
                else CoverAtProfit(bar, pos, profit, comment);
            }
            // Стоп - стоп-лимит: его лимитная цена на спред формы дальше цены стопа против позиции (0 - рыночная заявка)
            var stops = OrderRobot?.StopOrdersForRobot;
            if (stop > 0)
                ClosePosition(pos.IsLong ? Cfg.EnumTypeCommand.SellAtStop : Cfg.EnumTypeCommand.CoverAtStop, pos, bar, CfgBelbeNor.EnumTypeOrders.Stop, stop, 0, comment, null,
                    stopFilled: stops == null || stops.SlSperdIsMarketOrder ? 0 : GetPriceFromForm(stop, (pos.IsLong ? -1 : 1) * stops.SlSpred, stops.SlSpredType));
        }

        bool CheckPriceOnStandartStopFromForm(InnerClassForTranslateParam inn)
        {
            bool res = true;
          
            return res;
        }

        void UseTimeFromForm(int bar, IPosition pos, string comment)
        {
            // Во время закрытия используемой строки с "Закрыть позицию" заявки позиции снимаются по флагам строки, позиция закрывается
            var time = GetTimeBar(bar, false);
            var rule = TimeRules().FirstOrDefault(t => t.IsClosePoz && IsDayTrade(t, time, true));
            if (rule != null)
                KillOrdersAndClose(bar, pos, comment, rule.IsKillOrdersForOpen, rule.IsKillOrdersForClose, rule.IsMarket);
        }

        /// <summary>
        /// Снятие заявок позиции и закрытие ее исполненного объема (по рынку или по цене закрытия); повторно по той же команде не закрывается
        /// </summary>
        void KillOrdersAndClose(int bar, IPosition pos, string comment, bool killOpen, bool killClose, bool isMarket)
        {
            // та же команда: работающая заявка выхода - рыночная или по цене закрытия бара, на котором она выставлена
            var trade = GetTrade(pos);
            var close = trade?.CloseTradeModel;
            if (pos.ExitIsActive && pos.ExitNameSignal == comment && close != null && close.Kill != true && close.Status != CfgBelbeNor.Cancel
                && (isMarket ? trade.CloseTypeOrder == CfgBelbeNor.EnumTypeOrders.Market.ToString() : Math.Abs(close.SignalPrice - GetClosePrice(FinInfo, close.Bar)) < CfgBelbeNor.MyEpsilon))
                return;
            if (killOpen && pos.EntryIsActive)
            {
                KillOrderOpen(bar, pos, comment);
                KillStopOrderOpen(bar, pos, comment);
            }
            if (killClose && pos.ExitIsActive)
            {
                KillOrderClose(bar, pos, comment);
                KillStopOrderClose(bar, pos, comment);
            }
            // Позиция без исполненного объема не закрывается
            if (Math.Abs(pos.Pos) <= CfgBelbeNor.MyEpsilon)
                return;
            if (pos.IsLong)
            {
                if (isMarket) SellAtMarket(bar, pos, comment);
                else SellAtClose(bar, pos, comment);
            }
            else if (isMarket) CoverAtMarket(bar, pos, comment);
            else CoverAtClose(bar, pos, comment);
        }

        public void SendTimePosCloseFromForm(int bar, string comment)
        {
            foreach (var pos in GetPositon())
                UseTimeFromForm(bar, pos, comment);
        }

        public void SendTimePosCloseFromForm(int bar, Position pos, string comment)
        {
            UseTimeFromForm(bar, pos, comment);
        }


        /// <summary>
        /// Флаг - использует ли робот менеджер рисков из скрипта
        /// </summary>
        internal bool IsUseRiskFromScript
        {
            get { return this.isUseRiskFromScript; }
            // Set internally to mark that the risk settings come from the script.
            set
            {
                this.isUseRiskFromScript = value;
            }
        }
        void UseRiskFromForm(int bar, IPosition pos, string comment)
        {
            // Робот заблокирован менеджером рисков (до StopRobotDateTime) с закрытием позиций и снятием заявок
            var risk = OrderRobot?.RiskRobotModel;
            if (risk != null && risk.IsCloseAndKillOrdersOnRobot && risk.StopRobotDateTime > GetTimeBar(bar, false))
                KillOrdersAndClose(bar, pos, comment, true, true, true);
        }

        public void SendClosePosOnRiskFromForm(int bar, string comment)
        {
            foreach (var pos in GetPositon())
                UseRiskFromForm(bar, pos, comment);
        }




        /// <summary>
        /// Метод для вывода на график в виде графика значения переменной "value"
        /// </summary>
        /// <param name="nameCol">Имя вывода(не более 25 символов)</param>
        /// <param name="value">Значение вывода</param>
        /// <param name="chartProp">Параметры вывода на график</param>
        public void PlotLine(String nameCol, double value, UserChartPropModel chartProp)
        {
            
        }
        /// <summary>
        /// Метод для вывода на график в виде области от нулевого значения до переменной "bar"
        /// </summary>
        /// <param name="nameCol">Имя вывода(не более 25 символов)</param>
        /// <param name="bar">Значение вывода</param>
        /// <param name="chartProp">Параметры вывода на график</param>
        public void PlotArea(String nameCol, int bar, UserChartPropModel chartProp)
        {

        }
        /// <summary>
        /// Метод для вывода на график в виде точек значений списка типа int
        /// </summary>
        /// <param name="nameCol">Имя вывода(не более 25 символов)</param>
        /// <param name="list">Список значений вывода</param>
        /// <param name="chartProp">Параметры вывода на график</param>
        public void Plotseries(String nameCol, List<int> list, UserChartPropModel chartProp)
        {

        }
        /// <summary>
        ///  Метод для вывода на график в виде точек значений списка типа double 
        /// </summary>
        /// <param name="nameCol">Имя вывода(не более 25 символов)</param>
        /// <param name="list">Список значений вывода</param>
        /// <param name="chartProp">Параметры вывода на график</param>
        public void Plotseries(String nameCol, List<double> list, UserChartPropModel chartProp)
        {

        }
        /// <summary>
        ///  Метод для вывода на график в виде точек значений списка типа DralaTec.Model.RangeBarCol 
        /// </summary>
        /// <param name="nameCol">Имя вывода(не более 25 символов)</param>
        /// <param name="list">Список значений вывода</param>
        /// <param name="chartProp">Параметры вывода на график</param>
        public void PlotRangeBar(String nameCol, List<RangeBarCol> list, UserChartPropModel chartProp)
        {
        }
        /// <summary>
        /// Метод для вывода на график свечей
        /// </summary>
        /// <param name="nameCol">Имя вывода(не более 25 символов)</param>
        /// <param name="finInfoInstrument">Инструмент</param>
        /// <param name="chartProp">Параметры вывода на график</param>
        public void PlotCanldes(String nameCol, IFinInfoInstrument finInfoInstrument, UserChartPropModel chartProp)
        {

        }
        /// <summary>
        /// Метод для вывода на график свечей
        /// </summary>
        /// <param name="nameCol">Имя вывода(не более 25 символов)</param>
        /// <param name="open">Цена открытия</param>
        /// <param name="high">Максимальная цена</param>
        /// <param name="low">Минимальная цена</param>
        /// <param name="close">Цена закрытия</param>
        /// <param name="chartProp">Параметры вывода на график</param>
        public void PlotPriceCanldes(String nameCol, List<double> open, List<double> high, List<double> low, List<double> close, UserChartPropModel chartProp)
        {

        }


        Dispatcher MainDispatcher
        {
            get { return this.mainDispatcher; }
            set
            {
                this.mainDispatcher = value;
            }
        }
        internal void SetDispatcher(Dispatcher mainDispatcher)
        {

        }

        /// <summary>
        /// Метод для очищения таблицы "Отладка параметров" - выведенных через метод ParamDebug
        /// </summary>
        public void ClearParamDebug()
        {
        
        }
        /// <summary>
        /// Метод для вывода текста в консоль робота
        /// </summary>
        /// <param name="mess">Текст</param>
        public void AddLogRobot(string mess)
        {
            OrderRobot?.AddLog(mess, ServerTime, IndexBar);
        }

        /// <summary>
        /// The bar index used when inserting a trade, set by the running engine.
        /// </summary>
        internal int IndexInsert { set { indexInsert = value; } get { return indexInsert; } }

        /// <summary>
        /// Метод для вывода в таблицу с названием "Отладка параметров" - переменной "values" с именем переменной "name"
        /// </summary>
        /// <param name="name">Имя переменной</param>
        /// <param name="values">Значение переменной</param>
        public void ParamDebug(string name, object values)
        {
        }

        /// <summary>
        /// Вывод переменной в таблицу "Отладка параметров" на баре bar (-1 - текущий бар)
        /// </summary>
        public void ParamDebug(string name, object values, int bar)
        {
            ParamDebug(name, values);
        }

        /// <summary>
        /// Параметры скрипта (поля ParamOptimization) получают имена своих переменных
        /// </summary>
        public void RaiseParamOptimization()
        {
            foreach (var field in GetType().GetFields())
                if (field.GetValue(this) is ParamOptimization param)
                    param.NameVariable = field.Name;
        }

        /// <summary>
        /// Виртуальный метод для переопределения в скрипте - Внесения добавочных столбцов в основную таблицу накопительную таблицу "Отслеживания сигналов" 
        /// и остальные накопительные таблицы
        /// </summary>
        /// <returns>Вернет список  столбцов для внесения изменений в основную накопительную таблицу</returns>
        public virtual List<ScanerParamModel> AddColumnToMainTable()
        {
            // The base returns null. A script overrides this to supply extra columns for the main
            // table.
            return null;
        }

        /// <summary>
        /// Виртуальный метод для переопределения в скрипте - Внесения добавочных столбцов динамическую таблицу"Динамика Стратегии"
        /// </summary>
        public virtual List<ScanerParamModel> SetColumnDynamicTable()
        {
            // The base returns null. An override supplies the columns of the dynamic table.
            return null;
        }

        /// <summary>
        /// Метод для создания строки для динамической таблицы
        /// </summary>
        public RowTableScaner AddRowDynamicTable()
        {
           
            // The new row's index equals the current row count, so rows get indexes 0, 1, 2 and so
            // on in creation order. The row is not appended to DynamicTableRows here, so the
            // caller has to add it before the next call, or two rows get the same index.
            return new RowTableScaner(DynamicTableRows.Count, true);
        }

        public List<RowTableScaner> DynamicTableRows = new List<RowTableScaner>();

        public List<IPosition> ShortPos { get; set; } = new List<IPosition>();

        /// <summary>
        ///  Короткие позиции
        /// </summary>
        void GetShortPosition()
        {
            // Any exception is written to the robot log and not rethrown, so the caller always
            // continues.
            try
            {
                _shortPos.Clear();
                _shortPos.AddRange(OpenPositions(null).Where(p => p.IsShort));
                ShortPos = _shortPos;
            }
            catch (Exception mes)
            {
                AddLogRobot(mes.ToString());
            }
            finally
            { }
        }

        /// <summary>
        ///  Длинные позиции
        /// </summary>
        void GetLongPosition()
        {
            // Same as for short positions: errors are logged and swallowed.
            try
            {
                _longPos.Clear();
                _longPos.AddRange(OpenPositions(null).Where(p => p.IsLong));
                LongPos = _longPos;
            }
            catch (Exception mes)
            {
                AddLogRobot(mes.ToString());
            }
            finally
            { }
        }

        public List<IPosition> LongPos { get; set; } = new List<IPosition>();

        /// <summary>
        /// Метод для получения ссылок на все открытые позиции протфеля
        /// </summary>
        public List<IPosition> GetPositon()
        {
            // A new list is built on every call, so changing it does not affect stored positions.
            return new List<IPosition>(OpenPositions(null));
        }

        /// <summary>
        /// Метод для получения ссылок на открытые позиции переданного инструмента
        /// </summary>
        /// <param name="symbol">Инструмент, для которого необходимо вернуть позиции</param>
        public IList<IPosition> GetPositon(IFinInfoInstrument symbol)
        {
            // The result can be null, unlike GetPositon(), which returns a new list.
            IList<IPosition> res = null;
            res = OpenPositions(symbol).ToList();

            return res;
        }

        

        /// <summary>
        /// Метод для получения ссылок на длинные позиции переданного инструмента
        /// </summary>
        /// <param name="symbol">Инструмент, для которого необходимо вернуть позиции</param>
        public List<IPosition> GetLongPositon(IFinInfoInstrument symbol)
        {
            List< IPosition> pos = null;
            // If the lookup fails, the error is logged and null is returned, so callers must
            // handle null.
            try
            { 
                pos = OpenPositions(symbol).Where(p => p.IsLong).ToList();
    
            
            }
            catch (Exception mes)
            {
                AddLogRobot(mes.ToString());
            }
            finally
            { }
            return pos;
        }
        /// <summary>
        /// Метод для получения ссылок на короткие позиции переданного инструмента
        /// </summary>
        /// <param name="symbol">Инструмент, для которого необходимо вернуть позиции</param>
        public List<IPosition> GetShortPositions(IFinInfoInstrument symbol)
        {
            List <IPosition> pos = null;
            // Returns null on failure after logging the error.
            try
            {
                pos = OpenPositions(symbol).Where(p => p.IsShort).ToList();


            }
            catch (Exception mes)
            {
                AddLogRobot(mes.ToString());
            }
            finally
            { }
            return pos;
        }

        /// <summary>
        /// Метод для получения ссылки на последнюю позицию(даже если она закрылась) протфеля
        /// </summary>
        public IPosition GetLastPositon()
        {
            return OrderRobot?.FinInfoBaseInstruments.Positions.LastOrDefault();
        }
        /// <summary>
        /// Метод для получения ссылки на последнюю позицию(даже если она закрылась) переданного инструмента
        /// </summary>
        /// <param name="symbol">Инструмент, для которого необходимо вернуть позицию</param>
        public IPosition GetLastPositon(IFinInfoInstrument symbol)
        {
            return OrderRobot?.FinInfoBaseInstruments.Positions.LastOrDefault(p => p.Symbol == symbol.Seccode);
        }

        /// <summary>
        /// Функция для получения шага цены заданного инструмента
        /// </summary>
        /// <param name="sec">Инструмент</param>
        /// <param name="price">Цена</param>
        public double GetValueScale(IFinInfoInstrument sec, double price)
        {
            double res = 0;
            // Цена округляется до целого числа шагов цены с точностью инструмента
            var step = sec.Security.MinStep;
            res = step > 0 ? Math.Round(Math.Round(price / step) * step, step < 1 ? sec.Security.Accuracy : 0) : price;

            return res;
        }


        /// <summary>
        /// Проверяет что первый ряд пересек второй снизу вверх
        /// </summary>
        /// <param name="seriesCross">Первый ряд</param>
        /// <param name="series2"> Второй ряд</param>
        /// <param name="bar"> Порядковый номер бара</param>
        /// <returns>Вернет true - была пересечка первого ряда со вторым снизу вверх</returns>
        public bool CrossOver(List<double> seriesCross, List<double> series2, int bar)
        {
            bool res = false;
            if (bar > 0)
                res = seriesCross[bar - 1] <= series2[bar - 1] && seriesCross[bar] > series2[bar];

            return res;
        }
        /// <summary>
        /// Верент true - если пересекает сверху вниз
        /// </summary>
        /// <param name="seriesCross">Первый ряд</param>
        /// <param name="series2">Второй ряд</param>
        /// <param name="bar">Порядковый номер бара</param>
        public bool CrossUnder(List<double> seriesCross, List<double> series2, int bar)
        {
            bool res = false;
            if (bar > 0)
                res = seriesCross[bar - 1] >= series2[bar - 1] && seriesCross[bar] < series2[bar];

            return res;
        }

        /// <summary>
        /// Метод для получения полной стоимости одного контракта с учетом шага цены.
        /// </summary>
        /// <param name="sec">Инструмент, для которого необходимо рассчитать полную стоимость</param>
        /// <param name="price">Цена инструмента</param>
        public double GetFullCost(IFinInfoInstrument sec, double price)
        {
            double res = 0;
            // Число шагов цены, умноженное на стоимость шага и на лот
            var security = sec.Security;
            if (security.MinStep > 0)
                res = price / security.MinStep * security.PointCost * (security.LotSize > 0 ? security.LotSize : 1);

            return res;
        }

        /// <summary>
        /// Метод для сжатия таймфреймов
        /// </summary>
        /// <param name="source">Таймфрейм, который необходимо сжать</param>
        /// <param name="compressTimeFrame">Таймфрейм-источник</param>
        /// <param name="typeTimeFrameCompress">Вид сжатия таймфрейма(секунды, минуты, дни, недели, месяцы)</param>
        /// <param name="timeFrameCompress">Количество</param>
        public void CompressTo(IFinInfoInstrument source, IFinInfoInstrument compressTimeFrame, EnumTypeTimeFrame typeTimeFrameCompress, int timeFrameCompress)
        {
            // Свечи source сжимаются в свечи compressTimeFrame; номер большой свечи каждой исходной - в ListCandleBigFrameToSmall
            var target = (FinInfoInstrument)compressTimeFrame;
            var bigIndexes = new List<int>();
            target.Candles = target.CandlesCompress = StepTestingLogic.Compress(source.Candles.Candles, timeFrameCompress, GetTypeTimeFrame(typeTimeFrameCompress), bigIndexes);
            target.CandlesItemsCompress = target.Candles.Candles;
            target.ListCandleBigFrameToSmall = bigIndexes;
        }


        /// <summary>
        /// Maps the timeframe kind to its series code. A value with no case returns an empty
        /// string.
        /// </summary>
        string GetTypeTimeFrame(EnumTypeTimeFrame typeTimeFrameCompress)
        {
            string res = "";
            switch (typeTimeFrameCompress)
            {
                case EnumTypeTimeFrame.TypeTimeFrameTicks: res = SECCODE_TIMEFRAME.V3_TICK;
                    break;
                case EnumTypeTimeFrame.TypeTimeFrameSeconds: res = SECCODE_TIMEFRAME.V4_SECOND;
                    break;
                case EnumTypeTimeFrame.TypeTimeFrameMinutes: res = SECCODE_TIMEFRAME.V5_MINUTE;
                    break;
                case EnumTypeTimeFrame.TypeTimeFrameDays: res = SECCODE_TIMEFRAME.V7_DAY;
                    break;
                case EnumTypeTimeFrame.TypeTimeFrameWeek: res = SECCODE_TIMEFRAME.V8_WEEK;
                    break;
                case EnumTypeTimeFrame.TypeTimeFrameMonth: res = SECCODE_TIMEFRAME.V9_MONTH;
                    break;


                default:
                    break;
            }

            return res;
        }

        /// <summary>
        /// Расчет простого скользящего среднего.
        /// </summary>
        /// <param name="inSeries">массив для усреднения</param>
        /// <param name="period">период усреднения</param>
        /// <param name="outSeries">массив для расчета </param>
        /// <param name="shift">сдвиг значения индикатора</param>
        public void Sma(IList<double> inSeries, int period, List<double> outSeries, int shift = 0)
        {
            CalcMa(inSeries, period, outSeries, shift, Indicators.EnumTypeMa.Sma);
        }
        /// <summary>
        /// Расчет экспоненциального скользн. среднего
        /// </summary>
        /// <param name="array">массив для усреднения</param>
        /// <param name="period">период усреднения</param>
        /// <param name="currentSeries">массив для расчета</param>
        /// <param name="shift">сдвиг значения индикатора</param>
        public void Ema(IList<double> array, int period, List<double> currentSeries, int shift = 0)
        {
            CalcMa(array, period, currentSeries, shift, Indicators.EnumTypeMa.Ema);
        }
        /// <summary>
        /// Расчет модифицированного скользн. ср. значения
        /// </summary>
        /// <param name="array">массив для усреднения</param>
        /// <param name="period">период усреднения</param>
        /// <param name="currentSeries">массив для расчета</param>
        /// <param name="shift">сдвиг значения</param>
        public void Smma(IList<double> array, int period, List<double> currentSeries, int shift = 0)
        {
            CalcMa(array, period, currentSeries, shift, Indicators.EnumTypeMa.Smma);
        }

        /// <summary>
        /// Скользящая средняя ряда inSeries в ряд outSeries: значение, рассчитанное на баре i,
        /// выводится на бар i + shift; бары без значения - NaN
        /// </summary>
        void CalcMa(IList<double> inSeries, int period, List<double> outSeries, int shift, Indicators.EnumTypeMa type)
        {
            var ma = Indicators.Ma.Calculate2(inSeries.ToList(), period, type);
            outSeries.Clear();
            outSeries.AddRange(ma.Select((v, i) => i - shift >= 0 && i - shift < ma.Count ? ma[i - shift] : double.NaN));
        }

        /// <summary>
        /// Возвращает максимальное значение массива значений за определенный бар 
        /// </summary>
        /// <param name="array">Массив для рассчета</param>
        /// <param name="period">Период(Количество баров назад)</param>
        /// <param name="bar">Бар, за который необходимо рассчитать максимальное значение</param>
        /// <returns>Вернет максимальное значение</returns>
        public double GetMaxValueForPeriod(List<double> array, int period, int bar)
        {
            double res = 0;
            var start = Math.Max(0, bar - period + 1);
            res = array.Skip(start).Take(bar - start + 1).Max();

            return res;
        }
        /// <summary>
        /// Возвращает минимальное значение массива значений за определенный бар 
        /// </summary>
        /// <param name="array">Массив для рассчета</param>
        /// <param name="period">Период(Количество баров назад)</param>
        /// <param name="bar">Бар, за который необходимо рассчитать минимальное значение</param>
        /// <returns>Вернет минимальное значение</returns>
        public double GetMinValueForPeriod(List<double> array, int period, int bar)
        {
            double res = 0;
            var start = Math.Max(0, bar - period + 1);
            res = array.Skip(start).Take(bar - start + 1).Min();

            return res;
        }
        /// <summary>
        /// Возвращает максимальное значение массива значений за определенный бар 
        /// </summary>
        /// <param name="array">Массив для рассчета</param>
        /// <param name="period">Период(Количество баров назад)</param>
        /// <param name="currentSeries">Список - значений, куда будут внесены результаты рассчета</param>
        /// <param name="shift">Сдвиг</param>
        public void GetMaxValueForPeriod(List<double> array, int period, List<double> currentSeries, int shift)
        {
           
        }
        /// <summary>
        /// Возвращает минимальное значение массива значений за определенный бар 
        /// </summary>
        /// <param name="array">Массив для рассчета</param>
        /// <param name="period">Период(Количество баров назад)</param>
        /// <param name="currentSeries">Список - значений, куда будут внесены результаты рассчета</param>
        /// <param name="shift">Сдвиг</param>
        public void GetMinValueForPeriod(List<double> array, int period, List<double> currentSeries, int shift)
        {
           
        }
        /// <summary>
        /// Метод для записи приращения двух рядов в текущий ряд
        /// </summary>
        /// <param name="firstSource">Первый ряд(вычитаемое)</param>
        /// <param name="secondSource">Второй ряд(вычитатель)</param>
        /// <param name="currentSeries">Список - значений, куда будут внесены результаты рассчета</param>
        /// <param name="firstValue">Вычитание от первого значения</param>
        public void GetIncreaseSeriesWithSeries(List<double> firstSource, List<double> secondSource, List<double> currentSeries, int firstValue)
        {
           
        }
        /// <summary>
        /// Метод для записи приращения ряда и число в текущий ряд
        /// </summary>
        /// <param name="firstSource">Первый ряд(вычитаемое)</param>
        /// <param name="value">Число(вычитатель)</param>
        /// <param name="currentSeries">Список - значений, куда будут внесены результаты рассчета</param>
        /// <param name="firstValue">Вычитание от первого значения</param>
        public void GetIncreaseSeriesWithValue(List<double> firstSource, double value, List<double> currentSeries, int firstValue)
        {
           
        }
        /// <summary>
        /// Метод для записи разницы двух рядов в текущий ряд
        /// </summary>
        /// <param name="firstSource">Первый ряд</param>
        /// <param name="secondSource">Второй ряд</param>
        /// <param name="currentSeries">Список - значений, куда будут внесены результаты рассчета</param>
        /// <param name="firstValue">Вычитание от первого значения</param>
        public void GetDecreaseSeriesWithSeries(List<double> firstSource, List<double> secondSource, List<double> currentSeries, int firstValue)
        {
           
        }
        /// <summary>
        /// Метод для записи разницы ряда и числа в текущий ряд
        /// </summary>
        /// <param name="firstSource">Первый ряд</param>
        /// <param name="value">Число</param>
        /// <param name="currentSeries">Список - значений, куда будут внесены результаты рассчета</param>
        /// <param name="firstValue">Вычитание от первого значения</param>
        public void GetDecreaseSeriesWithSeries(List<double> firstSource, double value, List<double> currentSeries, int firstValue)
        {
           
        }
        /// <summary>
        /// Метод для записи разницы двух рядов в текущий ряд
        /// </summary>
        /// <param name="firstSource">Первый ряд</param>
        /// <param name="secondSource">Второй ряд</param>
        /// <param name="currentSeries">Список - значений, куда будут внесены результаты рассчета</param>
        /// <param name="firstValue">Вычитание от первого значения</param>
        /// <param name="isAbs">Флаг регулирует - выполнить абсолютную разницу или простую - по умолчанию выполняетс простая разница</param>
        public void GetMinusSeriesFromSeries(List<double> firstSource, List<double> secondSource, List<double> currentSeries, int firstValue, bool isAbs = false)
        {
           
        }
        /// <summary>
        /// Метод для записи разницы ряда и числа в текущий ряд
        /// </summary>
        /// <param name="firstSource">Первый ряд</param>
        /// <param name="value">Число</param>
        /// <param name="currentSeries">Список - значений, куда будут внесены результаты рассчета</param>
        /// <param name="firstValue">Вычитание от первого значения</param>
        public void GetMinusSeriesFromSeries(List<double> firstSource, double value, List<double> currentSeries, int firstValue)
        {
           
        }
        /// <summary>
        /// Метод для записи суммы двух рядов в текущий ряд
        /// </summary>
        /// <param name="firstSource">Первый ряд</param>
        /// <param name="secondSource">Второй ряд</param>
        /// <param name="currentSeries">Список - значений, куда будут внесены результаты рассчета</param>
        /// <param name="firstValue">Вычитание от первого значения</param>
        public void GetSumSeriesFromSeries(List<double> firstSource, List<double> secondSource, List<double> currentSeries, int firstValue)
        {
           
        }
        /// <summary>
        ///  Метод для записи суммы ряда и числа в текущий ряд
        /// </summary>
        /// <param name="firstSource">Первый ряд</param>
        /// <param name="value">Число</param>
        /// <param name="currentSeries">Список - значений, куда будут внесены результаты рассчета</param>  
        /// <param name="firstValue">Вычитание от первого значения</param>
        public void GetSumSeriesFromSeries(List<double> firstSource, double value, List<double> currentSeries, int firstValue)
        {


        }

        public DefaultParamModel DefaultParamModel
        {
            get { return this._defaultParamModel; }
            set
            {
                this._defaultParamModel = value;
            }
        }
        public virtual void GetAttributesStratetgy()
        {
           
        }

       public DescriptionParamStratetgiesModel DesParamStratetgy
        {
            get { return this._desParamStratetgy; }
            set
            {
                this._desParamStratetgy = value;
            }
        }


        public virtual void SetSettingDefault()
        {
          

        }


        /// <summary>
        /// Метод для проигрывания звуков робота. Звуки задаются в форме запуска робота
        /// </summary>
        /// <param name="mess">Выводимый текст</param>
        public void SendAlert(string mess)
        {
            SendAlert(FinInfo, mess);
        }
        /// <summary>
        ///  Метод для проигрывания звуков робота. Звуки задаются в форме запуска робота
        /// </summary>
        /// <param name="mess">Выводимый текст</param>
        /// <param name="symbol">Инструмент</param>
        public void SendAlert(IFinInfoInstrument symbol, string mess)
        {
            var inn = CreateCommand(Cfg.EnumTypeCommand.SendALert, IndexBar, mess, null);
            inn.Symbol = symbol?.Seccode;
            inn.ClassCode = symbol?.ClassCode;
            SendCommand(inn);
        }

        /// <summary>
        /// Метод для тестирования везможности создать ордер на открытие
        /// </summary>
        /// <param name="dir">Направление</param>
        /// <returns>true - можно отправить, false - нельзя отправить</returns>
        bool TypeTorg(string dir)
        {
            bool res = true;

            return res;
        }

        

        bool TestTradeListOnSignal()
        {
            bool res = false;
   
            return res;
        }

        public void ChangeParamOptimization(ParamOptimization param)
        {
            // The value is assigned to the script field or property named NameVariable. A field of type
            // ParamOptimization, or one that holds a ParamOptimization, takes the parameter itself,
            // other fields take its value of their type.
            var field = GetType().GetField(param.NameVariable);
            var property = field == null ? GetType().GetProperty(param.NameVariable) : null;
            var type = field?.FieldType ?? property?.PropertyType;
            if (type == null) return;
            object value;
            if (type == typeof(ParamOptimization) || (field != null ? field.GetValue(this) : property.GetValue(this, null)) is ParamOptimization) value = param;
            else if (type == typeof(int)) value = param.ValueInt;
            else if (type == typeof(double)) value = param.Value;
            else if (type == typeof(bool)) value = param.ValueBool;
            else if (type == typeof(DateTime)) value = param.ValueDateTime;
            else value = param.ValueString;
            if (field != null) field.SetValue(this, value);
            else property.SetValue(this, value, null);
        }

        /// <summary>
        ///  Метод для конвертации обычной позиции - в реальную (из режима оптимизации создает реальную позицию)
        /// </summary>
        /// <param name="pos">Позиция</param>
        public void ConvertPosToReal(IPosition pos)
        {
            (pos as Position).IsReal = true;
        }
        /// <summary>
        /// Метод для конвертации реальной позиции - в обычную (в режим оптимизации)
        /// </summary>
        /// <param name="pos">Позиция</param>
        public void ConvertPosToHistory(IPosition pos)
        {
            (pos as Position).IsReal = false;
        }

        /// <summary>
        /// The base returns null, and both arguments are optional.
        /// </summary>
        public virtual object PortfelExecute(object obj = null, object obj2 = null)
        {
       
            return null;
        }

        /// <summary>
        /// Метод для инициализации признака в классе тестирования определенного инструмента, чтобы работала проверка по проколам картирвки
        /// </summary>
        /// <param name="fin">Инструмент</param>
        public void SetInitTestValueForTablesPosition(IFinInfoInstrument fin, double qty)
        {
  
        }



        /// <summary>
        /// Разрешена ли торговля на баре bar по настройкам времени робота: время бара попадает в окно
        /// одного из используемых окон торговли (или таких окон нет) и не попадает во время закрытия позиции
        /// </summary>
        /// <param name="bar">Номер бара</param>
        /// <param name="checkByCandle">Проверять по времени свечи бара, а не по времени сервера</param>
        public bool CheckTradeTime(int bar, bool checkByCandle = false)
        {
            bool res = false;
            var time = GetTimeBar(bar, checkByCandle);
            var rules = TimeRules().ToList();
            var open = rules.Where(t => !IsCloseRule(t)).ToList();
            res = (open.Count == 0 || open.Any(t => IsDayTrade(t, time))) && !rules.Any(t => t.IsClosePoz && IsDayTrade(t, time, true));

            return res;
        }

        /// <summary>
        /// Используемые правила времени робота
        /// </summary>
        IEnumerable<TimeOpenPozModel> TimeRules()
        {
            return OrderRobot?.TimeTradeModel?.TimeOpenPozModelslist?.Where(t => t.IsUse) ?? Enumerable.Empty<TimeOpenPozModel>();
        }

        /// <summary>
        /// Правило закрытия - строка с действием закрытия (строки закрытия модулей по умолчанию и TimeTradeModel);
        /// остальные строки - окна торговли, в них "Закрыть позицию" закрывает позицию за TimeBeforeEnd секунд до конца окна
        /// </summary>
        static bool IsCloseRule(TimeOpenPozModel timeModel)
        {
            return new[] { "Close", CfgBelbeNor.TypeTimeActionClose, CfgBelbeNor.TypeTimeActionKillAndClose }.Contains(timeModel.TypeAction);
        }

        /// <summary>
        /// Время бара: время свечи при тестировании или по запросу checkByCandle, иначе время сервера
        /// </summary>
        DateTime GetTimeBar(int bar, bool checkByCandle)
        {
            var series = Candles ?? FinInfo?.Candles;
            if ((checkByCandle || OrderRobot?.Status == RobotStates.Testing) && series != null && series.Count > 0)
                return series.Candles[Math.Max(0, Math.Min(bar, series.Count - 1))].DateTime;
            return ServerTime;
        }
        /// <summary>
        /// Вернет истину - если в указанный промежутко дня
        /// </summary>
        /// <param name="timeModel">Настройки времени</param>
        /// <param name="curDate">Текущая дата</param>
        /// <param name="isClose">Проверять время закрытия позиции: от начала правила закрытия (от конца окна торговли) за TimeBeforeEnd секунд до конца</param>
        bool IsDayTrade(TimeOpenPozModel timeModel, DateTime curDate, bool isClose = false)
        {
            bool res = true;
            // День недели отмечен в правиле, время дня - между началом и концом окна (концы включены)
            var days = new[] { timeModel.IsTorgSunday, timeModel.IsTorgMonday, timeModel.IsTorgTuesday, timeModel.IsTorgWednesday,
                timeModel.IsTorgThursday, timeModel.IsTorgFriday, timeModel.IsTorgSaturday };
            var start = !isClose ? timeModel.TimeStart.TimeOfDay
                : (IsCloseRule(timeModel) ? timeModel.TimeStart : timeModel.TimeEnd).TimeOfDay - TimeSpan.FromSeconds(timeModel.TimeBeforeEnd);
            res = days[(int)curDate.DayOfWeek] && start <= curDate.TimeOfDay && curDate.TimeOfDay <= timeModel.TimeEnd.TimeOfDay;

            return res;
        }

        /// <summary>
        /// The explicit numbers keep each indicator's value fixed if members are reordered or
        /// added.
        /// </summary>
        public enum EnumIndicators
        {
            Ac = 0,
            Ad = 1,
            Adx = 2,
            Adx2 = 3,
            Ama = 4,
            Alligator = 5,
            Ao = 6,
            Atr = 7,
            BollinderBands = 8,
            BearsPower = 9,
            BullsPower = 10,
            Cci = 11,
            ChaikinOscillator = 12,
            ChaikinVolatility = 13,
            CumulVolume = 14,
            DiPlus = 15,
            Envelopes = 16,
            Fractals = 17,
            FractalsDotted = 18,
            Ichimoku = 19,
            Macd = 20,
            MFI = 21,
            Momentum = 22,
            MovingAvarage = 23,
            Osma = 24,
            ParabolicSar = 25,
            Pivot = 26,
            PriceChannel = 27,
            Rsi = 28,
            RVI = 29,
            Stochastic = 30,
            Trix = 31,
            VolBuySell = 32,
            Volume = 33,
            Vwap = 34,
            WilliamsPercentsR = 35,
        }

        public enum EnumTypeGetIEnumerable
        {
            GetSeccodeList = 0,
            Securities = 1,
            Firms = 2,
            ClassesCode = 3,
        }

        /// <summary>
        /// The explicit numbers fix each kind's value independently of member order.
        /// </summary>
        public enum EnumTypeTimeFrame
        {
            TypeTimeFrameTicks = 0,
            TypeTimeFrameSeconds = 1,
            TypeTimeFrameMinutes = 2,
            TypeTimeFrameDays = 3,
            TypeTimeFrameWeek = 4,
            TypeTimeFrameMonth = 5,
        }
   }
}
