/*
 * Tests that a weight cal item keeps the transducer's mode and auto-weight parameters from when it
 * was scheduled to when it starts. Schedule sets ItemToSchedule and calls ApplyItemToList.
 * SetParameters writes distinctive values into the transducer's live parameters and returns a copy
 * of them.
 */
using System.IO;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryCommonSchedulingService;
using Xunit;

namespace CalroVex.TGASchedulingService
{
	public class TGASchedulingServiceTests
	{
		private readonly TGATransducer _transducer = new TGATransducer();
		private readonly MercuryInstrument _instrument = new MercuryInstrument();
		private readonly TGASchedulingService _service;

		/// <summary>
		/// xUnit builds a new instance for each test case, so each case gets its own folder,
		/// transducer and service, with the path set before the service exists.
		/// </summary>
		public TGASchedulingServiceTests()
		{
			ApplicationService.AllUsersInstrumentPath = Directory.CreateTempSubdirectory().FullName;
			_instrument.Transducer = _transducer;
			_service = new TGASchedulingService(_instrument, null, null);
		}

		[Theory]
		[InlineData(WeightCalibrationModes.Both)]
		[InlineData(WeightCalibrationModes.CalOnly)]
		[InlineData(WeightCalibrationModes.VerifyOnly)]
		public void ScheduledWeightCalStartsWithSavedSettings(WeightCalibrationModes mode)
		{
			_transducer.WeightCal.CurrentCalMode = mode;
			var saved = SetParameters(1);
			ScheduleItem item = null;
			Assert.PropertyChanged(_service, nameof(_service.WeightCalItem), () => item = Schedule(ScheduleType.WeightCal));
			Assert.Contains(item, _service.ScheduledItems);
			// The parameters are overwritten with 2 after scheduling, so the check below passes
			// only if starting restores the saved values (ValidationCriteria 1.5, not 2.5).
			SetParameters(2);
			_service.StartItem(item);
			Assert.Equal(saved, _transducer.WeightCal.AutoWeightParameters);
			Assert.Equal(mode, _transducer.WeightCal.StartedMode);
		}

		[Fact]
		public void OtherScheduleTypeGoesToSharedService()
		{
			var item = Schedule(ScheduleType.Sequence);
			Assert.Null(item.FilePath);
			Assert.Contains(item, _service.ScheduledItems);
		}

		[Fact]
		public void NonTgaTransducerOnlySetsPath()
		{
			_instrument.Transducer = new object();
			var item = Schedule(ScheduleType.WeightCal);
			Assert.NotNull(item.FilePath);
			// A non-TGA transducer is expected to still get a file path, yet the item must stay
			// out of the scheduled list.
			Assert.Empty(_service.ScheduledItems);
		}

		[Fact]
		public void BusyInstrumentAppliesParametersAndStartsNothing()
		{
			var saved = SetParameters(1);
			var item = Schedule(ScheduleType.WeightCal);
			SetParameters(2);
			_instrument.Cortex.InstrumentIsBusy = true;
			_service.StartItem(item);
			Assert.Equal(saved, _transducer.WeightCal.AutoWeightParameters);
			Assert.Null(_transducer.WeightCal.StartedMode);
		}

		[Fact]
		public void UnreadableFileIsSkipped()
		{
			var item = Schedule(ScheduleType.WeightCal);
			// Three bytes fall short of the 34 that the SavedWeightCal reader consumes, so the
			// read fails. An exception escaping StartItem would fail this test.
			File.WriteAllBytes(item.FilePath, new byte[3]);
			_service.StartItem(item);
			Assert.Null(_transducer.WeightCal.StartedMode);
		}

		private ScheduleItem Schedule(ScheduleType type)
		{
			var item = new ScheduleItem { Type = type, Name = "Daily" };
			_service.ItemToSchedule = item;
			_service.ApplyItemToList(null);
			return item;
		}

		private AutoWeightParameters SetParameters(uint value)
		{
			var parameters = _transducer.WeightCal.AutoWeightParameters;
			parameters.ValidationCriteria = value + 0.5f;
			parameters.AutoEmptyLocation = value;
			parameters.AutoLowLocation = value + 1;
			parameters.AutoHighLocation = value + 2;
			parameters.AutoEmptyWeight = value + 10.25f;
			parameters.AutoLowWeight = value + 20.25f;
			parameters.AutoHighWeight = value + 30.25f;
			// The with-expression copies the record, so later writes to the transducer's shared
			// instance leave this snapshot unchanged. Value 1 gives weights 11.25, 21.25 and
			// 31.25, which are exact in float, so equality survives the file round trip.
			return parameters with { };
		}
	}
}
