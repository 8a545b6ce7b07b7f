using DralaTec.Model.Statistics;
using DralaTec.ViewModels;

namespace DralaTec.Model.Portfels {
	/// <summary>
	/// Holds no members.
	/// </summary>
	public class PortfelSeries{ }
}
