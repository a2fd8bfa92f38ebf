/*
 * Supplies change notification for view models through an instance event and a static event with a
 * null sender, each defaulting the property name to the caller.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Obvalio.Core
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public static event PropertyChangedEventHandler StaticPropertyChanged;
        public static void RaiseStaticPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propName = null)
        {
            // Copying the event to a local first keeps a handler removed after the null check from
            // causing a null reference.
            var handler = StaticPropertyChanged;
            if (handler != null) handler(null, new PropertyChangedEventArgs(propName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void RaisePropertyChanged([CallerMemberName] string propName = null)
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
            }
            catch (System.Exception)
            {
            }
        }
    }

}
