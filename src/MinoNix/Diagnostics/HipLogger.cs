/*
 * Appends timestamped messages to the file named by the settings, but only when those settings
 * enable tracing. The constructor reads the enabled flag and file name once. Each Log call opens
 * the file, writes through the logger's own TextWriterTraceListener, then flushes and closes it.
 * LogMessage creates a logger for one message and closes it straight after.
 */
#define TRACE
using System;
using System.Diagnostics;
using MinoNix.General.DesignPatterns;

namespace MinoNix.Diagnostics
{
    public interface ITracingSettings
    {
        bool TracingEnabled {get;}
        string LogFileName {get;}
    }
    
    
	public class HipLogger : BaseResource
	{
		public HipLogger(ITracingSettings settings)
		{
            this.m_Settings = settings;
			m_MyTextListener = new TextWriterTraceListener();

            // Settings are copied here only once, so later changes in the ITracingSettings object
            // are not seen by this instance.
            GetSettings();
		}
		
		private TextWriterTraceListener m_MyTextListener;
		private bool m_Enabled;
		private string m_FileName;
        private ITracingSettings m_Settings;
		
		

        protected override void  Dispose(bool disposing)
        {
            // This guard turns repeated Close or Dispose calls into no-ops.
            if (!Disposed)
            {
                try
                {
                    m_MyTextListener.Close();
                    Disposed = true;
                }
                finally
                {
                    // The base dispose runs even if closing the listener throws, but Disposed then
                    // stays false.
                    base.Dispose(disposing);
                }
            }
        }

        public void Close()
        {
            Dispose(true);
        }

		private void GetSettings()
		{
            m_Enabled = m_Settings.TracingEnabled;
            m_FileName = m_Settings.LogFileName;
		}
		
		private void InternalLog(string message)
		{
			if (m_Enabled)
			{
				// Only calls on this same instance are serialized; separate loggers share no lock.
				lock (this)
				{
					// Any exception from opening, splitting or writing is caught below and
					// discarded, so the message is lost without notice.
					try
					{
                        System.IO.FileInfo f = new System.IO.FileInfo(m_FileName);
                        System.IO.TextWriter w;
                        // An existing file is appended to; a missing one is created.
                        if (f.Exists)
                            w = f.AppendText();
                        else
                            w = f.CreateText();

                        try
                        {
                            // Each call opens its own writer and closes it afterwards, so the file
                            // is only held open while a message is being written.
                            // The lines go to this logger's listener alone, not through Trace, so
                            // they reach no other listener and no other Trace output reaches this file.
                            m_MyTextListener.Writer = w;

                            // A CRLF, LF or CR each ends one line.
                            string[] lines = message.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);

                            for(int i = 0; i < lines.Length;i++)
                            {
                                string l = lines[i];

                                // For example, "a\nb" is written as "[yyyy-MM-dd HH:mm] a"
                                // followed by " -b".
                                if (i==0)
                                {
                                    string s = string.Format("[{0:yyyy-MM-dd HH:mm}]", DateTime.Now);
                                    l = string.Format("{0} {1}", s, l);
                                }
                                else
                                    l = string.Format(" -{0}", l);


                                m_MyTextListener.WriteLine(l);
                            }
                        }
                        finally
                        {
                            // Runs even if a WriteLine throws, so the file handle is released.
                            w.Flush();
                            w.Close();
                        }
					}
					catch {}
				}
			}
		}
		
		public void Log(string message)
		{
			InternalLog(message);
		}
		
		public void Log(string fmt, params object[] values)
		{
			// Formatting happens outside InternalLog's catch, so a bad format string throws even
			// when tracing is disabled.
			InternalLog(string.Format(fmt, values));
		}

        public static void LogMessage(ITracingSettings settings, string fmt, params object[] values)
        {
            HipLogger l = new HipLogger(settings);
            try
            {
                l.Log(fmt, values);
            }
            finally
            {
                // Always closes the short-lived logger, even when Log throws.
                l.Close();
            }
        }
	}
}
