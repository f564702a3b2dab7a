// Replacement for the shared scheduling, test and execution services and instrument support library.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonTestService
{
	public interface ITestService
	{
	}
}

namespace CalroVex.MercuryCommonExecutionService
{
	public interface IExecutionService
	{
	}
}

namespace CalroVex.InstrumentSupport
{
	public static class ApplicationService
	{
		public static string AllUsersInstrumentPath { get; set; } = Path.GetTempPath();
	}

	public static class NotificationService
	{
		public static void LogDebugMessage(string message, bool notify, object context)
		{
			Console.WriteLine(message);
		}
	}
}

namespace CalroVex.MercuryCommonSchedulingService
{
	public enum ScheduleType
	{
		Sequence,
		WeightCal
	}

	public interface IScheduleItem
	{
		ScheduleType Type { get; }
		string Name { get; }
		string FilePath { get; set; }
	}

	public class ScheduleItem : IScheduleItem
	{
		public ScheduleType Type { get; set; }
		public string Name { get; set; }
		public string FilePath { get; set; }
	}

	public interface ISchedulingService
	{
	}

	public class SchedulingService : ISchedulingService, INotifyPropertyChanged
	{
		protected const string SchedulingWeightCalExtension = ".wcal";

		public SchedulingService(IMercuryInstrument instrumentService, ITestService testService,
			IExecutionService executionService)
		{
			InstrumentService = instrumentService;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		public IMercuryInstrument InstrumentService { get; }
		public IScheduleItem ItemToSchedule { get; set; }
		public List<IScheduleItem> ScheduledItems { get; } = new();

		public void ApplyItemToList(object arg)
		{
			OnApplyItemToList(arg);
		}

		public void StartItem(IScheduleItem item)
		{
			if (item.Type == ScheduleType.WeightCal)
				StartWeightCalFromItem(item);
		}

		protected virtual void OnApplyItemToList(object arg)
		{
			ScheduledItems.Add(ItemToSchedule);
			UpdateScheduleListFile();
		}

		protected virtual void StartWeightCalFromItem(IScheduleItem item)
		{
		}

		protected static string GetUniqueFileName(string path)
		{
			var unique = path;
			for (var i = 1; File.Exists(unique); i++)
				unique = Path.ChangeExtension(path, null) + i + Path.GetExtension(path);
			return unique;
		}

		protected void UpdateScheduleListFile()
		{
			File.WriteAllLines(Path.Combine(ApplicationService.AllUsersInstrumentPath, "ScheduleList.txt"),
				ScheduledItems.Select(item => item.FilePath));
		}

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
