using System;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Telnovex.MGDIntegration;

namespace Telnovex.NORVIVOIntegration {
  public partial class NORVIVOCommunications : IMGDDeviceCommunications, IDisposable {
    #region Properties
    /// <summary>
    /// Every native call goes through this raw pointer. m_spNorvivoCommunications is the owning
    /// handle that Dispose releases.
    /// </summary>
    unsafe CMGDCommunications* m_pNorvivoCommunications;
    readonly CommunicationsHandle m_spNorvivoCommunications;
    #endregion // Properties

    #region Delegates
    /// <summary>
    /// Subscribers are combined by hand into this field; it is null while nobody is subscribed.
    /// </summary>
    EventHandler<MGDCommunicationsEventArgs> messageReceivedDelegate;
    #endregion // Delegates

    #region Events
    /// <summary>
    /// Raised when a message is received
    /// </summary>
    public virtual event EventHandler<MGDCommunicationsEventArgs> MessageReceived {
      add {
        messageReceivedDelegate = (EventHandler<MGDCommunicationsEventArgs>)Delegate.Combine (messageReceivedDelegate, value);
      }
      remove {
        messageReceivedDelegate = (EventHandler<MGDCommunicationsEventArgs>)Delegate.Remove (messageReceivedDelegate, value);
      }
    }

    /// <summary>
    /// With no subscribers the call is skipped, so raising is harmless before anyone subscribes.
    /// </summary>
    public virtual void raise_MessageReceived (object obj, MGDCommunicationsEventArgs args) {
      if (messageReceivedDelegate != null) {
        messageReceivedDelegate (obj, args);
      }
    }
    #endregion // Events

    #region Methods (Public)
    #region Methods (Public) - Communication
    /// <summary>
    /// Reads configuration.NativePointer, so a null configuration throws before the native call.
    /// </summary>
    public unsafe void Reset (MGDConfiguration configuration) {
      IntPtr pNorvivoConfiguration = configuration.NativePointer;

      Module1.NORVIVOCommunications_Reset (m_pNorvivoCommunications, (CMGDConfiguration*)pNorvivoConfiguration.ToPointer ());
    }

    public unsafe void Connect ([MarshalAs (UnmanagedType.U1)] bool isAsync) {
      int asynch = isAsync ? 1 : 0;
      ExceptionTest(Module1.NORVIVOCommunications_Connect (m_pNorvivoCommunications, asynch, 0));
    }

    /// <summary>
    /// The parameterless overload connects asynchronously.
    /// </summary>
    public void Connect () {
      Connect (true);
    }

    public unsafe void Reconnect () {
      ExceptionTest(Module1.NORVIVOCommunications_Reconnect (m_pNorvivoCommunications, false));
    }

    public unsafe void Disconnect () {
      Module1.NORVIVOCommunications_Disconnect (m_pNorvivoCommunications);
    }

    public unsafe void AccQcommEnterPassThrough (int nInstrument) {
			ExceptionTest(Module1.NORVIVOCommunications_AccQcommEnterPassThrough (m_pNorvivoCommunications, nInstrument));
    }
    #endregion // Methods (Public) - Communication

    #region Methods (Public) - Download
    /// <summary>
    /// Downloads data. Must call Connect() before this
    /// </summary>
    /// <param name="isAsync">Indicates if the download occurs asynchronously or synchronously</param>
    /// <param name="start">Indicates the date/time at which to start the download. -1 if not set</param>
    /// <param name="stop">Indicates the date/time at which to stop the download. -1 if not set</param>
    public void Download ([MarshalAs (UnmanagedType.U1)] bool isAsync, int start, int stop) {
      // Every Download overload ends in the four-argument form. Missing bounds default to -1 (not
      // set), the trailing argument defaults to an empty string, and the parameterless form is
      // asynchronous.
      Download (isAsync, start, stop, "");
    }

    /// <summary>
    /// Downloads data. Must call Connect() before this
    /// </summary>
    /// <param name="isAsync">Indicates if the download occurs asynchronously or synchronously</param>
    /// <param name="start">Indicates the date/time at which to start the download. -1 if not set</param>
    public void Download ([MarshalAs (UnmanagedType.U1)] bool isAsync, int start) {
      Download (isAsync, start, -1, "");
    }

    /// <summary>
    /// Downloads data. Must call Connect() before this
    /// </summary>
    /// <param name="isAsync">Indicates if the download occurs asynchronously or synchronously</param>
    public void Download ([MarshalAs (UnmanagedType.U1)] bool isAsync) {
      Download (isAsync, -1, -1, "");
    }

    /// <summary>
    /// Downloads data. Must call Connect() before this
    /// </summary>
    public void Download () {
      Download (true, -1, -1, "");
    }

    /// <summary>
    /// Download a deployment
    /// </summary>
    /// <param name="deployment">Deployment number to download; -1 = download active deployment</param>
    public unsafe void DownloadDeployment (int deployment) {
      ExceptionTest(Module1.NORVIVOCommunications_DownloadDeployment (m_pNorvivoCommunications, deployment));
    }

    /// <summary>
    /// Download the active deployment
    /// </summary>
    public unsafe void DownloadDeployment () {
      ExceptionTest(Module1.NORVIVOCommunications_DownloadDeployment (m_pNorvivoCommunications, -1));
    }

    /// <summary>
    /// Monitors the download size
    /// </summary>
    /// <returns>Size in bytes of data to be downloaded</returns>
    public unsafe int DownloadSize {
      // DownloadSize and DownloadReceived read native fields directly, so polling them during an
      // asynchronous download shows live values. Example: 2048 received of 8192 is 25 percent;
      // check DownloadSize for 0 before dividing.
      get {
        return m_pNorvivoCommunications->downloadSize;
      }
    }

    /// <summary>
    /// Monitors the progress of the download
    /// </summary>
    /// <returns>Number of bytes that have been downloaded so far</returns>
    public unsafe int DownloadReceived {
      get {
        return m_pNorvivoCommunications->downloadReceived;
      }
    }

    /// <summary>
    /// Aborts a download that is in progress
    /// </summary>
    public unsafe void AbortDownload () {
      Module1.SetRunningFlag (m_pNorvivoCommunications);
    }

    /// <summary>
    /// Recovers a failed download
    /// </summary>
    public unsafe void FailedDownloadRecover () {
      ExceptionTest(Module1.NORVIVOCommunications_FailedDownloadRecover (m_pNorvivoCommunications));
    }

    /// <summary>
    /// Erases the data in the recorder. Must call Connect() before this
    /// </summary>
    public unsafe void EraseRecorder () {
      ExceptionTest(Module1.NORVIVOCommunications_EraseRecorder (m_pNorvivoCommunications));
    }

    /// <summary>
    /// Places the instrument into sleep mode
    /// </summary>
    public unsafe void Sleep () {
      ExceptionTest(Module1.NORVIVOCommunications_Sleep  (m_pNorvivoCommunications));
    }

    /// <summary>
    /// Restart the instrument
    /// </summary>
    public unsafe void Restart () {
      ExceptionTest(Module1.NORVIVOCommunications_Restart  (m_pNorvivoCommunications));
    }

    /// <summary>
    /// Takes a snapshot of data from the instrument
    /// </summary>
    public unsafe void QuickData () {
      ExceptionTest(Module1.NORVIVOCommunications_QuickData  (m_pNorvivoCommunications));
    }
    
    /// <summary>
    /// Program and restart the instrument
    /// </summary>
    public unsafe void ProgramAndRestart() {
      ExceptionTest(Module1.NORVIVOCommunications_ProgramAndRestart  (m_pNorvivoCommunications));
    }
    #endregion // Methods (Public) - Download

    #region Methods (Public) - RealTime
    /// <summary>
    /// Starts real-time data collection
    /// </summary>
    /// <param name="isAsync">Indicates if the monitoring occurs asynchronously or synchronously</param>
    public unsafe void StartRealTimeCollection ([MarshalAs (UnmanagedType.U1)] bool isAsync) {
      int asynch = isAsync ? 1 : 0;
      ExceptionTest(Module1.NORVIVOCommunications_StartRealtimeCollection  (m_pNorvivoCommunications, asynch));
    }

    /// <summary>
    /// Starts real-time data collection
    /// </summary>
    public void StartRealTimeCollection () {
      // The parameterless overload passes true.
      StartRealTimeCollection (true);
    }

    /// <summary>
    /// Stops real-time data collection
    /// </summary>
    public unsafe void AbortRealTimeCollection () {
      ExceptionTest(Module1.NORVIVOCommunications_AbortRealtimeCollection  (m_pNorvivoCommunications));
    }
    #endregion // Methods (Public) - RealTime
    #endregion // Methods (Public)

    #region Properties (Public)
    /// <summary>
    /// Returns the downloaded data
    /// </summary>
    public virtual unsafe MGDDataSet DownloadData {
      // The data set is built from the address of a field inside the native communications object,
      // so it is only usable while that object lives.
      get {
        return new MGDDataSet (&m_pNorvivoCommunications->downloadedData);
      }
    }
    /// <summary>
    /// Returns the real time data
    /// </summary>
    public virtual unsafe MGDDataSet RealTimeData {
      get {
        return new MGDDataSet (&m_pNorvivoCommunications->realtimeData);
      }
    }
    #endregion // Properties (Public)

    #region Methods (Public)
    #region Nonstandard API Functions
    /// <summary>
    /// Retrieves the native pointer to the NORVIVOCommunications instance
    /// </summary>
    /// <returns>Pointer to the native NORVIVOCommunications instance</returns>
    public unsafe System.IntPtr NativePointer {
      get {
        return new System.IntPtr ((void*)m_pNorvivoCommunications);
      }
    }

    /// <summary>
    /// Sets the native pointer to the NORVIVOCommunications instance
    /// </summary>
    /// <param name="ptr">Pointer to the native NORVIVOCommunications instance</param>
    /// <param name="takeOwnership">Indicates if this instance should delete the associated native instance</param>
    public unsafe void SetNativePointer (System.IntPtr ptr, [MarshalAs (UnmanagedType.U1)] bool takeOwnership) {
      // SetDisplay runs against the native object held before the swap. The pointer is replaced
      // only after it, and AddDisplayToList then targets the new object.
      Module1.NORVIVOCommunications_SetDisplay (m_pNorvivoCommunications, (CMGDCommunicationsDisplay*)m_spDisplay.Ptr ());

      void* pNorvivoCommunications = ptr.ToPointer ();

      m_pNorvivoCommunications = (CMGDCommunications*)pNorvivoCommunications;

      // When takeOwnership is false, the owning handle keeps its old target, and Dispose does not
      // release the object passed in.
      if (takeOwnership) {
        CommunicationsHandle spNorvivoCommunications = new CommunicationsHandle ((CMGDCommunications*)pNorvivoCommunications);

        // The temporary handle is disposed in finally, even if op_Assign throws.
        try {
          m_spNorvivoCommunications.op_Assign (spNorvivoCommunications);
        } finally {
          ((IDisposable)spNorvivoCommunications).Dispose ();
        }
      }

      Module1.AddDisplayToList (m_pNorvivoCommunications, (CMGDCommunicationsDisplay*)m_spDisplay.Ptr (), 65535);
    }
    #endregion // Nonstandard API Functions
    #endregion // Methods (Public)

    #region Methods (Helper)
    /// <summary>
    /// The sender passed to subscribers is always this instance.
    /// </summary>
    internal unsafe void FireMessageReceivedEvent (CommunicationsMessages message, uint nParam) {
      raise_MessageReceived (this, new MGDCommunicationsEventArgs (message, nParam));
    }

    unsafe void
    NorvivoCommunicationsSetDisplay () {
      Module1.NORVIVOCommunications_SetDisplay (m_pNorvivoCommunications, (CMGDCommunicationsDisplay*)m_spDisplay.Ptr ());
    }
    #endregion // Methods (Helper)

    #region Methods (Overrides)
    #region IDisposable Members
    /// <summary>
    /// Release order is SetDisplay, then the display handle, then the communications handle. The
    /// nested finally blocks let each later step run even if an earlier one throws.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing) {
      if (disposing) {
        try {
          NorvivoCommunicationsSetDisplay();
        } finally {
          try {
            ((IDisposable)m_spDisplay).Dispose();
          } finally { 
            try { 
              ((IDisposable)m_spNorvivoCommunications).Dispose ();
            } finally {
            }
          }
        }
      }
    }

    public void Dispose () {
      // Call custom dispose method to allow derived classes to override base-class behaviors
      Dispose (true);

      GC.SuppressFinalize (this);
    }
    #endregion // IDisposable Members
    #endregion // Methods (Overrides)
    #region Class Variables
    readonly EventDisplayHandle m_spDisplay;
    #endregion
  }
}
