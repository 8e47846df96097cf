namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// Has no members beyond a default constructor.
    /// </summary>
    public class RequestFactory
    {
        public RequestFactory()
        {
        }
    }
}
