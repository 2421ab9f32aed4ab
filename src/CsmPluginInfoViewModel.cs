/*
 * Wraps a CSM plugin info model and exposes its fields as read-only properties. Blank descriptions
 * become null, and blank library directory, sensor category or sensor type become the
 * unknown-marker constant. CsmPluginMetadata reads these properties and builds a fixed list of
 * data-field view models for the plugin's tree node, but only when the directory, library name,
 * manufacturer, release date and sensor model names are all present. Cleanup releases the model
 * and drops the reference, after which the model-backed properties return null, 0 or the unknown
 * marker, and CsmPluginMetadata returns null.
 */
using System.Collections.Generic;
using ESRI.SensorModel.CSM.Model;

namespace ESRI.SensorModel.CSM.ViewModel
{
    public sealed class CsmPluginInfoViewModel
    {
        /// <summary>
        /// Model every property reads from; set by the public constructor and nulled by Cleanup,
        /// which is why each getter tests it for null.
        /// </summary>
        private CsmPluginInfoModel m_CsmPluginInfoModel;

        /// <summary>
        /// Private so that an instance cannot be built without a model.
        /// </summary>
        private CsmPluginInfoViewModel()
        {
        }

        public CsmPluginInfoViewModel(CsmPluginInfoModel aCsmPluginInfoModel)
        {
            // Assigns and tests in one step, so a null model throws ArgumentException and a
            // constructed instance always starts with a model.
            if ((m_CsmPluginInfoModel = aCsmPluginInfoModel) == null)
            {
                throw new System.ArgumentException("ERROR: null/Invalid required input argument.");
            }
        }

        public string Description {
            get {
                // An empty description is turned into null, so callers only need a null check.
                string description = m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetDescription();

                return (description == null) || (description.Length <= 0) ? null : description;
            }

            private set {; }
        }

        public string LibraryDirectory {
            get {
                string libDir = m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetLibraryDirectory();

                if (libDir != null)
                {
                    // Trimmed before the length test, so a whitespace-only directory such as "   "
                    // is reported as the unknown marker.
                    libDir = libDir.Trim();
                }

                return (libDir == null) || (libDir.Length <= 0) ? ISDViewModelCnst.STR_UPPER_UNKNOWN : libDir;
            }

            private set {; }
        }

        public string LibraryName {
            // Passed through unchanged, so it may be null or empty; CsmPluginMetadata checks it.
            get { return m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetLibraryName(); }
            private set { ; }
        }

        public string Manufacturer {
            get { return m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetManufacturer(); }
            private set { ; }
        }

        public int NumberOfSensorModels {
            // Reports 0 once Cleanup has released the model.
            get { return m_CsmPluginInfoModel == null ? 0 : m_CsmPluginInfoModel.GetNumOfSensorModels(); }
            private set { ; }
        }

        public string PluginName {
            get { return m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetPluginName(); }
            private set { ; }
        }

        public string PluginReleaseDate {
            get { return m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetPluginReleaseDate(); }
            private set { ; }
        }

        public string SensorCategory {
            get {
                string sensorCat = m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetSensorCategory();

                // Unlike LibraryDirectory this value is not trimmed, so a whitespace-only category
                // is returned as is.
                return (sensorCat == null) || (sensorCat.Length <= 0) ? ISDViewModelCnst.STR_UPPER_UNKNOWN : sensorCat;
            }

            private set {; }
        }

        public List<string> SensorModelNames {
            // Hands back the list the model returns, without copying it here.
            get { return m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetAllSensorModelNames(); }
            private set { ; }
        }

        public string SensorType {
            get {
                string sensorType = m_CsmPluginInfoModel == null ? null : m_CsmPluginInfoModel.GetSensorType();

                return (sensorType == null) || (sensorType.Length <= 0) ? ISDViewModelCnst.STR_UPPER_UNKNOWN : sensorType;
            }

            private set {; }
        }

        /// <summary>
        /// The <seealso cref="CsmPluginInfoViewModel.CsmPluginMetadata"/>method is called to get a
        /// list of all CSM plugin data field needed by the ISDViewModel layer to populate a tree node
        /// view with the CSM plugin metadata.
        /// </summary>
        public List<ICsmPluginDataFieldViewModel> CsmPluginMetadata {
            get {
                List<ICsmPluginDataFieldViewModel> pluginMetadataVMsColl = new List<ICsmPluginDataFieldViewModel>();

                // Each property is read once into a local, so the checks below and the entries
                // added later use the same values.
                List<string> sensorModelNames = SensorModelNames;
                string libDir = LibraryDirectory;
                string libName = LibraryName;
                string manufacturer = Manufacturer;
                string releaseDate = PluginReleaseDate;
                string category = SensorCategory;
                string type = SensorType;

                // Category and type are not part of this test and are added as their getters
                // return them; any missing required field makes the getter return null.
                if ((pluginMetadataVMsColl != null)
                    && (libDir != null)
                    && (libDir.Length > 0)
                    && (libName != null)
                    && (libName.Length > 0)
                    && (manufacturer != null)
                    && (manufacturer.Length > 0)
                    && (releaseDate != null)
                    && (releaseDate.Length > 0)
                    && (sensorModelNames != null) && (sensorModelNames.Count > 0))
                {
                    // Seven entries follow in a fixed order: category, directory, library name,
                    // manufacturer, release date, sensor model names, sensor type.
                    pluginMetadataVMsColl.Clear();

                    try
                    {
                        pluginMetadataVMsColl.Add(new CsmPluginDataFieldViewModel(null, ISDViewModelCnst.STR_CATEGORY, category));
                        pluginMetadataVMsColl.Add(new CsmPluginDataFieldViewModel(null, ISDViewModelCnst.STR_LIB_DIR, libDir));
                        pluginMetadataVMsColl.Add(new CsmPluginDataFieldViewModel(null, ISDViewModelCnst.STR_LIB_NAME, libName));
                        pluginMetadataVMsColl.Add(new CsmPluginDataFieldViewModel(null, ISDViewModelCnst.STR_MANUFACTURER, manufacturer));
                        pluginMetadataVMsColl.Add(new CsmPluginDataFieldViewModel(null, ISDViewModelCnst.STR_PLUGIN_RELEASE_DATE, releaseDate));
                        // The sensor-model entry wraps the whole list of names rather than a
                        // single value.
                        pluginMetadataVMsColl.Add(new CsmPluginDataFieldViewModelSensorModels(sensorModelNames));
                        pluginMetadataVMsColl.Add(new CsmPluginDataFieldViewModel(null, ISDViewModelCnst.STR_SENSOR_TYPE, type));

                        return pluginMetadataVMsColl;
                    }
                    catch (System.Exception)
                    {
                        ;
                    }
                }

                return null;
            }

            private set { ; }
        }

        /// <summary>
        /// Safe to call twice: the reference is nulled after the model's own Cleanup, so a second
        /// call does nothing.
        /// </summary>
        public void Cleanup()
        {
            if (m_CsmPluginInfoModel != null)
            {
                m_CsmPluginInfoModel.Cleanup();
                m_CsmPluginInfoModel = null;
            }
        }
    }
}
