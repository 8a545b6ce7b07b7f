using System;

namespace BelbeNor.Models
{
    /// <summary>
    /// Лицензия пользовательского модуля: номер, срок действия и число пользователей
    /// </summary>
    public class My_licenses
    {
        public string Serial { get; set; }
        public DateTime Activ_to { get; set; }
        public DateTime Activ_from { get; set; }
        public int Users_count { get; set; }
    }
}
