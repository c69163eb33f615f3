using System;
using System.Collections.Concurrent;

namespace midaRex.Pos.Synchronization.Metrics
{
    public interface IExecTimeMetricService
    {
        void Record(string methodName, TimeSpan elapsed);
    }

    /// <summary>Keeps the call count and the total and longest time of each operation for the life of the process.</summary>
    public class ExecTimeMetricService : IExecTimeMetricService
    {
        private readonly ConcurrentDictionary<string, Tuple<int, TimeSpan, TimeSpan>> metrics = new ConcurrentDictionary<string, Tuple<int, TimeSpan, TimeSpan>>();

        public void Record(string methodName, TimeSpan elapsed)
        {
            metrics.AddOrUpdate(methodName, Tuple.Create(1, elapsed, elapsed),
                (key, m) => Tuple.Create(m.Item1 + 1, m.Item2 + elapsed, elapsed > m.Item3 ? elapsed : m.Item3));
        }
    }
}
