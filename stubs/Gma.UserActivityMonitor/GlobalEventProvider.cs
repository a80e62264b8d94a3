// Stand-in for Gma.UserActivityMonitor: the system-wide keyboard hook belongs to the operating
// system, so this provider only carries the KeyDown event that SplashWindow subscribes to.
using System.ComponentModel;
using System.Windows.Forms;

namespace Gma.UserActivityMonitor
{
    public class GlobalEventProvider : Component
    {
        public event KeyEventHandler KeyDown;
    }
}
