// The half of OmegaNetwork that OmegaNetwork.cs calls and IOmegaNetwork names but the suite did not
// carry: each operation is one request to the network server (COmegaNetwork); the request texts are
// described there.
using System;
using System.Collections.Generic;
using System.Text;

using ConfigManagementCommonCPPLib;
using ConfigManagementLib;
using ConfigManagementSPALib;
using LorsaNor;
using Utility;

namespace ConfigManagementNetLib
{
    public partial class OmegaNetwork
    {
        /// <summary>
        /// Takes the network settings; Connect needs them set (a positive sleep time and connect
        /// timeout).
        /// </summary>
        public void SetParameters(OmegaNetworkSettings settings)
        {
            fileSendInterIAMPause_ = settings.FileSendInterIAMPause;
            fileTransferLimit_ = settings.FileTransferLimit;
            fileInterpacketTimeout_ = settings.FileInterpacketTimeout;
            fileOkTimeout_ = settings.FileOkTimeout;
            wirelessNetworkLimit_ = settings.WirelessNetworkLimit;
            networkTimeout_ = settings.NetworkTimeout;
            networkRetryCount_ = settings.NetworkRetryCount;
            networkFileSPACRetryCount_ = settings.NetworkFileSPACRetryCount;
            fileOkRetryCount_ = settings.FileOkRetryCount;
            networkHistoryLimit_ = settings.NetworkHistoryLimit;
            backgroundFrequency_ = settings.BackgroundFrequency;
            interrogRecordCount_ = settings.InterrogRecordCount;
            discoveryTime_ = settings.DiscoveryTime;
            connectTimeout_ = settings.ConnectTimeout;
            activityTimeout_ = settings.ActivityTimeout;
            sleepTime_ = settings.SleepTime;
        }

        unsafe void ReleaseResources()
        {
            if ( ownNetSvrPtr_ )
                COmegaNetwork.Delete( netSvr_ );
        }

        private unsafe string Request( ENUM_OMEGA_COMMAND command, string args )
        {
            if ( omegaLogEnabled_ )
                Logger.LogDebug( "OmegaNetwork::" + command + "(): " + args );
            return netSvr_->Transact( command, args );
        }

        private static string Spa( SysProcAddress spa )
        {
            return spa.Domain + "," + spa.Subnet + "," + spa.Node + "," + spa.SPID;
        }

        /// <summary>
        /// Fields of a reply as numbers; null when the reply is missing or has another count.
        /// </summary>
        private static int[] Numbers( string reply, int count )
        {
            string[] f = reply == null ? new string[0] : reply.Split( ',' );
            if ( f.Length != count )
                return null;
            return Array.ConvertAll( f, int.Parse );
        }

        /// <summary>
        /// Asks the network for its modules, then each module for its revisions and model; a module
        /// that does not answer is tried networkRetryCount_ more times unless doNotRetryIfNoReply, and
        /// left out when it never does.
        /// </summary>
        public virtual bool DiscoverModules( bool findOnlyFieldWizard, bool doNotRetryIfNoReply, ref Dictionary<string, DiscoveredModule> discoveredModules, ProgressHandler progress )
        {
            string reply = Request( ENUM_OMEGA_COMMAND.DISCOVER, discoveryTime_.ToString() );
            if ( reply == null )
                return false;
            List<DiscoveredModule> found = new List<DiscoveredModule>();
            foreach ( string line in reply.Split( new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries ) )
            {
                // neuron ID, site name, domain, subnet, node, router SPID
                string[] f = line.Split( ',' );
                DiscoveredModule m = new DiscoveredModule( f[1], f[0], new SysProcAddress( short.Parse( f[2] ), short.Parse( f[3] ), short.Parse( f[4] ), short.Parse( f[5] ) ) );
                if ( !findOnlyFieldWizard || m.IsFieldWizard )
                    found.Add( m );
            }
            for ( int i = 0; i < found.Count; ++i )
            {
                Dictionary<string, DiscoveredModule> one = new Dictionary<string, DiscoveredModule> { { found[i].NeuronID, found[i] } };
                bool retry = false;
                if ( !GetModuleInfo( ref retry, doNotRetryIfNoReply ? 0 : networkRetryCount_, ref one ) )
                    return false;
                if ( retry )
                    Logger.LogError( "OmegaNetwork::DiscoverModules(): no reply from " + found[i].NeuronID );
                else
                    discoveredModules[found[i].NeuronID] = found[i];
                if ( progress != null )
                    progress( i + 1, found.Count );
            }
            return true;
        }

        /// <summary>
        /// Fills in the revisions and model of each module, asking each up to retryCount + 1 times;
        /// retry comes back true when one of them never answered. False when the network is lost.
        /// </summary>
        public virtual bool GetModuleInfo( ref bool retry, int retryCount, ref Dictionary<string, DiscoveredModule> discoveredModules )
        {
            retry = false;
            foreach ( DiscoveredModule m in discoveredModules.Values )
            {
                string reply = null;
                for ( int attempt = 0; reply == null && attempt <= retryCount && IsConnected; ++attempt )
                    reply = Request( ENUM_OMEGA_COMMAND.MODULE_INFO, m.Domain + "," + m.Subnet + "," + m.NeuronID );
                // hardware rev, software rev, model number, model name
                string[] f = reply == null ? null : reply.Split( ',' );
                if ( f == null || f.Length != 4 )
                {
                    retry = true;
                    continue;
                }
                m.SetInfo2Params( f[0], f[1], f[2], f[3] );
            }
            return IsConnected;
        }

        public virtual bool EnsureRouterIsRunning( short domain, short subnet, string neuronID, ref string softwareRev )
        {
            string reply = Request( ENUM_OMEGA_COMMAND.ENSURE_ROUTER, domain + "," + subnet + "," + neuronID );
            if ( reply == null )
                return false;
            softwareRev = reply;
            return true;
        }

        public virtual bool GetRouterFileIDs( short domain, short subnet, string neuronID, ref OmegaFileID configFileID, ref OmegaFileID calibFileID )
        {
            // node, router SPID, config file ID, calibration file ID
            int[] n = Numbers( Request( ENUM_OMEGA_COMMAND.ROUTER_FILE_IDS, domain + "," + subnet + "," + neuronID ), 4 );
            if ( n == null )
                return false;
            configFileID = new OmegaFileID( new SysProcAddress( domain, subnet, ( short ) n[0], ( short ) n[1] ), ( ushort ) n[2] );
            calibFileID = new OmegaFileID( new SysProcAddress( domain, subnet, ( short ) n[0], ( short ) n[1] ), ( ushort ) n[3] );
            return true;
        }

        public virtual bool GetProxySysProcSPIDRange( SysProcAddress routerSPA, string routerRev, ref int minSPID, ref int maxSPID )
        {
            int[] n = Numbers( Request( ENUM_OMEGA_COMMAND.PROXY_RANGE, Spa( routerSPA ) + "," + routerRev ), 2 );
            if ( n == null )
                return false;
            minSPID = n[0];
            maxSPID = n[1];
            return true;
        }

        public virtual bool GetNumberOfSysProcs( short domain, short subnet, string neuronID, ref int numberOfSysProcs )
        {
            int[] n = Numbers( Request( ENUM_OMEGA_COMMAND.SYSPROC_COUNT, domain + "," + subnet + "," + neuronID ), 1 );
            if ( n == null )
                return false;
            numberOfSysProcs = n[0];
            return true;
        }

        /// <summary>
        /// One pass of GetSysProcs: the module's sysprocs as the factory makes them from their
        /// qualifiers, with no files yet. True when as many came as expected.
        /// </summary>
        protected bool GetSysProcsImpl( short domain, short subnet, short node, int expectedSysProcCount, ref List<SysProcBase> sysProcs, short minProxySPID, short maxProxySPID )
        {
            string reply = Request( ENUM_OMEGA_COMMAND.SYSPROC_LIST, domain + "," + subnet + "," + node );
            if ( reply == null )
                return false;
            SysProcFactory factory = new SysProcFactory();
            factory.SetProxyRange( minProxySPID, maxProxySPID );
            foreach ( string line in reply.Split( new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries ) )
            {
                // SPID, primary qualifier, sub qualifier, major.minor.micro revision
                string[] f = line.Split( ',' );
                SysProcBase sysProc = factory.Create( short.Parse( f[0] ), ( ENUM_PRIMARY_QUAL ) int.Parse( f[1] ), ( ENUM_SUB_QUAL ) int.Parse( f[2] ), "", "", "" );
                string[] rev = f[3].Split( '.' );
                sysProc.MajorRev = byte.Parse( rev[0] );
                sysProc.MinorRev = byte.Parse( rev[1] );
                sysProc.MicroRev = ushort.Parse( rev[2] );
                sysProcs.Add( sysProc );
            }
            return sysProcs.Count == expectedSysProcCount;
        }

        public virtual bool GetSysProcFileIDs( SysProcAddress spa, ref OmegaFileID configFileID, ref OmegaFileID calibFileID )
        {
            int[] n = Numbers( Request( ENUM_OMEGA_COMMAND.FILE_IDS, Spa( spa ) ), 2 );
            if ( n == null )
                return false;
            configFileID = new OmegaFileID( new SysProcAddress( spa ), ( ushort ) n[0] );
            calibFileID = new OmegaFileID( new SysProcAddress( spa ), ( ushort ) n[1] );
            return true;
        }

        public virtual bool GetModuleChecksum( SysProcAddress spa, ref uint checksum )
        {
            string reply = Request( ENUM_OMEGA_COMMAND.CHECKSUM, Spa( spa ) );
            return reply != null && uint.TryParse( reply, out checksum );
        }

        public virtual unsafe bool ReadFile( OmegaFileID of, ref byte[] file, OmegaProgress progress )
        {
            if ( omegaLogEnabled_ )
                Logger.LogDebug( "OmegaNetwork::ReadFile(): " + Spa( of.SPA ) + " file " + of.FileID );
            byte[] body = netSvr_->Transact( ENUM_OMEGA_COMMAND.READ_FILE, Encoding.UTF8.GetBytes( Spa( of.SPA ) + "," + of.FileID ), progress );
            if ( body == null )
                return false;
            file = body;
            return true;
        }

        public virtual bool ReadFile( OmegaFileID of, ref string file )
        {
            byte[] bytes = null;
            if ( !ReadFile( of, ref bytes ) )
                return false;
            file = Encoding.UTF8.GetString( bytes );
            return true;
        }

        /// <summary>
        /// The request is the file's address line, then the file.
        /// </summary>
        public virtual unsafe bool WriteFile( OmegaFileID of, string file )
        {
            if ( omegaLogEnabled_ )
                Logger.LogDebug( "OmegaNetwork::WriteFile(): " + Spa( of.SPA ) + " file " + of.FileID );
            byte[] body = Encoding.UTF8.GetBytes( Spa( of.SPA ) + "," + of.FileID + "\n" + file );
            return netSvr_->Transact( ENUM_OMEGA_COMMAND.WRITE_FILE, body, null ) != null;
        }

        protected bool SysProcOper( SysProcAddress spa, ENUM_OMEGA_COMMAND command )
        {
            return Request( command, Spa( spa ) ) != null;
        }

        public virtual bool ChangeModuleAddress( string neuronID, short domain, short subnet, short newDomain, short newSubnet, short newNode )
        {
            return Request( ENUM_OMEGA_COMMAND.CHANGE_ADDRESS, string.Join( ",", neuronID, domain, subnet, newDomain, newSubnet, newNode ) ) != null;
        }

        /// <summary>
        /// Makes the module show itself (its service light) so a technician can tell which it is.
        /// </summary>
        public virtual bool IdentifyModule( short domain, short subnet, string neuronID )
        {
            return Request( ENUM_OMEGA_COMMAND.IDENTIFY, domain + "," + subnet + "," + neuronID ) != null;
        }
    }
}
