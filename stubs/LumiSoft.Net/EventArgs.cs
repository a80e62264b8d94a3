// Stand-in for LumiSoft.Net (see IMAP_Client.cs): the event data its events carry.
namespace LumiSoft.Net
{
    public class EventArgs<T> : System.EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
