/*
 * Builds AnalysedProcessItem records, either for the running processes or for a single file. Each
 * record holds the file's path, version, company and description and an MD5-based checksum of its
 * content. Failures are swallowed: a process that cannot be read is skipped, and a file that
 * cannot be read gives null.
 */
using System;
using MinoNix.Tools;

namespace MinoNix.Hip.Workstation.Framework
{
	public class ProcessSnapshot
	{
        public ProcessSnapshot()
        {
        }

        /// <summary>
        /// Get a list of all running processe in the current system
        /// </summary>
        /// <returns>AnalysedProcessItems</returns>
        public SortableBindingList<AnalysedProcessItem> GetRunningProcesses()
        {
            AnalysedProcessItem item;
            
            SortableBindingList<AnalysedProcessItem> result = new SortableBindingList<AnalysedProcessItem>();

            try
            {
                System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses();
                string fileName, checkSum;
                FileVersionRetriever versionRetriever;

                // Each process is disposed in finally, whether it was added, skipped for having no
                // modules, or failed.
                foreach (System.Diagnostics.Process p in processes)
                {
                    try
                    {
                        if (p.Modules.Count == 0)
                            continue;

                        // The first module is taken as the process's main executable file.
                        fileName = p.Modules[0].FileName;
                        versionRetriever = new FileVersionRetriever(fileName);
                        checkSum = MinoNix.Tools.Md5ManagedHelper.EncodeFileContent(fileName);                        
                        item = new AnalysedProcessItem(fileName, versionRetriever.Version, versionRetriever.Company, versionRetriever.Description, checkSum, false);
                        // ProcessId is the only value taken from the process itself; every other
                        // field comes from the file.
                        item.ProcessId = p.Id;
                        result.Add(item);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        p.Dispose();
                    }
                }
            }
            catch
            {
            }

            // If GetProcesses itself throws, the empty list is returned.
            return result;
        }

        public AnalysedProcessItem CreateItemFromFileName(string fileName)
        {
            try
            {
                FileVersionRetriever versionRetriever = new FileVersionRetriever(fileName);
                string checkSum = MinoNix.Tools.Md5ManagedHelper.EncodeFileContent(fileName);                
                return new AnalysedProcessItem(fileName, versionRetriever.Version, versionRetriever.Company, versionRetriever.Description, checkSum, false);
            }
            catch
            {
                // Any exception while reading the file gives null instead of propagating.
                return null;
            }
        }
	}
}
