/*
 * Groups several NITFStdDataSegmentViewModel instances of the same type under one name, as a
 * second implementation of INITFStdDataSegmentViewModel. The constructor takes the first segment's
 * trimmed Type as the group type and copies segments while each is non-null with that exact Type.
 * It then takes the name from the argument, or from the first segment when the argument is null.
 * Any failed check throws ArgumentException, so a constructed instance holds at least one segment,
 * a non-empty type and a non-empty name.
 */
using System.Collections.Generic;

namespace ESRI.SensorModel.CSM.ViewModel
{
    /// <summary>
    /// A view-model class that contains NITFStdDataSegmentViewModel instances or NITF channels.
    /// </summary>
    public sealed class NITFStdDataSegmentViewModelCollection : INITFStdDataSegmentViewModel
    {
        #region Constructors

        private NITFStdDataSegmentViewModelCollection() { }
        public NITFStdDataSegmentViewModelCollection(List<NITFStdDataSegmentViewModel> aNITFStdDataSegmentVMs, string aName)
        {
            if (aNITFStdDataSegmentVMs != null && aNITFStdDataSegmentVMs.Count > ISDViewModelCnst.INT_ZERO)
            {
                bool resCheck = (this.m_nitfStdDataSegmentViewModels = new List<NITFStdDataSegmentViewModel>()) != null;

                if (resCheck == true)
                {
                    this.m_nitfStdDataSegmentViewModels.Clear();

                    // A null first entry leaves m_type null, which fails the check that follows
                    // and leads to the exception.
                    if (aNITFStdDataSegmentVMs[ISDViewModelCnst.INT_ZERO] != null)
                    {
                        if ((m_type = aNITFStdDataSegmentVMs[ISDViewModelCnst.INT_ZERO].Type) != null)
                        {
                            this.m_type = this.m_type.Trim();
                        }
                    }
                    resCheck = this.m_type != null && this.m_type.Length > ISDViewModelCnst.INT_ZERO;

                    string dataGroupID = null;
                    for (int dataSegIndex = ISDViewModelCnst.INT_ZERO; dataSegIndex < aNITFStdDataSegmentVMs.Count && resCheck != false; dataSegIndex++)
                    {
                        // Stops at the first null segment or mismatched Type. For example, types
                        // [A, A, B] copy two segments and then throw.
                        resCheck = aNITFStdDataSegmentVMs[dataSegIndex] != null && (dataGroupID = aNITFStdDataSegmentVMs[dataSegIndex].Type) != null ? this.m_type.CompareTo(dataGroupID) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL : false;
                        if (resCheck == true)
                        {
                            this.m_nitfStdDataSegmentViewModels.Add(aNITFStdDataSegmentVMs[dataSegIndex]);
                        }
                    }

                    if (resCheck == true)
                    {
                        // A given name takes precedence over the first segment's Name even when it
                        // trims to empty. In that case the check below throws rather than falling
                        // back.
                        this.m_name = aName != null ? aName.Trim() : this.m_nitfStdDataSegmentViewModels[ISDViewModelCnst.INT_ZERO].Name;
                        if (this.m_name != null)
                        {
                            this.m_name = this.m_name.Trim();
                        }

                        if (this.m_name != null && this.m_name.Length > ISDViewModelCnst.INT_ZERO)
                        {
                            return;
                        }
                    }
                }
            }

            throw new System.ArgumentException("ERROR: Invalid input parameter(s).");
        }

        #endregion
        #region DataFields

        private List<NITFStdDataSegmentViewModel> m_nitfStdDataSegmentViewModels;

        private string m_name;
        private string m_type;

        #endregion
        #region Properties

        public int Count
        {
            get { return this.m_nitfStdDataSegmentViewModels != null ? this.m_nitfStdDataSegmentViewModels.Count : 0; }
            private set { }
        }
        public string Name
        {
            get { return this.m_name; }
			private set { }
        }
        /// <summary>
        /// Returns a new list holding the same segment references on each read, so changing the
        /// returned list does not change this collection.
        /// </summary>
        public List<NITFStdDataSegmentViewModel> NITFStdDataSegmentViewModels
        {
            get
            {
                List<NITFStdDataSegmentViewModel> ndsVM = new List<NITFStdDataSegmentViewModel>();

                if (this.m_nitfStdDataSegmentViewModels != null && this.m_nitfStdDataSegmentViewModels.Count > ISDViewModelCnst.INT_ZERO && ndsVM != null)
                {
                    for (int ndsIndex = ISDViewModelCnst.INT_ZERO; ndsIndex < this.m_nitfStdDataSegmentViewModels.Count; ndsIndex++)
                    {
                        ndsVM.Add(this.m_nitfStdDataSegmentViewModels[ndsIndex]);
                    }
                }

                return ndsVM;
            }
            private set { }
        }
        public string Type
        {
            get { return this.m_type; }
            private set { }
        }

        #endregion
    }
}
