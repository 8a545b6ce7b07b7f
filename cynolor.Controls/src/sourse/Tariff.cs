/*
 * Plain, unchecked pricing data for a tariff: prices, texts, an action flag and a list of payment
 * notifications.
 */
using System.Collections.Generic;

namespace cynolor.Controls.sourse
{
    public class Tariff
    {
        public decimal Price { get; set; }

        public decimal ActionPrice { get; set; }

        public string Note { get; set; }

        // Стоимость за единицу измерения
        public decimal UnitPrice { get; set; }

        // Размерность
        public string Dimension { get; set; }

        // Размерность для единицы измерения
        public string UnitDimension { get; set; }

        public bool Action { get; set; }

        /// <summary>
        /// Starts null unless set, which License's constructor does with an empty list.
        /// </summary>
        public List<PaymentNotification> PaymentNotifications { get; set; }
    }
}
