/*
 * Shows a welcome window whose button raises a static event, then closes itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ORIS2
{
    public partial class Welcome : Window
    {

        public delegate void showCommandCenterHandler();

        public static event showCommandCenterHandler showCommandCenter;

        public Welcome()
        {
            this.InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Needs at least one subscriber, otherwise invoking the null event throws.
            showCommandCenter();
            this.Close();
        }

    }

}
