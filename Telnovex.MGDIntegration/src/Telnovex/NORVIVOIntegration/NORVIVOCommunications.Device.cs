using System;
using Telnovex.MGDIntegration;

namespace Telnovex.NORVIVOIntegration {
  // The members of NORVIVOCommunications its other part calls or its callers use and the decompiled
  // class lacks (native code not in the suite): the constructor, ExceptionTest, the four-argument
  // Download and the firmware and voltage IMGDDeviceCommunications reports (from the newest
  // real-time reading).
  public partial class NORVIVOCommunications {
    public unsafe NORVIVOCommunications (MGDConfiguration configuration) {
      m_pNorvivoCommunications = Module1.NewCommunications ();
      m_spNorvivoCommunications = new CommunicationsHandle (m_pNorvivoCommunications);
      Module1.SetConfiguration (m_pNorvivoCommunications, (CMGDConfiguration*)configuration.NativePointer.ToPointer ());
      NORVIVOEventDisplay* pDisplay = Module1.NewEventDisplay (this);
      m_spDisplay = new EventDisplayHandle (pDisplay);
      Module1.AddDisplayToList (m_pNorvivoCommunications, (CMGDCommunicationsDisplay*)pDisplay, 65535);
    }

    /// <summary>
    /// A native result of 0 is a failed exchange with the meter.
    /// </summary>
    void ExceptionTest (int result) {
      if (result == 0)
        throw new MGDCommunicationsException ("Communication with the meter failed.");
    }

    public unsafe void Download ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool isAsync, int start, int stop, string options) {
      ExceptionTest (Module1.NORVIVOCommunications_Download (m_pNorvivoCommunications, isAsync ? 1 : 0, start, stop, options));
    }

    public string FirmwareVersion {
      get {
        using (NORVIVODataReading reading = NewestReading ())
          return reading == null ? "" : reading.FirmwareVersion + "." + reading.FirmwareRevision;
      }
    }

    public double Voltage {
      get {
        using (NORVIVODataReading reading = NewestReading ())
          return reading == null ? -32768.0 : reading.Voltage;
      }
    }

    NORVIVODataReading NewestReading () {
      MGDDataSet readings = RealTimeData;
      return readings.Count == 0 ? null : readings.GetDataReading (new LorsaNor.ExtendedInfoID (readings.Count - 1));
    }
  }
}
