using MinoNix.Hip.Globals;

namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// Per-operation contract. CheckRule fills the response and reports whether to prompt and
    /// whether to save, and SaveRule stores the answer.
    /// </summary>
    public abstract class OperationService
    {
        public OperationService()
        {
        }

        public abstract void CheckRule(DesktopRuntimeConfiguration config, ref ExecutionContext context,            
            ref DotNetUsermodeResponse response, out bool promptUser, out bool saveRule);

        public abstract void SaveRule(ExecutionContext context, DotNetUsermodeResponse response);
    }
}
