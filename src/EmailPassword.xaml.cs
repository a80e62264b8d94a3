/*
 * Edits the stored email password. On load, the box is filled from DataControl.LoadData and
 * focused. The OK button or Return writes the box into the loaded DataStorage, commits it, raises
 * updatePasswordBox and closes. Cancel hides the window and still raises the event.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace ORIS2
{
    public partial class EmailPassword : Window
    {
        public delegate void updatePasswordBoxHandler();
        /// <summary>
        /// Static, so subscribers need no window instance; both buttons and the Return key raise
        /// it.
        /// </summary>
        public static event updatePasswordBoxHandler updatePasswordBox;

        public EmailPassword()
        {
            InitializeComponent();
        }
        private void btnEmailPasswordOkay_Click(Object sender, RoutedEventArgs e)
        {
            DataControl DataControl = new DataControl();
            DataStorage DataStorage = DataControl.LoadData();

            // Unlike the Return path, an empty password is saved here.
            DataStorage.email_password = txtEmailPassword.Password;

            DataControl.CommitData(DataStorage);
       
            updatePasswordBox();

            this.Close();
        }

        private void btnEmailPasswordCancel(Object sender, RoutedEventArgs e)
        {
            this.Hide();
            updatePasswordBox();
        }

        private void winEmailPassword_Loaded(object sender, RoutedEventArgs e)
        {
            DataControl DataControl = new DataControl();
            DataStorage DataStorage = DataControl.LoadData();

            txtEmailPassword.Password = DataStorage.email_password;
            txtEmailPassword.Focus();
        }

        private void winEmailPassword_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            { 
            
                // An empty box leaves the stored password untouched, yet the event still fires and
                // the window closes.
                if (txtEmailPassword.Password != "")
                {
                    DataControl DataControl = new DataControl();
                    DataStorage DataStorage = DataControl.LoadData();

                    DataStorage.email_password = txtEmailPassword.Password;
                    DataControl.CommitData(DataStorage);
                }                 
                
                updatePasswordBox();
                this.Close();
                
            }
        }
    }
}
