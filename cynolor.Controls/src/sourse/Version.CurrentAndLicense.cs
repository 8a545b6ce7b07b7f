/*
 * Extends Version with a nested current Version and a License, both plain references that start
 * null.
 */
using System;

using cynolor.Controls.Enums;
using cynolor.Controls.Adapters.Enums;

namespace cynolor.Controls.sourse
{
    public partial class Version
    {
        // Какая версия
        public Version current { get; set; }            

        
        public License License { get; set; }
    }
}
