// Stand-in for the Libra instrument: its units' serial numbers (0x07D0/0x07D2), calibration dates (0x07D1/0x07D3),
// calibration mode and saving (0x0730, event 0x14C0), calibration blocks (0x07D4/0x07D5/0x07D7/0x07D8 with
// 0x4005/0x8005), transducer and cable setup (0x074E/0x074F, 0x072B, 0x072C defaults, 0x07DB, event 0x14F0),
// DSP boot (0x040C) and its setup block (0x4004, 0x06D1).

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.UsbCommunication
{
    public sealed partial class LibraDevice
    {
        /// <summary>The unit numbers of the units with a calibration block.</summary>
        public const short ProbeSetUnit = 0, MainboardUnit = 2;

        /// <summary>EEPROM error flags of a save: probe 1, shoulder box 2, cable 4.</summary>
        public const ushort ProbeEepromError = 1, ShoulderBoxEepromError = 2, CableEepromError = 4;

        /// <summary>Transducer type code of the OWA probe.</summary>
        public const short OwaProbe = 0xE02;

        private const ushort ProbeShoulderBoxStatusEvent = 0x14F0, CalibrationDataSavedEvent = 0x14C0;

        private readonly int[] serialNumbers = { 20001, 30001, 400001, 500001 };
        private readonly uint[] calibrationDates = new uint[3];
        private readonly Dictionary<short, byte[]> calibrationBlocks = new Dictionary<short, byte[]>
        {
            { MainboardUnit, Block(300, 3) },
            { ProbeSetUnit, Block(200, 5) },
        };
        private readonly Dictionary<int, short> dpoaeCalibrations = new Dictionary<int, short>();
        private byte[] staged = new byte[0];
        private short writeUnit;
        private int writeLength;
        private MemoryStream writeBlock;

        /// <summary>Whether the probe is plugged in.</summary>
        public bool ProbeConnected { get; set; } = true;

        /// <summary>Transducer type of the probe.</summary>
        public short ProbeTransducer { get; set; } = OwaProbe;

        /// <summary>Cable type last programmed.</summary>
        public short CableType { get; private set; }

        /// <summary>The EEPROM errors the next save reports (see the error flags).</summary>
        public ushort EepromErrors { get; set; }

        /// <summary>The DSP program last booted: 1 calibration, 2 OAE, 3 TEOAE, 5 power save.</summary>
        public byte BootedProgram { get; private set; }

        /// <summary>The calibration mode pair last set: (1, 0) on, (0, 1) write to EEPROM.</summary>
        public short CalibrationMode { get; private set; }

        /// <summary>The TEOAE maximal click level last set, in 0.01 dB.</summary>
        public short MaximalClickLevel { get; private set; }

        /// <summary>The calibration block of a unit.</summary>
        public byte[] GetCalibrationBlock(short unit)
        {
            lock (handlers)
                return (byte[])calibrationBlocks[unit].Clone();
        }

        public void SetCalibrationBlock(short unit, byte[] block)
        {
            lock (handlers)
                calibrationBlocks[unit] = (byte[])block.Clone();
        }

        /// <summary>The DPOAE calibration value of an output (1 or 2) at a frequency index, in 0.1 dB, or null.</summary>
        public short? GetDpoaeCalibration(short output, short frequencyIndex)
        {
            lock (handlers)
                return dpoaeCalibrations.TryGetValue(output << 16 | (ushort)frequencyIndex, out short value) ? value : (short?)null;
        }

        /// <summary>Pulls the plug: every link loses its device.</summary>
        public void Unplug()
        {
            UsbCommunication[] connected;
            lock (links)
            {
                connected = links.ToArray();
                links.Clear();
            }
            foreach (UsbCommunication link in connected)
                link.OnSurpriseRemoved();
        }

        private static byte[] Block(int length, int step)
        {
            var block = new byte[length];
            for (int i = 0; i < length; i++)
                block[i] = (byte)(i * step);
            return block;
        }

        /// <summary>Raises the events one after the other on another thread, as the device does after its reply.</summary>
        private void RaiseLater(params KeyValuePair<ushort, Parameters>[] events)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                Thread.Sleep(10);
                foreach (KeyValuePair<ushort, Parameters> e in events)
                    RaiseEvent(e.Key, e.Value, null, 0);
            });
        }

        private static KeyValuePair<ushort, Parameters> Event(ushort command, params short[] values)
        {
            var parameters = new Parameters();
            foreach (short value in values)
                parameters.Write(value);
            return new KeyValuePair<ushort, Parameters>(command, parameters);
        }

        /// <summary>Probe status, two reserved words, probe transducer type.</summary>
        private Parameters ProbeStatus()
        {
            return Event(0, ProbeConnected ? (short)1 : (short)0, 0, 0, ProbeTransducer).Value;
        }

        private static Parameters Reply(params short[] values)
        {
            return Event(0, values).Value;
        }

        private void AddCalibrationCommands()
        {
            handlers[0x07D2] = (request, data, dataLength) =>
            {
                var reply = new Parameters();
                foreach (int serial in serialNumbers)
                    reply.Write(serial);
                return reply;
            };
            handlers[0x07D0] = (request, data, dataLength) =>
            {
                int serial = request.ReadInt32();
                serialNumbers[request.ReadInt16()] = serial;
                return new Parameters();
            };
            // The time of calibration stamps every unit.
            handlers[0x07D1] = (request, data, dataLength) =>
            {
                uint date = request.ReadUInt32();
                for (int i = 0; i < calibrationDates.Length; i++)
                    calibrationDates[i] = date;
                return new Parameters();
            };
            handlers[0x07D3] = (request, data, dataLength) =>
            {
                var reply = new Parameters();
                foreach (uint date in calibrationDates)
                    reply.Write(date);
                return reply;
            };
            handlers[0x0730] = (request, data, dataLength) =>
            {
                CalibrationMode = request.ReadInt16();
                if (CalibrationMode == 0 && request.ReadInt16() == 1)
                    RaiseLater(Event(CalibrationDataSavedEvent, (short)(EepromErrors != 0 ? 1 : 0),
                        (short)(EepromErrors & ShoulderBoxEepromError), (short)(EepromErrors & ProbeEepromError), (short)(EepromErrors & CableEepromError)));
                return new Parameters();
            };
            handlers[0x073D] = (request, data, dataLength) => new Parameters();

            // Calibration blocks: a get stages the unit's block and answers its length, 0x4005 reads it; a set
            // announces the length, 0x8005 sends the bytes in chunks.
            handlers[0x07D4] = (request, data, dataLength) => StageBlock(MainboardUnit);
            handlers[0x07D5] = (request, data, dataLength) => StageBlock(ProbeSetUnit);
            handlers[0x4005] = (request, data, dataLength) =>
            {
                data.Write(staged, 0, Math.Min(request.ReadInt32(), staged.Length));
                return new Parameters();
            };
            handlers[0x07D7] = (request, data, dataLength) => StartBlock(MainboardUnit, request.ReadUInt16());
            handlers[0x07D8] = (request, data, dataLength) => StartBlock(ProbeSetUnit, request.ReadUInt16());
            handlers[0x8005] = (request, data, dataLength) =>
            {
                var chunk = new byte[dataLength];
                data.Read(chunk, 0, dataLength);
                writeBlock.Write(chunk, 0, dataLength);
                if (writeBlock.Length >= writeLength)
                    calibrationBlocks[writeUnit] = writeBlock.ToArray();
                return new Parameters();
            };

            // Transducer setup: 0x074F the probe status, 0x074E the transducer of each output (reference, contra,
            // reserved, external), 0x072B and 0x07DB write and read back, 0x072C the DPOAE output calibration.
            handlers[0x074F] = (request, data, dataLength) => Reply(0, 0, ProbeConnected ? (short)1 : (short)0);
            handlers[0x074E] = (request, data, dataLength) => Reply(0, 0, ProbeConnected ? ProbeTransducer : (short)0, 0, 0, 0);
            handlers[0x072B] = (request, data, dataLength) =>
            {
                ProbeTransducer = request.ReadInt16();
                CableType = request.ReadInt16();
                return new Parameters();
            };
            handlers[0x07DB] = (request, data, dataLength) => ProbeStatus();
            handlers[0x072C] = (request, data, dataLength) => DpoaeCalibration(request);

            // DSP boot; the calibration program reports the probe status once it runs.
            handlers[0x040C] = (request, data, dataLength) =>
            {
                BootedProgram = request.ReadByte();
                if (BootedProgram == 1)
                    RaiseLater(new KeyValuePair<ushort, Parameters>(ProbeShoulderBoxStatusEvent, ProbeStatus()));
                return new Parameters();
            };
            // Setup block: gains, stimulus range, click dynamics, maximal click levels 61/58/55/52, frequency
            // range, minimal amplitude and the probe's click level restriction 36.
            handlers[0x4004] = (request, data, dataLength) =>
            {
                var writer = new BinaryWriter(data);
                writer.Write(new byte[] { 20, 30, 0, 60 });
                writer.Write((short)30);
                writer.Write((short)90);
                writer.Write((byte)40);
                writer.Write(new byte[] { 61, 58, 55, 52, 49, 46, 43 });
                writer.Write(500);
                writer.Write(10000);
                writer.Write((byte)0);
                writer.Write((byte)36);
                writer.Flush();
                return new Parameters();
            };
            handlers[0x06D1] = (request, data, dataLength) =>
            {
                MaximalClickLevel = request.ReadInt16();
                return new Parameters();
            };
        }

        private Parameters StageBlock(short unit)
        {
            staged = calibrationBlocks[unit];
            return Reply((short)staged.Length);
        }

        private Parameters StartBlock(short unit, int length)
        {
            writeUnit = unit;
            writeLength = length;
            writeBlock = new MemoryStream();
            return new Parameters();
        }

        /// <summary>
        /// Output, frequency index, stimulus level, set flag, output level, gain flag, maximum, on/off (0.1 dB). A set
        /// stores the output level; the reply holds the stored level, the maximum and the gain: with the gain flag the
        /// level asked for relative to 100 dB, else 0, also sent in the microphone-gain event.
        /// </summary>
        private Parameters DpoaeCalibration(Parameters request)
        {
            short output = request.ReadInt16(), index = request.ReadInt16();
            request.ReadInt16();
            bool set = request.ReadInt16() == 1;
            short level = request.ReadInt16();
            bool calculateGain = request.ReadInt16() == 1;
            short max = request.ReadInt16();
            int key = output << 16 | (ushort)index;
            if (set)
                dpoaeCalibrations[key] = level;
            short gain = calculateGain ? (short)(level - 1000) : (short)0;
            if (calculateGain)
                RaiseLater(Event(0x14C5, gain));
            return Reply(output, index, dpoaeCalibrations.TryGetValue(key, out short stored) ? stored : (short)0, max, gain);
        }
    }
}
