/*
 * Exposes one static TraceSource, built from the source name and the application's preferences
 * path.
 */
using System.Diagnostics;

namespace NanoFlashUpdater
{
    class Diagnostics
    {
        internal static readonly string TraceSrcName = "NanoNav_Update";
        internal static TraceSource TraceSrc = Utilities.Tracer.CreateTraceSource(TraceSrcName, Utilities.App.PreferencesPath);
    }
}
