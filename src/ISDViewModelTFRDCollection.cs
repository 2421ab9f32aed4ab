/*
 * Builds a collection of image support data view models that accepts only entries whose ISDType
 * equals the TFRD raster format constant. The constructor sets the collection name and type,
 * copies matching entries into the inherited list and throws on the first invalid entry.
 * ISDTFRDViewModels hands the stored entries back typed as ISDViewModelTFRD.
 */
using System;
using System.Collections.Generic;

namespace ESRI.SensorModel.CSM.ViewModel
{
    //
    // ISDViewModelTFRDCollection class
    //
    public class ISDViewModelTFRDCollection : ISDViewModelCollection
    {
        protected ISDViewModelTFRDCollection()
        {
        }

        public ISDViewModelTFRDCollection(List<ISDViewModelTFRD> aISDViewModelTFRDCollection, string aCollectionName)
        {
            // The name is trimmed; a null or blank name leaves the inherited collection name
            // unchanged.
            string collName = aCollectionName != null ? aCollectionName.Trim() : "";

            if (collName.Length > 0)
            {
                m_collectionName = collName;
            }

            m_isdType = ISDViewModelCnst.STR_SUPPORTED_ISD_RASTER_FORMAT_TFRD;
            bool isOK = true;

            // A null input list is accepted and produces an empty collection.
            if (aISDViewModelTFRDCollection != null)
            {
                ImageSupportDataViewModel isdVM = null;
                string isdType = null;

                // The loop stops at the first null entry, null type or type mismatch, and the
                // constructor then throws; for example [TFRD, null, TFRD] adds the first entry,
                // stops at index 1 and throws.
                for (int i = 0; (i < aISDViewModelTFRDCollection.Count) && (isOK == true); i++)
                {
                    isdVM = aISDViewModelTFRDCollection[i];

                    if ((isdVM != null) && ((isdType = isdVM.ISDType) != null))
                    {
                        isOK = isdType.CompareTo(m_isdType) == 0;
                    }
                    else
                    {
                        isOK = false;
                    }

                    if (isOK == true)
                    {
                        m_isdList.Add(isdVM);
                    }
                }
            }

            if (isOK == true)
            {
                return;
            }

            throw new ArgumentException("ERROR: NULL/Invalid required input parameter(s).");
        }

        public List<ISDViewModelTFRD> ISDTFRDViewModels
        {
            get
            {
                // A new list is built on each call, so changes to it do not touch the stored
                // entries; it stays empty once the base collection is marked cleaned.
                List<ISDViewModelTFRD> isdTFRDVMsColl = new List<ISDViewModelTFRD>();

                if ((isdTFRDVMsColl != null) && (m_ISDViewModelCollectionCleaned != true) && (m_isdList != null))
                {
                    for (int i = 0; i < m_isdList.Count; i++)
                    {
                        // The cast uses as, which gives null for any stored entry that is not an
                        // ISDViewModelTFRD.
                        isdTFRDVMsColl.Add(m_isdList[i] as ISDViewModelTFRD);
                    }
                }

                return isdTFRDVMsColl;
            }

            private set { ; }
        }
    }
}
