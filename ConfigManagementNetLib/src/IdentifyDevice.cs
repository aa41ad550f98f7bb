/*
 * Identifies a device on a serial port, modem or TCP link by repeatedly sending '?' and collecting
 * whatever comes back. Bytes arrive on the device's data-received event and are appended to a text
 * buffer shared with the polling thread under a mutex. More than 15 characters count as a complete
 * ID. Each public Identify method configures one device type and hands it to Identify. Identify
 * resets the buffer, opens the device, polls for up to 15 seconds, sends 'Q' and a carriage return
 * if an ID arrived, and always closes the device.
 */
using System;
using System.Threading;
using NodeTalk2;
using Utility;

namespace ConfigManagementNetLib
{
    public class IdentifyDevice : IDisposable
    {
        private CommunicationsDeviceBase _cd = null;
        private string                   _buffer = "";
        private readonly Mutex           _bufferMutex = new Mutex();
        private bool                     _haveID = false;

        /// <summary>
        /// Each byte becomes one char by a direct cast, so no text decoding is applied. Receiving
        /// the 16th character sets _haveID, which ends both polling loops in Identify.
        /// </summary>
        private void OnSerialData( object sender, CommunicationsDevice_DataReceived_EventArgs args )
        {
            using ( MutexLock bufferLock  = new MutexLock( _bufferMutex ) )
                {
                byte[] newBytes = args.Data;
                for ( int i = 0; i < newBytes.Length; ++i )
                {
                    byte b = newBytes[i];
                    _buffer += ( char ) b;
                }
                if ( _buffer.Length > 15 )
                    _haveID = true;
                }
        }
        protected Tuple<bool, string> Identify( CommunicationsDeviceBase cd )
        {
            try
            {
                using ( var bufferLock = new MutexLock( _bufferMutex ) )
                {
                    // Reset under the lock so bytes from an earlier call cannot count toward this
                    // identification.
                    _buffer = "";
                    _haveID = false;
                }
                if ( !cd.Open() )
                {
                    Logger.LogError( "Could not open communications device" );
                    return Tuple.Create( false, "" );
                }
                cd.dataReceivedEvent += OnSerialData;
                DateTime t0 = DateTime.Now;
                // Each pass sends '?' and waits 250 ms; if nothing has arrived it sends again.
                // Once data starts, it waits up to 1 s in 100 ms steps for the buffer to exceed 15
                // characters before resending. After 15 s it gives up.
                while ( !_haveID )
                {
                    if ( ( DateTime.Now - t0 ) >= TimeSpan.FromSeconds( 15 ) )
                        break;
                    cd.Write( ( byte ) '?' );
                    Thread.Sleep( 250 );
                    using ( var bufferLock = new MutexLock( _bufferMutex ) )
                    {
                        // The continue leaves the using block, so the mutex is released before the
                        // next pass.
                        if ( _buffer.Length == 0 )
                            continue;
                    }
                    DateTime t1 = DateTime.Now;
                    while ( !_haveID )
                    {
                        if ( ( DateTime.Now - t1 ) >= TimeSpan.FromMilliseconds( 1000 ) )
                            break;
                        Thread.Sleep( 100 );
                    }
                }
            }
            catch ( Exception ex ) { Logger.LogError( ex ); }
            finally
            {
                // The finally block runs even after a logged exception, so the device is closed on
                // every path that reached it. The 'Q' and carriage return (byte 13) are sent only
                // when an ID was received.
                if ( _haveID )
                {
                    cd.Write( ( byte ) 'Q' );
                    cd.Write( ( byte ) 13 );
                }
                cd.Close();
            }
            // The whole buffer is returned, which can be longer than 16 characters if more bytes
            // arrived.
            if ( _haveID )
                return Tuple.Create( true, _buffer );
            return Tuple.Create( false, "" );
        }
        public Tuple<bool, string> IdentifySerial( string comPort, uint baudRate )
        {
            CommunicationsDevice_Serial device = new CommunicationsDevice_Serial();
            device.Port = comPort;
            device.BaudRate = baudRate;
            device.RTSControl = true;
            device.DTRControl = true;
            return Identify( device );
        }
        public Tuple<bool, string> IdentifyModem( string modemName, string phoneNumber )
        {
            CommunicationsDevice_TAPI device = new CommunicationsDevice_TAPI();
            device.PhoneNumber = phoneNumber;
            device.Modem = modemName;
            return Identify( device );
        }
        public Tuple<bool, string> IdentifyTCP( string tcpAddress, ushort port )
        {
            CommunicationsDevice_TCP device = new CommunicationsDevice_TCP();
            device.Port = port;
            device.Address = tcpAddress;
            return Identify( device );
        }
        public void ReleaseResources()
        {
        }
        /// <summary>
        /// Disposing the mutex in a finally block means it is disposed even if ReleaseResources
        /// throws; ReleaseResources has an empty body.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if ( disposing )
            {
                try
                {
                    ReleaseResources();
                }
                finally
                {
                    _bufferMutex.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
    }
}
