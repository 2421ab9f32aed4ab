/*
 * Contract for a data source view model that groups image support data view models into general,
 * NITF and TFRD collections, each with a count and dataset name, and also lists CSM plugin info
 * collections. It holds a settable NITF ISD view model tied to a right mouse button press and
 * reports whether a given ISD is loaded.
 */
using System.Collections.Generic;

namespace ESRI.SensorModel.CSM.ViewModel
{
    public interface IDataSrcISDViewModel
    {
        int Count { get; }

        int CountNITF { get; }

        int CountTFRD { get; }

        List<CsmPluginInfoViewModelCollection> CSMPluginsInfo { get; }

        string DatasetName { get; }

        string DatasetNameNITF { get; }

        string DatasetNameTFRD { get; }

        List<ISDViewModelCollection> ISDViewModels { get; }

        List<ISDViewModelNITFCollection> NITFISDViewModels { get; }

        ISDViewModelNITF NITFISDNodeMouseRightButtonDown {
            get;
            set;
        }

        List<ISDViewModelTFRDCollection> TFRDISDViewModels { get; }

        bool IsLoadedISD(ImageSupportDataViewModel aISD);
    }
}
