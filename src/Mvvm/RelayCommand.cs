using System.Windows.Input;

namespace PelveRa.Mvvm
{
    /// <summary>Commande liée à une action, avec ou sans paramètre ; toujours exécutable.</summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object?> _execute;

        public RelayCommand(Action execute) : this(_ => execute()) { }

        public RelayCommand(Action<object?> execute) { _execute = execute; }

        /// <summary>
        /// Never raised: availability is bound in the views (e.g. PeutExporter), not asked here.
        /// </summary>
        public event EventHandler? CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object? parameter) => true;

        public void Execute(object? parameter) => _execute(parameter);
    }
}
