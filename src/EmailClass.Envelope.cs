using LumiSoft.Net.IMAP;

namespace ORIS2
{
    partial class EmailClass
    {
        /// <summary>
        /// Stores the subject and the sender ("Name &lt;address&gt;") of each fetched envelope at
        /// index w, then moves w on. ResetVar sets w back to 0 before each fetch.
        /// </summary>
        private void fh_Envelope(object sender, LumiSoft.Net.EventArgs<IMAP_Envelope> e)
        {
            header[w] = e.Value.Subject;
            from[w] = e.Value.From[0].DisplayName + " <" + e.Value.From[0].Address + ">";
            w++;
        }
    }
}
