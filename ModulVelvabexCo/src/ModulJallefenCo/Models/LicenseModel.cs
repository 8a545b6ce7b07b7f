/*
 * Holds the activation code, the one value stored in License.xml.
 */
namespace ModulJallefenCo.Models
{
    public class LicenseModel
    {
        public string CodeActivation { get; set; }
    }
}
