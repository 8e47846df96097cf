/*
 * Carries no data; raising the event is itself the signal that configuration changed.
 */
namespace MinoNix.Hip.Workstation.Framework
{
    public class ConfigChangedEventArgs : System.EventArgs
    {
        public ConfigChangedEventArgs() { }
    }
}
