using System;
using BelbeNor.Table;

namespace DralaTec.Model.OrderAndStopOrderModels
{
    /// <summary>
    /// Интерфейс - есть рыба есть мясо - контейнер, который хранит информацию об очередной заявке
    /// </summary>
    public interface IOrderTrade
    {
        /// <summary>
        /// код инструмента
        /// </summary>
        string Seccode { get; set; }
        /// <summary>
        /// Код класса инструмента
        /// </summary>
        string ClassCode { get; set; }

        /// <summary>
        /// выполнить каллбэк в случае успеха выставления заявки - обработать ее результаты через метод GetOrderTrade
        /// </summary>
        bool ReturnCallBack { get; set; }
        #region ПОЛЯ



        /// <summary>
        /// Дата выставления заявки - обычно это дата Utc полученная с сервера
        /// </summary>
        DateTime Date { get; set; }
        /// <summary>
        /// Дата локальная - которую следует использовать в расчетах
        /// </summary>
        DateTime DateLocal { get; set; }
        /// <summary>
        /// Операции
        /// </summary>
        string Operation { get; set; }
        /// <summary>
        /// Количество лотов - его меняем при исполнении заявки
        /// </summary>
        double Quantity { get; set; }
        /// <summary>
        /// Новое количесвто лотов - присваивается если заявка по ошибке считается исполненной, но по ней только часть
        /// лотов исполнена. Причина 2, если выставлена 1 заявка, по ней частично испонились лоты - выставили вторую заявку
        /// !!этого не может быть, если выставляли всего одну заявку
        /// </summary>
        double NewQuantity { get; set; }
        /// <summary>
        /// Новый бар, если вдруг выяснилось что при анализе среза произошел рассинх бара с информацией о нем - уточняется при исполнении заявки
        /// </summary>
        int NewBar { get; set; }
        /// <summary>
        /// Баланс
        /// </summary>
        double Balance { get; set; }
        /// <summary>
        /// статус заявки
        /// </summary>
        string Status { get; set; }
        /// <summary>
        /// Присвоенный бирже id заявки
        /// </summary>
        string Id { get; set; }
        /// <summary>
        /// Бар на котором выставлена заявка - изменяется при исполнении заявки
        /// </summary>
        int Bar { get; set; }
        /// <summary>
        /// Номер выставленной заявки - присваивается теримналом - уникален
        /// </summary>
        string Number { get; set; }
        /// <summary>
        /// По какой цене выставлена заявка - изменяется при исполнении заявки
        /// </summary>
        double Price { get; set; }
        /// <summary>
        /// Новая цена заявки - присваивается тогода, когда исполнена первая заявка по первой, а 2 должна быть по другой цене
        /// </summary>
        double NewPrice { get; set; }
        /// <summary>
        /// Цена сигнала - цена по которой возник сигнал
        /// </summary>
        double SignalPrice { get; set; }
        /// <summary>
        /// Тэг - достобаза для заметок
        /// </summary>
        string Tag { get; set; }
        /// <summary>
        /// Имеет флаг убит - значит имеет смысл выставить новую заявку
        /// </summary>
        bool Kill { get; set; }
        /// <summary>
        /// Дата убивашки
        /// </summary>
        DateTime KillDate { get; set; }
        /// <summary>
        /// Передвигающаяся заявка если опоздали веременть и портится цена входа
        /// </summary>
        bool MoveOrder { get; set; }
        /// <summary>
        /// Количество продленных заявок
        /// </summary>
        int MoveCurCountOrder { get; set; }
        /// <summary>
        /// Заявка была убита при отклонении цены от цены сигнала
        /// </summary>
        bool DeviationKillOrder { get; set; }

        /// <summary>
        /// Выставить без вызова QUIK - установить в true если нужно выставить заявку с помощью нативной библиотеки Transaq
        /// </summary>
        bool DontOrderInTerminal { get; set; }

        /// <summary>
        /// Комментарий когда убита
        /// </summary>
        string KillComment { get; set; }

        /// <summary>
        /// Статус убит после удаления на бирже
        /// </summary>
        string KillStatus { get; set; }
        /// <summary>
        /// Ссылка на заявку на бирже
        /// </summary>
        IOrders RefOnOrder { get; set; }
        /// <summary>
        /// Баланс на момент удаления заявки
        /// </summary>
        double KillBalance { get; set; }
        /// <summary>
        /// Устанавливать в Тру если хотим, чтобы присвоил название
        /// </summary>
        bool IsHande { get; set; }
        #endregion
    }
}
