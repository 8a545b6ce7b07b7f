/*
 * Declares an empty class with no fields, properties or methods.
 */
using DralaTec.Model.ModelsForRobots;
using System.Xml.Serialization;

namespace DralaTec.Model.ModelsForRobots
{
    public class SaveDataSeries
    {
    }
}
