/*
 * Holds one log entry for display: time, type, text, number, client code, robot and strategy
 * names, a bar number, a scanner id, an exception string and an instrument code. Most setters
 * store their field and call the inherited OnPropertyChanged. IdScaner, ExceptionString and
 * Seccode are auto-properties that raise nothing. TimeLog and Log keep no state of their own; they
 * read and write DateTimeMessage and Message, so a write through either one goes through that
 * property's setter.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ColorConverter = System.Windows.Media.ColorConverter;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Security.Policy;
using BelbeNor;


namespace DralaTec.Model
{
    public class PersonalLog : ViewModelBase
    {
        private DateTime _dateTimeMessage;
        private string _typeMessage;
        private string _message;
        private int _numberMessage;
        private string _clientCode;
        private string _nameRobot;
        private string _nameStatetgy;
        /// <summary>
        /// Holds an int bar number; it is 0 until set.
        /// </summary>
        private int _bar;

        public string NameStatetgy
        {
            get { return _nameStatetgy; }
            set
            {
                _nameStatetgy = value;
                OnPropertyChanged();
            }
        }


        public int Bar
        {
            get { return _bar; }
            set
            {
                _bar = value;
                OnPropertyChanged();
            }
        }


        public string ClientCode
        {
            get { return _clientCode; }
            set
            {
                _clientCode = value;
                OnPropertyChanged();
            }
        }


        public string NameRobot
        {
            get { return _nameRobot; }
            set
            {
                _nameRobot = value;
                OnPropertyChanged();
            }
        }


        public int NumberMessage
        {
            get { return _numberMessage; }
            set
            {
                _numberMessage = value;
                OnPropertyChanged();
            }
        }


        public DateTime DateTimeMessage
        {
            get { return _dateTimeMessage; }
            set
            {
                _dateTimeMessage = value;
                OnPropertyChanged();
            }
        }

        public string TypeMessage
        {
            get { return _typeMessage; }
            set
            {
                _typeMessage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Лог сканера: номер сканера, время (то же, что DateTimeMessage), текст (то же, что Message)
        /// и место исключения
        /// </summary>
        public int IdScaner { get; set; }
        /// <summary>
        /// Unlike the field-backed properties, setting this one or IdScaner makes no
        /// OnPropertyChanged call.
        /// </summary>
        public string ExceptionString { get; set; }
        /// <summary>
        /// Reads and writes DateTimeMessage, so setting TimeLog and then reading DateTimeMessage
        /// returns the same value.
        /// </summary>
        public DateTime TimeLog
        {
            get { return DateTimeMessage; }
            set { DateTimeMessage = value; }
        }
        /// <summary>
        /// Works the same way for Message: Log = "x" stores "x" in _message and runs Message's
        /// OnPropertyChanged call.
        /// </summary>
        public string Log
        {
            get { return Message; }
            set { Message = value; }
        }

        /// <summary>
        /// Инструмент робота
        /// </summary>
        public string Seccode { get; set; }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged();
            }
        }
    }
}
