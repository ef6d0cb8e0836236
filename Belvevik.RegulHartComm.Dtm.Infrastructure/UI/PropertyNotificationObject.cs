/*
 * Base for view models that raise PropertyChanged. SetProperty assigns a field and raises the
 * event only when the value actually differs.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure.UI
{
    public class PropertyNotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T oldValue, T newValue, [CallerMemberName] string property = "")
        {
            // The static object.Equals handles null on either side. Setting "a" over "a" returns
            // false and raises nothing.
            if (Equals(oldValue, newValue)) return false;

            oldValue = newValue;
            OnPropertyChanged(property);
            return true;
        }

        protected void OnPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
