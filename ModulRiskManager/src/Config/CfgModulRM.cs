/*
 * Holds the risk module's shared strings: each public static string takes its text once from the
 * lookup call with a fixed number. The lists gather those strings into sets of limit check types,
 * limit actions, calculation rules, deal actions, violation actions, blocking rules and blocking
 * periods. Every field is public, static and writable, so any code can read or replace it. A list
 * keeps the values it copied when the class was first initialized, and later changes to a field do
 * not reach it.
 */
using System.Collections.Generic;
using BelbeNor.CommonSettings;

namespace ModulRiskManager.Config
{
    /// <summary>
    /// Static field initializers run once, top to bottom, when the class is first used. Each list
    /// therefore sits below the strings it holds; a list moved above them would copy those fields
    /// while they are still null.
    /// </summary>
    public static class CfgModulRm
    {
        /// <summary>
        /// Each menu field is filled by the lookup with its own number. Changing a number changes
        /// the text that every reader of the field gets.
        /// </summary>
        public static string MenuRiskManager = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18318);
        public static string MenuInfoWindow = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18348);
        public static string MenuMonitor = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18390);
        /// <summary>
        /// It has no initializer, so it is null until other code assigns it, and readers must not
        /// use it before then.
        /// </summary>
        public static MainSettingsModel MainSetting;
        /// <summary>
        /// Тип проверки лимита вычисленный в процентах
        /// </summary>
        public static string TypeCalcPercent = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18414);
        /// <summary>
        /// Тип проверки лимита вычисленный в пунктах
        /// </summary>
        public static string TypeCalcPoint = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18434);
        /// <summary>
        /// Типы проверки лимита
        /// </summary>
        public static List<string> ListTypeCalc = new List<string> { TypeCalcPoint, TypeCalcPercent };

        /// <summary>
        /// Тип действий не выбранно
        /// </summary>
        public static string TypeActionForLimitNotUse = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18448);
        /// <summary>
        /// Тип действий уведомление
        /// </summary>
        public static string TypeActionForLimitNotice = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18482);
        /// <summary>
        /// Тип действий приостановка
        /// </summary>
        public static string TypeActionForLimitPausa = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18528);
        /// <summary>
        /// Тип действий уменьшение лимита на процент
        /// </summary>
        public static string TypeActionForLimitReduceOnPercent = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18542);
        /// <summary>
        /// Тип действий приостановка и уменьшение лимита
        /// </summary>
        public static string TypeActionForLimitPausaAndReduceOnPercent = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18612);
        /// <summary>
        /// Типы действий
        /// </summary>
        public static List<string> ListTypeActionForLimit = new List<string> { TypeActionForLimitNotUse, TypeActionForLimitNotice, TypeActionForLimitPausa, TypeActionForLimitReduceOnPercent, TypeActionForLimitPausaAndReduceOnPercent };

        /// <summary>
        /// Тип правил расчета нет
        /// </summary>
        public static string TypeRuleNone = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18698);

        /// <summary>
        /// Тип правил расчета график уменьшения лимита 
        /// </summary>
        public static string TypeRuleDecreaseLimit = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18730);

        /// <summary>
        /// Типы правил расчета лимита
        /// </summary>
        public static List<string> TypeRuleLimit = new List<string> { TypeRuleNone, TypeRuleDecreaseLimit };

        /// <summary>
        /// Действий сделки нет
        /// </summary>
        public static string TypeActionDealNone = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18698);

        /// <summary>
        /// Действие сделки пауза
        /// </summary>
        public static string TypeActionDealPausa = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18528);

        /// <summary>
        /// Действие сделки блокировка
        /// </summary>
        public static string TypeActionDealsBlocking = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18764);

        /// <summary>
        /// Действия сделки
        /// </summary>
        public static List<string> TypeActionDealList = new List<string> { TypeActionDealNone, TypeActionDealPausa, TypeActionDealsBlocking };

        /// <summary>
        /// The lookup number here is the same one used by TypeActionForLimitPausa and
        /// TypeActionDealPausa, so all three fields come from one identical call. A string compare
        /// cannot tell which list such a value came from.
        /// </summary>
        public static string TypeActionViolationPausa = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18528);
        public static string TypeActionViolationDecreaseLimit = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18794);
        public static string TypeActionViolationPausaAndDecreaseLimit = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18830);
        /// <summary>
        /// It uses the same lookup number as TypeActionDealsBlocking.
        /// </summary>
        public static string TypeActionViolationBlocking = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18764);
        /// <summary>
        /// Unlike ListTypeActionForLimit and TypeActionDealList, this list has no entry for taking
        /// no action. Its four entries keep the order of the fields above.
        /// </summary>
        public static List<string> TypeActionViolationList = new List<string> { TypeActionViolationPausa, TypeActionViolationDecreaseLimit, TypeActionViolationPausaAndDecreaseLimit, TypeActionViolationBlocking };
        
        public static string RuleBlockingOn = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18882);
        public static string RuleBlockingEndWeek = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18910);
        public static string RuleBlockingEndMonth = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18944);
        /// <summary>
        /// The three rules are listed in the order they are declared, so index 0 is RuleBlockingOn.
        /// </summary>
        public static List<string> RuleBlockingList = new List<string> { RuleBlockingOn, RuleBlockingEndWeek, RuleBlockingEndMonth };
        public static string TypeActionBlockingOnPeriodDay = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18978);
        public static string TypeActionBlockingOnPeriodWeek = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18990);
        public static string TypeActionBlockingOnPeriodMonth = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(19006);
        /// <summary>
        /// Entries run day, week, month, matching the field order above.
        /// </summary>
        public static List<string> TypeActionBlockingOnPeriodList = new List<string> { TypeActionBlockingOnPeriodDay, TypeActionBlockingOnPeriodWeek, TypeActionBlockingOnPeriodMonth };
        /// <summary>
        /// TypePeriodBlockingDay and TypePeriodBlockingWeek use the same lookup numbers as
        /// TypeActionBlockingOnPeriodDay and TypeActionBlockingOnPeriodWeek. TypePeriodBlockingList
        /// is built from the same calls as the first two entries of TypeActionBlockingOnPeriodList,
        /// with no month entry.
        /// </summary>
        public static string TypePeriodBlockingDay = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18978);
        public static string TypePeriodBlockingWeek = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(18990);
        public static List<string> TypePeriodBlockingList = new List<string> { TypePeriodBlockingDay, TypePeriodBlockingWeek };

        /// <summary>
        /// This class does not gather the five MainRisk strings into any list.
        /// </summary>
        public static string MainRiskDd = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(19020);
        public static string MainRiskProfit = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(19028);
        public static string MainRiskTrelling = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(19044);
        public static string MainRiskDefenseProfit = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(19076);
        public static string MainRiskMoneyOnAccount = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(19106);
    }
}
