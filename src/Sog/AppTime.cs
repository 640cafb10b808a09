using System;

namespace Sog
{
    /// <summary>
    /// The wall clock as the app sees it: read once per update by UpdateTime, so everything in
    /// one update sees the same time. InitTimeZone reads the machine's time zone once.
    /// </summary>
    public class AppTime
    {
        private static TimeSpan s_utcOffset = TimeSpan.Zero;

        private long m_utcMs;

        public AppTime()
        {
            UpdateTime();
        }

        /// <summary>Reads the local time zone's current offset from UTC.</summary>
        public static void InitTimeZone()
        {
            s_utcOffset = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);
        }

        /// <summary>Takes the current time.</summary>
        public void UpdateTime()
        {
            m_utcMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>Unix time in seconds at the last UpdateTime.</summary>
        public int GetTimeSecond()
        {
            return (int)(m_utcMs / 1000);
        }

        /// <summary>Local wall-clock time at the last UpdateTime.</summary>
        public DateTime GetLocalTime()
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(m_utcMs).UtcDateTime + s_utcOffset;
        }
    }
}
