using System.Windows.Controls;

namespace ORIS2
{
    /// <summary>
    /// The balloon SplashWindow shows over the tray icon; it holds one line of text.
    /// </summary>
    public partial class FancyBalloon : UserControl
    {
        public FancyBalloon()
        {
            InitializeComponent();
        }

        public string BalloonText
        {
            get { return txtBalloon.Text; }
            set { txtBalloon.Text = value; }
        }
    }
}
