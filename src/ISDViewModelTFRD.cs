/*
 * Abstract base for TFRD image support data view models; it adds no members of its own.
 */
namespace ESRI.SensorModel.CSM.ViewModel
{
    //
    // ISDViewModelTFRD class
    //
    public abstract class ISDViewModelTFRD : ImageSupportDataViewModel
    {
        protected ISDViewModelTFRD()
        {
        }
    }
}
