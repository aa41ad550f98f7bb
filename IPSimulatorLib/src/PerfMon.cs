/*
 * Registers and updates machine performance counters in the "IPSimulator2" category that track the
 * simulator's threads, pushes, packets, TCP bytes and data samples. CreateCounters deletes and
 * rebuilds the category from a list of counter definitions, which needs rights to create
 * categories. Each public update method takes its own process-local mutex through MutexLock, opens
 * its counter on first use through InitializeCounter, then adds to it. Counter objects live in
 * static fields, so every thread in the process shares one instance per counter. Every update
 * swallows exceptions, so a missing category never reaches the caller.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace IPSimulatorLib
{
	public class PerfMon
	{
		/// <summary>
		/// Adds a NumberOfItems32 definition: a plain 32-bit raw value that readers show as is,
		/// used here both for running totals and for the worker thread gauge.
		/// </summary>
		private static void CreateNumberOfItemsCounter(
			System.Diagnostics.CounterCreationDataCollection counters,
			string name, string help)
		{
			CounterCreationData counterData = new CounterCreationData();
			counterData.CounterName = name;
			counterData.CounterHelp = help;
			counterData.CounterType = PerformanceCounterType.NumberOfItems32;
			counters.Add(counterData);
		}

		/// <summary>
		/// Adds a RateOfCountsPerSecond32 definition: readers show the change in raw value over the
		/// seconds between two samples, so a raw value going from 1000 to 1500 across 5 seconds
		/// shows as 100 per second.
		/// </summary>
		private static void CreateRateCounter(
			System.Diagnostics.CounterCreationDataCollection counters,
			string name, string help)
		{
			CounterCreationData counterData = new CounterCreationData();
			counterData.CounterName = name;
			counterData.CounterHelp = help;
			counterData.CounterType = PerformanceCounterType.RateOfCountsPerSecond32;
			counters.Add(counterData);
		}

		/// <summary>
		/// Adds an AverageTimer32 counter and its AverageBase partner; the average shown is elapsed
		/// ticks divided by the change in the base, so each timed operation must raise both.
		/// </summary>
		private static void CreateAverageTimeCounter(
			System.Diagnostics.CounterCreationDataCollection counters,
			string counterName, string counterHelp,
			string baseCounterName, string baseCounterHelp)
		{
			CounterCreationData baseCounterData;

			// Create the average time counter. This counter must have a paired counter
			// that measures units.

			CounterCreationData counterData = new CounterCreationData();
			counterData.CounterName = counterName;
			counterData.CounterHelp = counterHelp;
			counterData.CounterType = PerformanceCounterType.AverageTimer32;
			counters.Add(counterData);

			// Create the base counter that goes with the average time counter.

			baseCounterData = new CounterCreationData();
			baseCounterData.CounterName = baseCounterName;
			baseCounterData.CounterHelp = baseCounterHelp;
			baseCounterData.CounterType = PerformanceCounterType.AverageBase;
			// The base must be added directly after its timer, because the category ties an
			// AverageBase to the counter just before it.
			counters.Add(baseCounterData);
		}

		/// <summary>
		/// Takes the field by ref so the static field itself is filled in; a counter already set is
		/// left alone, so repeated calls cost only the null check.
		/// </summary>
		private static void InitializeCounter(ref PerformanceCounter counter, string name)
		{
			try
			{
				if (counter == null)
				{
					// The field is assigned before the properties below are set, so if one of them
					// throws, the field stays non-null, later calls skip setup, and their
					// increments fail into the caller's own catch.
					counter = new System.Diagnostics.PerformanceCounter();
					counter.CategoryName = "IPSimulator2";
					counter.CounterName = name;
					counter.MachineName = ".";
					// Writable access is needed for Increment and IncrementBy.
					counter.ReadOnly = false;
					// Raw values are held per machine, not per process, so this zeroes the count
					// for every reader when this process first touches the counter.
					counter.RawValue = 0;
				}
			}
			catch (InvalidOperationException)
			{
				// If we get an InvalidOperationException, it's because the
				// computer on which this class is being used does not have
				// performance counters installed for it.  Ideally we would
				// create them as we do on the simulator, but console applications
				// do not run with administrative privileges, so they are
				// unable to create the performance counters.  Instead we just
				// throw away the exception so as not to upset the rest of the
				// code.
			}
		}

		// Create the performance counters that the simulator uses.
		public static void CreateCounters()
		{
			// Create fails when the category already exists, so any earlier category is removed
			// first and replaced by the current definitions, losing any values it held.
			bool exists = PerformanceCounterCategory.Exists("IPSimulator2");
			if (exists)
				PerformanceCounterCategory.Delete("IPSimulator2");

			CounterCreationDataCollection counters = new CounterCreationDataCollection();

			CreateNumberOfItemsCounter(counters, "Number of worker threads",
				"Number of worker threads that are currently executing");
			CreateNumberOfItemsCounter(counters, "Push count", "Total number of pushes performed");
			CreateNumberOfItemsCounter(counters, "PD_CMD_CONFIG2 packet push count",
				"Number of PD_CMD_CONFIG2 packets that have been pushed");
			CreateNumberOfItemsCounter(counters, "PD_CMD_CONFIG3 packet push count",
				"Number of PD_CMD_CONFIG3 packets that have been pushed");
			CreateNumberOfItemsCounter(counters, "PD_CMD_DATAE packet push count",
				"Number of PD_CMD_DATAE packets that have been pushed");
			CreateNumberOfItemsCounter(counters, "PD_CMD_DATAP packet push count",
				"Number of PD_CMD_DATAP packets that have been pushed");
			CreateNumberOfItemsCounter(counters, "PD_CMD_ALARM packet push count",
				"Number of PD_CMD_ALARM packets that have been pushed");
			CreateNumberOfItemsCounter(counters, "PD_CMD_LASTPKT packet push count",
				"Number of PD_CMD_LASTPKT packets that have been pushed");
			CreateNumberOfItemsCounter(counters, "PD_CMD_SNDCNFG packet receive count",
				"Number of PD_CMD_SNDCNFG packets that have been received");
			CreateNumberOfItemsCounter(counters, "PD_CMD_ACK packet receive count",
				"Number of PD_CMD_ACK packets that have been received");
			CreateNumberOfItemsCounter(counters, "TCP bytes read",
				"Number of bytes read from the TCP socket");
			CreateNumberOfItemsCounter(counters, "TCP bytes written",
				"Number of bytes written to the TCP socket");
			CreateNumberOfItemsCounter(counters, "Data samples sent",
				"Number of data samples sent to IPListener");
			CreateRateCounter(counters, "Data samples / sec",
				"Number of data samples sent to IPListener per second");
			CreateAverageTimeCounter(counters, "Push duration",
				"Length of time a push takes to perform",
				"Push duration base",
				"Length of time a push takes to perform (base counter)");

			// SingleInstance means each counter has exactly one value for the machine, with no
			// named instances.
			PerformanceCounterCategory.Create("IPSimulator2", "IPSimulator2 counter category",
				PerformanceCounterCategoryType.SingleInstance, counters);
		}

		/// <summary>
		/// Each counter has its own mutex, so updates to different counters never wait on each
		/// other.
		/// </summary>
		private static Mutex WorkerThreadCountMutex_ = new Mutex();
		private static PerformanceCounter WorkerThreadCount_ = null;
		/// <summary>
		/// The offset may be negative, lowering the gauge; for example +1 then -1 leaves it
		/// unchanged.
		/// </summary>
		public static void ModifyWorkerThreadCount(int offset)
		{
			try
			{
				// MutexLock waits in its constructor and releases on dispose, so the null check
				// and creation inside InitializeCounter run for one thread at a time and the field
				// is created once.
				using (MutexLock m = new MutexLock(WorkerThreadCountMutex_))
				{
					InitializeCounter(ref WorkerThreadCount_, "Number of worker threads");
					WorkerThreadCount_.IncrementBy(offset);
				}
			}
			catch (Exception)
			{
			}
		}

		private static Mutex PushCountMutex_ = new Mutex();
		private static PerformanceCounter PushCount_ = null;
		/// <summary>
		/// Increments the total number of pushes by one; the packet methods below follow the same
		/// lock, initialize and increment pattern, each for its own counter.
		/// </summary>
		public static void IncrementPushCount()
		{
			try
			{
				using (MutexLock m = new MutexLock(PushCountMutex_))
				{
					InitializeCounter(ref PushCount_, "Push count");
					PushCount_.Increment();
				}
			}
			catch (Exception)
			{
			}
		}

		private static Mutex Config2PacketPushCountMutex_ = new Mutex();
		private static PerformanceCounter Config2PacketPushCount_ = null;
		public static void IncrementConfig2PacketPushCount()
		{
			try
			{
				using (MutexLock m = new MutexLock(Config2PacketPushCountMutex_))
				{
					InitializeCounter(ref Config2PacketPushCount_, "PD_CMD_CONFIG2 packet push count");
					Config2PacketPushCount_.Increment();
				}
			}
			catch (Exception)
			{
			}
		}

		private static Mutex Config3PacketPushCountMutex_ = new Mutex();
		private static PerformanceCounter Config3PacketPushCount_ = null;
		public static void IncrementConfig3PacketPushCount()
		{
			try
			{
				using (MutexLock m = new MutexLock(Config3PacketPushCountMutex_))
				{
					InitializeCounter(ref Config3PacketPushCount_, "PD_CMD_CONFIG3 packet push count");
					Config3PacketPushCount_.Increment();
				}
			}
			catch (Exception)
			{
			}
		}

		private static Mutex DataEPacketPushCountMutex_ = new Mutex();
		private static PerformanceCounter DataEPacketPushCount_ = null;
		public static void IncrementDataEPacketPushCount()
		{
			try
			{
				using (MutexLock m = new MutexLock(DataEPacketPushCountMutex_))
				{
					InitializeCounter(ref DataEPacketPushCount_, "PD_CMD_DATAE packet push count");
					DataEPacketPushCount_.Increment();
				}
			}
			catch (Exception)
			{
			}
		}

		private static Mutex DataPPacketPushCountMutex_ = new Mutex();
		private static PerformanceCounter DataPPacketPushCount_ = null;
		public static void IncrementDataPPacketPushCount()
		{
			try
			{
				using (MutexLock m = new MutexLock(DataPPacketPushCountMutex_))
				{
					InitializeCounter(ref DataPPacketPushCount_, "PD_CMD_DATAP packet push count");
					DataPPacketPushCount_.Increment();
				}
			}
			catch (Exception)
			{
			}
		}

		private static Mutex AlarmPacketPushCountMutex_ = new Mutex();
		private static PerformanceCounter AlarmPacketPushCount_ = null;
		public static void IncrementAlarmPacketPushCount()
		{
			try
			{
				using (MutexLock m = new MutexLock(AlarmPacketPushCountMutex_))
				{
					InitializeCounter(ref AlarmPacketPushCount_, "PD_CMD_ALARM packet push count");
					AlarmPacketPushCount_.Increment();
				}
			}
			catch (Exception)
			{
			}
		}

		private static Mutex LastPacketPushCountMutex_ = new Mutex();
		private static PerformanceCounter LastPacketPushCount_ = null;
		public static void IncrementLastPacketPushCount()
		{
			try
			{
				using (MutexLock m = new MutexLock(LastPacketPushCountMutex_))
				{
					InitializeCounter(ref LastPacketPushCount_, "PD_CMD_LASTPKT packet push count");
					LastPacketPushCount_.Increment();
				}
			}
			catch (Exception)
			{
			}
		}

		private static Mutex SendConfigPacketRcvCountMutex_ = new Mutex();
		private static PerformanceCounter SendConfigPacketRcvCount_ = null;
		/// <summary>
		/// Counts an incoming packet rather than one pushed out, matching the receive counters
		/// defined in CreateCounters.
		/// </summary>
		public static void IncrementSendConfigPacketReceiveCount()
		{
			try
			{
				using (MutexLock m = new MutexLock(SendConfigPacketRcvCountMutex_))
				{
					InitializeCounter(ref SendConfigPacketRcvCount_, "PD_CMD_SNDCNFG packet receive count");
					SendConfigPacketRcvCount_.Increment();
				}
			}
			catch (Exception)
			{
			}
		}

		private static Mutex AckPacketRcvCountMutex_ = new Mutex();
		private static PerformanceCounter AckPacketRcvCount_ = null;
		public static void IncrementAckPacketReceiveCount()
		{
			try
			{
				using (MutexLock m = new MutexLock(AckPacketRcvCountMutex_))
				{
					InitializeCounter(ref AckPacketRcvCount_, "PD_CMD_ACK packet receive count");
					AckPacketRcvCount_.Increment();
				}
			}
			catch (Exception)
			{
			}
		}

		private static Mutex TCPBytesReadMutex_ = new Mutex();
		private static PerformanceCounter TCPBytesRead_ = null;
		/// <summary>
		/// The int byte count is widened to the long that IncrementBy takes; a negative value would
		/// lower the total.
		/// </summary>
		public static void IncrementTCPBytesRead(int bytes)
		{
			try
			{
				using (MutexLock m = new MutexLock(TCPBytesReadMutex_))
				{
					InitializeCounter(ref TCPBytesRead_, "TCP bytes read");
					TCPBytesRead_.IncrementBy(bytes);
				}
			}
			catch (Exception)
			{
			}
		}

		private static Mutex TCPBytesWrittenMutex_ = new Mutex();
		private static PerformanceCounter TCPBytesWritten_ = null;
		public static void IncrementTCPBytesWritten(int bytes)
		{
			try
			{
				using (MutexLock m = new MutexLock(TCPBytesWrittenMutex_))
				{
					InitializeCounter(ref TCPBytesWritten_, "TCP bytes written");
					TCPBytesWritten_.IncrementBy(bytes);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// These fields pair with the "Push duration" timer and its base counter defined in
		/// CreateCounters, guarded by their own mutex like the rest.
		/// </summary>
		private static Mutex PushDurationMutex_ = new Mutex();
		private static PerformanceCounter PushDuration_ = null;
		private static PerformanceCounter PushDurationBase_ = null;

		private static Mutex DataSamplesSentMutex_ = new Mutex();
		private static PerformanceCounter DataSamplesSent_ = null;
		private static PerformanceCounter DataSamplesPerSecond_ = null;
		/// <summary>
		/// Feeds one sample count into two counters: a running total and a rate counter that
		/// readers turn into samples per second; sending 50 samples raises both raw values by 50.
		/// </summary>
		public static void DataSamplesSent(int samples)
		{
			try
			{
				using (MutexLock m = new MutexLock(DataSamplesSentMutex_))
				{
					InitializeCounter(ref DataSamplesSent_, "Data samples sent");
					// Both counters are set up inside the same lock so the total and the rate
					// always move together.
					InitializeCounter(ref DataSamplesPerSecond_, "Data samples / sec");
					long i = (long)samples;
					DataSamplesSent_.IncrementBy(i);
					DataSamplesPerSecond_.IncrementBy(i);
				}
			}
			catch (Exception)
			{
			}
		}

	}
}
