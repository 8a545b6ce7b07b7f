using System.Collections.Generic;
using System.Collections.ObjectModel;
using Adapter.Quik.Model.Tables;
using ETSAdapter.XmlAdapter;
using ModulStops.Config;
using ModulStops.Controls.ConfigStop;
using ModulStops.Controls.InfoLog;
using ModulStops.Controls.Positions;
using ModulStops.Controls.Robot;
using ModulStops.Controls.SettingStop;
using ModulStops.Controls.Table;
using ModulStops.Controls.Tables;
using ModulStops.Setting;
using ModulStops.Visual;
using ModulSolution.Services.Controls;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Settings;
using DralaTec.Model.Statistics;
using DralaTec.TableModels;
using Security.Ini;
using Security.WorkingFile;
using BelbeNor;
using BelbeNor.Robot;
using BelbeNor.Table;
using BelbeNor.Utilites;
using MessageBox = System.Windows.MessageBox;


namespace ModulStops.Logic
{
    /// <summary>
    /// Логическая часть робота модуля записи позиции по инструменту
    /// </summary>
    public partial class LogicModulStops : ModulScriptModel
    {

        #region Для вывода в робота и для всех вкладок

        //Логика кнопки полной очистки таблицы Робот ПР (Все вкладки: Позиции, Робот записи и Стоп сделки)
        public void AllClearRobot(string stop)
        {

        }

        //Логика для таблицы  Робот записи
        public void ClearPositionsTableRecord()
        {
           
        }

        //Логика для таблицы Позиции
        public void ClearPositionsTablePosition()
        {
            
        }

        //Логика для таблицы Стоп
        public void ClearPositionsTableStop()
        {
           
        }

        //Очистка журнала
        public void ClearLogRobot()
        {
            
        }

        #endregion

        #region Для вывода в модуль робота, таблица Робот записи
      

        /// <summary>
        /// Clears the order positions held by the robot for the Robot Records table; the other
        /// Clear methods above cover the Positions and Stop Trades tables and the log separately.
        /// </summary>
        public void ClearOrdersPositionsInRobot()
        {
           
        }


        #endregion

        #region Для вывода в модуль робота, таблица Позиции
      

        /// <summary>
        /// Supplies the rows for the Positions table in the robot module; the per-instrument list
        /// SecCodeInPosition declared below is the class's record of which instruments are in a
        /// position.
        /// </summary>
        public void GetPositionsPositionTable()
        {
           
        }

        #endregion

        #region Для вывода в модуль робота, таблица Стоп сделки
       

        /// <summary>
        /// Supplies the rows for the Stop Trades table in the robot module; CalculationStopPosition
        /// picks which stop from the settings applies to a position.
        /// </summary>
        public void GetStopPositionTable()
        {
           

        }
        #endregion


        //Процес рассчета позиций\стоп-сделок
        public void Calculation()
        {
            
        }

        /// <summary>
        /// Takes the trade list, the open/close deals and the instrument's financial info together,
        /// so one call has everything needed for a single instrument's position; callers must pass
        /// lists for the same instrument.
        /// </summary>
        public void CalculationPosition(List<OrderTradeModel> orderModels, List<DealsOpenClose> dealsModelOpen, DralaTec.Model.Interfaces.IFinInfoInstrument finInfoInstrument)
        {
          
        }

        //Список позиций
        public List<string> SecCodeInPosition = new List<string>();

        //Рассчет для одиночной позиции
        public void CalculationDrawingPosition(string secCode)
        {
          
        }

        //Добавить новые сделки
        public void DictCalculationPositionAddFil(string secCode, bool openClose)
        {
            
        }

        //Стоп позиция, учитываем какой стоп из настроек использовать
        public void CalculationStopPosition()
        {
            
        }

        //Запуск робота
        public void StartRobot()
        {

        }

        //Остановка робота
        public void StopRobot()
        {

        }

        //Сброс команды робота        
        public void КomandNobo()
        {
           
        }

        //Изменить вид заявки (выставить отобразить изменения сразу на слое)
        public void ChangeOpenFormOrder()
        {
            
        }


        #region Блокировка ТС по Позиции
       

        //Список инструментов для блокировки
        public Collection<LockTsSetting> LockTsSettings = new Collection<LockTsSetting>();
        #endregion
    }
}
