namespace DralaTec.Model
{
    /// <summary>
    /// Элемент перечня, который скрипт запрашивает у хоста (BaseEventScript.OnGetInemrable)
    /// </summary>
    public class CfgCalcModel
    {
    }
}
