/*
 * Schedules a weight cal item named by the first argument, in a new temporary instrument folder,
 * with the transducer's mode parsed from the second argument. It then starts the item and prints
 * the mode the transducer recorded.
 */
using System;
using System.IO;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.TGASchedulingService;

ApplicationService.AllUsersInstrumentPath = Directory.CreateTempSubdirectory().FullName;
var transducer = new TGATransducer();
transducer.WeightCal.CurrentCalMode = Enum.Parse<WeightCalibrationModes>(args[1]);
var service = new TGASchedulingService(new MercuryInstrument { Transducer = transducer }, null, null);
service.ItemToSchedule = new ScheduleItem { Type = ScheduleType.WeightCal, Name = args[0] };
service.ApplyItemToList(null);
service.StartItem(service.ItemToSchedule);
// StartedMode is nullable, so if nothing was started the null prints as empty text and only
// "Started: " appears.
Console.WriteLine("Started: " + transducer.WeightCal.StartedMode);
