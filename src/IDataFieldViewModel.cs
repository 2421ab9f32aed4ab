/*
 * Describes a named data field that may hold a nested list of child fields.
 */
using System.Collections.Generic;

namespace ESRI.SensorModel.CSM.ViewModel
{
    public interface IDataFieldViewModel
    {
        string DataFieldName { get; }
        List<IDataFieldViewModel> DataFieldViewModelSubdataset { get; }
    }
}
