using System.Collections.Generic;
using ru.micexrts.cgate.message;
using System.Runtime.CompilerServices;


namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Таблица 40 - Информация о вариационной марже в разрезе финансового инструмента.
    /// </summary>
    public class Table40FortsFutInfoFutInterclInfoModel : BelbeNor.ViewModelBase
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
        /// Идентификатор финансового инструмента.
        /// </summary>
        private int _isinId;

        /// <summary>
        /// IsinId always reads as 0, so every record appears to belong to the same instrument.
        /// </summary>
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
        /// Код клиента.
        /// </summary>
        private string _clientCode;

        /// <summary>
        /// ClientCode always reads as null, so grouping records by it puts all of them under null.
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
        /// Вариационная маржа.
        /// </summary>
        private double _vmIntercl;

        /// <summary>
        /// VmIntercl always reads as 0.0, so summing it over instruments or clients gives 0.0.
        /// </summary>
        public double
            VmIntercl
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
        /// Parse always returns null, so each variation margin message yields no record.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Table40FortsFutInfoFutInterclInfoModel Parse(
            StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            return default(Table40FortsFutInfoFutInterclInfoModel);
        }

        /// <summary>
        /// SetValue is empty, so IsinId, ClientCode and VmIntercl keep their defaults.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetValue(
            StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
        }
    }
}
