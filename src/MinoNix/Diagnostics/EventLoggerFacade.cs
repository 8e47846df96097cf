/*
 * Writes event entries to the binary file eventlog.bin in the application's Data folder. Log puts
 * each entry on a LiveQueue, and the private constructor subscribes to the queue's
 * element-available event. For each entry the queue raises, the handler converts it to bytes and
 * appends it to the file. The file starts with version bytes from EventEntryConverter, and a
 * header that doesn't match the current version causes the file to be rewritten. One lock object
 * keeps reads, appends and deletion from overlapping.
 */
namespace MinoNix.Diagnostics
{
    using MinoNix.Hip.Workstation.Framework;
    using MinoNix.Platform.Collections.Generic;
    using System;
    using System.IO;

    /// <summary>
    /// Facade for all event-logging infrastructure.
    /// </summary>
    public class EventLoggerFacade
    {
        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static readonly EventLoggerFacade Instance = new EventLoggerFacade();
        /// <summary>
        /// Entries waiting to be written; only the subscription made in the constructor connects
        /// them to the file.
        /// </summary>
        private LiveQueue<EventEntry> _pendingEntries;

        /// <summary>
        /// Shared by LoadFromFile, AppendBufferToFile and DeleteLog, so no two of them touch the
        /// file at once.
        /// </summary>
        private object _sync = new object();
        private EventLoggerFacade()
        {
            _pendingEntries = new LiveQueue<EventEntry>();
            _pendingEntries.OnElementAvailable += new ElementAvailable<EventEntry>(EntriesOnElementAvailable);
        }

        private string GetFileName()
        {
            // Failure to create the folder is ignored here, so the error only shows up later when
            // the file is opened.
            string base_dir = AppDomain.CurrentDomain.BaseDirectory + @"Data\";
            System.IO.DirectoryInfo info = new DirectoryInfo(base_dir);
            try
            {
                if (!info.Exists)
                {
                    info.Create();
                }
            }
            catch (Exception)
            {
                // ignore
            }
            return string.Format("{0}eventlog.bin", base_dir);
        }

        private bool LoadFromFile(out byte[] buffer)
        {
            lock (_sync)
            {
                buffer = null;
                if (string.IsNullOrEmpty(this.GetFileName()))
                {
                    return false;
                }

                string path = GetFileName();
                FileInfo info = new FileInfo(path);
                if (!info.Exists)
                {
                    return false;
                }
                // The share flags let other handles write to or delete the file while it is being
                // read.
                using (FileStream stream = System.IO.File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete))
                {
                    stream.Seek(0, SeekOrigin.Begin);
                    stream.Position = 0;
                    // An existing but empty file leaves buffer null yet still returns true.
                    if (stream.Position < stream.Length)
                    {
                        buffer = new byte[stream.Length];
                        stream.Read(buffer, 0, (int)stream.Length);
                    }
                }
                return true;
            }
        }

        private bool AppendBufferToFile(byte[] buffer)
        {
            lock (_sync)
            {
                string path = GetFileName();
                if (string.IsNullOrEmpty(path) || (buffer == null))
                {
                    return false;
                }
                byte[] version_bytes = EventEntryConverter.GetVersionBytes();

                FileInfo info = new FileInfo(path);
                if (info.Exists)
                {
                    using (FileStream stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        // Compares at most the first 16 bytes as the header; a shorter file leaves
                        // the remaining bytes zero.
                        byte[] same_version_bytes = new byte[16];
                        stream.Read(same_version_bytes, 0, same_version_bytes.Length);
                        if (EventEntryConverter.IsSameVersion(same_version_bytes))
                        {
                            stream.Seek(0, SeekOrigin.End);
                            stream.Write(buffer, 0, buffer.Length);
                        }
                        else
                        {
                            stream.Seek(0, SeekOrigin.Begin);
                            stream.Write(version_bytes, 0, version_bytes.Length);
                            stream.Write(buffer, 0, buffer.Length);
                            // Cuts off whatever old data lay beyond the new content: with a header
                            // of h bytes and a buffer of b bytes, the file ends up exactly h+b
                            // bytes long and holds only this entry.
                            stream.SetLength(version_bytes.Length + buffer.Length);// old and inconsistent entrys
                        }
                    }
                }
                else
                {
                    // A new file always gets the version header before its first entry.
                    using (FileStream stream = new FileStream(path, FileMode.Create))
                    {
                        stream.Write(version_bytes, 0, version_bytes.Length);
                        stream.Write(buffer, 0, buffer.Length);
                    }
                }
                return true;
            }
        }

        private void AppendEntryToFile(EventEntry item)
        {
            // Any exception from conversion or writing is swallowed, so that entry is dropped and
            // later entries are still processed.
            try
            {
                byte[] buffer = EventEntryConverter.GetBytesOf(item);
                AppendBufferToFile(buffer);
            }
            catch
            {
            }
        }

        private void EntriesOnElementAvailable(object sender, ElementAvailableEventArgs<EventEntry> ea)
        {
            this.AppendEntryToFile(ea.Item);
        }

        public void Initialise()
        {
        }

        public void Finalise()
        {
            // Unsubscribing before Shutdown stops the queue from delivering further entries to the
            // file writer.
            _pendingEntries.OnElementAvailable -= new ElementAvailable<EventEntry>(EntriesOnElementAvailable);

            _pendingEntries.Shutdown();
        }

        public void Log(EventEntry entry)
        {
            // Returns once the entry is queued; the write happens when the queue raises
            // OnElementAvailable.
            _pendingEntries.Enqueue(entry);
        }

        public bool DeleteLog()
        {
            // Discards the entries not yet written, then the file on disk.
            _pendingEntries.Clear();
            // Taking the same lock means the deletion can't fall in the middle of an append; false
            // is returned only if File.Delete throws.
            lock (_sync)
            {
                try
                {
                    File.Delete(GetFileName());
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

    }
}
