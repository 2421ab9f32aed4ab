/*
 * Groups a non-empty list of TRE view models under a non-blank name. It exposes them both as a
 * plain list and as data-field children, so the group can sit as a branch in a data-field tree.
 * The constructor throws on invalid input; afterwards the stored list is only read, and each list
 * getter returns a new list.
 */
using System;
using System.Collections.Generic;
using ESRI.SensorModel.CSM.Model;

namespace ESRI.SensorModel.CSM.ViewModel
{
    public sealed class TREViewModelCollection: IDataFieldViewModel, ITREViewModel
    {
        /// <summary>
        /// Filled by the constructor with the caller's entries; the caller's list object itself is
        /// not kept, so later changes to it do not affect this collection.
        /// </summary>
        private List<TREViewModel> m_TREViewModels;

        private string m_name;

        private TREViewModelCollection()
        {
        }

        public TREViewModelCollection(List<TREViewModel> aTreVMs, string aName)
        {
            // The name is trimmed first, so a name of "  " counts as blank and the constructor
            // throws.
            m_name = aName != null ? aName.Trim() : "";

            // The constructor throws unless the list is non-null and non-empty and the trimmed
            // name is non-empty; every failed check falls through to the throw.
            if ((aTreVMs != null) && (aTreVMs.Count > 0))
            {
                if ((m_TREViewModels = new List<TREViewModel>()) != null)
                {
                    if (m_name.Length > 0)
                    {
                        m_TREViewModels.Clear();
                        bool isOK = true;

                        // A null element stops the copy and leads to the throw, so [a, null] is
                        // rejected even though a was already copied.
                        for (int i = 0; (i < aTreVMs.Count) && (isOK == true); i++)
                        {
                            if ((isOK = (aTreVMs[i] != null)) == true)
                            {
                                m_TREViewModels.Add(aTreVMs[i]);
                            }
                        }

                        if (isOK == true)
                        {
                            return;
                        }
                    }
                }
            }

            throw new ArgumentException("ERROR: Invalid input parameter(s).");
        }

        public int Count
        {
            get { return m_TREViewModels == null ? 0 : m_TREViewModels.Count; }
            private set { ; }
        }

        public string DataFieldName
        {
            // Mirrors Name, so the tree shows the collection under its own name.
            get { return Name; }
            private set { ; }
        }

        public List<IDataFieldViewModel> DataFieldViewModelSubdataset
        {
            get
            {
                bool isOK = true;
               // Returns null rather than a partial list if a stored entry is null; otherwise each
               // entry is added as a child data field.
               List<IDataFieldViewModel> subdataset = new List<IDataFieldViewModel>();

                if ((m_TREViewModels != null) && (m_TREViewModels.Count > 0) && (subdataset != null))
                {
                    IDataFieldViewModel dfvm = null;

                    for (int i = 0; (i < m_TREViewModels.Count) && (isOK == true); i++)
                    {
                        dfvm = m_TREViewModels[i];

                        if ((isOK = (dfvm != null)) == true)
                        {
                            subdataset.Add(dfvm);
                        }

                        dfvm = null;
                    }
                }

                return isOK == false ? null : subdataset;
            }

            private set { ; }
        }

        public string Name
        {
            get { return m_name; }
            private set { ; }
        }

        public List<TREViewModel> TREViewModels
        {
            get
            {
                // Returns a copy, so callers who add to or remove from the result leave this
                // collection unchanged.
                List<TREViewModel> treVMSCopy = new List<TREViewModel>();

                if ((m_TREViewModels != null) && (m_TREViewModels.Count > 0) && (treVMSCopy != null))
                {
                    for (int i = 0; i < m_TREViewModels.Count; i++)
                    {
                        treVMSCopy.Add(m_TREViewModels[i]);
                    }
                }

                return treVMSCopy;
            }

            private set { ; }
        }
    }
}
