/*
 * Base class for INotifyPropertyChanged; RaisePropertyChanged checks and calls the handler while
 * holding a lock on the instance, so subscribers run inside that lock.
 */
using System.ComponentModel;

namespace DralaTec.Model
{
    // базовый класс, уведомляющий подписчиков об изменении свойств объекта
	public class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
	    protected void RaisePropertyChanged(string propertyName)
	    {
	        lock(this)
	        {
	            if (PropertyChanged != null)
	                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
	        }
	    }
	}
}
