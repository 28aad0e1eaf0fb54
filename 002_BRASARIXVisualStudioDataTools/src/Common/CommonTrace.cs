/*
 * Tracing for the provider objects. Level comes from the "BrasarixDataTools" trace switch in the
 * host's config file; 0, the default, logs nothing.
 */
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace BRASARIX.VisualStudio.DataTools.Common
{
    internal static class CommonTrace
    {
        private static readonly TraceSwitch traceSwitch = new TraceSwitch("BrasarixDataTools", "Pervasive data tools trace level");

        internal static int Level
        {
            get { return (int)traceSwitch.Level; }
        }

        internal static void TraceInformation(string format, params object[] args)
        {
            Trace.TraceInformation(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        /// <summary>
        /// The items as one line, such as "{mydb, Orders, null}"; a null list gives "null".
        /// </summary>
        internal static string GetList(IList list)
        {
            if (list == null)
            {
                return "null";
            }

            StringBuilder builder = new StringBuilder("{");
            for (int i = 0; i < list.Count; i++)
            {
                builder.Append(i == 0 ? string.Empty : ", ").Append(list[i] ?? "null");
            }

            return builder.Append("}").ToString();
        }
    }
}
