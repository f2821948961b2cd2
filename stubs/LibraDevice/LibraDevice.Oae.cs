// Stand-in for the Libra instrument: the DPOAE tests (DP-gram 0x0601/0x0602, DP-IO 0x0603/0x0604 and their events)
// and the control of a running measurement (0x0740 stop, pause, continue; 0x0643/0x0645 next point, skip;
// 0x0641/0x0642/0x0755 rejection level, test time, forced start). A test runs on its own thread, one point per step:
// the point's bins, its spectrum with F1 and F2 at L1 and L2 and the DP 20 dB below L2 over a -10 dB noise floor, then
// the done event with Pass when every mandatory point reached its signal-to-noise relation.

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.UsbCommunication
{
    public sealed partial class LibraDevice
    {
        /// <summary>Test status codes of the done events: pass, refer, aborted by the user.</summary>
        public const short DpPass = 2, DpRefer = 3, DpUserAborted = 4;

        private const int StepTime = 50;
        private const double BinWidth = 5.383;
        private const short NoiseFloor = -100;

        private readonly List<short[]> dpPoints = new List<short[]>();
        private readonly ManualResetEvent resumed = new ManualResetEvent(true);
        private volatile bool measurementStopped;
        private volatile bool skipRequested;

        /// <summary>Whether the running measurement is paused.</summary>
        public bool MeasurementPaused { get; private set; }

        /// <summary>How many points the user skipped or left since the device started.</summary>
        public int SkippedPoints { get; private set; }

        /// <summary>The forced-start flag last set.</summary>
        public bool ForcedStart { get; private set; }

        /// <summary>The rejection level last set, in dB SPL (127: off).</summary>
        public short RejectionLevel { get; private set; }

        private void AddOaeCommands()
        {
            // A test point: the key (F2 or L1), minimal level, signal-to-noise relation, residual noise, stability,
            // mandatory, reserved, sequence (0 starts a new list), maximal time, reliability.
            handlers[0x0602] = handlers[0x0604] = (request, data, dataLength) =>
            {
                short key = request.ReadInt16();
                request.ReadByte();
                short snr = request.ReadByte();
                request.ReadByte();
                request.ReadByte();
                short mandatory = request.ReadByte();
                request.ReadByte();
                if (request.ReadInt16() == 0)
                    dpPoints.Clear();
                dpPoints.Add(new[] { key, snr, mandatory });
                return new Parameters();
            };
            handlers[0x0601] = (request, data, dataLength) => StartDp(request, true);
            handlers[0x0603] = (request, data, dataLength) => StartDp(request, false);
            handlers[0x0755] = (request, data, dataLength) =>
            {
                ForcedStart = request.ReadUInt16() != 0;
                return new Parameters();
            };
            handlers[0x0641] = (request, data, dataLength) =>
            {
                RejectionLevel = request.ReadInt16();
                return new Parameters();
            };
            handlers[0x0642] = (request, data, dataLength) => new Parameters();
            handlers[0x0643] = handlers[0x0645] = (request, data, dataLength) =>
            {
                skipRequested = true;
                SkippedPoints++;
                return new Parameters();
            };
            // Stop is the single word 1; pause and continue are a reserved word and the action 1 or 2.
            handlers[0x0740] = (request, data, dataLength) =>
            {
                ushort first = request.ReadUInt16();
                if (request.Length == 2 && first == 1)
                    StopMeasurement();
                else
                    PauseMeasurement(request.ReadUInt16() == 1);
                return new Parameters();
            };
        }

        private void StopMeasurement()
        {
            measurementStopped = true;
            PauseMeasurement(false);
        }

        private void PauseMeasurement(bool pause)
        {
            MeasurementPaused = pause;
            if (pause)
                resumed.Reset();
            else
                resumed.Set();
        }

        /// <summary>Runs a measurement on its own thread.</summary>
        private void StartRun(ThreadStart run)
        {
            measurementStopped = false;
            skipRequested = false;
            PauseMeasurement(false);
            new Thread(run) { IsBackground = true, Name = "LibraDevice measurement" }.Start();
        }

        /// <summary>Waits one step of the running measurement, and while it is paused; false once it was stopped.</summary>
        private bool NextStep()
        {
            Thread.Sleep(StepTime);
            resumed.WaitOne();
            return !measurementStopped;
        }

        /// <summary>
        /// The test: L1 (DP-gram) or F2 (DP-IO), rejection level, L1-L2 relation, F2/F1 ratio in hundredths, tolerance,
        /// total time, number of points, minimal number of passed points, then view and run options.
        /// </summary>
        private Parameters StartDp(Parameters request, bool gram)
        {
            short first = request.ReadInt16();
            request.ReadByte();
            int l1L2Relation = (sbyte)request.ReadByte();
            int ratio = request.ReadByte();
            request.ReadByte();
            request.ReadUInt16();
            request.ReadByte();
            int minPassed = request.ReadByte();
            var points = dpPoints.ToArray();
            StartRun(() => RunDp(gram, first, l1L2Relation, ratio, minPassed, points));
            return new Parameters();
        }

        private void RunDp(bool gram, short first, int l1L2Relation, int ratio, int minPassed, short[][] points)
        {
            ushort start = gram ? (ushort)0x1601 : (ushort)0x1604, testPoint = gram ? (ushort)0x1609 : (ushort)0x160A;
            ushort spectrum = gram ? (ushort)0x9601 : (ushort)0x9602, done = gram ? (ushort)0x1603 : (ushort)0x1606;
            RaiseEvent(start, new Parameters(), null, 0);
            int passed = 0;
            bool mandatoryFailed = false;
            for (int i = 0; i < points.Length && NextStep(); i++)
            {
                short key = points[i][0];
                int f2 = gram ? key : first, l1 = gram ? first : key, l2 = l1 - l1L2Relation;
                double f1 = f2 * 100.0 / ratio;
                short dpBin = Bin(2 * f1 - f2), f1Bin = Bin(f1), f2Bin = Bin(f2);
                RaiseEvent(testPoint, Reply(key, dpBin, f1Bin, f2Bin, (short)(BinWidth * 1000)), null, 0);

                bool skipped = skipRequested;
                skipRequested = false;
                short dp = skipped ? NoiseFloor : (short)((l2 - 20) * 10);
                bool pass = dp - NoiseFloor >= points[i][1] * 10;
                passed += pass ? 1 : 0;
                mandatoryFailed |= points[i][2] != 0 && !pass;

                var bins = new short[2048];
                for (int bin = 0; bin < bins.Length; bin++)
                    bins[bin] = NoiseFloor;
                bins[f1Bin] = (short)(l1 * 10);
                bins[f2Bin] = (short)(l2 * 10);
                bins[dpBin] = dp;
                var stream = new MemoryStream();
                var writer = new BinaryWriter(stream);
                foreach (short value in bins)
                    writer.Write(value);
                writer.Flush();

                // Reserved, key, DP level, noise, signal-to-noise relation, accepted, rejected, progress and point
                // result (DP found, residual noise met, timeout, relation reached) as bytes, L1 and L2 as bytes,
                // reliability, pressure, test time.
                var parameters = Reply(0, 0, key, dp, NoiseFloor, (short)(dp - NoiseFloor), 10, 0);
                parameters.Write((byte)Math.Min(99, 100 * (i + 1) / points.Length));
                parameters.Write((byte)(pass ? 0x0B : 0x06));
                parameters.Write((byte)l1);
                parameters.Write((byte)l2);
                parameters.Write((short)(pass ? 196 : -196));
                parameters.Write((short)0);
                parameters.Write((short)(i + 1));
                RaiseEvent(spectrum, parameters, stream, (int)stream.Length);
                if (i == 0)
                    RaiseEvent(0x1608, new Parameters(), null, 0);
            }

            short status = measurementStopped ? DpUserAborted : !mandatoryFailed && passed >= Math.Max(1, minPassed) ? DpPass : DpRefer;
            RaiseEvent(done, Reply(status, 95), null, 0);
        }

        private static short Bin(double frequency)
        {
            return (short)Math.Round(frequency / BinWidth);
        }
    }
}
