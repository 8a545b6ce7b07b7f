namespace Lorvetra.Models.Mics.Common
{
    /// <summary>
    /// Перевод целых значений потока (в стотысячных и стомиллионных долях) в число
    /// </summary>
    public static class FormatUtil
    {
        public static double DividedBy100000(double value)
        {
            return value / 100000;
        }

        public static double DividedBy100000000(double value)
        {
            return value / 100000000;
        }
    }
}
