/*
 * Base for view models: derived classes call RaisePropertyChanged with a property name to notify
 * bound views, and nothing is raised automatically.
 */
using System.ComponentModel;

namespace ConstructorLib.Config
{
    //класс, который принимается за ViewModel базовый
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
