// The public enums, Point and the device-communications interface of the flow-meter model,
// written from their callers (this assembly, MGDUtilLib, TelnovexAPI, Telnovex.UI). Values follow
// the native setters in Module1.ConfigurationAndReadings.cs (which values each one stores) and the
// native settings code in Module1.GeometryAndProfileSettings.cs (meter types 1, 2, 3).
using System;

namespace Telnovex.MGDIntegration
{
    /// <summary>Flow-meter model; the byte at offset 32 of the native configuration.</summary>
    public enum MGDMeterType
    {
        ADFM = 1,
        ACCQMIN = 2,
        HADFM = 3,
        SL2 = 4,
    }

    /// <summary>How the meter is reached (SetModeType stores 1 to 3).</summary>
    public enum ConnectionType
    {
        Direct = 1,
        Modem = 2,
    }

    /// <summary>Surface device (SetSurfaceType stores 0 to 5).</summary>
    public enum ExternalDeviceType
    {
    }

    /// <summary>Output format (SetOutputFormat stores 1 to 4).</summary>
    public enum DataFormat
    {
        k_Standard = 1,
        k_Reduced = 2,
    }

    /// <summary>Battery; SetProbeType allows 1 to 4 for meter type 1 and 5 or 6 for meter type 2.</summary>
    public enum BatteryType
    {
        None = 0,
        InternalLeadAcid = 1,
        InternalAlkaline = 2,
        ExternalAlkaline = 3,
        ExternalOther = 4,
        PowerInternalBattery = 5,
        PowerInternalBatteryPlusEcb = 6,
    }

    public enum SecondaryDepthSensor
    {
        None = 0,
        Pressure = 1,
        Other = 2,
    }

    /// <summary>Recorder mode (SetMode stores 1 or 2).</summary>
    public enum AccQMinRecorderMode
    {
        k_Wrap = 1,
        k_Slate = 2,
    }

    public enum HADFMInstallationOrientation
    {
        Right = 0,
        Left = 1,
        Top = 2,
        Bottom = 3,
    }

    /// <summary>SetFrequencyMode stores 0 to 2.</summary>
    public enum HADFMFrequency
    {
    }

    /// <summary>SetOperatingMode stores 1 to 3.</summary>
    public enum HADFMProfilingMode
    {
    }

    /// <summary>Channel shape; the order is the shape byte InitGeometry switches on.</summary>
    public enum ChannelType
    {
        Circular = 0,
        Rectangular = 1,
        Trapezoidal = 2,
        MultiPoint = 3,
        CustomElliptical = 4,
    }

    /// <summary>Messages the communications object raises through MessageReceived.</summary>
    public enum CommunicationsMessages : uint
    {
        ReadingReceived = 1,
        MonitoringEventRecdMessage = 2,
    }

    /// <summary>One point of a multi-point channel.</summary>
    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X;
        public double Y;
    }

    /// <summary>What the UI uses of a connected meter.</summary>
    public interface IMGDDeviceCommunications
    {
        event EventHandler<MGDCommunicationsEventArgs> MessageReceived;
        MGDDataSet RealTimeData { get; }
        string FirmwareVersion { get; }
        double Voltage { get; }
    }
}
