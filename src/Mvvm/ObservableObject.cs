using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PelveRa.Mvvm
{
    /// <summary>Base des view-models : notifie la vue des changements de propriété.</summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string? name) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        /// <summary>
        /// Assigns and notifies only when the value differs; returns whether it did, so callers can
        /// run dependent work on a real change only.
        /// </summary>
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string? name = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(name);
            return true;
        }
    }
}
