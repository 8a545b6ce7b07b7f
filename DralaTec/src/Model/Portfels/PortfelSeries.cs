/*
 * Declares an empty class with no members and no data.
 */
using DralaTec.Model.Statistics;

namespace DralaTec.Model.Portfels {
	public class PortfelSeries{ }
}
