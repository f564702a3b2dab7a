/*
 * Extends the common scheduling service so weight-calibration items can be scheduled and later run
 * on a TGA transducer. Applying a weight-cal item captures the transducer's current mode and
 * auto-weight settings into a binary file and adds the item to the persisted schedule list. When
 * the item runs, StartWeightCalFromItem reads that file back, copies the settings onto the
 * transducer and starts the matching mode. The item's FilePath links the two paths.
 */
using System;
using System.IO;
using System.Linq;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.TGASchedulingService
{
	public class TGASchedulingService : SchedulingService, ITgaSchedulingService
	{

		public TGASchedulingService(IMercuryInstrument instrumentService, ITestService testService,
			IExecutionService executionService)
			: base(instrumentService, testService, executionService)
		{

		}



		protected override void OnApplyItemToList(object arg)
		{
			// Any other item type is handled entirely by the base implementation.
			if (ItemToSchedule.Type != ScheduleType.WeightCal)
			{
				base.OnApplyItemToList(arg);
				return;
			}

			// For an item named Daily this gives the instrument data path, then
			// Sequences\Schedule\Daily, then the weight-cal extension, passed through
			// GetUniqueFileName.
			var filePath = GetUniqueFileName(ApplicationService.AllUsersInstrumentPath + @"\Sequences\Schedule\" +
										 ItemToSchedule.Name +
										 SchedulingWeightCalExtension);
			ItemToSchedule.FilePath = filePath;
			// Creates the Schedule folder so File.Open in Create mode does not fail when it is
			// missing.
			Directory.CreateDirectory(Path.GetDirectoryName(filePath));

			ITGATransducer transducer = InstrumentService.Transducer as ITGATransducer;
			// With no TGA transducer nothing is saved or scheduled, though FilePath is already
			// set.
			if (transducer == null)
				return;

			WeightCalImplementation panCal = transducer.WeightCal;
			// Both sets both flags, CalOnly only Calibrate, VerifyOnly only Verify; locations are
			// stored as int and cast back to uint on load.
			WeightCalItem = new SavedWeightCal(panCal.CurrentCalMode == WeightCalibrationModes.Both || panCal.CurrentCalMode == WeightCalibrationModes.CalOnly,
				panCal.CurrentCalMode == WeightCalibrationModes.Both || panCal.CurrentCalMode == WeightCalibrationModes.VerifyOnly, panCal.AutoWeightParameters.ValidationCriteria,
				(int)panCal.AutoWeightParameters.AutoEmptyLocation, (int)panCal.AutoWeightParameters.AutoLowLocation, (int)panCal.AutoWeightParameters.AutoHighLocation,
				panCal.AutoWeightParameters.AutoEmptyWeight, panCal.AutoWeightParameters.AutoLowWeight, panCal.AutoWeightParameters.AutoHighWeight);


			using (var writer = new BinaryWriter(File.Open(filePath, FileMode.Create)))
			{
				WeightCalItem.FastWrite(writer, null);
			}
			// Added only after its file is written, then the schedule list file is rewritten.
			ScheduledItems.Add(ItemToSchedule);
			UpdateScheduleListFile();
		}

		protected override void StartWeightCalFromItem(IScheduleItem item)
		{
			SavedWeightCal weightCalData;
			try
			{
				NotificationService.LogDebugMessage(
					"Scheduling Service loading Weight Cal from disk to send to instrument: " + item.FilePath, false,
					null);
				// A missing or unreadable file is caught below and the run is skipped.
				using (var reader = new BinaryReader(File.Open(item.FilePath, FileMode.Open)))
				{
					weightCalData = new SavedWeightCal(reader);
				}
			}
			catch (Exception ex)
			{
				NotificationService.LogDebugMessage(
					"Failed to load Weight cal item from disk to send to instrument", false, null);
				// Logs the inner exception when present, otherwise the exception itself.
				NotificationService.LogDebugMessage("Failed Weight cal reading exception: " + (ex.InnerException ?? ex), false,
					null);
				return;
			}

			ITGATransducer transducer = InstrumentService.Transducer as ITGATransducer;
			// Settings are applied before the busy check, so they change even when no calibration
			// starts.
			transducer.WeightCal.AutoWeightParameters.AutoEmptyLocation = (uint)weightCalData.PanFixture1;
			transducer.WeightCal.AutoWeightParameters.AutoLowLocation = (uint)weightCalData.PanFixture2;
			transducer.WeightCal.AutoWeightParameters.AutoHighLocation = (uint)weightCalData.PanFixture3;
			transducer.WeightCal.AutoWeightParameters.AutoEmptyWeight = weightCalData.PanFixture1Weight;
			transducer.WeightCal.AutoWeightParameters.AutoLowWeight = weightCalData.PanFixture2Weight;
			transducer.WeightCal.AutoWeightParameters.AutoHighWeight = weightCalData.PanFixture3Weight;
			transducer.WeightCal.AutoWeightParameters.ValidationCriteria = (float)weightCalData.VerifyCriteria;

			// Nothing starts when the instrument is busy or neither flag is set.
			if (!InstrumentService.Cortex.InstrumentIsBusy)
			{
				if (weightCalData.Calibrate && weightCalData.Verify)
				{
					NotificationService.LogDebugMessage("Scheduling Service starting weightcal on instrument: Verify after cal", false, null);
					transducer.WeightCal.StartWeightCal(WeightCalibrationModes.Both);
				}
				else if (weightCalData.Calibrate)
				{
					NotificationService.LogDebugMessage("Scheduling Service starting weightcal on instrument: Calibrate only", false, null);
					transducer.WeightCal.StartWeightCal(WeightCalibrationModes.CalOnly);
				}
				else if (weightCalData.Verify)
				{
					NotificationService.LogDebugMessage("Scheduling Service starting weightcal on instrument: Verify Only", false, null);
					transducer.WeightCal.StartWeightCal(WeightCalibrationModes.VerifyOnly);
				}
			}
		}

		private SavedWeightCal _weightCalItem;
		public SavedWeightCal WeightCalItem
		{
			get { return _weightCalItem; }
			// Raises a change notification so bound views see the newly captured item.
			set { _weightCalItem = value; RaisePropertyChanged("WeightCalItem"); }
		}
	}
}
