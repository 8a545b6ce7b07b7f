/*
 * Holds a license's type and tariff. A new license starts as Undefined, with a zero-priced tariff
 * and an empty payment-notification list.
 */
using System;
using System.Collections.Generic;
using cynolor.Controls.Enums;

namespace cynolor.Controls.sourse
{
    public partial class License
    {
        private Tariff mTariff;

        public LicenseType Type { get; set; }

        public License()
        {
            // Инициализируем тариф - фри
            mTariff = new Tariff
            {
                Price = 0,
                ActionPrice = 0,
                Note = "",
                UnitPrice = 0,
                Dimension = "",
                UnitDimension = "",
                Action = false,
                PaymentNotifications = new List<PaymentNotification>()
            };

            Type = LicenseType.Undefined;
        }

        public Tariff Tariff
        {
            get
            {
                return mTariff;
            }
            set
            {
                // Null is refused with ArgumentException, so Tariff read through this property is
                // never null.
                if (value == null)
                    throw new ArgumentException("Параметр tariff не может быть null.");
                mTariff = value;
            }
        }
    }
}
