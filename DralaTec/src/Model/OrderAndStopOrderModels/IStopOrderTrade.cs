using System;
using BelbeNor.Table;

namespace DralaTec.Model.OrderAndStopOrderModels
{
    /// <summary>
    /// Интерфейс стоп-заявок
    /// </summary>
   public interface IStopOrderTrade
    {
        /// <summary>
        /// код инструмента
        /// </summary>
        string Seccode { get; set; }

        /// <summary>
        /// Код класса
        /// </summary>
        string ClassCode { get; set; }

        /// <summary>
        /// выполнить каллбэк в случае успеха выставления заявки - обработать ее результаты через метод GetStopOrderTrade
        /// </summary>
        bool ReturnCallBack { get; set; }
        #region ПОЛЯ

        /// <summary>
        /// Дата выставления заявки - обычно это дата Utc полученная с сервера
        /// </summary>
        DateTime Date { get; set; }
        /// <summary>
        /// Дата выставления заявки локальный
        /// </summary>
        DateTime DateLocal { get; set; }
        /// <summary>
        /// Операция заявки
        /// </summary>
        string Operation { get; set; }
        /// <summary>
        /// Количество лотов, которое хотим продать или купить
        /// </summary>
        double Quantity { get; set; }
        /// <summary>
        /// Измененное количество - применяется в случае удаления (уменьшения количества) заявки в процессе работы
        /// причем эта же заявка была уже выставлена
        /// </summary>
        double NewQuantity { get; set; }
        /// <summary>
        /// Бар когда создана заявка - меняется при исполнении
        /// </summary>
        int Bar { get; set; }

        /// <summary>
        /// Новый бар, если вдруг выяснилось что при анализе среза произошел рассинх бара с информацией о нем - уточняется при исполнении заявки
        /// </summary>
        int NewBar { get; set; }
        /// <summary>
        /// Баланс на выставленный лот
        /// </summary>
        double Balance { get; set; }
        /// <summary>
        /// Статус - получена/не получена
        /// </summary>
        string Status { get; set; }
        /// <summary>
        /// Статус выполнена или нет - после ответного результата
        /// </summary>
        string StatusResult { get; set; }
        /// <summary>
        /// Id- Стоп-заявки, не выставленной на биржу
        /// </summary>
        string Id { get; set; }
        /// <summary>
        /// Номер стоп-заявки - по нему будем искать в тблицах QUIK - обновляется 
        /// при исполнении заявки и когда реально выставлено на биржу (могут быть расхождения из-за нестабильгости QUIK)
        /// </summary>
        string Number { get; set; }
        /// <summary>
        /// Номер выставленной заявки
        /// </summary>
        string NumberLinkedOrder { get; set; }
        /// <summary>
        /// цена выставленной стоплимитной заявки - меняется при исполнении - в случае неудачи - меияется и она же назначается как цена 
        /// срабатывания новой выставленной стоп-заявки
        /// </summary>
        double Price { get; set; }
        /// <summary>
        /// Новая цена заявки - присваивается тогода, когда исполнена первая заявка по первой, а 2 должна быть по другой цене
        /// </summary>
        double NewPrice { get; set; }
        /// <summary>
        /// По какой фактической цене заявка была исполнена
        /// </summary>
        double PriceFilled { get; set; }
        /// <summary>
        /// В случае откночения очередной заявки мы присваиваем фактическую цену исполнения в поле новой цены 
        /// для стоп-заявки
        /// </summary>
        double NewPriceFilled { get; set; }
        /// <summary>
        /// Цена сигнала - цена по которой возник сигнал
        /// </summary>
        double SignalPrice { get; set; }
        /// <summary>
        /// Тэг - название для вывода под график
        /// </summary>
        string Tag { get; set; }
        /// <summary>
        /// Заявка может быть убита по результатам исполнения, после чего если есть желание - выставляется новая
        /// </summary>
        bool Kill { get; set; }
        /// <summary>
        /// Дата убивашки
        /// </summary>
        DateTime KillDate { get; set; }
        /// <summary>
        /// Активирован ли безубыт для данной стоп-заявки, если да, то меняется цена выставления  стоп-заявки на цену выхода
        /// при знании о том, какими дробями можно располагать
        /// </summary>
        bool IsBreakevenActive { get; set; }
        /// <summary>
        /// Выставить без вызова QUIK - установить в true если нужно выставить заявку с помощью нативной библиотеки Transaq
        /// </summary>
        bool DontOrderInTerminal { get; set; }
        /// <summary>
        /// Комментарий когда убита
        /// </summary>
        string KillComment { get; set; }
        /// <summary>
        /// Ссылка на стоп-заявку на бирже
        /// </summary>
        IStop RefOnStopOrder { get; set; }
        /// <summary>
        /// Когда была последняя проверка если стоп-заявка есть на бирже
        /// </summary>
        DateTime LastCheckRefOnStopOrder { get; set; }
        /// <summary>
        /// Устанавливать в Тру если хотим, чтобы присвоил название
        /// </summary>
        bool IsHande { get; set; }
        #endregion
    }
}
