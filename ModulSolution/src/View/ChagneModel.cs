/*
 * Holds a change flag and a change value that is read back as its string text, or null when
 * nothing is set.
 */
namespace ModulSolution.View
{
	using DralaTec.Model;
	using BelbeNor;
	internal class ChagneModel : ViewModelBase
	{
	    private bool _isChange;
	    private object _change;
	    public bool IsChange
	    {
		    get => _isChange;
		    set => _isChange = value;
	    }
	    public string Change
	    {
		    get => _change == null ? null : _change.ToString();
		    set => _change = value;
	    }
	}
}
