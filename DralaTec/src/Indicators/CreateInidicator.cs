/*
 * Wraps the creation of one indicator: either constructor asks Factory.GetClassIndicator for the
 * indicator of the given kind, pane and name suffix and keeps it in param.
 */
using System;
using DralaTec.Indicators.Model;
using System.Xml.Serialization;
using BelbeNor.BaseClass;

namespace DralaTec.Indicators
{
    public class CreateInidicator
    {
        private AbstractIndicators _param;
        public AbstractIndicators param
        {
            get => _param;
            set => _param = value;
        }
        public CreateInidicator(Script.EnumIndicators name, int pane, string addName)
        {
            param = Factory.GetClassIndicator(name,pane,addName);
        }
        public CreateInidicator(string name, int pane, string addName)
        {
            // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
            // not in EnumIndicators.
            param = Factory.GetClassIndicator((Script.EnumIndicators)Enum.Parse(typeof(Script.EnumIndicators), name), pane, addName);
        }
    }
}
