/*
 * Times named code sections by integer id, each slot counting its runs and keeping their total and
 * longest time in Stopwatch ticks. Register must come first, since StartPerf and EndPerf quietly
 * ignore unregistered ids. EndPerf closes the open run and adds it to the totals, and LogAll turns
 * the ticks into milliseconds for the debug log.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Sog
{
    /// <summary>
    /// Timing slots: Register names a slot, StartPerf/EndPerf time one run of it, LogAll writes
    /// each slot's count, total, average and longest run to the debug log.
    /// </summary>
    public class PerfStat
    {
        private class Slot
        {
            public string name;
            /// <summary>
            /// A value of -1 means no run is open, so EndPerf ignores the slot.
            /// </summary>
            public long startTicks = -1;
            public long count;
            public long totalTicks;
            public long maxTicks;
        }

        /// <summary>
        /// Sorting by id makes LogAll write the slots in ascending id order.
        /// </summary>
        private readonly SortedDictionary<int, Slot> m_slots = new SortedDictionary<int, Slot>();

        public void Register(int id, string name)
        {
            // Registering an id again replaces its slot, which drops its counts.
            m_slots[id] = new Slot { name = name };
        }

        public void StartPerf(int id)
        {
            Slot slot;
            if (m_slots.TryGetValue(id, out slot))
            {
                // A second StartPerf before EndPerf restarts the open run from now.
                slot.startTicks = Stopwatch.GetTimestamp();
            }
        }

        /// <summary>Ends the run begun by StartPerf; without one it does nothing.</summary>
        public void EndPerf(int id)
        {
            Slot slot;
            if (!m_slots.TryGetValue(id, out slot) || slot.startTicks < 0)
            {
                return;
            }
            long ticks = Stopwatch.GetTimestamp() - slot.startTicks;
            slot.startTicks = -1;
            slot.count++;
            slot.totalTicks += ticks;
            if (ticks > slot.maxTicks)
            {
                slot.maxTicks = ticks;
            }
        }

        public void LogAll(int logicTimeMs)
        {
            foreach (KeyValuePair<int, Slot> kv in m_slots)
            {
                Slot slot = kv.Value;
                // For example, 5,000,000 ticks at a Frequency of 10,000,000 ticks per second give
                // 500 ms.
                double totalMs = slot.totalTicks * 1000.0 / Stopwatch.Frequency;
                double maxMs = slot.maxTicks * 1000.0 / Stopwatch.Frequency;
                // A slot that never finished a run shows an average of 0 instead of NaN.
                double averageMs = slot.count == 0 ? 0 : totalMs / slot.count;
                TraceLog.Debug("PerfStat logicTime {0} ms slot {1} {2}: count {3} total {4:F3} ms average {5:F3} ms max {6:F3} ms",
                    logicTimeMs, kv.Key, slot.name, slot.count, totalMs, averageMs, maxMs);
            }
        }
    }
}
