using System;

namespace Telnovex.NORVIVOIntegration {
  // The constructors and the time stamp the callers (021, 033, MGDDataSet) use and the decompiled
  // class lacks (native code not in the suite).
  public partial class NORVIVODataReading {
    /// <summary>An empty reading; bytes come through AddByte or Data.</summary>
    unsafe public NORVIVODataReading () : this (Module1.NewReading ()) {
    }

    unsafe internal NORVIVODataReading (CMGDDataReading* pReading) {
      m_spDataReading = new DataReadingHandle (pReading);
    }

    /// <summary>
    /// The ensemble's clock; DateTime.MinValue when the reading has no variable leader.
    /// </summary>
    unsafe public DateTime Timestamp {
      get {
        return Module1.GetReadingTime (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
  }
}
