/*
 * Adds DP-IO points for the simulated DPOAE test. Each point brings its own L1 level, but every
 * point gets the same bins, taken from the measurement's F2 and F2F1Ratio, so both must be set
 * before points are added.
 */
using System;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.OAE;
using ZALNERO.Libra.Common.LibraHardware.Oae;

namespace ZALNERO.Libra.Common.LibraHardware.Simulation.DPOAE
{

    internal class DpIoMeasurement : DpCommonMeasurement
    {

        public DpIoMeasurement(IHardware hardware)
            : base(hardware)
        {
        }

        public override void AddMeasurePoint(DPIoPoint point)
        {
            var ep = new ExecutionPoint
            {
                Guid = point.LevelGuid,
                L1 = point.L1,
                Mandatory = point.Mandatory,
                MinimumResidualNoise = point.ResidualNoise,
                MaximumTestPointTime = MaxTestPointTime,
                MinimumLevel = MinimumLevel,
                ReliabilityToHardware = ReliabilityToHardware,
                SignalNoiseRelation = point.SignalNoiseRelation,
                Stability = point.Stability,
                TestSequence = ExecutionPoints.Count > 0 ? ExecutionPoint.Sequence.AddPoint : ExecutionPoint.Sequence.NewSequence,
                PointType = ExecutionPoint.Type.DPIO,
                DpBin = (int)((2 * (F2 / F2F1Ratio) - F2) / BinWidth),
                F1Bin = (int)(F2 / F2F1Ratio / BinWidth),
                F2Bin = (int)(F2 / 5.3833f),
                BinWidth = BinWidth
            };
            ExecutionPoints.Add(ep);
        }

    public override int MeasurementId => 196610;

    public override Type GetInterfaceType => typeof(IDpIoMeasurement);


    }
}
