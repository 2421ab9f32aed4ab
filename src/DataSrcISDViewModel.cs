/*
 * Keeps the NITF files loaded in a session and the installed CSM plugins, and exposes both as view
 * model lists for a bound view. The constructor wraps every plugin model from the factory in a
 * view model and puts them all in one collection. LoadISD resolves a path, reuses an already
 * loaded file or reads it through ISDModelFactory, and appends the new view model to m_nitfISDs.
 * RemoveISD drops and disposes one. After either change, ListsChanged rebuilds the NITF collection
 * and raises PropertyChanged for the counts and lists, so a bound tree refreshes. The TFRD
 * collection starts empty and no code here adds to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using ESRI.SensorModel.CSM.Model;

namespace ESRI.SensorModel.CSM.ViewModel
{
    /// <summary>
    /// The data source of the view: the loaded Image Support Data (ISD) files, grouped by format,
    /// and the installed CSM plugins. It creates the NITF view models from the files it loads.
    /// </summary>
    public sealed class DataSrcISDViewModel : IDataSrcISDViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The one list of loaded NITF view models, in load order; the NITF collection is always
        /// rebuilt from it rather than edited.
        /// </summary>
        private List<ISDViewModelNITF> m_nitfISDs = new List<ISDViewModelNITF>();

        private ISDViewModelNITFCollection m_nitfCollection;

        /// <summary>
        /// Created once around an empty list; CountTFRD stays 0 unless that collection is filled
        /// elsewhere.
        /// </summary>
        private ISDViewModelTFRDCollection m_tfrdCollection = new ISDViewModelTFRDCollection(new List<ISDViewModelTFRD>(), ISDViewModelCnst.STR_ISD_SET_TFRD);

        private List<CsmPluginInfoViewModelCollection> m_csmPluginsInfo = new List<CsmPluginInfoViewModelCollection>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reads the installed CSM plugins.
        /// </summary>
        public DataSrcISDViewModel()
        {
            List<CsmPluginInfoViewModel> plugins = new List<CsmPluginInfoViewModel>();
            foreach (CsmPluginInfoModel pluginModel in ISDModelFactory.GetCsmPluginInfoModels())
            {
                plugins.Add(new CsmPluginInfoViewModel(pluginModel));
            }
            m_csmPluginsInfo.Add(new CsmPluginInfoViewModelCollection(plugins));
            // Built here from the still empty list; ListsChanged replaces this object after each
            // load or removal.
            m_nitfCollection = new ISDViewModelNITFCollection(m_nitfISDs, ISDViewModelCnst.STR_ISD_SET_NITF);
        }

        public int Count
        {
            // The sum over both formats, e.g. two loaded NITF files and an empty TFRD set give 2.
            get { return CountNITF + CountTFRD; }
        }

        public int CountNITF
        {
            get { return m_nitfISDs.Count; }
        }

        public int CountTFRD
        {
            get { return m_tfrdCollection.Count; }
        }

        public List<CsmPluginInfoViewModelCollection> CSMPluginsInfo
        {
            // A new list is returned, so callers cannot add or remove plugin collections, though
            // the collections in it are the shared ones.
            get { return new List<CsmPluginInfoViewModelCollection>(m_csmPluginsInfo); }
        }

        public string DatasetName
        {
            get { return ISDViewModelCnst.STR_ISD_SET; }
        }

        public string DatasetNameNITF
        {
            get { return ISDViewModelCnst.STR_ISD_SET_NITF; }
        }

        public string DatasetNameTFRD
        {
            get { return ISDViewModelCnst.STR_ISD_SET_TFRD; }
        }

        public List<ISDViewModelCollection> ISDViewModels
        {
            // Each get builds a new list around the current m_nitfCollection, so after
            // ListsChanged replaces that object the binding receives the fresh one.
            get { return new List<ISDViewModelCollection> { m_nitfCollection, m_tfrdCollection }; }
        }

        public List<ISDViewModelNITFCollection> NITFISDViewModels
        {
            get { return new List<ISDViewModelNITFCollection> { m_nitfCollection }; }
        }

        public ISDViewModelNITF NITFISDNodeMouseRightButtonDown { get; set; }

        public List<ISDViewModelTFRDCollection> TFRDISDViewModels
        {
            get { return new List<ISDViewModelTFRDCollection> { m_tfrdCollection }; }
        }

        public bool IsLoadedISD(ImageSupportDataViewModel aISD)
        {
            // Only NITF view models can count as loaded; any other ISD type gives false.
            return aISD is ISDViewModelNITF && m_nitfISDs.Contains((ISDViewModelNITF)aISD);
        }

        /// <summary>
        /// Loads a NITF 2.0, 2.1 or NSIF 1.0 file and returns its view model; the one already loaded
        /// for the same file; or null for a file that cannot be read.
        /// </summary>
        public ISDViewModelNITF LoadISD(string aFqISDFileName)
        {
            string fqFileName;
            try
            {
                // GetFullPath throws for an empty or malformed path; any such exception makes the
                // load return null instead of propagating. The full path is also the key for the
                // duplicate check below.
                fqFileName = Path.GetFullPath(aFqISDFileName);
            }
            catch (Exception)
            {
                return null;
            }
            // Paths are compared ordinally, so names differing only in case count as different
            // files; on a match the existing view model is returned and nothing is added or
            // notified.
            foreach (ISDViewModelNITF loaded in m_nitfISDs)
            {
                if (string.Compare(loaded.FullyQualifiedISDFileName, fqFileName, StringComparison.Ordinal) == 0)
                {
                    return loaded;
                }
            }

            ISDViewModelNITF isd = null;
            try
            {
                // The factory returns null for an unsupported profile or a malformed file; both
                // casts then give null and isd stays null.
                ImageSupportDataModel model = ISDModelFactory.CreateISDModel(fqFileName);
                ISDModelNITF20 model20 = model as ISDModelNITF20;
                ISDModelNITF21 model21 = model as ISDModelNITF21;
                if (model20 != null)
                {
                    // NITF 2.1 and NSIF 1.0 files both arrive as ISDModelNITF21, so only two view
                    // model types are needed.
                    isd = new ISDViewModelNITF20(ref model20);
                }
                else if (model21 != null)
                {
                    isd = new ISDViewModelNITF21(ref model21);
                }
            }
            catch (ArgumentException)
            {
            }
            // A null model or an ArgumentException caught above leaves isd null, so nothing is
            // added and the caller gets null.
            if (isd != null)
            {
                m_nitfISDs.Add(isd);
                ListsChanged();
            }
            return isd;
        }

        /// <summary>
        /// Disposes a loaded ISD and drops it; false when it is not loaded.
        /// </summary>
        public bool RemoveISD(ImageSupportDataViewModel aISD)
        {
            // Anything not in the loaded list gives false, so a second removal of the same view
            // model does not dispose it again.
            if (!IsLoadedISD(aISD))
            {
                return false;
            }
            m_nitfISDs.Remove((ISDViewModelNITF)aISD);
            // The view model leaves the list before it is disposed, so no bound list built
            // afterwards includes it.
            aISD.Dispose();
            ListsChanged();
            return true;
        }

        // Rebuilds the NITF collection and tells a bound tree.
        private void ListsChanged()
        {
            // A new collection object gives a changed reference for ISDViewModels and
            // NITFISDViewModels, which the notifications below announce.
            m_nitfCollection = new ISDViewModelNITFCollection(m_nitfISDs, ISDViewModelCnst.STR_ISD_SET_NITF);
            foreach (string property in new string[] { "Count", "CountNITF", "ISDViewModels", "NITFISDViewModels" })
            {
                // The handler is read into a local on each pass, so a subscriber removed between
                // the check and the call does not cause a null invocation.
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(property));
                }
            }
        }
    }
}
