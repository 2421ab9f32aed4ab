// ISDInfo: prints what the view models show of NITF files.
//   dotnet run --project examples/ISDInfo -- [--xml] FILE...
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.SensorModel.CSM.ViewModel;

internal static class Program
{
    private static int Main(string[] args)
    {
        // The flag may appear anywhere among the arguments; every other argument is taken as a
        // file name.
        bool xml = args.Contains("--xml");
        // Constructing the data source reads the installed CSM plugins once; the same instance
        // then loads every file.
        DataSrcISDViewModel source = new DataSrcISDViewModel();
        List<ISDViewModelNITF> isds = new List<ISDViewModelNITF>();
        int failed = 0;
        foreach (string file in args.Where(a => a != "--xml"))
        {
            // LoadISD returns null for a malformed path, an unsupported profile or a file that
            // fails to parse, since those errors are caught below it.
            ISDViewModelNITF isd = source.LoadISD(file);
            if (isd == null)
            {
                Console.Error.WriteLine("cannot read " + file + ": not a NITF 2.0, NITF 2.1 or NSIF 1.0 file");
                // Unreadable files are reported and counted but do not stop the run; the readable
                // ones are still printed.
                failed++;
            }
            else
            {
                isds.Add(isd);
            }
        }

        // Plugins are printed once, before any file, since they belong to the data source and not
        // to a file.
        foreach (CsmPluginInfoViewModelCollection plugins in source.CSMPluginsInfo)
        {
            Console.WriteLine(plugins.Name);
            foreach (CsmPluginInfoViewModel plugin in plugins.CsmPluginInfoViewModels)
            {
                Console.WriteLine("  " + plugin.PluginName);
                foreach (ICsmPluginDataFieldViewModel row in plugin.CsmPluginMetadata)
                {
                    // A row is either a sensor model list or a plain field; any other row type
                    // makes the cast below throw InvalidCastException.
                    CsmPluginDataFieldViewModelSensorModels models = row as CsmPluginDataFieldViewModelSensorModels;
                    Console.WriteLine("    " + row.FieldName + ": " + ((models != null) ? string.Join(", ", models.SensorModels)
                                                                                       : ((CsmPluginDataFieldViewModel)row).FieldValue));
                }
            }
        }

        foreach (ISDViewModelNITF isd in isds)
        {
            Console.WriteLine();
            Console.WriteLine(isd.FullyQualifiedISDFileName);
            Console.WriteLine("  version: " + isd.FileTypeAndVersion);
            Console.WriteLine("  title: " + isd.NITFFileTitle);
            Console.WriteLine("  statistics: " + isd.FileStatistics);
            Console.WriteLine("  highest security marking: " + isd.ImageFileHighestSecurityMarking);
            Console.WriteLine("  security markings: " + string.Join(", ", isd.ImageFileSecurityMarkingList));
            foreach (INITFStdDataSegmentViewModel node in isd.StdDataSegmentViewModels)
            {
                // A top-level node is either a named group of segments, printed with a deeper
                // indent, or a single segment.
                NITFStdDataSegmentViewModelCollection group = node as NITFStdDataSegmentViewModelCollection;
                if (group != null)
                {
                    Console.WriteLine("  " + group.Name);
                    group.NITFStdDataSegmentViewModels.ForEach(s => PrintSegment(s, "    "));
                }
                else
                {
                    PrintSegment((NITFStdDataSegmentViewModel)node, "  ");
                }
            }

            ISDViewModelInfo info = new ISDViewModelInfo(isd);
            for (int i = 0; i < info.NumberOfImageSegments; i++)
            {
                Console.WriteLine("  image segment " + i + ": " + info.GetImageIdentifier(i));
                Console.WriteLine("    sensor type: " + info.GetSensorType(i));
                Console.WriteLine("    cloud cover: " + info.IsCloudCoverImageSegment(i));
                // models and dlls are used as parallel lists: the DLL at index m belongs to the
                // model at index m, so dlls must be at least as long as models.
                List<string> models = info.GetAvailableSensorModels(i);
                List<string> dlls = info.GetSensorModelDLLNames(i);
                for (int m = 0; m < models.Count; m++)
                {
                    // Each flag starts false for every model, so a flag the call leaves untouched
                    // prints as false instead of keeping the previous model's value.
                    bool error = false, mono = false, multi = false, shadow = false, stereo = false;
                    info.GetMensurationCapabilities(ref error, ref mono, ref multi, ref shadow, ref stereo, i, models[m]);
                    Console.WriteLine("    sensor model: " + models[m] + " (" + dlls[m] + ")");
                    Console.WriteLine("      error propagation: " + error + ", monoscopic: " + mono + ", multiscopic: " + multi
                                      + ", shadow: " + shadow + ", stereoscopic: " + stereo);
                }
            }
            if (xml)
            {
                Console.WriteLine(isd.XmlFormattedISDMetadataString);
            }
        }
        // Exit code 1 when any file could not be read, even if others printed; 0 otherwise.
        return (failed > 0) ? 1 : 0;
    }

    /// <summary>
    /// Prints the header with its classification, then the fields, the segment's TREs, its overflow
    /// TREs and any sensor models; SensorModelInfo may be null.
    /// </summary>
    private static void PrintSegment(NITFStdDataSegmentViewModel segment, string indent)
    {
        Console.WriteLine(indent + segment.DisplayHeader + " [" + segment.SecurityClassification + "]");
        segment.NITFDataFieldViewModels.ForEach(f => Console.WriteLine(indent + "  " + f.Serialization));
        PrintTREs(segment.DataSegmentTREDataFieldViewModels, indent + "  ", "TRE");
        PrintTREs(segment.OverflowTREDataFieldViewModels, indent + "  ", "overflow TRE");
        if (segment.SensorModelInfo != null)
        {
            segment.SensorModelInfo.ForEach(m => Console.WriteLine(indent + "  sensor model: " + m.SensorModelName + " (" + m.ContainerDLLName + ")"));
        }
    }

    private static void PrintTREs(List<ITREViewModel> tres, string indent, string kind)
    {
        foreach (ITREViewModel node in tres)
        {
            TREViewModelCollection group = node as TREViewModelCollection;
            // A lone TRE is wrapped in a one-element list, so one loop body prints both groups and
            // single TREs.
            foreach (TREViewModel tre in (group != null) ? group.TREViewModels : new List<TREViewModel> { (TREViewModel)node })
            {
                // Only the tooltip's first line is kept, so each TRE stays on one output line.
                Console.WriteLine(indent + kind + " " + tre.TreCERETAG + " (" + tre.TreName + ", " + tre.BasicTooltip.Split('\n')[0] + ")");
                // Generic TREs carry no parsed fields, so their raw data is printed instead.
                if (tre.GenericTRE)
                {
                    Console.WriteLine(indent + "  data: " + tre.TreRawDataStream);
                }
                else
                {
                    tre.DataFieldViewModels.ForEach(f => Console.WriteLine(indent + "  " + f.Serialization));
                }
            }
        }
    }
}
