using System.Collections.Generic;
using System.IO;

namespace ESRI.SensorModel.CSM.Model
{
    /// <summary>
    /// What is known of one installed CSM plugin; after Cleanup every getter returns null or 0.
    /// </summary>
    public sealed class CsmPluginInfoModel
    {
        private Csm.Plugin m_plugin;

        public CsmPluginInfoModel(Csm.Plugin aPlugin)
        {
            m_plugin = aPlugin;
        }

        public string GetPluginName()
        {
            return (m_plugin != null) ? m_plugin.PluginName : null;
        }

        public string GetManufacturer()
        {
            return (m_plugin != null) ? m_plugin.Manufacturer : null;
        }

        public string GetPluginReleaseDate()
        {
            return (m_plugin != null) ? m_plugin.ReleaseDate : null;
        }

        public string GetDescription()
        {
            return (m_plugin != null) ? m_plugin.Description : null;
        }

        public string GetSensorCategory()
        {
            return (m_plugin != null) ? m_plugin.SensorCategory : null;
        }

        public string GetSensorType()
        {
            return (m_plugin != null) ? m_plugin.SensorType : null;
        }

        public int GetNumOfSensorModels()
        {
            return (m_plugin != null) ? m_plugin.ModelNames.Count : 0;
        }

        public List<string> GetAllSensorModelNames()
        {
            return (m_plugin != null) ? new List<string>(m_plugin.ModelNames) : null;
        }

        /// <summary>
        /// The file name of the library (assembly) that holds the plugin.
        /// </summary>
        public string GetLibraryName()
        {
            return (m_plugin != null) ? Path.GetFileName(m_plugin.GetType().Assembly.Location) : null;
        }

        /// <summary>
        /// The folder of the library (assembly) that holds the plugin.
        /// </summary>
        public string GetLibraryDirectory()
        {
            return (m_plugin != null) ? Path.GetDirectoryName(m_plugin.GetType().Assembly.Location) : null;
        }

        public void Cleanup()
        {
            m_plugin = null;
        }
    }
}
