/*
 * Wraps a native network server object reached through a raw pointer supplied by the caller, and
 * forwards connection, status and sysproc requests to it. Connect pushes the stored timing and
 * retry settings into the server, opens it, then polls its status. Polling ends on a successful
 * connection, a failure, a cancel or a timeout. On success, UseConnected copies the server's
 * settings back through SetParameters. IsConnected combines the native status, an access-denied
 * check and an optional cancellation callback, and GetPCAddress and GetSysProcs both depend on it.
 */
using System;

using ConfigManagementCommonCPPLib;
using ConfigManagementLib;
using ConfigManagementSPALib;
using LorsaNor;
using Utility;

namespace ConfigManagementNetLib
{
    public partial class OmegaNetwork : IOmegaNetwork, IDisposable
    {
        /// <summary>
        /// Dereferenced without null checks throughout, so the pointer given to the constructor
        /// must stay valid for this object's lifetime.
        /// </summary>
        protected unsafe COmegaNetwork*  netSvr_;
        protected int   fileSendInterIAMPause_;
        protected int   fileTransferLimit_;
        protected int   fileInterpacketTimeout_;
        protected int   fileOkTimeout_;
        protected int   wirelessNetworkLimit_;
        protected int   networkTimeout_;
        protected int   networkRetryCount_;
        protected int   networkFileSPACRetryCount_;
        protected int   fileOkRetryCount_;
        protected int   networkHistoryLimit_;
        protected int   backgroundFrequency_;
        protected int   interrogRecordCount_;
        protected int   discoveryTime_;
        protected int   connectTimeout_;
        protected int   activityTimeout_;
        protected int   sleepTime_;
        /// <summary>
        /// Set to false by the shown constructor.
        /// </summary>
        protected bool  ownNetSvrPtr_;
        protected bool  omegaLogEnabled_;
        protected bool  omegaProgressLogEnabled_;
        protected ENUM_DEVICE_TYPE_EX _deviceType;
        protected IOmegaNetwork.CancellationHandler cancellationHandler_;
        /// <summary>
        /// ptr is never used by the connection logic; it is only passed to the progress handler.
        /// </summary>
        protected unsafe bool Connect(IntPtr ptr, ConnectProgressHandler connectProgressHandler)
        {
            if ( omegaLogEnabled_ )
                Logger.LogDebug( "OmegaNetwork::Connect()" );
            if ( connectProgressHandler != null )
                connectProgressHandler.Invoke( ptr, 0, connectTimeout_ );
            netSvr_->SetListenMode( true );
            netSvr_->SetParams( fileSendInterIAMPause_, wirelessNetworkLimit_, networkTimeout_, networkRetryCount_, networkFileSPACRetryCount_, 
                                networkHistoryLimit_, fileTransferLimit_, fileInterpacketTimeout_, fileOkRetryCount_, fileOkTimeout_, 
                                backgroundFrequency_, interrogRecordCount_ );
            if ( !netSvr_->Open( false ) )
                return false;
            // Iterations run while sleepTime_ * i < connectTimeout_ * 2000. For example,
            // sleepTime_ 100 and connectTimeout_ 30 give 600 iterations. A connectTimeout_ of 0
            // skips the loop and closes at once. A sleepTime_ of 0 keeps looping until the status
            // changes or a cancel is seen.
            for ( int i = 0; sleepTime_ * i < connectTimeout_ * 2000; ++i )
            {
                if ( connectProgressHandler != null )
                    connectProgressHandler.Invoke( ptr, i, connectTimeout_ );
                // A false result from CheckForCancel is treated as a cancel and makes Connect
                // return false.
                if ( !netSvr_->CheckForCancel() )
                    return false;
                // Success depends on UseConnected, which also pulls the server's settings into
                // this object.
                if ( netSvr_->Status == ENUM_NETSVR_STATUS.CONNECTED )
                    return netSvr_->UseConnected();
                if ( netSvr_->Status == ENUM_NETSVR_STATUS.FAILED )
                    return false;
                Module1.Sleep( ( uint ) sleepTime_ );
            }
            // Only the timeout path reaches this Close.
            netSvr_->Close();
            return false;
        }
        public virtual void SetCancellationHandler( IOmegaNetwork.CancellationHandler cancellationHandler )
        {
            cancellationHandler_ = cancellationHandler;
        }
        public unsafe OmegaNetwork(IntPtr omegaNetworkPtr)
        {
            ownNetSvrPtr_ = false;
            cancellationHandler_ = null;
            netSvr_ = ( COmegaNetwork* ) omegaNetworkPtr;
            // Seeds the C runtime random generator with the current time each time an instance is
            // constructed.
            Module1.srand( ( uint ) Module1._time64( IntPtr.Zero ) );
            omegaLogEnabled_ = Registry.GetLogEnabled( "Omega" );
            if ( omegaLogEnabled_ )
                Logger.LogDebug( "OmegaNetwork::OmegaNetwork()" );
            omegaProgressLogEnabled_ = Registry.GetLogEnabled( "OmegaProgress" );
        }
        public virtual unsafe IntPtr NetSvrPtr { get { return ( IntPtr ) netSvr_; } }
        /// <summary>
        /// Logs an error and changes nothing if the server is not connected.
        /// </summary>
        public unsafe bool UseConnected()
        {
            if ( omegaLogEnabled_ )
                Logger.LogDebug( "OmegaNetwork::UseConnected()" );
            if ( netSvr_->Status != ENUM_NETSVR_STATUS.CONNECTED )
            {
                Logger.LogError( "NetSvr is not connected" );
                return false;
            }
            SetParameters( netSvr_->GetSettings() );
            return true;
        }
        public void SetDeviceType(ENUM_DEVICE_TYPE_EX deviceType)
        {
            _deviceType = deviceType;
        }
        public virtual ENUM_DEVICE_TYPE_EX GetDeviceType()
        {
            return this._deviceType;
        }
        public virtual unsafe bool IsConnected
        {
            get
            {
                bool canceled = false;
                // The cancellation callback is invoked on every read of IsConnected, before the
                // native status is checked.
                if ( cancellationHandler_ != null )
                    canceled = cancellationHandler_();
                return netSvr_->Status == ENUM_NETSVR_STATUS.CONNECTED && !netSvr_->CheckAccessDenied() && !canceled;
            }
        }
        public virtual unsafe void Disconnect()
        {
            if ( omegaLogEnabled_ )
                Logger.LogDebug( "OmegaNetwork::Disconnect()" );
            netSvr_->Close();
        }
        public virtual unsafe bool GetPCAddress( ref SysProcAddress spa )
        {
            if ( !IsConnected )
                return false;
            // The ref argument is overwritten only on success; when not connected it keeps its
            // previous value.
            SysProcAddress address  = new SysProcAddress( netSvr_->SpaInit );
            spa = address;
            if ( omegaLogEnabled_ )
                Logger.LogDebug( "OmegaNetwork::GetPCAddress(): spa=" + address );
            return true;
        }
        /// <summary>
        /// Makes up to networkRetryCount_ attempts, returning false without trying if that count is
        /// 0 or less. Results are merged into sysProcs, skipping any OmegaSPID already present, so
        /// entries from earlier attempts or from the caller are kept. Example: expected 4, the
        /// first attempt yields 3, the second yields 2 with one new, the count reaches 4 and the
        /// call returns true. Success requires an exact count match.
        /// </summary>
        public virtual bool GetSysProcs( short domain, short subnet, short node, int expectedSysProcCount, ref System.Collections.Generic.List<SysProcBase> sysProcs, short minProxySPID, short maxProxySPID )
        {
            for ( int attempt = 0; attempt < networkRetryCount_; ++attempt )
            {
                System.Collections.Generic.List<SysProcBase> sysprocsTemp = new System.Collections.Generic.List<SysProcBase>();
                bool res = GetSysProcsImpl( domain, subnet, node, expectedSysProcCount, ref sysprocsTemp, minProxySPID, maxProxySPID );
                foreach ( SysProcBase sysproc in sysprocsTemp )
                    if ( !sysProcs.Exists( existing => existing.OmegaSPID == sysproc.OmegaSPID ) )
                        sysProcs.Add( sysproc );
                IDisposable disposable = sysprocsTemp as IDisposable;
                if ( disposable != null )
                    disposable.Dispose();
                if ( sysProcs.Count == expectedSysProcCount )
                    return true;
                // Stops retrying as soon as the link is lost, even if more attempts remain.
                if ( !IsConnected )
                    return false;
                // Only logs; the loop retries whether or not the attempt reported success.
                if ( !res )
                    Logger.LogError( string.Format( "OmegaNetwork::GetSysProcs():  Failed to obtain all sysprocs - retrying" ) );
            }
            return false;
        }
        /// <summary>
        /// Same as the three-argument overload with null as the third argument.
        /// </summary>
        public virtual bool ReadFile( OmegaFileID of, ref byte[] file )
        {
            return ReadFile( of, ref file, null );
        }
        public virtual bool ResetSysProc( SysProcAddress spa )
        {
            if ( omegaLogEnabled_ )
                Logger.LogDebug( "OmegaNetwork::ResetSysProc(): spa=" + spa );
            // The reset is sent as a RESET command through SysProcOper.
            return SysProcOper( spa, ENUM_OMEGA_COMMAND.RESET );
        }
        protected virtual void Dispose( bool disposing )
        {
            if ( disposing )
                ReleaseResources();
        }
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
    }
}
