using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Adapter.Interfaces;
using Adapter.Logic;
using Adapter.Logic.LogicServerHistory;
using Adapter.SuppliesData.model;
using DralaTec.Model;
using BelbeNor;

namespace Adapter.SuppliesData
{
    /// <summary>
    /// Описание координат класса
    /// </summary>
    public abstract class AbstractSuppliesData
    {
        /// <summary>
        /// Делегат на получение исторических данных
        /// </summary>
        /// <param name="data">Лист строк истории</param>
        public delegate void GetHistorySaveToFile(List<string> data);

        /// <summary>
        /// Монитор для очереди обработки раетов
        /// </summary>
        public BaseEvent BaseMon;

        /// <summary>
        /// Класс в котором находится метод OnQouteSubscribe
        /// </summary>
        public QouteSubscribe QouteSubscribeClass;

        /// <summary>
        /// Событие на получение исторических данных
        /// </summary>
        public event GetHistorySaveToFile OnGetHistorySaveToFile;

        /// <summary>
        /// Счетчик запросов с подключением к подннику ГЦ
        /// </summary>
        internal int IdReqest { get; set; }

        /// <summary>
        /// Вырмемя с ГЦ
        /// </summary>
        public DateTime ServerTime { get; set; }

        /// <summary>
        /// Instruments handled by this provider.
        /// </summary>
        public ObservableCollection<ForeignInstrumentModel> ForeignInstrumentModelsList { get; set; }

        /// <summary>
        /// Для вызова события OnGetHistorySaveToFile
        /// </summary>
        /// <param name="data">Лист строк истории</param>
        public void Raise_GetHistorySaveToFile(List<string> data)
        {
            // The null check avoids a NullReferenceException when there are no subscribers; the
            // handler is not copied first, so an unsubscribe from another thread between the check
            // and the call can still fail.
            if (OnGetHistorySaveToFile != null)
            {
                OnGetHistorySaveToFile(data);
            }
        }

        // Коннект к подписчику ентр
        public abstract void Connect();

        /// <summary>
        /// Отключение от ГЦ
        /// </summary>
        public abstract void Disconnect();

        /// <summary>
        /// Передаем параметры полученные от адаптера
        /// </summary>
        /// <param name="supplies">Параметры полученные с интерфейса</param>
        public abstract void SetParam(SuppliesModel supplies);

        /// <summary>
        /// Полчить исторические даные от КГ
        /// </summary>
        public abstract void GetHistory(SuppliesDataHistoryReqest suuplies);

        /// <summary>
        /// Получить id нового запроса
        /// </summary>
        /// <returns>Id нового запроса</returns>
        public abstract int GetNextId();

        /// <summary>
        /// Получить новую свечу котировки по инструментам c ГЦ
        /// </summary>
        /// <param name="foreignInstrumentList">Инструменты</param>
        public abstract void SubScribeTickAndQuote(BaseRobotModel brm, ObservableCollection<ForeignInstrumentModel> foreignInstrumentList);
    }
}
