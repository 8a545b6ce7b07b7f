using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using System.Runtime.CompilerServices;


namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Таблица 39 - Отвергнутые заявки.
    /// </summary>
    public class Table39FortsFutInfoFutRejectedOrdersModel : BelbeNor.ViewModelBase
    {
        private long _replId;

        public long
            ReplId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(long);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        private long _replRev;

        public long
            ReplRev
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(long);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        private long _replAct;

        public long
            ReplAct
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(long);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Номер заявки.
        /// </summary>
        private long _orderId;

        public long
            OrderId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(long);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Идентификатор торговой сессии.
        /// </summary>
        private int _sessId;

        public int
            SessId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(int);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        private string _clientCode;

        public string
            ClientCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        private DateTime _moment;

        public DateTime
            Moment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(DateTime);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Время отвержения заявки.
        /// </summary>
        private DateTime _momentReject;

        /// <summary>
        /// MomentReject and Moment both read as DateTime.MinValue, so their difference is always
        /// zero.
        /// </summary>
        public DateTime
            MomentReject
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(DateTime);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Идентификатор финансового инструмента.
        /// </summary>
        private int _isinId;

        public int
            IsinId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(int);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Направление заявки.Buy (1), Sell (2).
        /// </summary>
        private int _dir;

        /// <summary>
        /// Dir always reads as 0, which is neither Buy (1) nor Sell (2), so a direction check
        /// matches neither side.
        /// </summary>
        public int
            Dir
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(int);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Оставшееся общее количество лотов по заявке.
        /// </summary>
        private int _amount;

        public int
            Amount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(int);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Цена в пунктах цены инструмента.
        /// </summary>
        private double _price;

        /// <summary>
        /// Price always reads as 0.0, so Price multiplied by Amount is always 0.
        /// </summary>
        public double
            Price
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(double);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Срок действия заявки.
        /// </summary>
        private DateTime _dateExp;

        public DateTime
            DateExp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(DateTime);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Исходный идентификатор заявки.
        /// </summary>
        private long _idOrd1;

        /// <summary>
        /// IdOrd1 and OrderId always read as 0, so the two identifiers cannot be matched to any
        /// order.
        /// </summary>
        public long
            IdOrd1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(long);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Код причины отвержения заявки.
        /// </summary>
        private int _retCode;

        /// <summary>
        /// RetCode always reads as 0 and RetMessage as null, so the rejection reason is never
        /// available.
        /// </summary>
        public int
            RetCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(int);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Причина отвержения заявки.
        /// </summary>
        private string _retMessage;

        public string
            RetMessage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Комментарий, указанный пользователем.
        /// </summary>
        private string _comment;

        /// <summary>
        /// Comment and LoginFrom always read as null.
        /// </summary>
        public string
            Comment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Login системы обработки заявок, с которой пришла команда по добавлению заявки.
        /// </summary>
        private string _loginFrom;

        public string
            LoginFrom
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Внешний идентификатор.
        /// </summary>
        private int _extId;

        /// <summary>
        /// ExtId always reads as 0 whatever is assigned.
        /// </summary>
        public int
            ExtId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(int);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Parse always returns null in this body, so each rejected-order message yields no record.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Table39FortsFutInfoFutRejectedOrdersModel Parse(
            StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            return default(Table39FortsFutInfoFutRejectedOrdersModel);
        }

        /// <summary>
        /// SetValue leaves every field at its default, since the body is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetValue(
            StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
        }
    }
}
