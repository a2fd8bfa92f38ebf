// Stand-in for the MVVM base class of the outside helper library DuiHelpers (not available):
// change notification for bound views, Set(ref field, value) named by the calling member.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DuiHelpers.MVVM
{
    public partial class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual object DataModel { get; set; }

        public virtual void ClearValue()
        {
        }

        public virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
