/*
 * Small input window for one kind of search. The constructor fixes the kind, and loading focuses
 * the text box and labels the window. Pressing Return reads the saved settings, passes the text
 * and the engine saved for that kind to Search.Find, and closes the window; Escape closes it
 * without searching.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ORIS2
{
    /// <summary>
    /// Interaction logic for SearchWindow.xaml
    /// </summary>
    public partial class SearchWindow : Window
    {
        /// <summary>
        /// Set once in the constructor and read later by both the Loaded and KeyDown handlers.
        /// </summary>
        private searchType currentSearchType;
        public SearchWindow(searchType x)
        {
            currentSearchType = x;
            InitializeComponent();
        }
        private void winSearch_Loaded(object sender, RoutedEventArgs e)
        {

            // Focus goes to the input so the user can type at once.
            txtInput.Focus();
            switch (currentSearchType)
            {
                case searchType.Web:
                    lblFunction.Text = "web search";
                    break;
                case searchType.Video:
                    lblFunction.Text = "video search";
                    break;
                case searchType.Product:
                    lblFunction.Text = "item search";
                    break;
                // Any other kind leaves the label with whatever text the markup gave it.
                default:
                    return;
            }
        }
        private void winSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Settings are loaded on every key press, before the key is even checked.
            DataControl ctrl = new DataControl();
            DataStorage data = ctrl.LoadData();
            if (e.Key == Key.Escape)
                Close();
            if (e.Key == Key.Return)
            {
                if (txtInput.Text != "")
                {
                    // Each kind accepts two engines. If the saved engine for the kind is neither,
                    // no browser opens, but the window still closes.
                    switch (currentSearchType)
                    {
                        case searchType.Web:
                            // Only the engine saved for this kind is used, and the typed text goes
                            // to Search.Find unchanged, which does the escaping.
                            if (data.search_web == searchEngine.Google) // Google
                            {
                                Search.Find(txtInput.Text, searchEngine.Google);
                            }
                            if (data.search_web == searchEngine.Bing) // Bing
                            {
                                Search.Find(txtInput.Text, searchEngine.Bing);
                            }
                            break;

                        case searchType.Video:
                            if (data.search_video == searchEngine.YouTube) // YouTube
                            {
                                Search.Find(txtInput.Text, searchEngine.YouTube);
                            }
                            if (data.search_video == searchEngine.MetaCafe) // Metacafe
                            {
                                Search.Find(txtInput.Text, searchEngine.MetaCafe);
                            }
                            break;

                        case searchType.Product:
                            if (data.search_product == searchEngine.Amazon) // Amazon
                            {
                                Search.Find(txtInput.Text, searchEngine.Amazon);
                            }
                            if (data.search_product == searchEngine.Ebay) // Ebay
                            {
                                Search.Find(txtInput.Text, searchEngine.Ebay);
                            }
                            break;
                    }
                    Close();
                }
                // Return with an empty box closes the window without searching.
                Close();
            }
        }

    }
}
