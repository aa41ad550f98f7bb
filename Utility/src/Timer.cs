/*
 * Measures intervals with the Windows high-resolution performance counter. Start records one
 * counter value and Stop another, and Elapsed or ElapsedMS convert the difference using the
 * frequency read once in the constructor. While the timer is running, both properties read the
 * live counter instead.
 */
using System.Runtime.InteropServices;

namespace Utility
{
    public class Timer : ITimer
    {
        /// <summary>
        /// Counter ticks per second.
        /// </summary>
        long m_lFrequency;
        // High resolution timer method (Only supported on W95 or latter)
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long freq);
        [DllImport("Kernel32.dll")]	// Query for maximum counter value
        private static extern short QueryPerformanceFrequency(out long n);
        long m_lStart;
        long m_lStop;
        bool m_bRunning;

        public Timer()
        {
            QueryPerformanceFrequency(out m_lFrequency);
            m_bRunning = false;
        }

        long GetCounter()
        {
            long x;
            QueryPerformanceCounter(out x);
            return x;
        }

        public void Start() {
            m_bRunning = true;
            m_lStart = GetCounter();
        }

        public  void Stop() {
            m_lStop = GetCounter();
            m_bRunning = false;
        }

        public double Elapsed {
            get {
                long elapsed = m_lStop;	// in case we haven't stopped
                if (m_bRunning)
                    elapsed = GetCounter();
                return (double)(elapsed - m_lStart) / (double)m_lFrequency;
            }
        }

        public long ElapsedMS
        {
            get
            {
                long elapsed = m_lStop;	// in case we haven't stopped
                if (m_bRunning)
                    elapsed = GetCounter();
                // Multiplies by 1000 before dividing so whole milliseconds survive; for example,
                // 25,000,000 ticks at 10,000,000 per second give 2500.
                return (1000 * (elapsed - m_lStart) / m_lFrequency);
            }
        }
    }
}
