/*
 * Maps the FIX 5.0 SP2 constant to its FIXT.1.1 BeginString value.
 */
namespace CyleVia.Model
{
    public class FixVersions
    {
        public const string FIX_5_0_SP2 = "FIXT.1.1";
    }
}
