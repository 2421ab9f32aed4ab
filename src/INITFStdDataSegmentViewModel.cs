/*
 * Exposes the name and type of a NITF standard data segment view model.
 */
namespace ESRI.SensorModel.CSM.ViewModel
{
    public interface INITFStdDataSegmentViewModel
    {
        string Name { get; }
        string Type { get; }
    }
}
