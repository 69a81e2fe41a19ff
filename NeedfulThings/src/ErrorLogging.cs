using System;
using System.Diagnostics;
using System.Reflection;

namespace ErrorLogging
{
    /// <summary>
    /// Exceptions that a control catches and cannot hand on are written to the event log.
    /// </summary>
    public static class ErrorLogging
    {
        public static void ExceptionRaised(Exception e)
        {
            EventLogging.WriteEventLog(e.Message, Assembly.GetCallingAssembly(), e, EventLogEntryType.Error);
        }
    }

    /// <summary>
    /// Writes the program's messages into the "Application" event log under the name of the
    /// program that started (Mono keeps the log in files with MONO_EVENTLOG_TYPE=local:folder).
    /// </summary>
    public static class EventLogging
    {
        private static String str_Source = "EASYBus-Configurator";

        public static void RegisterApplication()
        {
            Assembly l_Assembly = Assembly.GetEntryAssembly();
            if (l_Assembly != null)
                str_Source = l_Assembly.GetName().Name;
            try
            {
                if (!EventLog.SourceExists(str_Source))
                    EventLog.CreateEventSource(str_Source, "Application");
            }
            catch (Exception)
            {
                // without the right to register a source the messages are only lost
            }
        }

        public static void WriteEventLog(String param_str_Message, EventLogEntryType param_Type)
        {
            try
            {
                EventLog.WriteEntry(str_Source, param_str_Message, param_Type);
            }
            catch (Exception)
            {
                // a log that cannot be written must not stop the program
            }
        }

        public static void WriteEventLog(String param_str_Message, Assembly param_Assembly, EventLogEntryType param_Type)
        {
            WriteEventLog(param_Assembly.GetName().Name + ": " + param_str_Message, param_Type);
        }

        public static void WriteEventLog(String param_str_Message, Assembly param_Assembly, Exception param_Exception, EventLogEntryType param_Type)
        {
            WriteEventLog(param_str_Message + param_Exception.ToString(), param_Assembly, param_Type);
        }
    }
}
