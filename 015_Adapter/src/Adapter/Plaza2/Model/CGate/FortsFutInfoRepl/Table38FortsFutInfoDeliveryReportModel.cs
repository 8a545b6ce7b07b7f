using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using System.Runtime.CompilerServices;


namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Таблица 38 - Информация об исполнении по срочному рынку FORTS.
    /// </summary>
    public class Table38FortsFutInfoDeliveryReportModel : BelbeNor.ViewModelBase
    {
        /// <summary>
        /// Идентификатор записи.
        /// </summary>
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

        /// <summary>
        /// Номер ревизии в бинарном логе.
        /// </summary>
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

        /// <summary>
        /// Признак актуальности записи.
        /// </summary>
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
        /// Дата.
        /// </summary>
        private DateTime _date;

        /// <summary>
        /// Date always reads as DateTime.MinValue, the default for DateTime.
        /// </summary>
        public DateTime
            Date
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
        /// Код клиента.
        /// </summary>
        private string _clientCode;

        /// <summary>
        /// ClientCode always reads as null, so string operations on it without a null check throw.
        /// </summary>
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

        /// <summary>
        /// Тип клиента:
        /// "C" - Обычный
        /// "H" - С режимом HEDGE
        /// "R" - С режимом RISK_FREE.
        /// </summary>
        private string _type;

        /// <summary>
        /// Type always reads as null, not one of "C", "H" or "R", so a comparison against those
        /// codes is always false.
        /// </summary>
        public string
            Type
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
        /// Входящие позиции.
        /// </summary>
        private int _pos;

        /// <summary>
        /// Pos, PosExcl, PosUnexec and Unexec always read as 0, so any sum of them is 0.
        /// </summary>
        public int
            Pos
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
        /// Входящие незасчитываемые позиции.
        /// </summary>
        private int _posExcl;

        public int
            PosExcl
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
        /// Входящие незасчитываемые неисполненные позиции.
        /// </summary>
        private int _posUnexec;

        public int
            PosUnexec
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
        /// Входящие неисполненные позиции.
        /// </summary>
        private int _unexec;

        public int
            Unexec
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
        /// Код расчетной пары.
        /// </summary>
        private string _settlPair;

        /// <summary>
        /// SettlPair, AssetCode and IssueCode always read as null.
        /// </summary>
        public string
            SettlPair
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
        /// Код актива.
        /// </summary>
        private string _assetCode;

        public string
            AssetCode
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
        /// Код выпуска ценных бумаг.
        /// </summary>
        private string _issueCode;

        public string
            IssueCode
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
        /// Обязательство по расчетам, руб.
        /// </summary>
        private double _obligRur;

        /// <summary>
        /// ObligRur and FulfilRur always read as 0.0, so their difference is always 0.0 whatever
        /// the report contains.
        /// </summary>
        public double
            ObligRur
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
        /// Обязательство по расчетам, кол-во.
        /// </summary>
        private long _obligQty;

        /// <summary>
        /// ObligQty and FulfilQty are long while the position counts are int; both always read as 0
        /// here.
        /// </summary>
        public long
            ObligQty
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
        /// Исполнено на, руб.
        /// </summary>
        private double _fulfilRur;

        public double
            FulfilRur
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
        /// Исполнено на, кол-во.
        /// </summary>
        private long _fulfilQty;

        public long
            FulfilQty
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
        /// Номер шага.
        /// </summary>
        private int _step;

        /// <summary>
        /// Step, SessId and IdGen always read as 0 regardless of what is assigned.
        /// </summary>
        public int
            Step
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

        /// <summary>
        /// Идентификатор генератора событий.
        /// </summary>
        private int _idGen;

        public int
            IdGen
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
        /// Parse always returns null here; any caller that dereferences the result without a check
        /// throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Table38FortsFutInfoDeliveryReportModel Parse(
            StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            return default(Table38FortsFutInfoDeliveryReportModel);
        }

        /// <summary>
        /// SetValue does nothing, so none of the stream fields below are populated from mes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetValue(
            StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
        }
    }
}
