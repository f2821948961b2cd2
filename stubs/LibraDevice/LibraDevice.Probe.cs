// Stand-in for the Libra instrument: the probe calibrations (click monitor 0x072E, TEOAE click and input 0x072F,
// impedance pure tone/noise/other 0x0732-0x0734, probe tone and microphone 0x0735, volume 0x0737, attenuator 0x0731,
// pressure 0x0738, volume test 0x073F) with their microphone-gain events, the probe status monitor (noise check 0x0640,
// signal check 0x0600, events 0x1400 and 0x9600), the maximal levels (0x0750), the test ear (0x074A) and the shoulder
// box button (event 0x14F1). The stand-in microphone measures the level asked for relative to its reference.

using System;
using System.Collections.Generic;
using System.IO;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.UsbCommunication
{
    public sealed partial class LibraDevice
    {
        /// <summary>Calibrated levels (0.1 dB) by command and stimulus.</summary>
        private readonly Dictionary<int, short> levels = new Dictionary<int, short>();

        /// <summary>The ear last set: 1 left, 2 right.</summary>
        public short TestEar { get; private set; }

        /// <summary>Pushes (1) or releases (2) a shoulder-box button.</summary>
        public void PushShoulderBoxButton(short state)
        {
            RaiseEvent(0x14F1, Reply(0, 0, state), null, 0);
        }

        private short Level(int command, int stimulus, short initial)
        {
            return levels.TryGetValue(command << 16 | stimulus, out short level) ? level : initial;
        }

        private void AddProbeCommands()
        {
            // Reference level, set flag, level, gain flag, stimulus, on/off; the reply holds the stimulus, the set
            // flag, the level and the gain (the level relative to 125 dB) as a float.
            handlers[0x072E] = (request, data, dataLength) =>
            {
                request.ReadInt16();
                bool set = request.ReadInt16() == 1;
                short level = request.ReadInt16();
                bool calculateGain = request.ReadInt16() == 1;
                short stimulus = request.ReadInt16();
                if (set)
                    levels[0x072E << 16 | stimulus] = level;
                var reply = Reply(stimulus, set ? (short)1 : (short)0, Level(0x072E, stimulus, 1250));
                float gain = calculateGain ? (level - 1250) / 10f : 0;
                reply.Write(gain);
                if (calculateGain)
                {
                    var gainEvent = new Parameters();
                    gainEvent.Write(gain);
                    RaiseLater(new KeyValuePair<ushort, Parameters>(0x14C7, gainEvent));
                }
                return reply;
            };
            // Signal, set flag, level, gain flag, on/off; the reply holds the signal, the set flag, the level and the
            // gain (the level relative to 10 dB), all in 0.1 dB.
            handlers[0x072F] = (request, data, dataLength) =>
            {
                short signal = request.ReadInt16();
                bool set = request.ReadInt16() == 1;
                short level = request.ReadInt16();
                bool calculateGain = request.ReadInt16() == 1;
                if (set)
                    levels[0x072F << 16 | signal] = level;
                short gain = calculateGain ? (short)(level - 100) : (short)0;
                if (calculateGain)
                    RaiseLater(Event(0x14C8, gain));
                return Reply(signal, set ? (short)1 : (short)0, Level(0x072F, signal, 0), gain);
            };
            // Transducer, output, stimulus, level, set flag, calibrated level, reserved, on/off; the reply holds the
            // transducer, the output, the calibrated level, the maximal output (90 dB) and HL to SPL (7.5 dB).
            handlers[0x0732] = handlers[0x0733] = handlers[0x0734] = (request, data, dataLength) =>
            {
                short transducer = request.ReadInt16(), output = request.ReadInt16(), stimulus = request.ReadInt16();
                request.ReadInt16();
                bool set = request.ReadInt16() == 1;
                short level = request.ReadInt16();
                if (set)
                    levels[0x0732 << 16 | stimulus] = level;
                return Reply(transducer, output, Level(0x0732, stimulus, 0), 900, 75);
            };
            // Frequency, set flag, level, gain flag, on/off; the reply holds the frequency, the set flag, the level and
            // the gain (the level relative to 100 dB) as a float.
            handlers[0x0735] = (request, data, dataLength) =>
            {
                short frequency = request.ReadInt16();
                bool set = request.ReadInt16() == 1;
                short level = request.ReadInt16();
                bool calculateGain = request.ReadInt16() == 1;
                if (set)
                    levels[0x0735 << 16 | frequency] = level;
                var reply = Reply(frequency, set ? (short)1 : (short)0, Level(0x0735, frequency, 0));
                reply.Write(calculateGain ? (level - 1000) / 10f : 0f);
                return reply;
            };
            // Frequency, cavity in microlitres, on/off; the reply holds both and the measured volume in ml.
            handlers[0x0737] = (request, data, dataLength) =>
            {
                short frequency = request.ReadInt16(), cavity = request.ReadInt16();
                var reply = Reply(frequency, cavity);
                reply.Write(cavity / 1000f);
                return reply;
            };
            handlers[0x0731] = handlers[0x0738] = handlers[0x073F] = (request, data, dataLength) => new Parameters();

            // Probe status monitor: mode (1 on, 0 off), for the noise check the frequency and the level; once on it
            // reports the probe and a 512-bin spectrum with the tone (or, for the signal check, 226 Hz at 85 dB).
            handlers[0x0640] = handlers[0x0600] = (request, data, dataLength) =>
            {
                if (request.ReadInt16() == 1)
                {
                    short frequency = request.Length > 2 ? request.ReadInt16() : (short)226;
                    short level = request.Length > 4 ? request.ReadInt16() : (short)850;
                    var stream = new MemoryStream();
                    var writer = new BinaryWriter(stream);
                    int toneBin = (int)Math.Round(frequency / (22050.0 / 1024));
                    for (int bin = 0; bin < 512; bin++)
                        writer.Write(bin == toneBin ? level : NoiseFloor);
                    writer.Flush();
                    ThreadPoolRaise(Event(0x1400, ProbeConnected ? (short)2 : (short)0x4000), 0x9600, stream);
                }
                return new Parameters();
            };
            // Output (1 probe, 4 contra phone) and stimulus (1 pure tone, 2 narrow band, 4 other); twelve levels.
            handlers[0x0750] = (request, data, dataLength) =>
            {
                short output = request.ReadInt16(), stimulus = request.ReadInt16();
                short level = (short)((output == 1 ? 1100 : 1200) - (stimulus == 1 ? 0 : stimulus == 2 ? 100 : 200));
                var reply = new Parameters();
                for (int i = 0; i < 12; i++)
                    reply.Write(level);
                return reply;
            };
            handlers[0x074A] = (request, data, dataLength) =>
            {
                TestEar = request.ReadInt16();
                return new Parameters();
            };
        }

        /// <summary>Raises an event and then a bulk event on another thread.</summary>
        private void ThreadPoolRaise(KeyValuePair<ushort, Parameters> first, ushort bulk, MemoryStream data)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(state =>
            {
                System.Threading.Thread.Sleep(10);
                RaiseEvent(first.Key, first.Value, null, 0);
                RaiseEvent(bulk, new Parameters(), data, (int)data.Length);
            });
        }
    }
}
