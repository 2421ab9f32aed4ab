/*
 * Holds the view-model for one NITF standard data segment. Its header fields live in the base
 * collection, and it also keeps the TRE view-models from the segment's own TRE area and from its
 * overflow area. The constructor accepts only a fixed set of segment header strings and one of
 * three supported version constants. It copies both TRE lists through validating helpers and
 * throws ArgumentException if any check fails. Later, callers set SegmentIndex, DataSegmentID,
 * SecurityClassification and SensorModelInfo, which feed DisplayHeader and DefaultToolTip. The TRE
 * getters build a new list on each read, wrapping two or more TREs in a TREViewModelCollection and
 * passing a single TRE through as it is.
 */
using System.Collections.Generic;
using System;

namespace ESRI.SensorModel.CSM.ViewModel
{
    /// <summary>
    /// A data collection class that defines the binding of runtime model and view-model storing information of an one of NITF data segments.
    /// </summary>
    public sealed class NITFStdDataSegmentViewModel : DataFieldViewModelCollection, INITFStdDataSegmentViewModel
    {
        #region DataFields

        /// <summary>
        /// Set once by Cleanup. While it is true, the TRE getters stop reading the TRE lists and
        /// the two setup helpers refuse to build them.
        /// </summary>
        private bool m_NITFStdDataSegmentViewModelCleaned = false;

        /// <summary>
        /// Stays unknown until the constructor accepts a version, so DisplayHeader adds no field
        /// label for an unrecognised version.
        /// </summary>
        private int m_NITFVersion = ISDViewModelCnst.NITF_VERSION_NUMBER_UNKNOWN;
        /// <summary>
        /// A value of -1 means no index has been assigned. SegmentIndex ignores negative values, so
        /// once set the index stays at zero or above, and DisplayHeader appends it only then.
        /// </summary>
        private int m_segmentIndex = -1;

        /// <summary>
        /// Filled only for image segments, through the SensorModelInfo setter, and read by
        /// DefaultToolTip.
        /// </summary>
        private List<SensorModelInfoViewModel> m_sensorModelInfoViewModels;
        /// <summary>
        /// TREs from the segment's overflow area, or null when the constructor received none.
        /// Cleanup nulls its entries but keeps the list.
        /// </summary>
        private List<TREViewModel> m_DataSegmentOverFlowTREs;
        /// <summary>
        /// TREs from the segment's own TRE area, or null when the constructor received none. Only
        /// these TREs, not the overflow ones, go into NITFStdDataSegmentFieldViewModels.
        /// </summary>
        private List<TREViewModel> m_DataSegmentTREs;

        /// <summary>
        /// Stays null until DataSegmentID receives a non-blank value. DisplayHeader adds the ID
        /// part only when this field is set.
        /// </summary>
        private string m_dataSegmentID;
        private string m_segmentSecurityClassification = ISDViewModelCnst.STR_UPPER_UNKNOWN;

        #endregion
        #region Constructors

        /// <summary>
        /// Hidden, so outside code must go through the validating constructor below.
        /// </summary>
        private NITFStdDataSegmentViewModel() : base() { }
        internal NITFStdDataSegmentViewModel(int aNITFVersionNumber, List<TREViewModel> aDSTreDataVMCollections, List<TREViewModel> aOverflowTreDataVMCollections, string aCollectionHeader, string aDataGroupID) : base(aCollectionHeader, aDataGroupID)
        {
            // The && chain runs left to right and stops at the first failing test: header match,
            // then the own-TRE copy, then the overflow copy, then the version. The version is
            // assigned to m_NITFVersion inside the last test, so an earlier failure leaves it
            // unknown. Null or empty TRE lists pass, because both helpers return true for them.
            if (
                this.m_collectionHeader != null &&
               (
                 this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_DATA_EXTENSION_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL ||
                 this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_GRAPHIC_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL ||
                 this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_IMAGE_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL ||
                 this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_LABEL_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL ||
                 this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_NITF_FILE_HEADER) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL ||
                 this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_RESERVED_EXTENSION_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL ||
                 this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_RESERVED_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL ||
                 this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_SYMBOL_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL ||
                 this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_TEXT_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL
               ) &&
                this.SetDataSegmentTREMetadataViewModel(aDSTreDataVMCollections) == true &&
                this.SetOverflowTREMetadataViewModel(aOverflowTreDataVMCollections) == true &&
              ((this.m_NITFVersion = aNITFVersionNumber) == ISDViewModelCnst.NITF_VERSION_NUMBER_20 || this.m_NITFVersion == ISDViewModelCnst.NITF_VERSION_NUMBER_21 || this.m_NITFVersion == ISDViewModelCnst.NSIF_VERSION_NUMBER_10)
                )
             {
                 return;
             }

            // Reached when the header is null or not recognised, when a TRE entry is rejected by a
            // helper, or when the version is unsupported.
            throw new System.ArgumentException("ERROR: Invalid/unsupported NITF standard data segment header string and/or input TRE View-Model objects.");
        }

        #endregion
        #region Properties

        /// <summary>
        /// The setter trims the input and ignores null or blank values, keeping the previous ID.
        /// For example, "  IMG01 " is stored as "IMG01", while "   " leaves the stored ID
        /// unchanged.
        /// </summary>
        internal string DataSegmentID
        {
            get { return this.m_dataSegmentID; }
            set
            {
                string segTemp = value != null ? value.Trim() : ISDViewModelCnst.STR_EMPTY;
                if (segTemp.Length > ISDViewModelCnst.INT_ZERO)
                {
                    this.m_dataSegmentID = segTemp;
                }
            }
        }

        /// <summary>
        /// Builds a new list on each read. With two or more own TREs it holds one
        /// TREViewModelCollection grouping them; with exactly one, that TRE itself; with none, or
        /// after Cleanup, it stays empty. Null is returned only when the single entry is null or an
        /// exception is caught.
        /// </summary>
        public List<ITREViewModel> DataSegmentTREDataFieldViewModels
        {
            get
            {
                #region Data Members

                bool resCheck = true;

                List<ITREViewModel> iTREVMs = new List<ITREViewModel>();
                TREViewModelCollection treVMCollection = null;

                #endregion

                try
                {
                    if (this.m_NITFStdDataSegmentViewModelCleaned == false && iTREVMs != null && this.m_DataSegmentTREs != null && this.m_DataSegmentTREs.Count > ISDViewModelCnst.INT_ZERO)
                    {
                        if (this.m_DataSegmentTREs.Count > ISDViewModelCnst.INT_ONE)
                        {
                            resCheck = (treVMCollection = new TREViewModelCollection(this.m_DataSegmentTREs, ISDViewModelCnst.STR_NITF_TRE_GROUP)) != null;
                            if (resCheck == true)
                            {
                                iTREVMs.Add(treVMCollection); treVMCollection = null;
                            }
                        }
                        else if ((resCheck = this.m_DataSegmentTREs[ISDViewModelCnst.INT_ZERO] != null) == true)
                        {
                            iTREVMs.Add(this.m_DataSegmentTREs[ISDViewModelCnst.INT_ZERO]);
                        }
                    }

                    if (resCheck == true)
                    {
                        return iTREVMs;
                    }
                }
                catch (System.Exception) { }
                return null;

            }
            private set { }
        }
        /// <summary>
        /// Starts with the classification and the base field count. For image segments only, it
        /// then adds one line per sensor model that has a non-empty name, with its plugin DLL
        /// appended when that is non-empty. When the list is null or empty it writes NONE instead.
        /// </summary>
        public string DefaultToolTip
        {
            get
            {
                string toolTip = "security classification: " + this.SecurityClassification + " | number of fields: " + this.NumberOfFields;

                // m_collectionHeader is non-null here, because the constructor rejects a null
                // header.
                if (this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_IMAGE_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL)
                {
                    int sensorModelsCount = this.m_sensorModelInfoViewModels != null ? this.m_sensorModelInfoViewModels.Count : ISDViewModelCnst.INT_ZERO;

                    if (sensorModelsCount > ISDViewModelCnst.INT_ZERO)
                    {
                        toolTip = toolTip + "\n\nAvailable Community Sensor Model(s):";

                        SensorModelInfoViewModel smVM = null;
                        string smPluginName = null, smName = null;

                        for (int smCtr = ISDViewModelCnst.INT_ZERO; smCtr < sensorModelsCount; smCtr++)
                        {
                            // Entries with a null or empty name are skipped, so the tooltip can
                            // list fewer models than sensorModelsCount.
                            if ((smVM = this.m_sensorModelInfoViewModels[smCtr]) != null)
                            {
                                if ((smName = smVM.SensorModelName) != null && smName.Length > ISDViewModelCnst.INT_ZERO)
                                {
                                    toolTip = toolTip + "\n- sensor model: " + smName;
                                    if ((smPluginName = smVM.ContainerDLLName) != null && smPluginName.Length > ISDViewModelCnst.INT_ZERO)
                                    {
                                        toolTip = toolTip + " | plugin dll: " + smPluginName;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        toolTip = toolTip + "\n\nAvailable Sensor Model(s): NONE";
                    }
                }

                return toolTip;
            }
            private set {; }
        }
        /// <summary>
        /// Appends the segment index and, for segment types that have an ID field, the field's
        /// label plus the stored ID. For example, an image segment with index 2 and ID "A1" under
        /// version 21 becomes header + " 2  (" + the IID1 label + ": A1)". Nothing is added while
        /// the index is negative, and the file header passes through unchanged.
        /// </summary>
        public string DisplayHeader
        {
            get
            {
                string header = this.CollectionHeader;

                if (this.m_segmentIndex >= ISDViewModelCnst.INT_ZERO)
                {
                    // Data extension and image segments choose the ID label by version. Graphic,
                    // label, symbol and text segments each use one fixed label whatever the
                    // version.
                    if (this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_DATA_EXTENSION_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL)
                    {
                        // SegmentIndex is non-negative here; for example, index 0 adds " 0".
                        header += " " + this.SegmentIndex.ToString();
                        if (this.m_dataSegmentID != null)
                        {
                            if (this.m_NITFVersion == ISDViewModelCnst.NITF_VERSION_NUMBER_20)
                            {
                                header += "  (" + ISDViewModelCnst.NITF20_DES_FIELD_DESTAG + ": " + this.DataSegmentID + ")";
                            }
                            else if (this.m_NITFVersion == ISDViewModelCnst.NITF_VERSION_NUMBER_21 || this.m_NITFVersion == ISDViewModelCnst.NSIF_VERSION_NUMBER_10)
                            {
                                header += "  (" + ISDViewModelCnst.NITF21_DES_FIELD_DESID + ": " + this.DataSegmentID + ")";
                            }
                        }
                    }
                    else if (this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_GRAPHIC_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL)
                    {
                        header += " " + this.SegmentIndex.ToString();
                        if (this.m_dataSegmentID != null)
                        {
                            header += "  (" + ISDViewModelCnst.NITF21_GS_FIELD_SID + ": " + this.DataSegmentID + ")";
                        }
                    }
                    else if (this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_IMAGE_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL)
                    {
                        header += " " + this.SegmentIndex.ToString();
                        if (this.m_dataSegmentID != null)
                        {
                            if (this.m_NITFVersion == ISDViewModelCnst.NITF_VERSION_NUMBER_20)
                            {
                                header += "  (" + ISDViewModelCnst.NITF20_IS_FIELD_IID + ": " + this.DataSegmentID + ")";
                            }
                            else if (this.m_NITFVersion == ISDViewModelCnst.NITF_VERSION_NUMBER_21 || this.m_NITFVersion == ISDViewModelCnst.NSIF_VERSION_NUMBER_10)
                            {
                                header += "  (" + ISDViewModelCnst.NITF21_IS_FIELD_IID1 + ": " + this.DataSegmentID + ")";
                            }
                        }
                    }
                    else if (this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_LABEL_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL)
                    {
                        header += " " + this.SegmentIndex.ToString();
                        if (this.m_dataSegmentID != null)
                        {
                            header += "  (" + ISDViewModelCnst.NITF20_LS_FIELD_LID + ": " + this.DataSegmentID + ")";
                        }
                    }
                    else if (this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_RESERVED_EXTENSION_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL)
                    {
                        // Reserved extension segments and reserved segments show only the index,
                        // never the ID.
                        header += " " + this.SegmentIndex.ToString();
                    }
                    else if (this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_RESERVED_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL)
                    {
                        header += " " + this.SegmentIndex.ToString();
                    }
                    else if (this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_SYMBOL_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL)
                    {
                        header += " " + this.SegmentIndex.ToString();
                        if (this.m_dataSegmentID != null)
                        {
                            header += "  (" + ISDViewModelCnst.NITF20_SS_FIELD_SID + ": " + this.DataSegmentID + ")";
                        }
                    }
                    else if (this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_TEXT_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL)
                    {
                        header += " " + this.SegmentIndex.ToString();
                        if (this.m_dataSegmentID != null)
                        {
                            header += "  (" + ISDViewModelCnst.NITF_TS_FIELD_TEXTID + ": " + this.DataSegmentID + ")";
                        }
                    }
                }
                return header;
            }
            private set {; }
        }
        public string Name
        {
            // Equals CollectionHeader. NITFStdDataSegmentViewModelCollection falls back to this
            // value when no name is given.
            get { return this.CollectionHeader; }
            private set { }
        }
        /// <summary>
        /// Copies the base fields into a new list only while each one is a NITFDataFieldViewModel.
        /// The loop stops at the first null field or field of another type, and the getter then
        /// returns null. With no fields, or after the base class is cleaned, it returns an empty
        /// list.
        /// </summary>
        public List<NITFDataFieldViewModel> NITFDataFieldViewModels
        {
            get
            {
                bool resCheck = true;
                List<NITFDataFieldViewModel> ndfViewModels = new List<NITFDataFieldViewModel>();

                // This checks the base class's flag and field list, so it follows the base cleanup
                // state rather than m_NITFStdDataSegmentViewModelCleaned.
                if (this.m_DataFieldViewModelCollectionCleaned == false && this.m_dataFieldVMCollection != null)
                {
                    NITFDataFieldViewModel ndfViewModel = null;

                    for (int i = ISDViewModelCnst.INT_ZERO; i < this.m_dataFieldVMCollection.Count && resCheck != false; i++)
                    {
                        resCheck = (ndfViewModel = this.m_dataFieldVMCollection[i] as NITFDataFieldViewModel) != null;

                        if (resCheck == true)
                        {
                            ndfViewModels.Add(ndfViewModel);
                        }
                    }
                }

                return resCheck == true ? ndfViewModels : null;
            }
            private set { }
        }
        /// <summary>
        /// Combines the base data fields with the segment's own TREs into one list, fields first.
        /// Two or more TREs are added as one TREViewModelCollection; a single TRE is added alone. A
        /// null field, a null lone TRE or any caught exception makes the getter return null.
        /// </summary>
        public List<IDataFieldViewModel> NITFStdDataSegmentFieldViewModels
        {
            get
            {
                #region Data Members

                bool resCheck = true;

                List<IDataFieldViewModel> idfVMs = new List<IDataFieldViewModel>();

                #endregion

                try
                {
                    if (this.m_DataFieldViewModelCollectionCleaned == false && this.m_dataFieldVMCollection != null && idfVMs != null)
                    {
                        IDataFieldViewModel currChildVM = null;

                        for (int childCtr = ISDViewModelCnst.INT_ZERO; childCtr < this.m_dataFieldVMCollection.Count && resCheck != false; childCtr++)
                        {
                            resCheck = (currChildVM = this.m_dataFieldVMCollection[childCtr]) != null;

                            if (resCheck == true)
                            {
                                idfVMs.Add(currChildVM);
                            }
                        }

                        // Overflow TREs are left out here; only TREDataFieldViewModels and
                        // OverflowTREDataFieldViewModels return them.
                        if (resCheck == true && this.m_DataSegmentTREs != null && this.m_DataSegmentTREs.Count > ISDViewModelCnst.INT_ZERO)
                        {
                            if (this.m_DataSegmentTREs.Count > ISDViewModelCnst.INT_ONE)
                            {
                                idfVMs.Add(new TREViewModelCollection(this.m_DataSegmentTREs, ISDViewModelCnst.STR_NITF_TRE_GROUP));
                            }
                            else if ((resCheck = this.m_DataSegmentTREs[ISDViewModelCnst.INT_ZERO] != null) == true)
                            {
                                idfVMs.Add(this.m_DataSegmentTREs[ISDViewModelCnst.INT_ZERO]);
                            }
                        }
                    }
                }
                catch (System.Exception) { resCheck = false; }

                return resCheck == true ? idfVMs : null;
            }
            private set {; }
        }
        /// <summary>
        /// Applies the same shaping as DataSegmentTREDataFieldViewModels to the overflow TRE list:
        /// a group for two or more, the TRE itself for one, and an empty list for none or after
        /// Cleanup.
        /// </summary>
        public List<ITREViewModel> OverflowTREDataFieldViewModels
        {
            get
            {
                #region Data Members

                bool resCheck = true;

                List<ITREViewModel> iTREVMs = new List<ITREViewModel>();
                TREViewModelCollection treVMCollection = null;

                #endregion

                try
                {
                    if (this.m_NITFStdDataSegmentViewModelCleaned == false && iTREVMs != null && this.m_DataSegmentOverFlowTREs != null && this.m_DataSegmentOverFlowTREs.Count > ISDViewModelCnst.INT_ZERO)
                    {
                        if (this.m_DataSegmentOverFlowTREs.Count > ISDViewModelCnst.INT_ONE)
                        {
                            resCheck = (treVMCollection = new TREViewModelCollection(this.m_DataSegmentOverFlowTREs, ISDViewModelCnst.STR_NITF_TRE_GROUP)) != null;
                            if (resCheck == true)
                            {
                                iTREVMs.Add(treVMCollection);
                                treVMCollection = null;
                            }
                        }
                        else if ((resCheck = this.m_DataSegmentOverFlowTREs[ISDViewModelCnst.INT_ZERO] != null) == true)
                        {
                            iTREVMs.Add(this.m_DataSegmentOverFlowTREs[ISDViewModelCnst.INT_ZERO]);
                        }
                    }

                    if (resCheck == true)
                    {
                        return iTREVMs;
                    }
                }
                catch (System.Exception) { }
                return null;

            }
            private set { }
        }
        /// <summary>
        /// The setter trims the value and stores it only if it equals one of the five
        /// classification constants under string.CompareTo. Any other value, including null or
        /// blank, is ignored and the previous classification is kept.
        /// </summary>
        public string SecurityClassification
        {
            get { return this.m_segmentSecurityClassification; }
            set
            {
                string segSecurityClassification = value != null ? value.Trim() : ISDViewModelCnst.STR_EMPTY;
                if (segSecurityClassification.Length > ISDViewModelCnst.INT_ZERO)
                {
                    if (segSecurityClassification.CompareTo(ISDViewModelCnst.NITF_SC_CONFIDENTIAL) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL ||
                        segSecurityClassification.CompareTo(ISDViewModelCnst.NITF_SC_RESTRICTED) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL ||
                        segSecurityClassification.CompareTo(ISDViewModelCnst.NITF_SC_SECRET) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL ||
                        segSecurityClassification.CompareTo(ISDViewModelCnst.NITF_SC_TOP_SECRET) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL ||
                        segSecurityClassification.CompareTo(ISDViewModelCnst.NITF_SC_UNCLASSIFIED) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL)
                    {
                        this.m_segmentSecurityClassification = segSecurityClassification;
                    }
                }
            }
        }
        /// <summary>
        /// Negative values are ignored, so the index can never go back to -1 once it has been set.
        /// </summary>
        public int SegmentIndex
        {
            get { return this.m_segmentIndex; }
            set
            {
                if (value >= ISDViewModelCnst.INT_ZERO)
                {
                    this.m_segmentIndex = value;
                }
            }
        }
        /// <summary>
        /// The setter acts only for image segments and only on a non-empty list; otherwise the
        /// stored list is left as it was. It replaces any earlier list before copying. If an entry
        /// is null, the copy is cleared and the field becomes null, so for example [a, null, b]
        /// leaves no sensor models at all.
        /// </summary>
        public List<SensorModelInfoViewModel> SensorModelInfo
        {
            get { return this.m_sensorModelInfoViewModels; }
            set
            {
                #region Data Members

                bool resCheck = true;

                int smCollectionSize = ISDViewModelCnst.INT_ZERO;
                SensorModelInfoViewModel smInfo = null;

                #endregion

                if (value != null && (smCollectionSize = value.Count) > ISDViewModelCnst.INT_ZERO && this.m_collectionHeader != null && this.m_collectionHeader.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_IMAGE_SEGMENT) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL)
                {
                    resCheck = (this.m_sensorModelInfoViewModels = new List<SensorModelInfoViewModel>()) != null;
                    for (int smInfoCtr = ISDViewModelCnst.INT_ZERO; smInfoCtr < smCollectionSize && resCheck != false; smInfoCtr++)
                    {
                        resCheck = (smInfo = value[smInfoCtr]) != null;
                        if (resCheck == true)
                        {
                            this.m_sensorModelInfoViewModels.Add(smInfo);
                        }
                    }

                    if (resCheck == false && this.m_sensorModelInfoViewModels != null)
                    {
                        this.m_sensorModelInfoViewModels.Clear();
                        this.m_sensorModelInfoViewModels = null;
                    }
                }
            }
        }
        /// <summary>
        /// Merges the own TREs and then the overflow TREs, in that order, and shapes the result.
        /// More than one merged TRE becomes a single TREViewModelCollection, exactly one is
        /// returned alone, and none gives an empty list. For example, one own TRE plus one overflow
        /// TRE gives a collection of two.
        /// </summary>
        public List<ITREViewModel> TREDataFieldViewModels
        {
            get
            {
                #region Data Members

                bool resCheck = true;

                List<ITREViewModel> iTREVMs = new List<ITREViewModel>();
                List<TREViewModel> trevms = new List<TREViewModel>();
                TREViewModelCollection treVMCollection = null;

                #endregion

                try
                {
                    // After Cleanup, this assignment sets resCheck to false, so the getter skips
                    // all work and returns null.
                    if ((resCheck = this.m_NITFStdDataSegmentViewModelCleaned == false && iTREVMs != null && trevms != null) == true)
                    {
                        iTREVMs.Clear();
                        trevms.Clear();

                        if (this.m_DataSegmentTREs != null && this.m_DataSegmentTREs.Count > ISDViewModelCnst.INT_ZERO)
                        {
                            for (int treCtr = ISDViewModelCnst.INT_ZERO; treCtr < this.m_DataSegmentTREs.Count && resCheck != false; treCtr++)
                            {
                                resCheck = this.m_DataSegmentTREs[treCtr] != null;
                                if (resCheck == true)
                                {
                                    trevms.Add(this.m_DataSegmentTREs[treCtr]);
                                }
                            }
                        }

                        // Overflow entries are read only if every own TRE was non-null. A null
                        // entry in either list makes the whole getter return null.
                        if (resCheck == true && this.m_DataSegmentOverFlowTREs != null && this.m_DataSegmentOverFlowTREs.Count > ISDViewModelCnst.INT_ZERO)
                        {
                            for (int treCtr = ISDViewModelCnst.INT_ZERO; treCtr < this.m_DataSegmentOverFlowTREs.Count && resCheck != false; treCtr++)
                            {
                                resCheck = this.m_DataSegmentOverFlowTREs[treCtr] != null;
                                if (resCheck == true)
                                {
                                    trevms.Add(this.m_DataSegmentOverFlowTREs[treCtr]);
                                }
                            }
                        }

                        if (resCheck == true)
                        {
                            int trevmsSize = trevms.Count;

                            if (trevmsSize > ISDViewModelCnst.INT_ONE)
                            {
                                resCheck = (treVMCollection = new TREViewModelCollection(trevms, ISDViewModelCnst.STR_NITF_TRE_GROUP)) != null;
                                if (resCheck == true)
                                {
                                    iTREVMs.Add(treVMCollection);
                                    treVMCollection = null;
                                }
                            }
                            else if (trevmsSize == ISDViewModelCnst.INT_ONE)
                            {
                                // When both TRE lists are empty, the result is an empty list.
                                iTREVMs.Add(trevms[ISDViewModelCnst.INT_ZERO]);
                            }
                        }
                    }

                    if (resCheck == true)
                    {
                        return iTREVMs;
                    }
                }
                catch (System.Exception) { }
                return null;

            }
            private set { }
        }
        /// <summary>
        /// Returns the DataGroupID passed to the constructor. NITFStdDataSegmentViewModelCollection
        /// groups segments by this value.
        /// </summary>
        public string Type
        {
            get { return base.DataGroupID; }
            private set { }
        }

        #endregion
        #region Helper Functions

        /// <summary>
        /// Runs only once. It cleans the base fields, then calls Cleanup on each non-null TRE in
        /// both lists and nulls its slot. The lists stay allocated, holding nulls, and the flag
        /// turns later calls into no-ops.
        /// </summary>
        public override void Cleanup()
        {
            if (this.m_NITFStdDataSegmentViewModelCleaned == false)
            {
                base.Cleanup();

                if (this.m_DataSegmentOverFlowTREs != null)
                {
                    for (int i = ISDViewModelCnst.INT_ZERO; i < this.m_DataSegmentOverFlowTREs.Count; i++)
                    {
                        if (this.m_DataSegmentOverFlowTREs[i] != null)
                        {
                            this.m_DataSegmentOverFlowTREs[i].Cleanup();
                            this.m_DataSegmentOverFlowTREs[i] = null;
                        }
                    }
                }

                if (this.m_DataSegmentTREs != null)
                {
                    for (int i = ISDViewModelCnst.INT_ZERO; i < this.m_DataSegmentTREs.Count; i++)
                    {
                        if (this.m_DataSegmentTREs[i] != null)
                        {
                            this.m_DataSegmentTREs[i].Cleanup();
                            this.m_DataSegmentTREs[i] = null;
                        }
                    }
                }

                this.m_NITFStdDataSegmentViewModelCleaned = true;
            }
        }

        //NITF/STDI only -->
        private bool SetDataSegmentTREMetadataViewModel(List<TREViewModel> aDSTreDataVMCollections)
        {
            // Null or empty input counts as "no TREs" and returns true without creating a list.
            // Otherwise it copies entries in order and stops at the first one that is null, has a
            // null DataGroupID, or has a DataGroupID other than KEY_TRE. For example, [T1, T2, X],
            // where X has another group ID, copies T1 and T2 and then discards them.
            if (this.m_NITFStdDataSegmentViewModelCleaned == false && aDSTreDataVMCollections != null && aDSTreDataVMCollections.Count > ISDViewModelCnst.INT_ZERO)
            {
                bool resCheck = (this.m_DataSegmentTREs = new List<TREViewModel>()) != null;
                if (resCheck == true)
                {
                    string currDataGID = null;
                    for (int treIndex = ISDViewModelCnst.INT_ZERO; treIndex < aDSTreDataVMCollections.Count && resCheck != false; treIndex++)
                    {
                        resCheck = (aDSTreDataVMCollections[treIndex] != null && (currDataGID = aDSTreDataVMCollections[treIndex].DataGroupID) != null) ? ISDViewModelCnst.KEY_TRE.CompareTo(currDataGID) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL : false;
                        if (resCheck == true)
                        {
                            this.m_DataSegmentTREs.Add(aDSTreDataVMCollections[treIndex]);
                        }
                    }

                    if (resCheck == true)
                    {
                        return true;
                    }

                    // Only this copy's references are cleared; the caller's TRE objects are
                    // neither cleaned up nor removed from the caller's list.
                    for (int treIndex = ISDViewModelCnst.INT_ZERO; treIndex < this.m_DataSegmentTREs.Count; treIndex++)
                    {
                        this.m_DataSegmentTREs[treIndex] = null;
                    }

                    this.m_DataSegmentTREs = null;
                }

                return false;
            }

            return true;
        }
        private bool SetOverflowTREMetadataViewModel(List<TREViewModel> aOverflowTreDataVMCollections)
        {
            // Mirrors SetDataSegmentTREMetadataViewModel for the overflow list: it accepts null or
            // empty input and rolls back in the same way when an entry is rejected.
            if (this.m_NITFStdDataSegmentViewModelCleaned == false && aOverflowTreDataVMCollections != null && aOverflowTreDataVMCollections.Count > ISDViewModelCnst.INT_ZERO)
            {
                bool resCheck = (this.m_DataSegmentOverFlowTREs = new List<TREViewModel>()) != null;
                if (resCheck == true)
                {
                    string currDataGID = null;
                    for (int treIndex = ISDViewModelCnst.INT_ZERO; treIndex < aOverflowTreDataVMCollections.Count && resCheck != false; treIndex++)
                    {
                        resCheck = (aOverflowTreDataVMCollections[treIndex] != null && (currDataGID = aOverflowTreDataVMCollections[treIndex].DataGroupID) != null) ? ISDViewModelCnst.KEY_TRE.CompareTo(currDataGID) == ISDViewModelCnst.INT_STRING_COMPARISON_EQUAL : false;
                        if (resCheck == true)
                        {
                            this.m_DataSegmentOverFlowTREs.Add(aOverflowTreDataVMCollections[treIndex]);
                        }
                    }

                    if (resCheck == true)
                    {
                        return true;
                    }

                    for (int treIndex = ISDViewModelCnst.INT_ZERO; treIndex < this.m_DataSegmentOverFlowTREs.Count; treIndex++)
                    {
                        this.m_DataSegmentOverFlowTREs[treIndex] = null;
                    }

                    this.m_DataSegmentOverFlowTREs = null;
                }

                return false;
            }

            return true;
        }
        //<-- NITF/STDI only

        #endregion
    }
}
