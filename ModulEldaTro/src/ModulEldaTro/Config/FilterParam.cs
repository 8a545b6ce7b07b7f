using Adapter.Config;

namespace ModulEldaTro.Config
{
    /// <summary>
    /// Имена параметров робота установки/сброса позиции: окно робота находит параметры по этим именам
    /// </summary>
    public static class FilterParam
    {
        public static string SizeLot = ConfigTermins.IsSizeLot;
        public static string IsFirstGlass = ConfigTermins.IsFirstInGlass;
        public static string SetDownRange = ConfigTermins.DownRange;
        public static string SetUpRange = ConfigTermins.UpRange;
        public static string SetTargetRange = ConfigTermins.TargetPosition;
        public static string SetMaxQty = ConfigTermins.MaxQuantityOrder;
        public static string SendOrderTimeout = ConfigTermins.SendOrderTimeout;
    }
}
