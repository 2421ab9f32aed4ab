using System;
using System.IO;
using ESRI.SensorModel.CSM.ViewModel;
using Xunit;
using Xunit.Abstractions;

public class Smoke
{
    private readonly ITestOutputHelper o;
    public Smoke(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Dump()
    {
        var src = new DataSrcISDViewModel();
        var isd = src.LoadISD(Path.Combine(AppContext.BaseDirectory, "data", "nitf21.ntf"));
        Assert.NotNull(isd);
        o.WriteLine(isd.FileTypeAndVersion + " | " + isd.NITFFileTitle + " | " + isd.FileStatistics);
        foreach (var s in isd.StdDataSegmentViewModels)
        {
            o.WriteLine("SEG " + s.Name + " " + s.Type + " " + s.GetType().Name);
        }
        o.WriteLine(isd.XmlFormattedISDMetadataString);
    }
}
