/*
 * Exposes the name of a TRE view model.
 */
namespace ESRI.SensorModel.CSM.ViewModel
{
    public interface ITREViewModel
    {
        string Name { get; }
    }
}
