using LumiSoft.Net.IMAP;

namespace ORIS2
{
    partial class EmailClass
    {
        /// <summary>
        /// Stores the subject and the sender ("Name &lt;address&gt;") of each fetched envelope at
        /// envelopeIndex, then moves it on. ResetVar sets it back to 0 before each fetch.
        /// </summary>
        private void fh_Envelope(object sender, LumiSoft.Net.EventArgs<IMAP_Envelope> e)
        {
            header[envelopeIndex] = e.Value.Subject;
            from[envelopeIndex] = e.Value.From[0].DisplayName + " <" + e.Value.From[0].Address + ">";
            envelopeIndex++;
        }
    }
}
