using System.Collections.Generic;


namespace ModulStops.Config
{
    /// <summary>
    /// Holds the option strings shown in settings; the stored setting is compared against these
    /// exact texts, so changing a string breaks matching with saved values.
    /// </summary>
    public class CfgModulAutoStop
    {
        /// <summary>
        /// Тип метода отправки стоп-заявок: Обычный
        /// </summary>
        public static string TypeStopSendStandart = "Стандартный";

        /// <summary>
        /// Тип метода отправки стоп-заявок: Отправляем заявку на каждую сделку
        /// </summary>
        public static string TypeStopSendEachOrder = "Отправлять заявку на каждую сделку";

        /// <summary>
        /// Тип метода отправки стоп-заявок: Отправляем заявку с учетом усреднения
        /// </summary>
        public static string TypeStopSendManyLevel = "По усреднению с разными уровнями";

        /// <summary>
        /// Типы метода отправки стоп-заявок
        /// </summary>
        public static List<string> ListTypeStopSend;

        /// <summary>
        /// Тип расчета объема позиции по уровням, в шт
        /// </summary>
        public static string TypeCalcVolPozOnLevelLots = "Лоты";

        /// <summary>
        /// Тип расчета объема позиции по уровням, в %
        /// </summary>
        public static string TypeCalcVolPozOnLevelPercents = "Проценты";

        /// <summary>
        /// Тип расчета объема позиции по уровням
        /// </summary>
        public static List<string> TypeCalcVolPozOnLevelList;

        /// <summary>
        /// Параметр робота: число уровней стопа (имя параметра LevelCount логики)
        /// </summary>
        public static string CountLevel = StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3596);

        /// <summary>
        /// Конструктор
        /// </summary>
        static CfgModulAutoStop()
        {
            #region Задаем типы метода отправки заявки
            // Only the standard and averaging methods are listed, so TypeStopSendEachOrder is
            // never offered for selection; list order sets the order of choices.
            ListTypeStopSend = new List<string> { TypeStopSendStandart, TypeStopSendManyLevel };
            #endregion

            #region Типы расчета объема позиции по уровням
            // Static field initializers run before this body, so both strings are already set when
            // the lists are built.
            TypeCalcVolPozOnLevelList = new List<string> { TypeCalcVolPozOnLevelLots, TypeCalcVolPozOnLevelPercents };
            #endregion
        }
    }
}
