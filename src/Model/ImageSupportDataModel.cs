using System;
using System.Collections.Generic;
using System.IO;

namespace ESRI.SensorModel.CSM.Model
{
    /// <summary>
    /// Base of the Image Support Data (ISD) models: one read ISD file and its image segments, and
    /// the CSM sensor models the installed plugins can build from each image segment.
    /// </summary>
    public abstract class ImageSupportDataModel
    {
        protected ImageSupportDataModel()
        {
        }

        public abstract string GetImageFileName();

        public abstract int GetNumOfImageSegments();

        public abstract string GetImageIdentifier(int aImageSegmentIdx);

        public abstract int GetImageSegmentIndex(string aImageSegmentID);

        public abstract bool IsCloudCoverImageSegment(int aImageSegmentIdx);

        public abstract string GetHighestSecurityClassificationMarking();

        public abstract List<string> GetAllSecurityClassificationMarkings();

        public abstract string Serialize();

        public abstract void Cleanup();

        /// <summary>
        /// The support data handed to the plugins for one image segment; the index is valid.
        /// </summary>
        protected abstract Csm.Isd GetIsd(int aImageSegmentIdx);

        // Each plugin with each of its models that can be built from the image segment.
        private List<KeyValuePair<Csm.Plugin, string>> GetConstructibleModels(Csm.Isd aIsd)
        {
            List<KeyValuePair<Csm.Plugin, string>> models = new List<KeyValuePair<Csm.Plugin, string>>();
            foreach (Csm.Plugin plugin in Csm.Plugin.GetList())
            {
                foreach (string modelName in plugin.ModelNames)
                {
                    if (plugin.CanModelBeConstructedFromISD(modelName, aIsd))
                    {
                        models.Add(new KeyValuePair<Csm.Plugin, string>(plugin, modelName));
                    }
                }
            }
            return models;
        }

        /// <summary>
        /// Lists, for every plugin model that can be built from the image segment, the plugin's
        /// library file name and the model name. False for an invalid index.
        /// </summary>
        public bool GetSensorModelsOfImageSegment(int aImageSegmentIdx, List<string> aPluginDLLNames, List<string> aSensorModels)
        {
            if (aImageSegmentIdx < 0 || aImageSegmentIdx >= GetNumOfImageSegments())
            {
                return false;
            }
            foreach (KeyValuePair<Csm.Plugin, string> model in GetConstructibleModels(GetIsd(aImageSegmentIdx)))
            {
                aPluginDLLNames.Add(Path.GetFileName(model.Key.GetType().Assembly.Location));
                aSensorModels.Add(model.Value);
            }
            return true;
        }

        /// <summary>
        /// The sensor type of the first model that can be built from the image segment, else UNKNOWN.
        /// </summary>
        public string GetSensorType(int aImageSegmentIdx)
        {
            if (aImageSegmentIdx >= 0 && aImageSegmentIdx < GetNumOfImageSegments())
            {
                Csm.Isd isd = GetIsd(aImageSegmentIdx);
                List<KeyValuePair<Csm.Plugin, string>> models = GetConstructibleModels(isd);
                if (models.Count > 0)
                {
                    return models[0].Key.ConstructModelFromISD(models[0].Value, isd).SensorType;
                }
            }
            return ISDModelCnst.StrUpperUnknown();
        }

        public string GetSensorType(string aImageSegmentID)
        {
            return GetSensorType(GetImageSegmentIndex(aImageSegmentID));
        }

        /// <summary>
        /// False, with every flag false, when no plugin can build the named model from the image
        /// segment. Otherwise true: error propagation needs the model's covariance, shadow
        /// mensuration a known illumination direction, and any raster model measures monoscopically
        /// (against a ground height) and multi- and stereoscopically (against a second ray).
        /// </summary>
        /// <exception cref="System.ArgumentException">Thrown for an invalid index or a blank model name.</exception>
        public bool GetMensurationCapabilities(ref bool aErrorPropagationCapable,
                                               ref bool aMonoscopicMensurationCapable,
                                               ref bool aMultiscopicMensurationCapable,
                                               ref bool aShadowMensurationCapable,
                                               ref bool aStereoscopicMensurationCapable,
                                               int aImageSegment,
                                               string aSensorModel)
        {
            string modelName = (aSensorModel != null) ? aSensorModel.Trim() : "";
            if (aImageSegment < 0 || aImageSegment >= GetNumOfImageSegments() || modelName.Length == 0)
            {
                throw new ArgumentException("ERROR: Invalid image segment index and/or sensor model name.");
            }
            aErrorPropagationCapable = false;
            aMonoscopicMensurationCapable = false;
            aMultiscopicMensurationCapable = false;
            aShadowMensurationCapable = false;
            aStereoscopicMensurationCapable = false;
            Csm.Isd isd = GetIsd(aImageSegment);
            foreach (KeyValuePair<Csm.Plugin, string> constructible in GetConstructibleModels(isd))
            {
                if (constructible.Value == modelName)
                {
                    Csm.RasterGM model = constructible.Key.ConstructModelFromISD(modelName, isd);
                    aErrorPropagationCapable = model.HasCovariance;
                    aMonoscopicMensurationCapable = true;
                    aMultiscopicMensurationCapable = true;
                    aShadowMensurationCapable = model.IlluminationDirection != null;
                    aStereoscopicMensurationCapable = true;
                    return true;
                }
            }
            return false;
        }

        public bool GetMensurationCapabilities(ref bool aErrorPropagationCapable,
                                               ref bool aMonoscopicMensurationCapable,
                                               ref bool aMultiscopicMensurationCapable,
                                               ref bool aShadowMensurationCapable,
                                               ref bool aStereoscopicMensurationCapable,
                                               string aImageSegmentID,
                                               string aSensorModel)
        {
            return GetMensurationCapabilities(ref aErrorPropagationCapable, ref aMonoscopicMensurationCapable,
                                              ref aMultiscopicMensurationCapable, ref aShadowMensurationCapable,
                                              ref aStereoscopicMensurationCapable, GetImageSegmentIndex(aImageSegmentID), aSensorModel);
        }
    }
}
