/*
 * Opens a web search in the user's default browser. The text is percent-escaped and placed into
 * the query URL of the chosen site, and that URL is handed to the shell to start.
 */
using System;
using System.Diagnostics;

namespace ORIS2
{

    public class Search
    {
        public static void Find(string SearchItem, searchEngine web)
        {
            // Null becomes an empty query. Escaping turns "cats & dogs" into "cats%20%26%20dogs",
            // so spaces and ampersands cannot split the URL.
            string query = Uri.EscapeDataString(SearchItem ?? "");
            // An engine value with no case here opens nothing.
            switch (web)
            {
                case searchEngine.Bing:
                    Process.Start("http://www.bing.com/search?q=" + query);
                    break;
                case searchEngine.Google:
                    Process.Start("http://www.google.com/#sclient=psy&hl=en&site=&source=hp&q=" + query);
                    break;
                case searchEngine.YouTube:
                    Process.Start("http://www.youtube.com/results?search_query=" + query);
                    break;
                case searchEngine.MetaCafe:
                    Process.Start("http://www.metacafe.com/tags/" + query);
                    break;
                case searchEngine.Amazon:
                    Process.Start("http://www.amazon.com/s/ref=nb_sb_noss?url=search-alias%3Daps&field-keywords=" + query);
                    break;
                case searchEngine.Ebay:
                    Process.Start("http://shop.ebay.com/i.html?_nkw=" + query);
                    break;
            }

        }
    }
}
