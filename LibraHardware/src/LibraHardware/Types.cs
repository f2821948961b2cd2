/*
 * Shared protocol constants and small contracts for the Libra hardware layer. They cover command
 * and event identifiers, values packed into command parameters, error and file status codes, and
 * the interfaces through which helper classes reach the hardware. Several enums and constant
 * classes give more than one member the same number, so a value's meaning depends on the command
 * or field it travels in, not on its name.
 */
using System;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Libra.Common.LibraHardware
{
    /// <summary>
    /// No explicit values, so members number from 0 in declaration order; inserting a member shifts
    /// every later value.
    /// </summary>
    internal enum BootProgram
    {
        Impedance,
        Calibration,
        OAE,
        TEOAE,
        ABRIS,
    }

    /// <summary>
    /// Values for the gain-calculation field of SetClickProbetoneLevel, written as shorts.
    /// </summary>
    internal static class CalculateMicGain
    {
        public const short On = 1;
        public const short Off = 0;
    }

    /// <summary>
    /// Two groups share numbers: MaxLevel, HlToSpl and DefaultValue (0–2), and the signal kinds
    /// PureTone, NarrowBand, OtherSignal, CeChirps and OaePureTone. So HlToSpl and PureTone are
    /// both 1, and DefaultValue and NarrowBand are both 2.
    /// </summary>
    internal static class CalibrationDataType
    {
        public const short MaxLevel = 0;
        public const short HlToSpl = 1;
        public const short DefaultValue = 2;
        public const short PureTone = 1;
        public const short NarrowBand = 2;
        public const short OtherSignal = 4;
        public const short CeChirps = 0x20;
        public const short OaePureTone = 0x40;
    }

    internal static class CalibrationMode
    {
        public const short SPL = 0;
        public const short HL = 1;
    }

    /// <summary>
    /// Stimulus codes from several families overlap (BroadBand, CeClick and MonitorClick are all
    /// 1), so a value only has meaning within its command. Enum.ToString on such a value may print
    /// any of the equal names. The click monitor sends ReferenceTone1000 (0) or MonitorClick (1).
    /// </summary>
    internal enum CalibrationStimulusType : short
    {
        BroadBand = 0x01,
        LowPass = 0x02,
        HighPass = 0x04,
        CeClick = 0x01,
        CeWidebandChirp = 0x02,
        CeLowChirp = 0x03,
        CeHighChirp = 0x04,
        CeOctaveChirp500 = 0x05,
        CeOctaveChirp1000 = 0x06,
        CeOctaveChirp2000 = 0x07,
        CeOctaveChirp4000 = 0x08,
        ReferenceTone1000 = 0x00,
        MonitorClick = 0x01,
    }

    /// <summary>
    /// Command identifiers, which callers cast to ushort before sending. Values cluster by high
    /// byte (0x04xx, 0x06xx, 0x07xx, 0x08xx and so on), and several members reuse another member's
    /// number.
    /// </summary>
    internal enum Command
    {
        Ping = 0x00,
        Getbulkbuffersizes = 0x01,
        ResetMcu = 0x0400,
        DeleteFile = 0x0401,
        FormatSDCard = 0x0402,
        SetPCConnection = 0x0403,
        SetDateTime = 0x0404,
        SetWriteMemoryInit = 0x0405,
        SetInitialsToDs2786 = 0x0407,
        SetVersions = 0x0408,
        SetReflexGraph = 0x0409,
        DeleteDirectory = 0x040A,
        SaveDiaplay = 0x040B,
        BootDsp = 0x040C,
        BTUartConfig = 0x040D,
        IsLicensed = 0x040E,
        IsFunctionLicensed = 0x040F,
        SetFKeyText = 0x0411,
        ResetClientCounter = 0x0416,
        RemoveAllClients = 0x0417,

        SetProbeCheckId = 0x0600,
        SetDPGramTest = 0x0601,
        SetDPGramTestPoint = 0x0602,
        SetDPIOTest = 0x0603,
        SetDPIOTestPoint = 0x0604,
        SetProbeStatusMonitor = 0x0640,
        SetRejectionLevel = 0x0641,
        SetTotalTestTime = 0x0642,
        GotoNextMeasurementPoint = 0x0643,
        GetHWSetup = 0x0644,
        SetSkipPoint = 0x0645,
        SetEEGElectrodeImpPropeMonitorOnOff = 0x0680,
        SetABRISTest = 0x0681,
        SetABRISRejectionLevel = 0x0690,
        StartABRISTest = 0x0691,
        SetChirpCalibrationLevel = 0x0692,
        GetABRISHWConfig = 0x0693,
        
        /// <summary>
        /// The TEOAE commands span ranges: graph setup and probe check sit among the 0x04xx values,
        /// while the rest are 0x06xx.
        /// </summary>
        TEOAEGraphSetup = 0x0412,
        TEOAESetSetup = 0x6C0,
        TEOAESetBandSetup = 0x6C1,
        TEOAESetSetup2 = 0x6C4,
        TEOAEStartStop = 0x6D0,
        TEOAEClickLevel = 0x6D1,
        TEOAESetRMSNoiseLimit = 0x6D2,
        TEOAESetWaveReproducability = 0x6D3,
        TEOAESetRecordingWindow = 0x6D4,
        TEOAECutOffFrequency = 0x6D5,
        TEOAESendProbeData = 0x6D6,
        TEOAESetPressure = 0x6D7,
        TEOAEStopStimulusStabilityCheck = 0x6D8,
        TEOAESetMix = 0x6FF,
        TeoaeProbeCheck = 0x415,
        TEOAEDisableTimeout = 0x6D9,

        SetProbeToneOnOff = 0x700,
        StartTympTest = 0x701,
        StartTympTestReversed = 0x702,
        StartTympTestManual = 0x703,
        StartReflexTest = 0x704,
        StartReflexDecayTest = 0x705,
        StartReflexLatencyTest = 0x706,
        StartEtfNonPerforatedTest = 0x707,
        StartEtfPerforatedTest = 0x708,
        StartEtfPatulousTest = 0x709,
        SetSweptProbeTone = 0x70A,
        StartESRTTest = 0x70B,
        SetWideBandCalibration = 0x0729,
        EndPreAmpTransducerBulkTransmission = 0x727,
        EndShoulderboxBulkTransmission = 0x728,
        TestElectrodeImp = 0x072A,
        SetTransducerType = 0x072B,
        SetDpPuretoneLevelCalibration = 0x072C,
        SetAbrChirpClickLevelCalibration = 0x072D,
        SetClickProbetoneLevel = 0x072E,
        SetTeClickAndInputLevel = 0x072F,
        SetCalibrationMode = 0x0730,
        SetAttenuatorCalibration = 0x0731,
        SetPureToneLevelCalibration = 0x0732,
        SetNarrowBandNoiseLevelCalibration = 0x0733,
        SetNoiseAndOtherStimulusLevelCalibration = 0x0734,
        SetProbeToneAndMicLevelCalibration = 0x0735,
        SetMaxAndHltosplLevelCalibrationValues = 0x0736,
        SetVolumeCalibration = 0x0737,
        SetPressureCalibration = 0x0738,
        PumpSpeedCalibration = 0x0739,
        SetProbetoneMicLevelCalibration = 0x073A,
        LoadDSPWithCalibDataFromFlash = 0x073B,
        LoadFlashWithCalibDataFromDSP = 0x073C,
        ReloadCalibrationData = 0x073D,
        TestPumpSystem = 0x073E,
        TestVolume = 0x073F,
        SetControlMeasurement = 0x0740,
        SetTympPressureManual = 0x0741,
        SetPuretoneWithLevel = 0x0742,
        SetInputToOutput = 0x0743,
        SetPumpSpeed = 0x0744,
        GetPressureSensorValue = 0x0746,
        SetSBOutputSwitch = 0x0747,
        SetProbeLed = 0x0748,
        SetPga2500Led = 0x0749,
        SetTestEar = 0x074A,
        SetPreBuildSwitched = 0x074B,
        SetCMSwitch = 0x074D,
        GetTransducerTypes = 0x074E,
        GetHardwareConfig = 0x074F,
        GetMaxLevel = 0x0750,
        SetHeightAboveSeaLevel = 0x0751,
        SetForcedStart = 0x0755,
        SetPowerSave = 0x07F2,
        StartWideBandTympTest = 0x0791,
        StartWideBandAbsorbanceTest = 0x0793,
        StartWideBandReflexTest = 0x0794,
        SetSerialNumber = 0x07D0,
        SetTimeOfCalibration = 0x07D1,
        GetSerialNumber = 0x07D2,
        GetTimeOfCalibration = 0x07D3,
        GetMainboardCalibrationBulkData = 0x07D4,
        GetProbeCalibrationBulkData = 0x07D5,
        GetShoulderboxCalibrationBulkData = 0x07D6,
        SetMainboardCalibrationBulkData = 0x07D7,
        SetProbeCalibrationBulkData = 0x07D8,
        SetShoulderBoxCalibrationBulkData = 0x07D9,
        SetShoulderBoxModelId = 0x07DA,
        GetHardwareAndTransducerConfig = 0x07DB,
        GetPreAmpTransducerCalibrationBulkData = 0x07DD,
        SetPreAmpTransducerCalibrationBulkData = 0x07DE,
        SetWbtCalibData = 0x07DC,
        GetDspFirmwareVersion = 0x07F0,
        ControlCpuFlashAccess = 0x07F1,
        /// <summary>
        /// Same value as SetPowerSave (0x07F2), so both names send the same command.
        /// </summary>
        PowerSave = 0x07F2,
        GetVersions = 0x0800,
        GetRtcDateTime = 0x0801,
        SetForcedSave = 0x0413,
        GetForcedSave = 0x0813,
        SendInstruction = 0x2000,
        ReadFlash = 0x4000,
        ReadFile = 0x4001,
        Getsessionprotocol = 0x4002,
        GetLicenseKey = 0x4003,
        GetSetup = 0x4004,
        ReadBulkDataFromDsp = 0x4005,
        BTUartReadRxBuffer = 0x4006,
        GetComplexDPGramPointSpectrum = 0x4601,
        GetComplexDPIOPointSpectrum = 0x4602,
        WriteCPUorDSPdata = 0x8000,
        WriteFile = 0x8001,
        BTUartTx = 0x8002,
        SetLicenseKey = 0x8003,
        SetSetup = 0x8004,
        WriteBulkToDSP = 0x8005,
        SendWriteMemory = 0x8006,
        SetComplexDPGramPointSpectrum = 0x8601,
        SetComplexDPIOPointSpectrum = 0x8602,
        /// <summary>
        /// Aliases: each of these names has the same value as the member it is assigned from.
        /// </summary>
        SetTeoaeMaximalClickLevel = TEOAEClickLevel,
        SetLicense = IsFunctionLicensed,
        GetLicense = IsLicensed,
        SetControlNoiseCheck = SetProbeStatusMonitor,
        SetControlSigCheck = SetProbeCheckId,
        
        
    }

    internal enum ControlCommand
    {
        Stop = 0x01,
        Start = 0x02,
    }

    /// <summary>
    /// Sent as shorts; CurrentColor is 0xFF, outside the range of the listed colours.
    /// </summary>
    internal enum DiodeColor : short
    {
        Off =    0x00,
        Green =  0x01,
        Orange = 0x02,
        Yellow = 0x03,
        Blue =   0x40,
        Cyan =   0x41,
        Violet = 0x42,
        White =  0x43,
        CurrentColor = 0xFF,
    }

    internal enum DiodeState : short
    { 
        NonFlasing = 0x01,
        Flashing = 0x02,
    }

    /// <summary>
    /// Codes are grouped by their second byte: 0x00xx names test kinds, 0x01xx out-of-range
    /// conditions, 0x02xx missing connections, 0x03xx firmware, 0x04xx calibration data, and 0x05xx
    /// read or sampling failures.
    /// </summary>
    internal enum ErrorInfo
    {
        NoAdditionalInfo = 0x00000000,
        TymponometricTest = 0x00000001,
        ReflexTest = 0x00000002,
        ReflexDecayTest = 0x00000003,
        ReflexLatencyTest = 0x00000004,
        ETFNonPerforatedTest = 0x00000005,
        ETFPerforatedTest = 0x00000006,
        ETFPatoulousTest = 0x00000007,
        SweptProbeToneTest = 0x00000008,
        ManualTympTest = 0x00000009,
        ReversedTympTest = 0x0000000A,
        CalibrationMode = 0x0000000B,
        PressureOutOfRange = 0x00000101,
        LevelOutOfRange = 0x00000102,
        ProbeNotConnected = 0x00000201,
        ShoulderBoxNotConnected = 0x00000202,
        IMPFirmware = 0x00000301,
        CALFirmware = 0x00000302,
        OAEFirmware = 0x00000303,
        WBRFirmware = 0x00000304,
        BadCalibData = 0x00000401,
        UnableToReadProbeFlash = 0x00000501,
        UnableToReadShoulderBoxFlash = 0x00000502,
        UnableToSamplePressure = 0x00000503,
    }

    /// <summary>
    /// Apart from UnspecifiedError at zero, each member is a distinct single bit, so several can be
    /// combined with bitwise OR.
    /// </summary>
    internal enum ErrorType
    {
        UnspecifiedError = 0x00000000,
        UnknownCommandID = 0x00000001,
        BusyTesting = 0x00000002,
        ParameterOutOfRange = 0x00000004,
        HWFaultConfig = 0x00000008,
        NotCorrectFirmwareLoaded = 0x00000010,
        ErrorInCalibrationData = 0x00000020,
        TWICommunicationError = 0x00000040,
        SPICommunicationError = 0x00000080,
        MCUReplyNeeded = 0x00000100,
        BulkMemoryTooSmall = 0x00000200,
        BulkOverflow = 0x00000400,
        ProbeConnectionNotOk = 0x00000800,
        PumpSystemError = 0x00001000,
    }

    /// <summary>
    /// Event identifiers passed to SetEventReceiver as ushort; the click-monitor calibration
    /// listens for MicrophoneGainClickMonitor.
    /// </summary>
    internal enum Events
    {
        ErrorResponse = 0x0F,
        KeyPressed = 0x1000,
        FormateringFinished = 0x1002,
        LowBattery = 0x1003,
        ProbeStatus = 0x1400,
        TympEarCanalVolumeData = 0x1401,
        TympPressureCompliance = 0x1402,
        TympStaticComplianceTppGradient = 0x1403,
        ReversedTympDone = 0x1404,
        ReflexStart = 0x1405,
        ReflexData = 0x1406,
        SubReflexDone = 0x1407,
        ReflexDone = 0x1408,
        ReflexDecay = 0x1409,
        ReflexLatency = 0x140A,
        ReflexPressureData = 0x1417,
        EtfNonPerforatedEarcanalVolume = 0x140B,
        EtfNonPerforatedPressureComplianceData = 0x140C,
        EtfNonPerforatedTPP = 0x140D,
        EtfPerforatedData = 0x140E,
        EtfPatulousData = 0x140F,
        EtfSweptProbeToneData = 0x1410,
        EtfPerforatedDone = 0x1411,
        EtfPatulousDone = 0x1412,
        TympReversed = 0x1416,
        TympPressureData = 0x1418,
        ESRTData = 0x1419,
        CalibrationDataSaved = 0x14C0,
        PumpTestPressure = 0x14C1,
        VolumeData = 0x14C2,
        PatientResponse = 0x14C4,
        MicrophoneGainDpoae = 0x14C5,
        ElectrodeImpCalib = 0x14C6,
        MicrophoneGainClickMonitor = 0x14C7,
        MicrophoneOffsetTeoae = 0x14C8,
        ProbeShoulderBoxStatus = 0x14F0,
        ShoulderBoxPushButton = 0x14F1,
        DspStatusMode = 0x14F2,
        GeneralDspError = 0x14FF,
        ReceivePreDefinedMessage = 0x2001,
        ReceiveMultipleEvents = 0x9100,

        /// <summary>
        /// Same value as ProbeStatus, so a receiver registered under either name gets the same
        /// event.
        /// </summary>
        TEOAEProbeStatus = 0x1400,
        TEOAERunningStatus = 0x1701,
        TEOAEBandStatus = 0x1702,
        TEOAETestEnded = 0x1703,
        TEOAEBulkData = 0x96C0,

        ABRISElectrodeImpOK = 0x1680,
        ABRISStart = 0x1681,
        ABRISTimeAndLevel = 0x1682,
        ABRISTestDone = 0x1683,
        ABRISElectrodesFallOFF = 0x1684,
        ABRISRawEEGBulk = 0x9680,
        ABRISFormat = 0x00,
        ABRISDebug1 = 0x1690,
        ABRISDebug2 = 0x1691,

        ProbeCheck = 0x1600,
        DPGramStart = 0x1601,
        DPGramResults = 0x1602,
        DPGramDone = 0x1603,
        DPIOStart = 0x1604,
        DPIOResults = 0x1605,
        DPIODone = 0x1606,
        DPPressure = 0x1607,
        DPAGCDone = 0x1608,
        SetDPGramTestPoint = 0x1609,
        SetDPIOTestPoint = 0x160A,
        NoiseLevel = 0x160B,
        ProbeCheckBulk = 0x9600,
        CompressedDPGramSpectrum = 0x9601,
        CompressedDPIOSpectrum = 0x9602,

        WideBandTympanometryTestDone = 0x1640,
        WideBandReflexDone = 0x1641,
        WideBandTympValues = 0x1642,
        WideBandResonanceFreqTympValues = 0x1643,
        WideBandAbsorbancePressure = 0x1647,
        WideBandAbsorbance = 0x9140,
        WideBandAbsorbanceStop = 0x9141,
        WideBandTympanometryTmpData = 0x9142,
        WideBandTympanometryData = 0x9143,
        WideBandTympanometryDataPackage = 0x9144,
        WideBandReflexWaveAcquisition = 0x9145,
        WideBandReflexTimeDomainData = 0x9146,
        WideBandReflexAbsFrequencyDomain = 0x9147,
        WideBandAbsorbanceAdmittanceData = 0x9148,
        WideBandAbsorbanceRawClickData = 0x9149,
        WideBandAbsorbanceResearchCalibData = 0x914A,
        WideBand3DTRawClickBulkData = 0x914B,
        WideBandCalibrationData = 0x9640,
        WirelessEvent = 0x4000,
    }

    /// <summary>
    /// Backed by uint so status words above 0x7FFFFFFF, such as DiskIsFull at 0xFFFFFFFF, fit as
    /// declared.
    /// </summary>
    internal enum FileError : uint
    {
        NoError = 0x00000000,
        DiskIsFull = 0xFFFFFFFF,
        FileNotFound = 0x77FFFFFF,
        OutOfRange = 0x55FFFFFF,
    }

    internal enum FileWriteMode
    {
        NewFile = 0x01,
        AppendFile = 0x02,
        OverwriteFile = 0x04,
    }

    /// <summary>
    /// Get/Off and Set/On share 0 and 1; which pair applies depends on the parameter field being
    /// written.
    /// </summary>
    internal static class Flags
    {
        public const short Get = 0x0000;
        public const short Set = 0x0001;
        public const short On = 0x0001;
        public const short Off = 0x0000;
    }

    /// <summary>
    /// Bit flags that can be combined, e.g. ProbeIpsi | ContraPhone = 0x0005.
    /// </summary>
    [Flags]
    internal enum HwOutputTransducer
    {
        ProbeIpsi = 0x0001,
        ProbeCh2 = 0x0002,
        ContraPhone = 0x0004,
        Headset1Left = 0x0010,
        Headset1Right = 0x0020,
    }

    /// <summary>
    /// Short-backed transducer codes; ClickMonitorCalibration.ToHardwareType maps
    /// TransducerType.Undefined and OwaProbe onto Undefined and OwaProbe, and never returns Unknown
    /// (−1).
    /// </summary>
    internal enum HwTransducerType : short
    {
        Unknown = -1,
        Undefined = 0x000,
        OwaProbe = 0xE02,
    }

    /// <summary>
    /// Minimal view of the hardware for helpers such as SerialNumber, which only uses Communication
    /// to send commands.
    /// </summary>
    internal interface IHardware
    {
        IStandardCommunication Communication { get; }
        IMeasurement RunningMeasurement { get; set; }
        bool Connected { get; }

        event ConnectionEstablishedDelegate ConnectionEstablished;

        T GetInterface<T>();
    }

    /// <summary>
    /// Implemented by helpers that act on connection changes; VersionInfo reads the device versions
    /// in Connect and does nothing in Disconnect.
    /// </summary>
    internal interface IHardwareUser
    {
        void Connect(LibraHardware hardware);
        void Disconnect(LibraHardware hardware);
    }

    /// <summary>
    /// Public flag set: None is 0, and the other members are single bits that combine, e.g. Monitor
    /// | Synchronize = 0x05.
    /// </summary>
    [Flags]
    public enum PcConnectionType
    {
        None = 0x00,
        Monitor = 0x01,
        PcControlled = 0x02,
        Synchronize = 0x04
    }

    /// <summary>
    /// Power modes sent as shorts, numbered 0 to 3.
    /// </summary>
    internal static class PowerSaveMode
    {
        public const short FullPower = 0x00;
        public const short PowerSaveAudioOff = 0x01;
        public const short Ch1PowerOff = 0x02;
        public const short LowPower = 0x03;
    }

    /// <summary>
    /// Values 0, 1 and 2; None is also the type's default value.
    /// </summary>
    internal enum PressureDriftCompensation
    {
        None = 0x00,
        Pressure = 0x01,
        Drift = 0x02,
    }

    internal enum AgcMode
    {
        Off = 0x00,
        On = 0x01,
    }
}
