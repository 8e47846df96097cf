using System.Collections.Generic;

namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// Turns a driver request into the execution context of the operation its Operation tag
    /// names: CreateProcess, TerminateProcess, ModifyProcess, Registry or WindowsHook.
    /// </summary>
    public class RequestFactory
    {
        private readonly Dictionary<string, ExecutionContextFactory> _factories = new Dictionary<string, ExecutionContextFactory>();

        public RequestFactory()
        {
            _factories.Add("CreateProcess", new CreateProcessContextFactory());
            _factories.Add("TerminateProcess", new TerminateProcessContextFactory());
            _factories.Add("ModifyProcess", new ProcessPairContextFactory());
            _factories.Add("Registry", new RegistryContextFactory());
            _factories.Add("WindowsHook", new WindowsHookContextFactory());
        }

        /// <summary>
        /// Null for an operation, or a registry message, that no factory knows.
        /// </summary>
        public ExecutionContext CreateInstance(string request)
        {
            ExecutionContextFactory factory;
            if (!_factories.TryGetValue(XmlValueReader<string>.GetXmlValue(request, "Operation"), out factory))
                return null;
            return factory.CreateInstance(request);
        }
    }
}
