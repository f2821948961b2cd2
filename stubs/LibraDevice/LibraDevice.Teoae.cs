// Stand-in for the Libra instrument: the TEOAE test (bands 0x06C1, setups 0x06C4/0x06C0, noise limit 0x06D2,
// start/stop 0x06D0, pressure 0x06D7, stability check 0x06D8, timeout 0x06D9, probe check 0x0415) and the probe tone
// (0x0700). A test runs five steps (more when extended) of running status and band status, the band signal growing by
// 3 dB a step over a 0 dB noise, then the bulk data and the end status: pass when enough bands exceed their SNR.

using System;
using System.Collections.Generic;
using System.IO;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.UsbCommunication
{
    public sealed partial class LibraDevice
    {
        private const int TeoaeSteps = 5;

        private readonly List<short[]> teoaeBands = new List<short[]>();
        private volatile int extraSteps;
        private int checkedProbe = -1, checkedShoulderBox = -1;

        /// <summary>Whether the probe tone (probe check) is on.</summary>
        public bool ProbeTone { get; private set; }

        private void AddTeoaeCommands()
        {
            // A band: number, start, stop, mandatory, SNR in 0.1 dB, exact start, exact stop, centre; a single 0
            // starts a new list.
            handlers[0x06C1] = (request, data, dataLength) =>
            {
                if (request.Length == 2)
                {
                    teoaeBands.Clear();
                    return new Parameters();
                }
                var band = new short[5];
                for (int i = 0; i < band.Length; i++)
                    band[i] = request.ReadInt16();
                teoaeBands.Add(band);
                return new Parameters();
            };
            handlers[0x06C4] = handlers[0x06D2] = handlers[0x06D7] = handlers[0x06D8] = handlers[0x06D9] =
                (request, data, dataLength) => new Parameters();
            handlers[0x06C0] = (request, data, dataLength) =>
            {
                var setup = new short[15];
                for (int i = 0; i < setup.Length; i++)
                    setup[i] = request.ReadInt16();
                var bands = teoaeBands.ToArray();
                extraSteps = 0;
                StartRun(() => RunTeoae(setup, bands));
                return new Parameters();
            };
            // 0 stop, 1 pause, 2 resume, 3 extend.
            handlers[0x06D0] = (request, data, dataLength) =>
            {
                ushort command = request.ReadUInt16();
                if (command == 0)
                    StopMeasurement();
                else if (command == 3)
                    extraSteps += TeoaeSteps;
                else
                    PauseMeasurement(command == 1);
                return new Parameters();
            };
            // The probe tone on reports the probe in the ear.
            handlers[0x0700] = (request, data, dataLength) =>
            {
                ProbeTone = request.ReadUInt16() != 0;
                if (ProbeTone)
                    RaiseLater(Event(0x1400, ProbeConnected ? (short)2 : (short)0x4000));
                return new Parameters();
            };
            // The cavity check is due when the probe or shoulder box differs from the last one checked.
            handlers[0x0415] = (request, data, dataLength) =>
            {
                request.ReadUInt16();
                int probe = request.ReadUInt16(), shoulderBox = request.ReadUInt16();
                bool due = probe != checkedProbe || shoulderBox != checkedShoulderBox;
                checkedProbe = probe;
                checkedShoulderBox = shoulderBox;
                return Reply(due ? (short)1 : (short)0);
            };
        }

        /// <summary>
        /// Setup: reserved, stimulus, duration (seconds, or minus the sweeps), level, reserved, recording and
        /// reproducibility windows, bands to pass, reproducibility, noise limit, tolerance, FMP, reserved.
        /// </summary>
        private void RunTeoae(short[] setup, short[][] bands)
        {
            short duration = setup[2], level = setup[3], bandsToPass = setup[9], fmp = setup[13];
            int sweeps = duration < 0 ? -duration : 250, seconds = duration > 0 ? duration : 10;
            int step = 0, passed = 0, repro = 0;
            while (step < TeoaeSteps + extraSteps && NextStep())
            {
                step++;
                int steps = TeoaeSteps + extraSteps;
                repro = Math.Min(99, 50 + 10 * step);
                // Noise, overload, reproducibility, FMP, time, accepted, rejected, peak pressure, stability,
                // stability start, stimulus level, total OAE, A-B mean, sweeps OK, A-B difference.
                RaiseEvent(0x1701, Reply(100, 0, (short)repro, fmp, (short)(seconds * step / steps), (short)(sweeps * step / steps),
                    0, 0, 100, 0, level, (short)(30 * step), 0, 100, 0), null, 0);
                passed = 0;
                foreach (short[] band in bands)
                {
                    bool bandPass = 30 * step > band[4];
                    passed += bandPass ? 1 : 0;
                    RaiseEvent(0x1702, Reply(band[0], band[1], band[2], (short)(30 * step), 0, (short)(20 * step), bandPass ? (short)1 : (short)0), null, 0);
                }
            }

            // Header: length, sampling rate, spike samples, A/B start, rate and samples, FFT sizes, id, version; then
            // 128 spike samples, the A and B buffers (the same decaying wave), the moving spike, OAE and noise spectra.
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            for (int i = 0; i < 128; i++)
                writer.Write((short)(i < 4 ? 1000 : 0));
            for (int buffer = 0; buffer < 2; buffer++)
                for (int i = 0; i < 256; i++)
                    writer.Write((sbyte)(100 * Math.Sin(i / 4.0) * Math.Exp(-i / 64.0)));
            for (int list = 0; list < 3; list++)
                for (int i = 0; i < 256; i++)
                    writer.Write((short)(list == 1 ? 30 * step : 0));
            writer.Flush();
            RaiseEvent(0x96C0, Reply((short)stream.Length, 0, 22050, 128, 0, 22050, 256, 0, 256, 256, 1, 1), stream, (int)stream.Length);

            bool pass = !measurementStopped && passed >= bandsToPass && bands.Length > 0;
            // Pass, stimulus FFT correlation, stability, type, level, accepted, rejected, reproducibility, total OAE,
            // A-B mean, A-B difference, FMP.
            RaiseEvent(0x1703, Reply(pass ? (short)1 : (short)0, 95, 100, setup[1], level, (short)(sweeps * step / Math.Max(1, TeoaeSteps + extraSteps)),
                0, (short)repro, (short)(30 * step), 0, 0, fmp), null, 0);
        }
    }
}
