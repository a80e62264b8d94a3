/*
 * Adds a Twitter account in two button steps: one starts authorization on the window's Twitter
 * instance, and the other checks the typed pin on that same instance, saves its token and secret
 * through DataControl, and raises twitterConnected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ORIS2
{
    /// <summary>
    /// Interaction logic for TwitterAccount.xaml
    /// </summary>
    public partial class TwitterAccount : Window
    {
        /// <summary>
        /// Kept for the window's lifetime so the pin checked in btnDone_Click belongs to the
        /// authorization begun in btnGetCode_Click.
        /// </summary>
        Twitter _Twitter = new Twitter();
        public event TwitterConnectedHandler twitterConnected;

        public TwitterAccount()
        {
            InitializeComponent();
        }

        private void btnGetCode_Click(object sender, RoutedEventArgs e)
        {
            _Twitter.authorizeNewUser();
        }

        private void btnDone_Click(object sender, RoutedEventArgs e)
        {
            if (_Twitter.validatePin(txtCode.Text))
            {
                MessageBox.Show("Your twitter account has been successfully added! :)");
                this.Hide();
                DataControl dc = new DataControl();
                DataStorage data = dc.LoadData();

                data.twitter_token = _Twitter.currentToken;
                data.twitter_tokenSecret = _Twitter.currentTokenSecret;
                dc.CommitData(data);

                // Raised only after the tokens are committed, so handlers that load the stored
                // data see them.
                twitterConnected();
            }
            else
            {
                MessageBox.Show("There was a problem with the pin you entered. Please try again. :(");
                this.txtCode.Text = "";
                
            }
            
        }
        public delegate void TwitterConnectedHandler();
    }
}
