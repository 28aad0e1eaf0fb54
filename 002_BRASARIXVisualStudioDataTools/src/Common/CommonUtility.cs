/*
 * Writes failures that the package catches to the Application event log, under the package's own
 * source.
 */
using System;
using System.Diagnostics;

namespace BRASARIX.VisualStudio.DataTools.Common
{
    internal static class CommonUtility
    {
        internal const string EventLogSource = "BRASARIX.VisualStudio.DataTools";

        /// <summary>
        /// Logs the exception as an error and returns the logged text, which the command handler
        /// hands back to the host as the command's result.
        /// </summary>
        internal static object LogErrorInEventLog(Exception exception)
        {
            if (!EventLog.SourceExists(EventLogSource))
            {
                EventLog.CreateEventSource(EventLogSource, "Application");
            }

            string message = exception.ToString();
            EventLog.WriteEntry(EventLogSource, message, EventLogEntryType.Error);
            return message;
        }
    }
}
