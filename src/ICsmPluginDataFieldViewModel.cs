/*
 * Declares the name and description pair each plugin metadata entry exposes.
 */
namespace ESRI.SensorModel.CSM.ViewModel
{
    public interface ICsmPluginDataFieldViewModel
    {
        string FieldDescription { get; }
        string FieldName { get; }
    }
}
