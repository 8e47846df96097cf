/*
 * Maps each execution context type to the one operation service that checks and saves rules for
 * it, built once in a process-wide instance. Lookup uses the exact runtime type, so a null context
 * or any type not listed in the constructor gives null.
 */
using System;
using System.Collections.Generic;

namespace MinoNix.Hip.Workstation.Framework
{
    public class OperationServiceFactory
    {
        /// <summary>
        /// Filled only in the constructor; one service instance per context type is shared by every
        /// caller, and each of the three registry context types gets its own
        /// RegistryOperationService.
        /// </summary>
        Dictionary<Type, OperationService> _cache;
        object _sync = new object();

        private OperationServiceFactory() 
        {
            _cache = new Dictionary<Type, OperationService>();
            
            _cache.Add(typeof(CreateProcessContext), new CreateProcessOperationService());
            _cache.Add(typeof(TerminateProcessContext), new TerminateProcessOperationService());
            _cache.Add(typeof(ProcessPairContext), new ModifyProcessOperationService());
            _cache.Add(typeof(DriverIsBeingInstalledRegistryContext), new RegistryOperationService());
            _cache.Add(typeof(LoadAtStartupAppIsBeingInstalledRegistryContext), new RegistryOperationService());
            _cache.Add(typeof(AppInitDLLIsBeingInstalledRegistryContext), new RegistryOperationService());
            _cache.Add(typeof(WindowsHookContext), new WindowsHookOperationService());
        }

        public static readonly OperationServiceFactory Instance = new OperationServiceFactory();

        public OperationService GetOperationService(ExecutionContext context)
        {
            if (context == null)
            {
                return null;
            }

            Type contextType;
            OperationService operService;

            lock (_sync)
            {
                // GetType gives the exact runtime type, so a subclass of a listed context type
                // finds no entry.
                contextType = context.GetType();

                if (_cache.ContainsKey(contextType))
                {
                    operService = _cache[contextType];
                }
                else
                {
                    return null;
                }
            }

            return operService;
        }
    }
}
