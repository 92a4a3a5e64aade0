/*
 * Keeps one TraceSource per subsystem, each named so that application configuration can attach its
 * switch and listeners, and lists eight of them so one call can reach them all. SetLogFolder
 * redirects a source's text-writer listeners to a file named after the source, and
 * SetSourceListLogFolder does this for the whole list; CreateTraceSource builds a new source
 * already pointed at a folder. TraceShutDown writes a closing event to each listed source and
 * closes it, so it belongs at the end of the run. Edit events carry an indentation prefix and a
 * running count kept in static fields.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Utilities
{
    public static class Tracer
    {
        public static readonly TraceSource AppTrace = new TraceSource("Application_Diagnostics");
        public static readonly TraceSource AutoRouteTrace = new TraceSource("AutoRoute_Diagnostics");
        public static readonly TraceSource DebugEventsTrace = new TraceSource("DebugEvents_Diagnostics");
        public static readonly TraceSource EditEventsTrace = new TraceSource("EditEvents_Diagnostics");
        public static readonly TraceSource MouseTrace = new TraceSource("Mouse_Diagnostics");
        public static readonly TraceSource NanoComTrace = new TraceSource("NanoCom_Diagnostics");
        public static readonly TraceSource PaintTrace = new TraceSource("Painting_Diagnostics");
        public static readonly TraceSource SimulatorTrace = new TraceSource("Simulator_Diagnostics");

        /// <summary>
        /// These flags are separate from each source's switch; setting one does not change what a
        /// source emits.
        /// </summary>
        public static bool AppTraceEnabled;
        public static bool AutoRouteTraceEnabled;
        public static bool DebugEventsTraceEnabled;
        public static bool EditEventsTraceEnabled;
        public static bool MouseTraceEnabled;
        public static bool NanoComTraceEnabled;
        public static bool PaintTraceEnabled;
        public static bool SimulatorTraceEnabled;
        public static bool UpdaterTraceEnabled;

        /// <summary>
        /// Holds the eight sources that the broadcast methods and SetSourceListLogFolder walk.
        /// </summary>
        private static List<TraceSource> TraceSourceList;
        /// <summary>
        /// Grows by two spaces with each IndentEditEventsTrace and shrinks by two with each
        /// UnIndentEditEventsTrace; TraceEditEvent puts it before every message.
        /// </summary>
        private static string EditEventsTraceIndent;
        /// <summary>
        /// Counts every TraceEditEvent call, including events that the source's switch filters out.
        /// </summary>
        public static int EditEventsTraceCount;

        public static ErrorList ValidationErrors;

        static Tracer()
        {
            // Static field initializers run before this body, so the sources added here already
            // exist.
            TraceSourceList = new List<TraceSource>();
            TraceSourceList.Add(AppTrace);
            TraceSourceList.Add(AutoRouteTrace);
            TraceSourceList.Add(DebugEventsTrace);
            TraceSourceList.Add(EditEventsTrace);
            TraceSourceList.Add(MouseTrace);
            TraceSourceList.Add(NanoComTrace);
            TraceSourceList.Add(PaintTrace);
            TraceSourceList.Add(SimulatorTrace);
            
            EditEventsTraceIndent = string.Empty;
            EditEventsTraceCount = 0;

            AppTraceEnabled = false;
            AutoRouteTraceEnabled = false;
            EditEventsTraceEnabled = false;
            DebugEventsTraceEnabled = false;
            MouseTraceEnabled = false;
            NanoComTraceEnabled = false;
            PaintTraceEnabled = false;
            SimulatorTraceEnabled = false;
            UpdaterTraceEnabled = false;
        }

        public static TraceSource CreateTraceSource(string name, string logFolderPath)
        {
            // The new source is not added to TraceSourceList, so broadcasts,
            // SetSourceListLogFolder and TraceShutDown do not reach it.
            TraceSource trace = new TraceSource(name);
            SetLogFolder(trace, logFolderPath);
            return trace;
        }

        public static void SetLogFolder(TraceSource traceSource, string logFolderPath)
        {
            // OfType is evaluated lazily over the live listener collection, so the matches are
            // copied out first, because the loop below removes listeners from that same
            // collection.
            IEnumerable<TextWriterTraceListener> fileTraceSources = traceSource.Listeners.OfType<TextWriterTraceListener>();
            List<TextWriterTraceListener> saveList = new List<TextWriterTraceListener>();
            foreach (TextWriterTraceListener fts in fileTraceSources) { saveList.Add(fts); }

            saveList.ForEach(delegate(TextWriterTraceListener deleted)
            {
                // Only TraceOutputOptions carries over; the replacement is a plain
                // TextWriterTraceListener without the old listener's name or filter.
                TraceOptions saveOptions = deleted.TraceOutputOptions;
                traceSource.Listeners.Remove(deleted);
                // Disposing closes the old writer before the new listener opens its file.
                deleted.Dispose();
                // build up the log file complete path
                string completeLogPath;
                // With folder "Logs" and AppTrace this gives "Logs\Application_Diagnostics.log"; a
                // source with several text listeners points them all at the same file.
                completeLogPath = Path.Combine(logFolderPath, traceSource.Name);
                completeLogPath += ".log";


                TextWriterTraceListener new_tr = new TextWriterTraceListener(completeLogPath);
                new_tr.TraceOutputOptions = saveOptions;
                // Sources with no text-writer listener are left untouched, so this never adds file
                // logging where none was configured.
                traceSource.Listeners.Add(new_tr);
            });

        }

        public static void SetSourceListLogFolder(string logFolderPath)
        {
            foreach (TraceSource traceSource in TraceSourceList)
            {
                SetLogFolder(traceSource, logFolderPath);
            }
        }

        public static void TraceShutDown()
        {
            // Each of the eight sources logs an Information event with ID 1 naming the user and
            // machine, then is flushed and closed.
            AppTrace.TraceEvent(TraceEventType.Information, 1, "Shutdown " + App.UserName + " at " + App.MachineName);
            AppTrace.Flush();
            AppTrace.Close();

            AutoRouteTrace.TraceEvent(TraceEventType.Information, 1, "Shutdown " + App.UserName + " at " + App.MachineName);
            AutoRouteTrace.Flush();
            AutoRouteTrace.Close();

            DebugEventsTrace.TraceEvent(TraceEventType.Information, 1, "Shutdown " + App.UserName + " at " + App.MachineName);
            DebugEventsTrace.Flush();
            DebugEventsTrace.Close();

            EditEventsTrace.TraceEvent(TraceEventType.Information, 1, "Shutdown " + App.UserName + " at " + App.MachineName);
            EditEventsTrace.Flush();
            EditEventsTrace.Close();

            MouseTrace.TraceEvent(TraceEventType.Information, 1, "Shutdown " + App.UserName + " at " + App.MachineName);
            MouseTrace.Flush();
            MouseTrace.Close();

            NanoComTrace.TraceEvent(TraceEventType.Information, 1, "Shutdown " + App.UserName + " at " + App.MachineName);
            NanoComTrace.Flush();
            NanoComTrace.Close();

            PaintTrace.TraceEvent(TraceEventType.Information, 1, "Shutdown " + App.UserName + " at " + App.MachineName);
            PaintTrace.Flush();
            PaintTrace.Close();

            SimulatorTrace.TraceEvent(TraceEventType.Information, 1, "Shutdown " + App.UserName + " at " + App.MachineName);
            SimulatorTrace.Flush();
            SimulatorTrace.Close();

        }

        /// Just write a simple line to the listner file.
        /// This is useful when beginning or terminating sessions
        public static void TraceWriteLineToAll(string message)
        {
            foreach (TraceSource ts in TraceSourceList)
            {
                // Only a listener named "File" is used and sources without one are skipped;
                // writing to the listener directly bypasses the source's switch.
                TraceListener tl = ts.Listeners["File"];
                if (tl != null)
                {
                    tl.WriteLine(message);
                }
            }
        }

        public static void TraceInformationToAll(string intoMessage)
        {
            foreach (TraceSource ts in TraceSourceList)
            {
                // Unlike TraceWriteLineToAll, this goes through each source's switch and filters.
                ts.TraceInformation(intoMessage);
            }
        }

        public static void TraceEventToAll(TraceEventType eventType, int eventID, string eventMessage)
        {
            foreach (TraceSource ts in TraceSourceList)
            {
                // Every listed source receives the same event type, ID and message.
                ts.TraceEvent(eventType, eventID, eventMessage);
            }
        }

        public static void IndentEditEventsTrace() { EditEventsTraceIndent += "  "; }
        public static void UnIndentEditEventsTrace()
        {
            // The length check stops unindenting below zero; each call removes the two spaces that
            // one indent added.
            if (EditEventsTraceIndent.Length > 0)
                EditEventsTraceIndent = EditEventsTraceIndent.Substring(0, EditEventsTraceIndent.Length - 2);
        }

        public static void TraceEditEvent(TraceEventType type, EditEventID id, string message)
        {
            EditEventsTraceCount++;
            // After two indents the prefix is four spaces, so "Move" is traced as "    Move"; the
            // EditEventID is cast to int to serve as the event ID.
            EditEventsTrace.TraceEvent(type, (int)id, EditEventsTraceIndent + message);
        }
    }
}
