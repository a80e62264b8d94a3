/*
 * An ICommand that is always executable. It ignores its parameter and raises the static
 * showCommandCenter event. CanExecuteChanged is never raised.
 */
using System;
using System.Windows.Input;

namespace ORIS2
{
    public class ShowMessageCommand : ICommand
    {
        public delegate void showCommandCenterHandler();
        public static event showCommandCenterHandler showCommandCenter;

        public void Execute(object parameter)
        {
            showCommandCenter();
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;
    }
}
