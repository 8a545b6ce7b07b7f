/*
 * Holds a script's name and version as two plain string properties with no checks on what is
 * assigned.
 */
namespace ModulSolution.View.Service
{
    class CurrentStrategiesAndVerions
    {
        string _nameScript;
        public string NameScript
        {
            get => _nameScript;
            set => _nameScript = value;
        }

        string _scriptVersion;

        public string ScriptVersion
        {
            get => _scriptVersion;
            set => _scriptVersion = value;
        }


    }
}
