using System;
using System.Collections.Generic;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// The lines one test or fix writes while it runs; the analyzer window shows them in its log
    /// window.
    /// </summary>
    public class Logger
    {
        private List<string> lines_ = new List<string>();

        public List<string> Lines { get { return lines_; } }

        public void Log(string format, params object[] args)
        {
            lines_.Add(args.Length == 0 ? format : String.Format(format, args));
        }

        public void Clear()
        {
            lines_.Clear();
        }
    }
}
