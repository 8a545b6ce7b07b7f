// Строки библиотеки, которые берут модули (пометки заявок и тексты оповещений риск-менеджера).
namespace StyleAndControls.Properties
{
    public static class Resource
    {
        public const string LimitifHasBeenExceeded = " - превышен лимит";
        public const string LimitInstrumenntLong = " - лимит по инструменту в лонг";
        public const string LimitInstrumenntShort = " - лимит по инструменту в шорт";
        public const string PositionAccountCommentName = "Позиция по счёту";
    }
}
