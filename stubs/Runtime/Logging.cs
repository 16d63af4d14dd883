// Stand-in for the host runtime's logging: trace messages go to standard error.
using System;
using System.Diagnostics;

namespace VALRELIO.Runtime.Common.Logging
{
    public enum LogLevel
    {
        Info
    }

    public interface IGTPLog
    {
        /// <summary>
        /// Writes the message and returns the start stamp for EndWriteTraceLog.
        /// </summary>
        long BeginWriteTraceLog(LogLevel level, string message);

        /// <summary>
        /// Writes the message with the milliseconds taken since the stamp.
        /// </summary>
        void EndWriteTraceLog(long startTime, LogLevel level, string message);
    }

    public static class VALRELIOLogManager
    {
        public static IGTPLog GetLogger<T>()
        {
            return new TraceLog(typeof(T).FullName);
        }

        private class TraceLog : IGTPLog
        {
            private readonly string _name;

            public TraceLog(string name)
            {
                _name = name;
            }

            public long BeginWriteTraceLog(LogLevel level, string message)
            {
                Console.Error.WriteLine("[{0}] {1}: {2}", level, _name, message);
                return Stopwatch.GetTimestamp();
            }

            public void EndWriteTraceLog(long startTime, LogLevel level, string message)
            {
                Console.Error.WriteLine("[{0}] {1}: {2} ({3} ms)", level, _name, message,
                    (long)Stopwatch.GetElapsedTime(startTime).TotalMilliseconds);
            }
        }
    }
}
