using System;

namespace Adapter.Model
{
    public partial class ParamOfTransactionModel
    {
        /// <summary>
        /// Номер заявки из ответа QUIK на транзакцию
        /// </summary>
        public ulong NumberOrder { get; set; }

        /// <summary>
        /// Дескриптор ответа на транзакцию (действует только во время ответа)
        /// </summary>
        public IntPtr TransactionReplyDescriptor { get; set; }

        /// <summary>
        /// Код последнего ответа QUIK на транзакцию
        /// </summary>
        public int Phase { get; set; }

        /// <summary>
        /// Итог транзакции (OrderResult)
        /// </summary>
        public string OrderResult { get; set; }
    }
}
