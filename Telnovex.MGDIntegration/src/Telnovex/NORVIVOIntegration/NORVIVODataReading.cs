/*
 * Wraps one native reading object, reached through the handle in m_spDataReading, so managed
 * callers can build, check and read it. Every member dereferences that handle with
 * DataReadingHandle.op_MemberSelection, then either reads a field of the native struct directly or
 * forwards to a Module1 function. Native integer flags become bool by comparing with 1, and
 * pointer fields become bool by comparing with 0. Bytes enter either one at a time through AddByte
 * or in bulk through the Data setter, after which the flag and value members expose the result.
 * Dispose releases the handle.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
namespace Telnovex.NORVIVOIntegration {
  public partial class NORVIVODataReading : IDisposable {
    /// <summary>
    /// Forwards to Module1.ClearReading. No managed copy of the reading exists, so nothing else on
    /// this side needs resetting.
    /// </summary>
    unsafe public void Clear () {
      Module1.ClearReading (DataReadingHandle.op_MemberSelection (m_spDataReading));
    }
    /// <summary>
    /// Hands a single byte to the native reading and returns nothing. The effect is only visible
    /// afterwards through members such as IsComplete, Validate or IsValid.
    /// </summary>
    unsafe public void AddByte (byte n) {
      Module1.AddReadingByte (DataReadingHandle.op_MemberSelection (m_spDataReading), n);
    }
    /// <summary>
    /// True only when Module1.IsValid returns exactly 1. Any other value, including other nonzero
    /// values, yields false.
    /// </summary>
    unsafe public bool IsComplete {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return Module1.IsValid (DataReadingHandle.op_MemberSelection (m_spDataReading)) == 1;
      }
    }
    /// <summary>
    /// Uses the same exactly-1 rule on Module1.ValidateReading. This differs from the IsValid
    /// property, which reads the struct's valid field without calling any function.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    unsafe public bool Validate () {
      return Module1.ValidateReading (DataReadingHandle.op_MemberSelection (m_spDataReading)) == 1;
    }
    /// <summary>
    /// The native integer result is passed back unchanged; nothing here compares it with anything.
    /// </summary>
    unsafe public int ComputeChecksum () {
      return Module1.ComputeChecksum (DataReadingHandle.op_MemberSelection (m_spDataReading));
    }
    /// <summary>
    /// Reads the native valid field directly, so it reports whatever native code last stored there:
    /// true for 1, false for 0 or any other value.
    /// </summary>
    unsafe public bool IsValid {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return DataReadingHandle.op_MemberSelection (m_spDataReading)->valid == 1;
      }
    }
    /// <summary>
    /// This and the following pointer-based Has properties test a native pointer field against 0.
    /// Any nonzero pointer counts as present; the pointed-to data is not inspected.
    /// </summary>
    unsafe public bool HasVelocityProfile {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return DataReadingHandle.op_MemberSelection (m_spDataReading)->pVelocity != 0;
      }
    }
    unsafe public bool HasCorrelationProfile {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return DataReadingHandle.op_MemberSelection (m_spDataReading)->pCorrelation != 0;
      }
    }
    unsafe public bool HasAmplitudeProfile {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return DataReadingHandle.op_MemberSelection (m_spDataReading)->pAmplitude != 0;
      }
    }
    unsafe public bool HasPercentGoodProfile {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return DataReadingHandle.op_MemberSelection (m_spDataReading)->pPercentGood != 0;
      }
    }
    unsafe public bool HasGridProfile {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return DataReadingHandle.op_MemberSelection (m_spDataReading)->pGridProfile != 0;
      }
    }
    /// <summary>
    /// Unlike the pointer checks, the unknown field must equal 1. A nonzero value other than 1
    /// gives false.
    /// </summary>
    unsafe public bool HasUnknownTypes {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return DataReadingHandle.op_MemberSelection (m_spDataReading)->unknown == 1;
      }
    }
    unsafe public bool HasIHRWModel {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return DataReadingHandle.op_MemberSelection (m_spDataReading)->pModelChannelRecord != 0;
      }
    }
    unsafe public bool HasHRWModel {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return DataReadingHandle.op_MemberSelection (m_spDataReading)->pModelFlowRecord != 0;
      }
    }
    /// <summary>
    /// Flags computed by a Module1 function follow the exactly-1 rule. They are recomputed natively
    /// on every get, not cached.
    /// </summary>
    unsafe public bool HasFlowModel {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return Module1.HasProfileData (DataReadingHandle.op_MemberSelection (m_spDataReading)) == 1;
      }
    }
    /// <summary>
    /// vtg counts as present for any nonzero value, not just 1.
    /// </summary>
    unsafe public bool HasHADFMDischarge {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return DataReadingHandle.op_MemberSelection (m_spDataReading)->vtg != 0;
      }
    }
    unsafe public bool HasFlowRate {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return Module1.HasAnyFlowData (DataReadingHandle.op_MemberSelection (m_spDataReading)) == 1;
      }
    }
    unsafe public bool HasArea {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return Module1.HasAnyRangeData (DataReadingHandle.op_MemberSelection (m_spDataReading)) == 1;
      }
    }
    unsafe public bool HasVelocity {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return Module1.HasNoValidData (DataReadingHandle.op_MemberSelection (m_spDataReading)) == 1;
      }
    }
    unsafe public bool HasLevel {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return Module1.HasLevelData (DataReadingHandle.op_MemberSelection (m_spDataReading)) == 1;
      }
    }
    unsafe public bool HasWaterTemperature {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return Module1.ComputeDataQuality (DataReadingHandle.op_MemberSelection (m_spDataReading)) == 1;
      }
    }
    unsafe public bool HasVoltage {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return Module1.HasDistanceData (DataReadingHandle.op_MemberSelection (m_spDataReading)) == 1;
      }
    }
    /// <summary>
    /// The double getters from here on return the Module1 result as is. No unit conversion is
    /// applied, and no matching Has flag is checked first.
    /// </summary>
    unsafe public double Flow {
      get {
        return Module1.GetPrimaryDistance (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double FlowHRW {
      get {
        return Module1.GetUnusedValue (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double FlowModAV {
      get {
        return Module1.GetSecondaryDistance (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double FlowManning {
      get {
        return Module1.GetTertiaryDistance (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double FlowShape {
      get {
        return Module1.GetQuaternaryDistance (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double Velocity {
      get {
        return Module1.GetSpeed (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double VirtualBeam1Velocity {
      get {
        return Module1.GetAltitude (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double VirtualBeam2Velocity {
      get {
        return Module1.GetDistance (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double Level {
      get {
        return Module1.GetLevel (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double SecondaryLevel {
      get {
        return Module1.GetFlowRate (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double UltrasonicLevel {
      get {
        return Module1.GetRate (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double UltrasonicRange {
      get {
        return Module1.GetWaterLevel (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double WaterTemperature {
      get {
        return Module1.GetRangeValue (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double ElectronicTemperature {
      get {
        return Module1.GetTemperatureCelsius (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double ForwardVolume {
      get {
        return Module1.GetPlaceholderA (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double ReverseVolume {
      get {
        return Module1.GetPlaceholderB (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double Voltage {
      get {
        return Module1.GetBatteryVoltage (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double Area {
      get {
        return Module1.GetSoundSpeed (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    /// <summary>
    /// The int getters likewise return the native value unchanged, with no range or validity check.
    /// </summary>
    unsafe public int BIT {
      get {
        return Module1.GetEmptyValue (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public int ReadingNumber {
      get {
        return Module1.ReadReadingNumber (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public int FirmwareVersion {
      get {
        return Module1.GetRawStatus (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public int FirmwareRevision {
      get {
        return Module1.GetRawFlags (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double BinSize {
      get {
        return Module1.GetTilt (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public int BinCount {
      get {
        return Module1.ReadRangeValue (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double BlankSize {
      get {
        return Module1.ReadTemperature (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double Bin1Middle {
      get {
        return Module1.ReadSoundSpeed (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    /// <summary>
    /// Passes bin before beam to Module1.ComputeBinPosition. The beam-and-bin getters further down
    /// take beam first, so the argument order must not be swapped when editing.
    /// </summary>
    unsafe public double GetBinDepth (int nBin, int nBeam) {
      return Module1.ComputeBinPosition (DataReadingHandle.op_MemberSelection (m_spDataReading), nBin, nBeam);
    }

    /// <summary>
    /// Single-argument overload that supplies -1 as the beam; for example, GetBinDepth(3) calls
    /// ComputeBinPosition(reading, 3, -1).
    /// </summary>
    unsafe public double GetBinDepth (int nBin) {
      return Module1.ComputeBinPosition (DataReadingHandle.op_MemberSelection (m_spDataReading), nBin, -1);
    }

    unsafe public double GetVectorBinDepth (int nBin) {
      return Module1.ComputeAverageBinValue (DataReadingHandle.op_MemberSelection (m_spDataReading), nBin);
    }
    /// <summary>
    /// Beam comes first here, then bin. Neither index is range-checked in managed code; both go
    /// straight to the native call.
    /// </summary>
    unsafe public double GetVelocityBin (int nBeam, int nBin) {
      return Module1.ReadBeamBinValue (DataReadingHandle.op_MemberSelection (m_spDataReading), nBeam, nBin);
    }
    unsafe public double GetAmplitude (int nBeam, int nBin) {
      return Module1.ReadBeamBinStrength (DataReadingHandle.op_MemberSelection (m_spDataReading), nBeam, nBin);
    }
    unsafe public double GetCorrelation (int nBeam, int nBin) {
      return Module1.ReadBeamBinSignal (DataReadingHandle.op_MemberSelection (m_spDataReading), nBeam, nBin);
    }
    unsafe public double GetPercentGood (int nBeam, int nBin) {
      return Module1.ReadBeamBinEcho (DataReadingHandle.op_MemberSelection (m_spDataReading), nBeam, nBin);
    }
    /// <summary>
    /// The four vector component methods take only a bin index. Each forwards it to its own Module1
    /// compute function.
    /// </summary>
    unsafe public double GetVectorX (int nBin) {
      return Module1.ComputeVelocityU (DataReadingHandle.op_MemberSelection (m_spDataReading), nBin);
    }
    unsafe public double GetVectorY (int nBin) {
      return Module1.ComputeVelocityV (DataReadingHandle.op_MemberSelection (m_spDataReading), nBin);
    }
    unsafe public double GetVectorZ (int nBin) {
      return Module1.ComputeVelocityW (DataReadingHandle.op_MemberSelection (m_spDataReading), nBin);
    }
    unsafe public double GetVectorE (int nBin) {
      return Module1.ComputeVelocityE (DataReadingHandle.op_MemberSelection (m_spDataReading), nBin);
    }
    /// <summary>
    /// Returns the integer from Module1.ReadErrorCode unchanged.
    /// </summary>
    unsafe public int GridPointCount {
      get {
        return Module1.ReadErrorCode (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    /// <summary>
    /// Grid point accessors take beam then bin and forward both unchanged to the matching Module1
    /// read function.
    /// </summary>
    unsafe public double GetGridPointX (int nBeam, int nBin) {
      return Module1.ReadBeamBinOffsetA (DataReadingHandle.op_MemberSelection (m_spDataReading), nBeam, nBin);
    }
    unsafe public double GetGridPointY (int nBeam, int nBin) {
      return Module1.ReadBeamBinOffsetB (DataReadingHandle.op_MemberSelection (m_spDataReading), nBeam, nBin);
    }
    unsafe public double GetGridPointVelocity (int nBeam, int nBin) {
      return Module1.ReadBeamBinQuality (DataReadingHandle.op_MemberSelection (m_spDataReading), nBeam, nBin);
    }
    unsafe public double GetGridPointCorrelation (int nBeam, int nBin) {
      return Module1.ReadBeamBinFlagA (DataReadingHandle.op_MemberSelection (m_spDataReading), nBeam, nBin);
    }
    unsafe public double GetGridPointAmplitude (int nBeam, int nBin) {
      return Module1.ReadBeamBinFlagB (DataReadingHandle.op_MemberSelection (m_spDataReading), nBeam, nBin);
    }
    /// <summary>
    /// Model channel counts and type are native integers returned without conversion.
    /// </summary>
    unsafe public int ModelChannelInputs {
      get {
        return Module1.ReadSampleCount (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public int ModelChannelType {
      get {
        return Module1.ReadCellSize (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double ModelBedLevel {
      get {
        return Module1.ReadDepthValue (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    /// <summary>
    /// IndexerName makes this indexer's property name ModelY instead of the default Item, for other
    /// .NET languages. In C#, reading[i] forwards i to Module1.ReadScaledVelocity.
    /// </summary>
    [IndexerName ("ModelY")]
    unsafe public double this [int index] {
      get {
        return Module1.ReadScaledVelocity (DataReadingHandle.op_MemberSelection (m_spDataReading), index);
      }
    }
    /// <summary>
    /// Declared as ordinary methods with get_ in their names. C# therefore calls them as methods,
    /// not as indexed properties. The index is forwarded without bounds checks.
    /// </summary>
    unsafe public double get_ModelChannelHeight (int index) {
      return Module1.ReadVelocityValue (DataReadingHandle.op_MemberSelection (m_spDataReading), index);
    }
    unsafe public double get_ModelChannelWidth (int index) {
      return Module1.ReadBeamVelocity (DataReadingHandle.op_MemberSelection (m_spDataReading), index);
    }
    unsafe public double get_ModelX (int index) {
      return Module1.ReadRawVelocity (DataReadingHandle.op_MemberSelection (m_spDataReading), index);
    }
    /// <summary>
    /// Each model parameter getter forwards to a separate Module1 read function and returns its
    /// double unchanged.
    /// </summary>
    unsafe public double ModelWD {
      get {
        return Module1.ReadModelWD (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double ModelA {
      get {
        return Module1.ReadModelA (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double ModelBeta {
      get {
        return Module1.ReadModelBeta (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double ModelDelta {
      get {
        return Module1.ReadModelDelta (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double ModelGamma {
      get {
        return Module1.ReadModelGamma (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double ModelAK {
      get {
        return Module1.ReadModelAK (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double ModelIota {
      get {
        return Module1.ReadTiltAngle (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double ModelEta {
      get {
        return Module1.ReadPitchAngle (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double ModelEta1 {
      get {
        return Module1.ReadRollAngle (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    unsafe public double ModelEta2 {
      get {
        return Module1.ReadHeadingAngle (DataReadingHandle.op_MemberSelection (m_spDataReading));
      }
    }
    /// <summary>
    /// Builds a fresh managed array of nData bytes and copies pData into it, so changes to the
    /// returned array never reach the native reading. A negative nData makes the array allocation
    /// throw OverflowException.
    /// </summary>
    unsafe public byte [] Data {
      get {
        byte [] b = new byte [DataReadingHandle.op_MemberSelection (m_spDataReading)->nData];
        IntPtr pResult = new IntPtr (DataReadingHandle.op_MemberSelection (m_spDataReading)->pData);
        Marshal.Copy (pResult, b, 0, b.Length);
        return b;
      }
      // Copies value into a native buffer from Module1.@new and hands it to Module1.FeedBytes,
      // then frees it with Module1.free. The buffer therefore only exists for the duration of that
      // call. A 10-byte array yields a 10-byte buffer and FeedBytes(…, 10). A null value throws at
      // value.Length.
      set {
        int size = value.Length;
        byte* pArray = (byte*)Module1.@new ((uint)size);
        // If the native allocation returns null, the assigned bytes are dropped silently and no
        // exception is raised.
        if (pArray != null) {
          IntPtr pDestination = new IntPtr ((void*)pArray);
          Marshal.Copy (value, 0, pDestination, size);
          Module1.FeedBytes (DataReadingHandle.op_MemberSelection (m_spDataReading), pArray, size);
          Module1.free ((void*)pArray);
        }
      }
    }
    #region not portable API
    /// <summary>
    /// Returns a new DataReadingHandle constructed from the stored one, not the stored field
    /// itself. Callers receive a separate handle object.
    /// </summary>
    internal DataReadingHandle NativeDataReading {
      get {
        return new DataReadingHandle (m_spDataReading);
      }
    }
    #endregion

    #region IDisposable Members
    /// <summary>
    /// Only the disposing path does work. The empty try means the finally block always runs and
    /// disposes m_spDataReading.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing) {
      if (disposing) {
        try {

        } finally {
          ((IDisposable)m_spDataReading).Dispose ();
        }
      }
    }

    /// <summary>
    /// Runs Dispose(true) first, then suppresses finalization so the runtime does not also queue a
    /// finalizer for this object.
    /// </summary>
    public void Dispose () {
      // Call custom dispose method to allow derived classes to override base-class behaviors
      Dispose (true);

      GC.SuppressFinalize (this);
    }
    #endregion
    #region Class Variables
    /// <summary>
    /// Readonly, so it is only assigned during construction. Every member of this class reaches the
    /// native reading through this handle.
    /// </summary>
    readonly DataReadingHandle m_spDataReading;
    #endregion
  };
}
