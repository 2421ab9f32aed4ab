using System;
using System.Collections.Generic;

namespace ESRI.SensorModel.CSM.ViewModel
{
    // This class is provided to represent a NITF (Image Support Data) View Model collection implementation.
    public class ISDViewModelNITFCollection : ISDViewModelCollection
    {
        // Default constructor
        protected ISDViewModelNITFCollection() : base()
        {
        }

        // Final (specific) constructor with required parameter(s).
        public ISDViewModelNITFCollection(List<ISDViewModelNITF> aISDViewModelNITFCollection, String aCollectionName) : base()
        {
            String collectionName = ((aCollectionName != null) ? aCollectionName.Trim() :
                                                                 "");

            // A blank or null name leaves the base class default name unchanged.
            if (collectionName.Length > 0)
            {
                m_collectionName = collectionName;
            }

            m_isdType = ISDViewModelCnst.STR_SUPPORTED_ISD_RASTER_FORMAT_NITF;

            bool bValid = true;

            // Every contained ISD View Model must be a valid NITF ISD View Model.

            if (aISDViewModelNITFCollection != null)
            {
                ImageSupportDataViewModel isdVM = null;

                String isdType = null;

                for (int count = 0; count < aISDViewModelNITFCollection.Count && bValid; count++)
                {
                    // The whole collection is rejected on the first null entry or on an entry
                    // whose ISD type is not NITF; entries added before that stay in m_isdList, but
                    // the constructor throws.
                    if ((bValid = ((isdVM = aISDViewModelNITFCollection[count]) != null && (isdType = isdVM.ISDType) != null &&
                        isdType.CompareTo(m_isdType) == 0)))
                    {
                        m_isdList.Add(isdVM);
                    }
                }
            }

            if (!bValid)
            {
                throw new ArgumentException("ERROR: null/Invalid required input parameter(s).");
            }
        }

        // Returns (Exhaustive) List<> of valid NITF unique ISD View Models contained within this collection.
        // Exhaustive because the List<> returned is a copy of available/valid ISD NITF View Models.
        public List<ISDViewModelNITF> ISDNITFViewModels
        {
            get
            {
                // A new list is returned on every get, so callers can change it without affecting
                // the collection; after cleanup it is empty.
                List<ISDViewModelNITF> isdNITFViewModels = new List<ISDViewModelNITF>();

                if (isdNITFViewModels != null && !m_ISDViewModelCollectionCleaned && m_isdList != null)
                {
                    for (int count = 0; count < m_isdList.Count; count++)
                    {
                        // Entries pass through as ISDViewModelNITF; the constructor accepted only
                        // ISDViewModelNITF items.
                        isdNITFViewModels.Add(m_isdList[count] as ISDViewModelNITF);
                    }
                }

                return isdNITFViewModels;
            }

            private set { }
        }
    }
}
