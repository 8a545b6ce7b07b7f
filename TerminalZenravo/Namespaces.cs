// Пространства имён, которые окна терминала подключают, не беря из них ни одного типа.
// Объявление без типов действует только внутри этой сборки и в её метаданные не попадает.
namespace Adapter.Utilites { }
namespace Adapter.ViewModel.CryptoProxyWizard { }
namespace BelbeNor.CgateInitialization { }
namespace BelbeNor.CommonSettings.Other { }
namespace BelbeNor.Source { }
namespace BelbeNor.UserConnector { }
namespace BelbeNor.Utils { }
namespace Ets.Model.DataModel.NoticeSettingsModel.MusicSignalModels { }
namespace Ets.Model.DataModel.NoticeSettingsModel.SmsSignalModels { }
namespace Ets.Model.DataModel.NoticeSettingsModel.TelegramSignalModels { }
namespace Ets.Model.DataModel.NoticeSettingsModel { }
namespace Ets.Model.DataModel.SettingsTerminal { }
namespace Ets.Service.Provider { }
namespace ModulSolution.Logic.TestingPortfelForvard { }
namespace ModulSolution.ViewModel { }
namespace OperatorDriver.Utils { }
namespace TerminalZenravo.MainSettingWizard { }
namespace TerminalZenravo.ModelMenu { }
namespace TerminalZenravo.View.Trading { }
namespace Utils { }
