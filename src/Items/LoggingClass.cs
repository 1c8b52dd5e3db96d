using System;
using System.Collections.Generic;

namespace at.zenterix.uwwtd2008.Items
{
    /// <summary>
    /// Level strings written in front of each log line.
    /// </summary>
    public class LoggingLevel
    {
        public const string INFO = "INFO";
        public const string ERROR = "ERROR";
    }

    /// <summary>
    /// Success and failure count of one table or special check.
    /// </summary>
    public class LoggingCounter
    {
        private string name;
        private long successCount;
        private long failedCount;

        public LoggingCounter(string name)
        {
            this.name = name;
        }

        public string Name { get { return name; } }
        public long SuccessCount { get { return successCount; } }
        public long FailedCount { get { return failedCount; } }

        public void AddSuccess() { successCount++; }
        public void AddFailed() { failedCount++; }
        public void SetFailedCount(long count) { failedCount = count; }
    }

    /// <summary>
    /// Collects the log lines and the per-table counters of one import or export run.
    /// </summary>
    public class LoggingClass
    {
        private List<string> lines = new List<string>();
        private List<LoggingCounter> counters = new List<LoggingCounter>();

        public List<string> Lines { get { return lines; } }
        public List<LoggingCounter> Counters { get { return counters; } }

        public void log(string level, string prefix, string message)
        {
            lines.Add(level + "\t" + prefix + "\t" + message);
        }

        public void reportSuccess(string prefix)
        {
            getCounter(prefix).AddSuccess();
        }

        public void reportFail(string prefix)
        {
            getCounter(prefix).AddFailed();
        }

        /// <summary>
        /// Returns the counter of that name, created with zero counts when it is new.
        /// </summary>
        public LoggingCounter getCounter(string name)
        {
            LoggingCounter counter = counters.Find(c => c.Name == name);
            if (counter == null)
            {
                counter = new LoggingCounter(name);
                counters.Add(counter);
            }
            return counter;
        }
    }
}
