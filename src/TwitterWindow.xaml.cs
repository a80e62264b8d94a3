/*
 * Takes one line of input for Twitter: either a status update, or a two-step direct message that
 * asks first for the recipient and then for the text. Enter acts on the text box according to the
 * current mode, and Escape closes the window. Each send reloads the stored token pair and
 * authorizes. The window closes on success or on failure, and onUpdated is raised only on success.
 */
using System.Windows;
using System.Windows.Input;

namespace ORIS2
{
    public partial class TwitterWindow : Window
    {
        public delegate void onUpdatedHandler(string message);
        public static event onUpdatedHandler onUpdated;

        private string user;

        /// <summary>
        /// The status mode posts the text. The dm1 mode reads a user name and advances to dm2,
        /// which sends the message to that user.
        /// </summary>
        public enum twitterDirect
        {
            status,
            dm1,
            dm2
        }

        /// <summary>
        /// Set by the constructor, and changed afterwards only by the dm1 step in Window_KeyDown.
        /// </summary>
        private twitterDirect currentTwitterDirect;

        public TwitterWindow(twitterDirect _twiterDirect)
        {
            currentTwitterDirect = _twiterDirect;
            InitializeComponent();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();
            // Empty text in any mode closes the window without sending, so Enter on a blank box
            // cancels.
            if (e.Key == Key.Return)
            {
                switch (currentTwitterDirect)
                {
                    case twitterDirect.status:
                        if (txtUpdate.Text != "")
                        {
                            DataControl dc = new DataControl();
                            DataStorage ds = dc.LoadData();
                            Twitter twit = new Twitter();
                            // The error codes tell the failures apart: T001 when authorization
                            // with the stored tokens fails, and T002 when the status update itself
                            // fails.
                            if (twit.authorizeUser(ds.twitter_token, ds.twitter_tokenSecret))
                            {
                                if (twit.updateStatus(txtUpdate.Text))
                                {
                                    onUpdated("Your Twitter status has been updated.");
                                    Close();
                                }
                                else
                                {
                                    MessageBox.Show("There was an error updating your Twitter status. If this continues to occur try removing then re-adding your Twitter account in the ORIS command center. (Error: T002)");
                                    Close();
                                }
                            }
                            else
                            {
                                MessageBox.Show("There was an error updating your Twitter status. If this continues to occur try removing then re-adding your Twitter account in the ORIS command center. (Error: T001)");
                                Close();
                            }
                        }
                        else
                            Close();
                        break;
                    case twitterDirect.dm1:
                        if (txtUpdate.Text != "")
                        {
                            // The recipient is kept in user and the box is cleared, so the same
                            // window takes the message text on the next Enter.
                            user = txtUpdate.Text;
                            lblDirect.Content = "Enter a message to send to " + user;
                            txtUpdate.Text = "";
                            currentTwitterDirect = twitterDirect.dm2;
                        }
                        else
                            Close();
                        break;
                    case twitterDirect.dm2:
                        if (txtUpdate.Text != "")
                        {
                            DataControl dc = new DataControl();
                            DataStorage ds = dc.LoadData();
                            Twitter twit = new Twitter();
                            // Same flow as the status case, with T003 for failed authorization and
                            // T004 for a failed send.
                            if (twit.authorizeUser(ds.twitter_token, ds.twitter_tokenSecret))
                            {
                                if (twit.sendDirectMessage(user, txtUpdate.Text))
                                {
                                    onUpdated("Your Twitter message has been sent to " + user + ".");
                                    Close();
                                }
                                else
                                {
                                    MessageBox.Show("There was an error sending your twitter message. If this continues to occur try removing then re-adding your Twitter account in the ORIS command center. (Error: T004)");
                                    Close();
                                }
                            }
                            else
                            {
                                MessageBox.Show("There was an error sending your twitter message. If this continues to occur try removing then re-adding your Twitter account in the ORIS command center. (Error: T003)");
                                Close();
                            }
                        }
                        else
                            Close();
                        break;
                }
            }
        }

        /// <summary>
        /// Only status and dm1 set a label here; dm2 gets its label from the dm1 step. A window
        /// opened directly in dm2 keeps whatever label it had.
        /// </summary>
        private void winTwitterWindow_Loaded(object sender, RoutedEventArgs e)
        {
            switch (currentTwitterDirect)
            {
                case twitterDirect.status:
                    lblDirect.Content = "Compose new Twitter status";
                    break;
                case twitterDirect.dm1:
                    lblDirect.Content = "Enter Twitter user to direct message";
                    break;
            }
            // Cleared on load, so a direct message has a recipient only after the dm1 step stores
            // one.
            user = "";
            txtUpdate.Focus();
        }
    }
}
