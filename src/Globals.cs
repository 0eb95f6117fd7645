using System;
using System.Reflection;

namespace MetaPlanes
{
    /// <summary>
    /// Program-wide data, set in Program.Main before the main form exists.
    /// </summary>
    public static class Globals
    {
        public static Assembly Assembly { get; set; }
        public static Version Version { get; set; }
        public static APIClient APIClient { get; set; }
        public static MainForm MainForm { get; set; }

        /// <summary>
        /// Set once the main form starts closing, so that timer callbacks stop updating it.
        /// </summary>
        public static bool IsClosing { get; set; }
    }
}
