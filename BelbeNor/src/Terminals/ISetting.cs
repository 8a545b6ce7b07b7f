
/*
 * Contract for loading settings for a terminal and saving them by terminal info.
 */
namespace BelbeNor.Terminals
{
    public interface ISetting
    {
        void LoadSetting(ITerminalInfo terminalInfo, ITerminal terminal, CommonSettings.MainSettingsModel mainSetting);
        void SaveSetting(ITerminalInfo terminalInfo);
    }
}
