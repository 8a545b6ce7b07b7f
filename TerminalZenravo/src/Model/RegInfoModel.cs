using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Security;
using OperatorDriver.Utils;

namespace TerminalZenravo.Model
{
    /// <summary>
    /// Модель хранения значений регистрации 
    /// </summary>
    public static class RegInfoModel
    {
        #region Поля
        #region Ссылка на файл с записью
        /// <summary>
        /// Файл с данными регистрации
        /// </summary>
        public static string RegPath = "./DAT/REG/ConfigReg.xml";
        #endregion
        /// <summary>
        /// Поле хранящее Login
        /// </summary>
        static string _Login;
        /// <summary>
        /// Поле хранящее PassWord
        /// </summary>
        static string _PassWord;
        /// <summary>
        /// Поле хранящее значение правильности авторизации
        /// </summary>
        static bool _IsAuth = true;
        /// <summary>
        /// Поле хранящее значение правильности авторизации
        /// </summary>
        static bool _IsAuthAuto = true;
        /// <summary>
        /// Поле хранящее значение правильности регистрации
        /// </summary>
        static bool _IsReg = true;
        /// <summary>
        /// Поле хранящее значение сохранения пароля
        /// </summary>
        static bool _IsSave = true;
        /// <summary>
        ///Поле хранящее значение количества обращений после открытия окна 
        /// </summary>
        static int _CountSeconds;
        #endregion

        #region Свойства
        /// <summary>
        /// Свойство получения и установки login
        /// </summary>
        public static string Login
        {
            // Login is null until something assigns it, and the setter does no validation or
            // trimming, so readers must handle null and empty values themselves.
            get{return _Login;}
            set{RegInfoModel._Login = value;}
        }

        /// <summary>
        /// Свойство получения и установки pass
        /// </summary>
        public static string PassWord
        {
            // The password stays in memory as a plain string for the life of the process. Setting
            // it does not write it to RegPath or anywhere else.
            get { return _PassWord; }
            set { RegInfoModel._PassWord = value; }
        }

        /// <summary>
        /// Свойство для получения и установки значения правильности авторизации
        /// </summary>
        public static bool IsAuth
        {
            // This flag starts as true, so it reads as authorized until some code explicitly sets
            // it to false.
            get { return _IsAuth; }
            set { _IsAuth = value; }
        }

        /// <summary>
        /// Свойство для получения и установки значения правильности авторизации
        /// </summary>
        public static bool IsAuthAuto
        {
            // This flag also starts as true and is independent of IsAuth. Changing one never
            // updates the other.
            get { return _IsAuthAuto; }
            set { _IsAuthAuto = value; }
        }

        /// <summary>
        /// Свойство для получения и установки значения правильности регистрации
        /// </summary>
        public static bool IsReg
        {
            // This starts as true, so registration counts as valid before any check has run.
            get { return _IsReg; }
            set { _IsReg = value; }
        }

        /// <summary>
        /// Свойство для получения и установки значения сохранения пароля
        /// </summary>
        public static bool IsSave
        {
            // This starts as true, so saving the password is enabled by default.
            get { return _IsSave; }
            set { _IsSave = value; }
        }

        /// <summary>
        /// Свойство для получения и установки значения количества обращений после открытия окна 
        /// </summary>
        public static int CountSeconds
        {
            // The count starts at zero and is never reset here. Callers must reset it themselves
            // when the window reopens.
            get { return _CountSeconds; }
            set { _CountSeconds = value; }
        }
        #endregion
    }
}
