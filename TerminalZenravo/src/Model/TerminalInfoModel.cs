/*
 * Declares TerminalInfoModel, a class with no members.
 */
namespace TerminalZenravo.Model
{
    class TerminalInfoModel
    {
    }
}
