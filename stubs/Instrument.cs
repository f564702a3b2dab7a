// Plain stand-in for the instrument, a device: it records the mode that a weight cal was started in.
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal
{
	public enum WeightCalibrationModes
	{
		Both,
		CalOnly,
		VerifyOnly
	}
}

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
	public interface ITGATransducer
	{
		WeightCalImplementation WeightCal { get; }
	}

	public class TGATransducer : ITGATransducer
	{
		public WeightCalImplementation WeightCal { get; } = new();
	}

	public class WeightCalImplementation
	{
		public WeightCalibrationModes CurrentCalMode { get; set; }
		public AutoWeightParameters AutoWeightParameters { get; } = new();
		public WeightCalibrationModes? StartedMode { get; private set; }

		public void StartWeightCal(WeightCalibrationModes mode)
		{
			StartedMode = mode;
		}
	}

	public record AutoWeightParameters
	{
		public float ValidationCriteria { get; set; }
		public uint AutoEmptyLocation { get; set; }
		public uint AutoLowLocation { get; set; }
		public uint AutoHighLocation { get; set; }
		public float AutoEmptyWeight { get; set; }
		public float AutoLowWeight { get; set; }
		public float AutoHighWeight { get; set; }
	}
}

namespace CalroVex.InstrumentSupport
{
	public interface IMercuryInstrument
	{
		object Transducer { get; }
		Cortex Cortex { get; }
	}

	public class MercuryInstrument : IMercuryInstrument
	{
		public object Transducer { get; set; }
		public Cortex Cortex { get; } = new();
	}

	public class Cortex
	{
		public bool InstrumentIsBusy { get; set; }
	}
}
