using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ESRI.SensorModel.CSM.Model
{
    /// <summary>
    /// Recognises and reads Image Support Data (ISD) files, and lists the installed CSM plugins.
    /// </summary>
    public sealed class ISDModelFactory
    {
        private ISDModelFactory()
        {
        }

        // The first 9 bytes of a file: its profile name and version.
        private static string ReadFileProfile(string aFqFileName)
        {
            try
            {
                if (aFqFileName != null && File.Exists(aFqFileName))
                {
                    byte[] profile = new byte[9];
                    using (FileStream stream = new FileStream(aFqFileName, FileMode.Open, FileAccess.Read))
                    {
                        if (stream.Read(profile, 0, profile.Length) == profile.Length)
                        {
                            return Encoding.ASCII.GetString(profile);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// "NITF" for an existing NITF 2.0, NITF 2.1 or NSIF 1.0 file; else null.
        /// </summary>
        public static string IsSupportedISDFile(string aFqFileName)
        {
            string profile = ReadFileProfile(aFqFileName);
            return (profile == "NITF02.00" || profile == "NITF02.10" || profile == "NSIF01.00") ?
                   ISDModelCnst.StrSupportedISDRasterFormatNITF() : null;
        }

        public static string GetHighestClassificationLevel()
        {
            return ISDModelCnst.StrSCTopSecret();
        }

        /// <summary>
        /// The model read from the file: an ISDModelNITF20 or ISDModelNITF21, or null for a file
        /// that is not a supported, well-formed NITF file.
        /// </summary>
        public static ImageSupportDataModel CreateISDModel(string aFqFileName)
        {
            string profile = ReadFileProfile(aFqFileName);
            try
            {
                if (profile == "NITF02.00")
                {
                    return new ISDModelNITF20(aFqFileName);
                }
                if (profile == "NITF02.10" || profile == "NSIF01.00")
                {
                    return new ISDModelNITF21(aFqFileName, profile == "NSIF01.00");
                }
            }
            catch (FormatException)
            {
            }
            catch (IOException)
            {
            }
            return null;
        }

        /// <summary>
        /// One plugin information model per installed CSM plugin.
        /// </summary>
        public static List<CsmPluginInfoModel> GetCsmPluginInfoModels()
        {
            List<CsmPluginInfoModel> models = new List<CsmPluginInfoModel>();
            foreach (Csm.Plugin plugin in Csm.Plugin.GetList())
            {
                models.Add(new CsmPluginInfoModel(plugin));
            }
            return models;
        }
    }
}
