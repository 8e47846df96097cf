namespace MinoNix.Hip.Desktop.ServerInterface
{
    /// <summary>
    /// What the service asks of a registered GUI.
    /// </summary>
    public interface DesktopInteractiveInterface
    {
        string WhoAmI();
        void SendMessageToGui(byte[] message);
        bool PromptUser(byte[] context, ref byte[] response, string reason);
    }
}
