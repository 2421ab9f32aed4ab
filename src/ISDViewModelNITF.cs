using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace ESRI.SensorModel.CSM.ViewModel
{
    /// <summary>
    /// base class for NITF image support data view model.
    /// </summary>
    public abstract class ISDViewModelNITF : ImageSupportDataViewModel
    {
        /// <summary>
        /// implicitly typed constructor.
        /// </summary>
        protected ISDViewModelNITF()
            : base()
        {
            //see initialization of m_FileTypeAndVersion = ISDViewModelCnst.STR_UPPER_UNKNOWN as class-level-only literal
        }

        /// <summary>
        /// explicitly typed constructor.
        /// </summary>
        /// <param name="aFqISDFileName">fully qualified input ISD file name/path.</param>
        /// <exception cref="System.ArgumentException">ERROR: Input Image Support Data (ISD) file is not a NITF-formatted image file.</exception>
        protected ISDViewModelNITF(string aFqISDFileName)
            : base(aFqISDFileName)
        {
            // The base constructor receives the file name first. This object is kept only when
            // m_fqISDFileName and m_isdType are then non-null and m_isdType compares equal to the
            // NITF raster format constant. Any other outcome, a null type included, throws
            // ArgumentException, so no derived view model is ever returned for an input of another
            // format.
            if ((m_fqISDFileName != null) &&
                (m_isdType != null) &&
                (m_isdType.CompareTo(ISDViewModelCnst.STR_SUPPORTED_ISD_RASTER_FORMAT_NITF) == 0))
            {
                return;
            }
            throw new ArgumentException("ERROR: Input Image Support Data (ISD) file is not a NITF-formatted image file.");
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="ISDViewModelNITF"/> class. 
        /// Use C# destructor syntax for finalization code.
        /// </summary>
        ~ISDViewModelNITF()
        {
            // Cleanup is virtual, so a derived override also runs from here. The flag check skips
            // the work when Cleanup was already called explicitly; Cleanup sets the flag itself
            // only after all its steps return.
            if (!m_ISDViewModelNITFCleaned)
            {
                Cleanup();
            }
        }

        /// <summary>
        /// context menu of allowed operations on the ISD NITF.
        /// </summary>
        public override ContextMenu AllowedOperations
        {
            get
            {
                bool lSuccess = true;
                // A new ContextMenu with new MenuItems is built on every read. Each binding
                // refresh therefore gets its own snapshot of m_isdNITFAllowedOperations, and later
                // changes to the dictionary are not reflected in a menu that was already handed
                // out.
                ContextMenu lContextMenu = new ContextMenu();
                MenuItem lMenuItem = null;

                if (lContextMenu != null)
                {
                    // After Cleanup the flag is set and the dictionary is null, so the count is 0,
                    // the loop is skipped, lSuccess stays true and an empty menu, not null, is
                    // returned. The same happens when no operations were ever set.
                    int lNumOperations = ((!m_ISDViewModelNITFCleaned) && (m_isdNITFAllowedOperations != null)) ?
                        m_isdNITFAllowedOperations.Count : 0;

                    if (lNumOperations > 0)
                    {
                        try
                        {
                            foreach (KeyValuePair<string, ICommand> lpairOperation in m_isdNITFAllowedOperations)
                            {
                                // An entry whose command is null stops the loop with lSuccess
                                // false, so the getter returns null rather than a menu lacking
                                // that entry. SetAllowedOperations never stores null commands, but
                                // derived classes can write the protected dictionary directly.
                                if (((lMenuItem = new MenuItem()) != null) && (lpairOperation.Value != null))
                                {
                                    lMenuItem.Command = lpairOperation.Value;
                                    lMenuItem.Header = lpairOperation.Key;
                                    // The derived-image target info operation is always added to
                                    // the menu, but always disabled.
                                    if (lpairOperation.Key.CompareTo(ISDViewModelCnst.OPER_NITF_SHOW_DERIVED_IMG_TARGET_INFO) == 0)
                                    {
                                        lMenuItem.IsEnabled = false;
                                    }
                                    if (lpairOperation.Key.CompareTo(ISDViewModelCnst.OPER_NITF_REMOVE_FROM_SYS) == 0)
                                    {
                                        // The remove-from-system operation is enabled only while
                                        // the base-class count m_msCount is 0; with any other
                                        // value it is added disabled.
                                        lMenuItem.IsEnabled = (m_msCount == 0);
                                    }

                                    lContextMenu.Items.Add(lMenuItem);
                                    // Reset so that the next iteration's condition works on a new
                                    // MenuItem and the item just added is not touched again.
                                    lMenuItem = null;
                                    continue;
                                }
                                lSuccess = false;
                                break;
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception while the menu is being filled, for example the
                            // dictionary being changed during enumeration, ends in a null return
                            // instead of a partly filled menu.
                            lSuccess = false;
                        }
                    }

                    if (lSuccess)
                    {
                        return lContextMenu;
                    }
                }
                // Reached only when a null command or an exception set lSuccess false.
                return null;
            }
            protected set
            {
                // The assigned value is ignored. Assigning only raises PropertyChanged, so
                // bindings re-read the getter and receive a newly built menu, the same effect as
                // calling FireAllowedOperationsPropertyChangedEvent.
                OnPropertyChanged(PROP_ALLOWED_OPERATIONS);
            }
        }

        /// <summary>
        /// NITF file statistics.
        /// </summary>
        public string FileStatistics
        {
            get
            {
                // Filled lazily by the derived SetFileStatistics on the first read. If that call
                // leaves m_FileStatistics null, every later read calls it again. Cleanup nulls the
                // field, so a read after Cleanup also calls it again.
                if (m_FileStatistics == null)
                {
                    SetFileStatistics();
                }
                return m_FileStatistics;
            }
            // The setter body is empty, so assignments from inside the class are discarded; the
            // value changes only through m_FileStatistics.
            private set
            {
            }
        }

        /// <summary>
        /// NITF file tool tip.
        /// </summary>
        public string FileToolTip
        {
            get
            {
                // The tip is the statistics text, two newlines, a label and the full file name.
                // With statistics "S" and file a.ntf it reads S, a blank line, then the label
                // followed by a.ntf. A null statistics string concatenates as empty, so the tip
                // then starts with the two newlines.
                string lToolTip = FileStatistics;

                lToolTip += "\n\nfully qualified file name: ";
                lToolTip += this.FullyQualifiedISDFileName;

                return lToolTip;
            }
            private set
            {
            }
        }

        /// <summary>
        /// NITF file type and version in the format of "NITF xx" or "NSIF xx" where xx= 1.0, 2.0 or 2.1, for example.
        /// </summary>
        public string FileTypeAndVersion
        {
            get
            {
                // Holds the unknown-type constant from the field initializer until
                // SetBasicProperties stores the model's type and version string, and reads null
                // after Cleanup.
                return m_FileTypeAndVersion;
            }
            private set
            {
            }
        }

        /// <summary>
        /// True: item is selected; False: item is not selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_isSelected;
            }
            set
            {
                // PropertyChanged is raised on every assignment, even when the value does not
                // change.
                m_isSelected = value;
                OnPropertyChanged(PROP_IS_SELECTED);
            }
        }

        /// <summary>
        /// NITF file title. See MIL-STD-2500C Table 2 file title field range of 1 to 80 Basic Encyclopedia (BE) format 
        /// for numeric, alpha, or alphanumeric file titles. Title will normally be the title of the information in the
        /// file. This attribute applies only to file titles for NITF, and should not be confused with a title specified 
        /// in a target raster segment subheader. 
        /// </summary>
        public string NITFFileTitle
        {
            get
            {
                // Set only by SetBasicProperties, and only when the model returns a non-empty
                // title; otherwise the property reads null.
                return m_NITFFileTitle;
            }
            private set
            {
            }
        }

        /// <summary>
        /// gets segments of STDI-0002-specified standard data as derived READ_ONLY data from input ISD file. 
        /// Segments are in the order of
        /// 1) NITF file header, 
        /// 2) NITF image segments, 
        /// 3) NITF text segments, and 
        /// 4) NITF data extension segments.
        /// Null is returned if model is invalid.
        /// </summary>
        public List<INITFStdDataSegmentViewModel> StdDataSegmentViewModels
        {
            // A new list is built on each read. Returns null after Cleanup, when the file header
            // view model is missing, when the derived LoadVersionSpecificDataSegmentViewModels
            // returns false, or when an exception occurs.
            get
            {
                try
                {
                    if (!m_ISDViewModelNITFCleaned)
                    {
                        bool lSuccess = true;
                        List<INITFStdDataSegmentViewModel> lStdDataSegmentVMs = new List<INITFStdDataSegmentViewModel>();
                        NITFStdDataSegmentViewModelCollection lIsGroup = null;

                        // Without the file header nothing is added at all, so a model whose
                        // SetNITFFileHeaderMetadata step failed shows no segments rather than an
                        // incomplete list.
                        if (lStdDataSegmentVMs != null && m_NITFFileHeaderMetadata != null)
                        {
                            lStdDataSegmentVMs.Add(m_NITFFileHeaderMetadata);

                            if (m_ImageSegmentsMetadata != null && m_ImageSegmentsMetadata.Count > 0)
                            {
                                // More than one segment of a kind is wrapped in a single group
                                // entry labelled with the group constant, while exactly one
                                // segment is added directly. For example, 3 image segments add one
                                // collection entry, 1 image segment adds that segment itself, and
                                // a sole null segment adds nothing.
                                if (m_ImageSegmentsMetadata.Count > 1 &&
                                    ((lIsGroup = new NITFStdDataSegmentViewModelCollection(
                                    m_ImageSegmentsMetadata, ISDViewModelCnst.STR_NITF_IS_GROUP)) != null))
                                {
                                    lStdDataSegmentVMs.Add(lIsGroup);
                                    lIsGroup = null; 
                                }
                                else if (m_ImageSegmentsMetadata[0] != null)
                                {
                                    lStdDataSegmentVMs.Add(m_ImageSegmentsMetadata[0]);
                                }
                            }
                            // lSuccess is still true here, so the derived loader always runs and
                            // appends its entries after the image entry. A false result skips the
                            // text and data extension segments, and the getter returns null.
                            if (lSuccess && (lSuccess = LoadVersionSpecificDataSegmentViewModels(lStdDataSegmentVMs)) != false)
                            {
                                // Text segments follow the same grouping rule and come after the
                                // version-specific entries.
                                if (m_TextSegmentsMetadata != null && m_TextSegmentsMetadata.Count > 0)
                                {
                                    if (m_TextSegmentsMetadata.Count > 1 &&
                                        ((lIsGroup = new NITFStdDataSegmentViewModelCollection(
                                        m_TextSegmentsMetadata, ISDViewModelCnst.STR_NITF_TS_GROUP)) != null))
                                    {
                                        lStdDataSegmentVMs.Add(lIsGroup);
                                        lIsGroup = null;
                                    }
                                    else if (m_TextSegmentsMetadata[0] != null)
                                    {
                                        lStdDataSegmentVMs.Add(m_TextSegmentsMetadata[0]);
                                    }
                                }

                                // Data extension segments use the same grouping rule and are
                                // always the last entry.
                                if (m_DESsMetadata != null && m_DESsMetadata.Count > 0)
                                {
                                    if (m_DESsMetadata.Count > 1 &&
                                        ((lIsGroup = new NITFStdDataSegmentViewModelCollection(
                                        m_DESsMetadata, ISDViewModelCnst.STR_NITF_DES_GROUP)) != null))
                                    {
                                        lStdDataSegmentVMs.Add(lIsGroup);
                                        lIsGroup = null; 
                                    }
                                    else if (m_DESsMetadata[0] != null)
                                    {
                                        lStdDataSegmentVMs.Add(m_DESsMetadata[0]);
                                    }
                                }
                            }
                            if (lSuccess)
                            {
                                return lStdDataSegmentVMs;
                            }
                        }
                    }
                }
                catch (Exception) { }

                // Reached after Cleanup, with a missing header, after a loader failure or after an
                // exception.
                return null;
            }
            private set
            {
            }
        }

        //specific key of NITF DES security classifcation depending on input ISD file version number
        protected abstract string GetDESSecurityClassificationFieldKey();

        //gets ID of sequential (start with 0) i-th data extension segment of input NITF ISD model (different for NITF v2.1 and 2.0/1.0)
        protected abstract string GetDataExtensionSegmentID(int aSegmentIndex, ESRI.SensorModel.CSM.Model.ISDModelNITF aISDModelNITF);

        //gets ID of sequential (start with 0) i-th image segment of input NITF ISD model (different for NITF v2.1 and 2.0/1.0)
        protected abstract string GetImageSegmentID(int aSegmentIndex, ESRI.SensorModel.CSM.Model.ISDModelNITF aISDModelNITF);

        //gets NITF model non-specific ID of sequential (start with 0) i-th ISD NITF model segment per input data segment type (data-extension/reserved-extension/image/text/null=NITF FILE HEADER).
        protected abstract string GetVersionSpecificID(int aSegmentIndex, ESRI.SensorModel.CSM.Model.ISDModelNITF aISDModelNITF, string aDataSegmentType);

        //loads list object with its view models list for each data segment type (different for NITF v2.1 and 2.0/1.0)
        protected abstract bool LoadVersionSpecificDataSegmentViewModels(List<INITFStdDataSegmentViewModel> aStdDataSegmentVMs);

        //sets NITF file statistics (differ slightly depending on whether input ISD file is NITF or NSIF).
        protected abstract void SetFileStatistics();

        //sets data extension segments metadata (different for NITF v2.1 and 2.0/1.0)
        protected abstract bool SetVersionSpecificDataSegmentsMetadata();

        /// <summary>
        /// NITF ISD specific collection of model operations on NITF ISD with their assigned command behaviors.
        /// </summary>
        protected Dictionary<string, ICommand> m_isdNITFAllowedOperations = new Dictionary<string, ICommand>();

        /// <summary>
        /// string containing either NITF or NSIF ISD format, plus version for latter
        /// </summary>
        protected string m_FileTypeAndVersion = ISDViewModelCnst.STR_UPPER_UNKNOWN;

        /// <summary>
        /// NITF file statistics.
        /// </summary>
        protected string m_FileStatistics;

        /// <summary>
        /// NITF 2.0 and 2.1 DESs
        /// </summary>
        protected List<NITFStdDataSegmentViewModel> m_DESsMetadata; 

        /// <summary>
        /// NITF 2.0 and 2.1 image segment collection
        /// </summary>
        protected List<NITFStdDataSegmentViewModel> m_ImageSegmentsMetadata;

        /// <summary>
        /// NITF 2.1 only reserved segments (this is different than NITF 2.0/1.0 RESs)
        /// </summary>
        protected List<NITFStdDataSegmentViewModel> m_ReservedSegmentsMetadata;

        /// <summary>
        /// NITF 2.0 and 1.0 RESs (this is different than NITF 2.1 reserved segment)
        /// </summary>
        protected List<NITFStdDataSegmentViewModel> m_RESsMetadata;

        /// <summary>
        /// NITF 2.0 and 2.1 text segment collection
        /// </summary>
        protected List<NITFStdDataSegmentViewModel> m_TextSegmentsMetadata;

        /// <summary>
        /// NITF 2.0, 2.1 and 1.0 file header
        /// </summary>
        protected NITFStdDataSegmentViewModel m_NITFFileHeaderMetadata;

        /// <summary>
        /// NITF file title from NITF 2.1-specific FTITLE metadata field. This value is not applicable to NSIF and NITF 2.0.
        /// </summary>
        protected string m_NITFFileTitle;

        /// <summary>
        /// Must equal the public property name so that WPF bindings on AllowedOperations refresh
        /// when OnPropertyChanged is raised with it.
        /// </summary>
        private const string PROP_ALLOWED_OPERATIONS = "AllowedOperations";
        /// <summary>
        /// Must equal the IsSelected property name for the same reason.
        /// </summary>
        private const string PROP_IS_SELECTED = "IsSelected";

        /// <summary>
        /// Set true only at the end of Cleanup. The finalizer, AllowedOperations,
        /// StdDataSegmentViewModels, SetAllowedOperations and SetBasicProperties check it, so after
        /// Cleanup they give an empty menu, null or false.
        /// </summary>
        private bool m_ISDViewModelNITFCleaned = false;
        private bool m_isSelected = false; 

        #region disposal implementation methods

        /// <summary>
        /// Does its work only once. The base cleanup goes first, then the model is released, then
        /// the strings, the header and the five segment lists, and finally the operations
        /// dictionary. The flag is set only after every step returns, so if one step throws, a
        /// later call runs the whole sequence again.
        /// </summary>
        protected override void Cleanup()
        {
            if (!m_ISDViewModelNITFCleaned)
            {
                base.Cleanup();
                // Goes through the virtual DeleteISDModel, so a derived override decides how
                // m_ISDModel is released.
                this.CleanupUnmanagedResources();
                
                m_FileStatistics = null;
                m_FileTypeAndVersion = null;
                m_NITFFileTitle = null;

                this.CleanupDESsMetadata();

                this.CleanupImageSegmentsMetadata();

                this.CleanupNITFFileHeaderMetadata();

                this.CleanupReservedSegmentsMetadata();

                this.CleanupRESsMetadata();

                this.CleanupTextSegmentsMetadata();

                // The dictionary is emptied and nulled. After this, AllowedOperations yields an
                // empty menu, GetAllowedOperations leaves its argument untouched and
                // SetAllowedOperations returns false.
                if (m_isdNITFAllowedOperations != null)
                {
                    m_isdNITFAllowedOperations.Clear();
                    m_isdNITFAllowedOperations = null;
                }
                m_ISDViewModelNITFCleaned = true;
            }
        }

        /// <summary>
        /// Each non-null segment view model gets its own Cleanup before its slot is nulled; then
        /// the list is cleared and the field set to null. When the field is already null nothing is
        /// done, so the method can run again from Cleanup after a failed
        /// SetDataExtensionSegmentsMetadata has already called it.
        /// </summary>
        protected virtual void CleanupDESsMetadata()
        {
            if (m_DESsMetadata != null)
            {
                for (int i = 0; i < m_DESsMetadata.Count; i++)
                {
                    if (m_DESsMetadata[i] != null)
                    {
                        m_DESsMetadata[i].Cleanup();
                        m_DESsMetadata[i] = null;
                    }
                }
                m_DESsMetadata.Clear();
                m_DESsMetadata = null;
            }
        }

        /// <summary>
        /// Same pattern for image segment view models; also called by SetImageSegmentsMetadata when
        /// that step fails.
        /// </summary>
        protected virtual void CleanupImageSegmentsMetadata()
        {
            if (m_ImageSegmentsMetadata != null)
            {
                for (int i = 0; i < m_ImageSegmentsMetadata.Count; i++)
                {
                    if (m_ImageSegmentsMetadata[i] != null)
                    {
                        m_ImageSegmentsMetadata[i].Cleanup();
                        m_ImageSegmentsMetadata[i] = null;
                    }
                }
                m_ImageSegmentsMetadata.Clear();
                m_ImageSegmentsMetadata = null;
            }
        }

        /// <summary>
        /// The single header view model is cleaned and dropped; SetNITFFileHeaderMetadata calls
        /// this when it fails after creating the header.
        /// </summary>
        protected virtual void CleanupNITFFileHeaderMetadata()
        {
            if (m_NITFFileHeaderMetadata != null)
            {
                m_NITFFileHeaderMetadata.Cleanup();
                m_NITFFileHeaderMetadata = null;
            }
        }

        /// <summary>
        /// Same pattern for the reserved segment list built by SetReservedSegmentsMetadata.
        /// </summary>
        protected virtual void CleanupReservedSegmentsMetadata()
        {
            if (m_ReservedSegmentsMetadata != null)
            {
                for (int i = 0; i < m_ReservedSegmentsMetadata.Count; i++)
                {
                    if (m_ReservedSegmentsMetadata[i] != null)
                    {
                        m_ReservedSegmentsMetadata[i].Cleanup();
                        m_ReservedSegmentsMetadata[i] = null;
                    }
                }
                m_ReservedSegmentsMetadata.Clear();
                m_ReservedSegmentsMetadata = null;
            }
        }

        /// <summary>
        /// Same pattern for the reserved extension segment list built by
        /// SetReservedExtensionSegmentsMetadata.
        /// </summary>
        protected virtual void CleanupRESsMetadata()
        {
            if (m_RESsMetadata != null)
            {
                for (int i = 0; i < m_RESsMetadata.Count; i++)
                {
                    if (m_RESsMetadata[i] != null)
                    {
                        m_RESsMetadata[i].Cleanup();
                        m_RESsMetadata[i] = null;
                    }
                }
                m_RESsMetadata.Clear();
                m_RESsMetadata = null;
            }
        }

        /// <summary>
        /// Same pattern for text segment view models.
        /// </summary>
        protected virtual void CleanupTextSegmentsMetadata()
        {
            if (m_TextSegmentsMetadata != null)
            {
                // The loop uses != rather than <. Nulling a slot does not change Count, so both
                // bounds visit the same indices.
                for (int i = 0; i != m_TextSegmentsMetadata.Count; i++)
                {
                    if (m_TextSegmentsMetadata[i] != null)
                    {
                        m_TextSegmentsMetadata[i].Cleanup();
                        m_TextSegmentsMetadata[i] = null;
                    }
                }
                m_TextSegmentsMetadata.Clear();
                m_TextSegmentsMetadata = null;
            }
        }

        /// <summary>
        /// Only delegates to DeleteISDModel.
        /// </summary>
        private void CleanupUnmanagedResources()
        {
            this.DeleteISDModel();
        }

        protected override void DeleteISDModel()
        {
            // Cleans and drops m_ISDModel. With the field already null nothing happens, so Cleanup
            // still works after SetISDModel was given null.
            if (m_ISDModel != null)
            {
                m_ISDModel.Cleanup();
                m_ISDModel = null;
            }
        }

        /// <summary>
        /// extract metadata from model segement into destination collection
        /// </summary>
        /// <param name="aMetadataCollection">destination data field view model collection</param>
        /// <param name="aEditability">map of each model metadata field key to its editability indicator</param>
        /// <param name="aActualFieldSizes">map of each model metadata field key to its actual filled size</param>
        /// <param name="aMaxAllowedFieldSizes">map of each model metadata field key to its maximum allowed size</param>
        /// <param name="aBinaryFieldsMap">input keys of metadata fields that are binary (null is ok)</param>
        /// <param name="aFieldTypes">keys of metadata fields that are other then character (string)</param>
        /// <param name="aFieldValues">source metadata field model collection where key=metadata field key and value=metadata field value</param>
        /// <param name="aFieldDescriptions">collection of metadata field descriptions</param>
        /// <param name="aFieldNames">collection of metadata field names</param>
        /// <param name="aFieldTags">collection of metadata field keys (tags)</param>
        /// <param name="aOrderedOutputFieldTags">keys of metadata fields in order of appearance in actual ISD model</param>
        /// <param name="aInputDataType">model segment type</param>
        /// <returns>true=success; false=failure and needs clean-up of destination view model collection</returns>
        protected virtual bool ExtractMetadata(DataFieldViewModelCollection aMetadataCollection,
        Dictionary<string, bool> aEditability,
        Dictionary<string, int> aActualFieldSizes,
        Dictionary<string, int> aMaxAllowedFieldSizes,
        Dictionary<string, string> aBinaryFieldsMap,
        Dictionary<string, string> aFieldTypes,
        Dictionary<string, string> aFieldValues,
        List<string> aFieldDescriptions,
        List<string> aFieldNames,
        List<string> aFieldTags,
        List<string> aOrderedOutputFieldTags,
        string aInputDataType)
        {
            // These two counts are what the size checks below measure against. Lists and maps that
            // describe every defined field must have lTagsCount entries, while those that describe
            // the fields actually present must have lOutputFieldValuesCount entries. Example: with
            // 10 defined tags and 4 present fields, names, types, editability and maximum sizes
            // need 10 entries, but actual sizes and ordered tags need 4.
            int lOutputFieldValuesCount = (aFieldValues != null) ? aFieldValues.Count : 0;
            int lTagsCount = (aFieldTags != null) ? aFieldTags.Count : 0;
            // The collection's header must equal the segment type, so fields are never copied into
            // a view model of another segment kind. A count mismatch, or a null collection, type,
            // size map, editability map, name list, type map or ordered tag list, returns false
            // without touching the collection. With 0 tags and 0 present fields the loops are
            // skipped and true is returned.
            if (aMetadataCollection != null &&
                aInputDataType != null &&
                aInputDataType.CompareTo(aMetadataCollection.CollectionHeader) == 0 && //minimum sizes obtained from model
                aActualFieldSizes != null && aActualFieldSizes.Count == lOutputFieldValuesCount && //minimum sizes obtained from model
                aEditability != null && aEditability.Count == lTagsCount && //minimum sizes obtained from model
                aFieldNames != null && aFieldNames.Count == lTagsCount && //minimum sizes obtained from model
                aFieldTypes != null && aFieldTypes.Count == lTagsCount && //minimum sizes obtained from model
                aMaxAllowedFieldSizes != null && aMaxAllowedFieldSizes.Count == lTagsCount && //minimum sizes obtained from model
                aOrderedOutputFieldTags != null && aOrderedOutputFieldTags.Count == lOutputFieldValuesCount) //minimum sizes obtained from model
            {
                try
                {
                    // The binary map is optional; when it is null or empty every field is marked
                    // non-binary.
                    bool lEvaluateIfBinaryField = (aBinaryFieldsMap != null && aBinaryFieldsMap.Count > 0);
                    // Descriptions are used only when there is exactly one per defined tag.
                    // Otherwise no description lookup is done and every field gets a null
                    // description.
                    bool lEvaluateIfFieldDescription = (aFieldDescriptions != null && aFieldDescriptions.Count == lTagsCount);
                    bool lIsBinaryField = false;
                    bool lIsEditableField = false;
                    bool lSuccess = true;
                    Dictionary<string, string> lFieldDescriptionsMap = null;
                    Dictionary<string, string> lNamesMap = new Dictionary<string, string>();
                    Dictionary<string, string> lTagsMap = new Dictionary<string, string>();
                    int lActualFieldSize = 0;
                    int lMaxAllowedFieldSize = 0;
                    string lFieldDescription = null;
                    string lFieldName = null;
                    string lFieldType = null;
                    string lFieldTag = null;
                    string lOutputTag = null;

                    // The loop stops at the first null or empty name or tag, and the whole
                    // extraction then fails.
                    for (int i = 0; i < lTagsCount && lSuccess != false; i++)
                    {
                        lFieldName = aFieldNames[i];
                        lFieldTag = aFieldTags[i];

                        //maps need to be available from this point on in order to successfully extract metadata
                        if ((lSuccess = (lFieldName != null && lFieldName.Length > 0 && lFieldTag != null && lFieldTag.Length > 0)) != false)
                        {
                            // Dictionary.Add throws ArgumentException on a repeated tag, and the
                            // catch below turns that into a false return. lTagsMap maps each tag
                            // to itself and serves only as a lookup set.
                            lNamesMap.Add(lFieldTag, lFieldName);
                            lTagsMap.Add(lFieldTag, lFieldTag);
                        }
                    }

                    if (lSuccess && lEvaluateIfFieldDescription &&
                        ((lFieldDescriptionsMap = new Dictionary<string, string>()) != null))
                    {
                        for (int i = 0; i < lTagsCount; i++)
                        {
                            if ((lFieldDescription = aFieldDescriptions[i]) == null)
                            {
                                // A null description becomes the empty string, so a field that has
                                // a description slot never shows null.
                                lFieldDescription = "";
                            }
                            lFieldDescriptionsMap.Add(aFieldTags[i], lFieldDescription);
                        }
                    }

                    if (lSuccess)
                    {
                        bool lContainsPoundSignFormatIndicator = false;
                        char[] lOutputTagToChars = null;
                        int lParenIndex = 0;
                        int lPostEllipsisIndex = 0;
                        int lOutputTagCharsLen = 0;
                        string lBaseOutputTag = null;
                        string lPostEllipsisTag = null;

                        // Fields are visited in the model's ordered output list, and the index i
                        // becomes each field view model's position.
                        for (int i = 0; i < lOutputFieldValuesCount && lSuccess != false; i++)
                        {
                            lOutputTagToChars = null;
                            lBaseOutputTag = aOrderedOutputFieldTags[i];
                            lOutputTag = null;

                            /* this piece of logic disambiguates the following 2 examples of model fields and how they relate
                             * to the MIL-STD-2500C-required class-level metadata map containers used by this class' metadata 
                             * methods that get meatadata values from model, parameterized on MIL-STD-2500C-defined metadata 
                             * fields (i.e. case where 1st token is said to end with elipsis and
                             * case where 1st token contains pound signs and ends with # or & character):
                             * 
                             * example1: AGREE..1002=01PUAIEYDMA, where 1st token = AGREE.. and 2nd token = 1002
                             * example2: DAG:#####..TRE#=BANDSA=00025.000000=BANDSB=00027.500000,BANDSC=00030.000000=BANDS=022, where 1st token = DAG:#####..TRE#
                             */
                            if (lTagsMap.ContainsKey(lBaseOutputTag))
                            {
                                // A tag that is defined verbatim is used as is; only tags not
                                // found here go through the suffix and parenthesis handling below.
                                lOutputTag = lBaseOutputTag;
                            }
                            else if ((lOutputTagToChars = lBaseOutputTag.ToCharArray()) != null)
                            {
                                // An empty tag leaves lOutputTag null, which fails the field check
                                // further down.
                                if ((lOutputTagCharsLen = lOutputTagToChars.Length) > 0)
                                {
                                    //ellipsis processing
                                    lPostEllipsisIndex = -1;
                                    lContainsPoundSignFormatIndicator = false;
                                    // Scans backward from the last character over digits, square
                                    // brackets, commas, spaces and underscores, and records the
                                    // index of the first other character. For AGREE..1002 the
                                    // characters 2, 0, 0, 1 at indices 10 to 7 are passed over and
                                    // the '.' at index 6 is recorded. The loop never examines
                                    // index 0.
                                    for (int j = lOutputTagCharsLen - 1; j > 0 && !lContainsPoundSignFormatIndicator; j--)
                                    {
                                        if ((lContainsPoundSignFormatIndicator = (lOutputTagToChars[j] != '0' &&
                                            lOutputTagToChars[j] != '1' &&
                                            lOutputTagToChars[j] != '2' &&
                                            lOutputTagToChars[j] != '3' &&
                                            lOutputTagToChars[j] != '4' &&
                                            lOutputTagToChars[j] != '5' &&
                                            lOutputTagToChars[j] != '6' &&
                                            lOutputTagToChars[j] != '7' &&
                                            lOutputTagToChars[j] != '8' &&
                                            lOutputTagToChars[j] != '9' &&
                                            lOutputTagToChars[j] != '[' &&
                                            lOutputTagToChars[j] != ']' &&
                                            lOutputTagToChars[j] != ',' &&
                                            lOutputTagToChars[j] != ' ' &&   //there is a " A" in front of 1st elipsis in "AGREE..1002" 2500C metadata description valid model field example
                                            lOutputTagToChars[j] != '_')))
                                        {
                                            lPostEllipsisIndex = j;
                                            break;
                                        }
                                    }
                                    if (lPostEllipsisIndex > 0)
                                    {
                                        // Keeps characters 0 through the recorded index, so
                                        // AGREE..1002 yields the 7-character prefix AGREE.., and
                                        // uses that prefix when it is a defined tag.
                                        lPostEllipsisTag = aOrderedOutputFieldTags[i].Substring(0, lPostEllipsisIndex + 1);
                                        if (lTagsMap.ContainsKey(lPostEllipsisTag))
                                        {
                                            lOutputTag = lPostEllipsisTag; //this case covers AGREE..1002=01PUAIEYDMA case
                                        }
                                    }
                                    //repetition indicator processing 
                                    if (lOutputTag == null || lOutputTag.Length == 0)
                                    {
                                        // Fallback for tags that contain a parenthesised part. The
                                        // ')' must not be the first character and must leave at
                                        // least one character after it in the full tag; then the
                                        // text of the prefix after that index, trimmed, is looked
                                        // up. For GRP(2) FLD..5 the scan gives the prefix GRP(2)
                                        // FLD.., the ')' is at index 5, and FLD.. is tried.
                                        lParenIndex = aOrderedOutputFieldTags[i].IndexOf(")");
                                        if (lParenIndex > 0 && 
                                            lParenIndex <= (aOrderedOutputFieldTags[i].Length - 2)) //need at least last char, so avoid > check on last end-index
                                        {
                                            lPostEllipsisTag = lPostEllipsisTag.Substring(lParenIndex + 1).Trim();
                                            if (lTagsMap.ContainsKey(lPostEllipsisTag))
                                            {
                                                lOutputTag = lPostEllipsisTag;  //this case covers the DAG:#####..TRE#=BANDS... example
                                            }
                                        }
                                    }
                                }
                            }

                            // A tag that resolves to nothing ends the loop, and the method returns
                            // false. Fields added before that point stay in aMetadataCollection,
                            // and the caller has to clean them.
                            if ((lSuccess = (lOutputTag != null && lOutputTag.Length > 0)) != false)
                            {
                                //STDI-0002-2500C codified result for whether model field is binary, editable, its size(s), its 3-component metadata (name, description, tag), its data type, all from derived-from-metadata dictionary containers keyed by valid model field
                                lIsBinaryField = (lEvaluateIfBinaryField && aBinaryFieldsMap.ContainsKey(lOutputTag)) ? true : false;
                                // Editability is required for every resolved tag; a missing key
                                // sets lSuccess false, and all the lookups below are skipped.
                                lIsEditableField = ((lSuccess = aEditability.ContainsKey(lOutputTag)) != false) ? aEditability[lOutputTag] : false;
                                if (lSuccess)
                                {
                                    // The actual size is looked up by the full output tag, not the
                                    // resolved one. Repeated fields such as AGREE..1002 therefore
                                    // each keep their own filled size, while sharing AGREE.. for
                                    // every other property.
                                    lActualFieldSize = ((lSuccess = aActualFieldSizes.ContainsKey(aOrderedOutputFieldTags[i])) != false) ? aActualFieldSizes[aOrderedOutputFieldTags[i]] : 0;
                                }
                                if (lSuccess)
                                {
                                    // When descriptions are not used, the short-circuit leaves
                                    // lSuccess untouched and the description null. When they are
                                    // used, a missing key fails the field.
                                    lFieldDescription = (lEvaluateIfFieldDescription && (lSuccess = lFieldDescriptionsMap.ContainsKey(lOutputTag)) != false) ? lFieldDescriptionsMap[lOutputTag] : null;
                                }
                                if (lSuccess)
                                {
                                    lFieldName = ((lSuccess = lNamesMap.ContainsKey(lOutputTag)) != false) ? lNamesMap[lOutputTag] : null;
                                }
                                if (lSuccess)
                                {
                                    lFieldType = ((lSuccess = aFieldTypes.ContainsKey(lOutputTag)) != false) ? aFieldTypes[lOutputTag] : null;
                                }
                                if (lSuccess)
                                {
                                    lMaxAllowedFieldSize = ((lSuccess = aMaxAllowedFieldSizes.ContainsKey(lOutputTag)) != false) ? aMaxAllowedFieldSizes[lOutputTag] : 0;
                                }

                                if (lSuccess)
                                {
                                    // The field value is read with the full output tag; a tag
                                    // missing from aFieldValues throws KeyNotFoundException, which
                                    // is caught below as failure. A false result from Add also
                                    // stops the loop.
                                    lSuccess = aMetadataCollection.Add(new NITFDataFieldViewModel(lIsBinaryField, lIsEditableField, lActualFieldSize, i, lMaxAllowedFieldSize, lFieldDescription, lFieldName, aOrderedOutputFieldTags[i], lFieldType, aFieldValues[aOrderedOutputFieldTags[i]], aInputDataType));
                                }
                            }
                        }
                        if (lSuccess)
                        {
                            return true;
                        }
                    }
                }
                catch (Exception) { }
            }
            // Every precondition failure, lookup failure or exception ends here.
            return false;
        }

        #endregion disposal implementation methods

        #region view model base class overrides

        /// <summary>
        /// Lets callers that changed operations through SetAllowedOperations make bindings rebuild
        /// the menu, since SetAllowedOperations raises no event itself.
        /// </summary>
        public override void FireAllowedOperationsPropertyChangedEvent()
        {
            OnPropertyChanged(PROP_ALLOWED_OPERATIONS);
        }

        /// <summary>
        /// returns input dictionary of NITF ISD model operations, each with their assigned command behaviors.
        /// </summary>
        /// <param name="aAllowedOperations">input dictionary of current NITF ISD model operations with their assigned command 
        /// behaviors</param>
        public void GetAllowedOperations(ref Dictionary<string, ICommand> aAllowedOperations)
        {
            // The target is cleared and refilled only when this object holds at least one
            // operation. With none, or after Cleanup, the target is left exactly as it was passed
            // in.
            if (aAllowedOperations != null &&
                m_isdNITFAllowedOperations != null &&
                m_isdNITFAllowedOperations.Count > 0)
            {
                aAllowedOperations.Clear();
                foreach (KeyValuePair<string, ICommand> lpair in m_isdNITFAllowedOperations)
                {
                    aAllowedOperations.Add(lpair.Key, lpair.Value);
                }
            }
        }

        /// <summary>
        /// get input data segment metadata field for single data segments such as the NITF file header, or for input numbered data segments indexed starting with 0 such as image, text or data extension segments
        /// </summary>
        /// <param name="aSegmentIndex">0-based index of a data segment type that has a sequence of consecutive structured instances of that type (e.g. data extension, image and text data segments but not NITF file header) in input NITF model</param>
        /// <param name="aISDModelNITF">input source NITF image support data model</param>
        /// <param name="aDataSegmentType">input NITF data segment type key (data extension, image, text, NITF file header, etc.)</param>
        /// <param name="aFieldName">input const literal for, e.g. field of FSCLAS or FSCLAS_T metadata in a v20 or v21 NITF header, IC identified of an image segments, or RE_ID (v21) or RESID (20) in a data extension segment</param>
        /// <returns>null=operation failed; not null=success</returns>
        protected virtual string GetDataSegmentField(int aSegmentIndex, ESRI.SensorModel.CSM.Model.ISDModelNITF aISDModelNITF, string aDataSegmentType, string aFieldName)
        {
            // Null arguments become empty strings so the check below rejects them, and surrounding
            // spaces are trimmed from both the type and the field name before use. The method
            // returns null on every failure.
            string lDataSegmentType = (aDataSegmentType != null) ? aDataSegmentType.Trim() : "";
            string lFieldNameNonNull = (aFieldName != null) ? aFieldName.Trim() : "";
            string lResult = null;
            if (lDataSegmentType.Length > 0 && lFieldNameNonNull.Length > 0 && aISDModelNITF != null)
            {
                bool lCkDataSegment = false;
                List<ESRI.SensorModel.CSM.Model.ISDMetadataModel> lISDMetadataModels = (aISDModelNITF != null) ?
                aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_TEXT_SEGMENT) : null;
                ESRI.SensorModel.CSM.Model.NITFMetadataModel lNITFMetadataModel = null;

                if (lDataSegmentType.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT) == 0)
                {
                    lISDMetadataModels = aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT);
                }
                else if (lDataSegmentType.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT) == 0)
                {
                    lISDMetadataModels = aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT);
                }
                else if (lDataSegmentType.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_IMAGE_SEGMENT) == 0)
                {
                    lISDMetadataModels = aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_IMAGE_SEGMENT);
                }
                else if (lDataSegmentType.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_LABEL_SEGMENT) == 0)
                {
                    lISDMetadataModels = aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_LABEL_SEGMENT);
                }
                else if ((lCkDataSegment = (lDataSegmentType.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_NITF_FILE_HEADER) == 0)) != false)
                {
                    lISDMetadataModels = aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_NITF_FILE_HEADER);
                }
                else if (lDataSegmentType.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_RESERVED_EXTENSION_SEGMENT) == 0)
                {
                    lISDMetadataModels = aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_RESERVED_EXTENSION_SEGMENT);
                }
                else if (lDataSegmentType.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_RESERVED_SEGMENT) == 0)
                {
                    lISDMetadataModels = aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_RESERVED_SEGMENT);
                }
                else if (lDataSegmentType.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT) == 0)
                {
                    lISDMetadataModels = aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT);
                }
                else if (lDataSegmentType.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_TEXT_SEGMENT) == 0)
                {
                    lISDMetadataModels = aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_TEXT_SEGMENT);
                }

                // A null or empty list for the chosen type gives null.
                if (lISDMetadataModels != null && lISDMetadataModels.Count > 0)
                {
                    if (!lCkDataSegment)
                    {
                        // Numbered segments need a 0-based index inside the list, so -1 or an
                        // index equal to Count returns null.
                        if (aSegmentIndex >= 0 && aSegmentIndex < lISDMetadataModels.Count)
                        {
                            // An entry that is not a NITFMetadataModel gives null rather than an
                            // exception.
                            if ((lNITFMetadataModel = (lISDMetadataModels[aSegmentIndex] as ESRI.SensorModel.CSM.Model.NITFMetadataModel)) != null)
                            {
                                lResult = lNITFMetadataModel.GetMetadataValue(lFieldNameNonNull);
                            }
                        }
                    }
                    else  //singular data segments such as NITF FILE HEADER
                    {
                        // The header always reads element 0, which is why
                        // SetNITFFileHeaderMetadata passes -1 as the index.
                        if ((lNITFMetadataModel = (lISDMetadataModels[0] as ESRI.SensorModel.CSM.Model.NITFMetadataModel)) != null)
                        {
                            lResult = lNITFMetadataModel.GetMetadataValue(lFieldNameNonNull);
                        }
                    }
                }
            }
            return lResult;
        }

        /// <summary>
        /// get data segment id for input NITF model reserved extension type data segment index
        /// </summary>
        /// <param name="aSegmentIndex">0-based index indicating the i-th data segment of a sequence of similar data segments in the input-model-driven list of similar data segments</param>
        /// <param name="aISDModelNITF">input source NITF image support data model</param>
        /// <returns>null=operation failed; not null=success</returns>
        protected string GetRESSegmentID(int aSegmentIndex, ESRI.SensorModel.CSM.Model.ISDModelNITF aISDModelNITF)
        {
            // Reads the RESID field of the i-th reserved extension segment. A null model, an index
            // outside 0 to Count-1, or an entry of another type gives null.
            List<ESRI.SensorModel.CSM.Model.ISDMetadataModel> lISDMetadataModels = (aISDModelNITF != null) ? aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_RESERVED_EXTENSION_SEGMENT) : null;
            ESRI.SensorModel.CSM.Model.NITFMetadataModel lNITFMetadataModel = null;
            string lResult = null;
            if (lISDMetadataModels != null && aSegmentIndex >= 0 && lISDMetadataModels.Count > 0 && aSegmentIndex < lISDMetadataModels.Count &&
                (lNITFMetadataModel = (lISDMetadataModels[aSegmentIndex] as ESRI.SensorModel.CSM.Model.NITFMetadataModel)) != null)
            {
                lResult = lNITFMetadataModel.GetMetadataValue(ISDViewModelCnst.NITF_RES_FIELD_RESID);
            }
            return lResult;
        }

        /// <summary>
        /// get data segment id for input NITF model text type data segment index
        /// </summary>
        /// <param name="aSegmentIndex">0-based index indicating the i-th data segment of a sequence of similar data segments in the input-model-driven list of similar data segments</param>
        /// <param name="aISDModelNITF">input source NITF image support data model</param>
        /// <returns>null=operation failed; not null=success</returns>
        protected string GetTextSegmentID(int aSegmentIndex, ESRI.SensorModel.CSM.Model.ISDModelNITF aISDModelNITF)
        {
            // Reads the TEXTID field of the i-th text segment, with the same null results as
            // GetRESSegmentID.
            List<ESRI.SensorModel.CSM.Model.ISDMetadataModel> lISDMetadataModels = (aISDModelNITF != null) ? aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_TEXT_SEGMENT) : null;
            ESRI.SensorModel.CSM.Model.NITFMetadataModel lNITFMetadataModel = null;
            string lResult = null;
            if (lISDMetadataModels != null && aSegmentIndex >= 0 && lISDMetadataModels.Count > 0 && aSegmentIndex < lISDMetadataModels.Count &&
                (lNITFMetadataModel = (lISDMetadataModels[aSegmentIndex] as ESRI.SensorModel.CSM.Model.NITFMetadataModel)) != null)
            {
                lResult = lNITFMetadataModel.GetMetadataValue(ISDViewModelCnst.NITF_TS_FIELD_TEXTID);
            }
            return lResult;
        }

        /// <summary>
        /// process input stadard NITF Image Support Data Model data segment into destination view model conterparts.
        /// </summary>
        /// <param name="aNITFMetadataModelStdDS">input NITF image support data model standard data segment</param>
        /// <param name="aStdDataSegmentVM">output NITF image support data view model standard data segment</param>
        /// <returns>indication of success or failure</returns>
        protected virtual bool ProcessStdDataSegmentMetadataModels(ESRI.SensorModel.CSM.Model.NITFMetadataModelStdDataSegment aNITFMetadataModelStdDS,
         NITFStdDataSegmentViewModel aStdDataSegmentVM)
        {
            // The view model's header and the model's metadata type must compare equal, so a
            // segment model is never copied into a view model meant for another segment kind.
            string lDataSegmentHeader = null;
            string lMetadataType = null;
            if (aStdDataSegmentVM != null && aNITFMetadataModelStdDS != null &&
                (lDataSegmentHeader = aStdDataSegmentVM.CollectionHeader) != null &&
                (lMetadataType = aNITFMetadataModelStdDS.GetMetadataType()) != null &&
                lDataSegmentHeader.CompareTo(lMetadataType) == 0)
            {
                Dictionary<string, bool> lEditabilityMap = null;
                Dictionary<string, int> lActualFieldSizes = null;
                Dictionary<string, int> lMaxAllowedFieldSizes = null;
                Dictionary<string, string> lFieldTypes = null;
                Dictionary<string, string> lFieldValues = null;
                List<string> lFieldDescriptions = null;
                List<string> lFieldNames = null;
                List<string> lFieldTags = null;
                List<string> lOutputOrderedFieldTags = null;
                string lInputDataType = null;

                // GetMetadata fills every ref argument. The reported input type must again equal
                // the header, and it is then passed to ExtractMetadata as the segment type.
                if (aNITFMetadataModelStdDS.GetMetadata(ref lEditabilityMap, ref lActualFieldSizes, ref lMaxAllowedFieldSizes,
                 ref lFieldTypes, ref lFieldValues, ref lFieldDescriptions, ref lFieldNames, ref lFieldTags,
                 ref lOutputOrderedFieldTags, ref lInputDataType) &&
                    lInputDataType != null && lInputDataType.CompareTo(lDataSegmentHeader) == 0)
                {
                    Dictionary<string, string> lBinaryFieldsDictionary = null;
                    int lBinaryDataCount = 0;
                    List<string> lBinaryFieldList = null;
                    // Binary field names become a lookup map keyed and valued by the same name. A
                    // repeated name makes Add throw ArgumentException, which this method does not
                    // catch; it surfaces in the calling Set*Metadata try block as a failure.
                    if (aNITFMetadataModelStdDS.ContainsBinaryFields())
                    {
                        if ((lBinaryFieldList = aNITFMetadataModelStdDS.GetBinaryFieldList()) != null)
                        {
                            if ((lBinaryDataCount = lBinaryFieldList.Count) > 0)
                            {
                                if ((lBinaryFieldsDictionary = new Dictionary<string, string>()) != null)
                                {
                                    string lKey = null;
                                    for (int i = 0; i < lBinaryDataCount; i++)
                                    {
                                        lKey = lBinaryFieldList[i];
                                        lBinaryFieldsDictionary.Add(lKey, lKey);
                                    }
                                }
                            }
                        }
                    }
                    lBinaryFieldList = null;
                    lBinaryDataCount = 0;

                    // The segment view model itself is the destination collection. On false, any
                    // fields already added stay in it, and the calling step cleans the whole view
                    // model.
                    if (ExtractMetadata(aStdDataSegmentVM, lEditabilityMap, lActualFieldSizes, lMaxAllowedFieldSizes,
                     lBinaryFieldsDictionary, lFieldTypes, lFieldValues, lFieldDescriptions, lFieldNames, lFieldTags,
                     lOutputOrderedFieldTags, lInputDataType))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// process input NITF Image Support Data Model TRE view models to destination data field view moddles.
        /// </summary>
        /// <param name="aTREMetadataModelsList">input NITF image support data model TRE view models.</param>
        /// <param name="aTREViewModels">output NITF image support data view model TRE view models.</param>
        /// <returns>indication of success or failure</returns>
        protected virtual bool ProcessTREMetadataModels(List<ESRI.SensorModel.CSM.Model.NITFMetadataModelTRE> aTREMetadataModelsList,
        List<TREViewModel> aTREViewModels)
        {
            // Null arguments give false. Otherwise the output list is cleared first, so afterwards
            // it holds only the TREs from this call.
            if (aTREViewModels != null && aTREMetadataModelsList != null)
            {
                aTREViewModels.Clear();
                int lNumTRE = 0;
                // An empty input list returns true with an empty output, so segments without TREs
                // continue normally.
                if ((lNumTRE = aTREMetadataModelsList.Count) > 0)
                {
                    bool lSuccess = true;
                    Dictionary<string, string> lBinaryFieldsMap = null;
                    Dictionary<string, bool> lEditabilityMap = null;
                    Dictionary<string, int> lActualFieldSizes = null;
                    Dictionary<string, int> lMaxAllowedFieldSizes = null;
                    Dictionary<string, string> lFieldTypes = null;
                    Dictionary<string, string> lFieldValues = null;
                    int lBinaryDataCount = 0;
                    ESRI.SensorModel.CSM.Model.NITFMetadataModelTRE lTREModel = null;
                    List<string> lBinaryFieldList = null;
                    List<string> lFieldNames = null;
                    List<string> lFieldTags = null;
                    List<string> lOutputOrderedFieldTags = null;
                    List<string> lFieldDescriptionsList = null;
                    string lInputDataType = null;
                    TREViewModel lTREViewModel = null;

                    try
                    {
                        for (int i = 0; i < lNumTRE && lSuccess != false; i++)
                        {
                            lTREModel = aTREMetadataModelsList[i];
                            // A null entry, or one whose IsTRE returns false, fails the whole list
                            // through the else branch below.
                            if (lTREModel != null && lTREModel.IsTRE() &&
                                (lTREViewModel = new TREViewModel(
                                lTREModel.IsGenericTRE(),
                                lTREModel.GetTRECERETag(),
                                ISDViewModelCnst.STR_NITF_HEADER_TAGGED_RECORD_EXTENSION,
                                ISDViewModelCnst.KEY_TRE,
                                lTREModel.GetTREDescription(),
                                lTREModel.GetTREName(),
                                lTREModel.GetRawDataStream(),
                                lTREModel.GetRawDataStreamDescription(),
                                lTREModel.GetTRERegistrationGroup(),
                                lTREModel.GetSecurityClassification(),
                                lTREModel.GetTREType())) != null)
                            {
                                // Records the TRE's position in the input list, so view model
                                // indices match the model's TRE order.
                                lTREViewModel.TreIndex = i;

                                if (lTREModel.ContainsBinaryFields())
                                {
                                    if ((lBinaryFieldList = lTREModel.GetBinaryFieldList()) != null)
                                    {
                                        if ((lBinaryDataCount = lBinaryFieldList.Count) > 0)
                                        {
                                            // A fresh binary map is made for each TRE that has
                                            // binary fields. It is reset after each TRE, so a TRE
                                            // without any gets none.
                                            if ((lBinaryFieldsMap = new Dictionary<string, string>()) != null)
                                            {
                                                string lKey = null;
                                                for (int j = 0; j < lBinaryDataCount; j++)
                                                {
                                                    lKey = lBinaryFieldList[j];
                                                    lBinaryFieldsMap.Add(lKey, lKey);
                                                }
                                            }
                                        }
                                    }
                                }
                                lBinaryFieldList = null;
                                lBinaryDataCount = 0;

                                // Structured TREs go through GetMetadata and ExtractMetadata, and
                                // the reported type must equal the tagged record extension
                                // constant. Generic TREs instead get a single DataFieldViewModel
                                // holding the raw data stream and its description.
                                if (!lTREModel.IsGenericTRE())
                                {
                                    lSuccess =
                                        lTREModel.GetMetadata(ref lEditabilityMap, ref lActualFieldSizes, ref lMaxAllowedFieldSizes,
                                        ref lFieldTypes, ref lFieldValues, ref lFieldDescriptionsList, ref lFieldNames, ref lFieldTags, ref lOutputOrderedFieldTags, ref lInputDataType)
                                        && lInputDataType != null
                                        && lInputDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_TAGGED_RECORD_EXTENSION) == 0
                                        && ExtractMetadata(lTREViewModel, lEditabilityMap, lActualFieldSizes, lMaxAllowedFieldSizes,
                                        lBinaryFieldsMap, lFieldTypes, lFieldValues,
                                        lFieldDescriptionsList, lFieldNames, lFieldTags, lOutputOrderedFieldTags, lInputDataType);
                                }
                                else if ((lSuccess = lTREViewModel.Add(new DataFieldViewModel(
                                    lTREModel.ContainsBinaryFields(), null, null,
                                    lTREModel.GetRawDataStream(),
                                    lTREModel.GetRawDataStreamDescription(),
                                    lTREModel.GetMetadataType()))) != false) { }
                                if (lSuccess)
                                {
                                    aTREViewModels.Add(lTREViewModel);
                                    // Nulled once the output list holds it, so the failure
                                    // clean-up below does not clean a view model that is also in
                                    // aTREViewModels.
                                    lTREViewModel = null;
                                }
                            }
                            else
                            {
                                // A null or non-TRE entry ends the loop and fails the whole list.
                                lSuccess = false;
                            }
                            // The per-TRE ref outputs are reset, so the next GetMetadata call
                            // starts from nulls.
                            lActualFieldSizes = null;
                            lInputDataType = null;
                            lEditabilityMap = null;
                            lOutputOrderedFieldTags = null;
                            lFieldNames = null;
                            lFieldTags = null;
                            lFieldTypes = null;
                            lFieldValues = null;
                            lMaxAllowedFieldSizes = null;
                            lFieldDescriptionsList = null;
                            lBinaryFieldsMap = null;
                            lTREModel = null;

                        }
                        if (lSuccess)
                        {
                            return true;
                        }
                    }
                    catch (Exception) { }

                    //clean-up
                    if (lTREViewModel != null)
                    {
                        // On failure or exception, the TRE view model being built is cleaned, then
                        // every one already added, and the list is cleared. The caller therefore
                        // gets false and an empty list, never a partial one.
                        lTREViewModel.Cleanup();
                        lTREViewModel = null;
                    }
                    for (int i = 0; i < aTREViewModels.Count; i++)
                    {
                        if (aTREViewModels[i] != null)
                        {
                            aTREViewModels[i].Cleanup();
                            aTREViewModels[i] = null;
                        }
                    }
                    aTREViewModels.Clear();
                }
                else
                {
                    return true; //continue to next model segment
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the stored operations with the non-null commands of the argument. A null or
        /// empty argument leaves the dictionary empty but still returns true. After Cleanup the
        /// dictionary is gone and false is returned. Repeated keys cannot arise, because the source
        /// is itself a dictionary.
        /// </summary>
        public override bool SetAllowedOperations(Dictionary<string, ICommand> aAllowedOperations)
        {
            if (!m_ISDViewModelNITFCleaned && m_isdNITFAllowedOperations != null)
            {
                m_isdNITFAllowedOperations.Clear();
                if (aAllowedOperations != null && aAllowedOperations.Count > 0)
                {
                    foreach (KeyValuePair<string, ICommand> lpair in aAllowedOperations)
                    {
                        // Entries with a null command are dropped here, so they never make the
                        // AllowedOperations getter return null.
                        if (lpair.Value != null)
	                    {
	                        m_isdNITFAllowedOperations.Add(lpair.Key, lpair.Value); 
	                    }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// sets basic NITF ISD model properties.
        /// </summary>
        /// <returns>true if successful</returns>
        protected virtual bool SetBasicProperties()
        {
            // The model must be an ISDModelNITF. Any other model type gives null here, which leads
            // to a false return with m_isValid cleared.
            ESRI.SensorModel.CSM.Model.ISDModelNITF lNITFISDModel = (m_ISDModel != null) ? m_ISDModel as ESRI.SensorModel.CSM.Model.ISDModelNITF : null;

            // Requires SetISDModel to have set m_isValid true, and Cleanup not to have run.
            if (!m_ISDViewModelNITFCleaned && m_isValid && lNITFISDModel != null)
            {
                try
                {
                    bool lErrorEncountered = false;

                    string lNITFFileTitle = lNITFISDModel.GetNITFFileTitle();
                    string lNITFFormatVersion = lNITFISDModel.GetFileTypeAndVersion();

                    if (lNITFFileTitle != null && lNITFFileTitle.Length > 0)
                    {
                        // A null or empty title leaves any earlier m_NITFFileTitle in place.
                        m_NITFFileTitle = lNITFFileTitle;
                    }
                    // lErrorEncountered ends up true only when the version string is non-empty and
                    // equals the NITF 2.1, NITF 2.0 or NSIF 1.0 header constant, and the chain
                    // below runs only when it is true. Any non-empty string is still stored in
                    // m_FileTypeAndVersion, so FileTypeAndVersion shows it even when validation
                    // fails.
                    if ((lErrorEncountered = (lNITFFormatVersion != null && lNITFFormatVersion.Length > 0)) != false)
                    {
                        //NITF v2.1 per MIL-STD-2500C (and NSIF v2.1 for 1st part of condition) may have NITF or NSIF file type and version indicators in ISD
                        m_FileTypeAndVersion = lNITFFormatVersion;
                        lErrorEncountered = m_FileTypeAndVersion.CompareTo(ISDViewModelCnst.NITF_HEADER_ID_NITF21) == 0 ||
                            m_FileTypeAndVersion.CompareTo(ISDViewModelCnst.NITF_HEADER_ID_NITF20) == 0 ||
                            m_FileTypeAndVersion.CompareTo(ISDViewModelCnst.NITF_HEADER_ID_NSIF10) == 0;
                    }

                    // The steps run in this order, and && stops at the first false. Segments built
                    // by earlier steps stay in their fields when a later step fails. For example,
                    // a failing image step leaves the file header view model in place until
                    // Cleanup.
                    if (!(m_isValid = lErrorEncountered &&
                        this.SetNITFFileHeaderMetadata() &&
                        this.SetImageSegmentsMetadata() &&
                        this.SetVersionSpecificDataSegmentsMetadata() &&
                        this.SetTextSegmentsMetadata() &&
                        this.SetDataExtensionSegmentsMetadata() &&
                        this.SetReservedExtensionSegmentsMetadata() &&
                        this.SetReservedSegmentsMetadata()))
                    {
                        m_isValid = false;
                        return false;
                    }
                    return true;
                }
                catch (Exception) { }
            }

            // Reached after Cleanup, without a valid ISDModelNITF, or when an exception escapes
            // any step.
            m_isValid = false;
            return false;
        }

        /// <summary>
        /// sets NITF ISD model data extension segment properties, including the NITF 2.x DESs which are distinct from the NITF 1.x RESs.
        /// </summary>
        /// <returns>true if successful</returns>
        protected virtual bool SetDataExtensionSegmentsMetadata()
        {
            // Builds one view model per data extension segment into a new m_DESsMetadata list. A
            // null segment list counts as failure: it falls through to the clean-up, leaving
            // m_DESsMetadata null and m_isValid false. An empty list returns true with an empty
            // m_DESsMetadata.
            ESRI.SensorModel.CSM.Model.ISDModelNITF lNITFISDModel = (m_ISDModel != null) ? m_ISDModel as ESRI.SensorModel.CSM.Model.ISDModelNITF : null;
            List<TREViewModel> lTREViewModels = null;
            NITFStdDataSegmentViewModel lDataExtensionSegmentMetadata = null;
            if (m_isValid && lNITFISDModel != null)
            {
                try
                {
                    List<ESRI.SensorModel.CSM.Model.ISDMetadataModel> lDataExtensionSegments = lNITFISDModel.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT);

                    if ((m_DESsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
                    {
                        m_DESsMetadata.Clear();
                        if (lDataExtensionSegments != null)
                        {
                            //DES section
                            bool lProcessStatus = true;
                            int lNumDESs = lDataExtensionSegments.Count;
                            if (lNumDESs == 0) { return true; }
                            List<ESRI.SensorModel.CSM.Model.NITFMetadataModelTRE> lDESTREMetadataList = null;
                            ESRI.SensorModel.CSM.Model.NITFMetadataModelStdDataSegment lDataExtensionSegmentMetadataModel = null;
                            string lDataExtensionSegmentType = null;

                            for (int i = 0; i < lNumDESs && lProcessStatus != false; i++)
                            {
                                lDataExtensionSegmentMetadataModel = lDataExtensionSegments[i] as ESRI.SensorModel.CSM.Model.NITFMetadataModelStdDataSegment;
                                // An entry that is not a standard-data-segment model of the data
                                // extension type is skipped. lProcessStatus stays true, no view
                                // model is made and the loop moves on, so SegmentIndex keeps the
                                // model-list position and can have gaps.
                                if (lDataExtensionSegmentMetadataModel != null && lDataExtensionSegmentMetadataModel.GetMetadataTypeCode() == ISDViewModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
                                    (lDataExtensionSegmentType = lDataExtensionSegmentMetadataModel.GetMetadataType()) != null &&
                                    lDataExtensionSegmentType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_DATA_EXTENSION_SEGMENT) == 0)
                                {
                                    //lead with TRE processing
                                    if ((lProcessStatus = lDataExtensionSegmentMetadataModel.GetAllNITFMetadataModelTREs(ref lDESTREMetadataList)) &&
                                        lDESTREMetadataList != null && lDESTREMetadataList.Count > 0 &&
                                        ((lTREViewModels = new List<TREViewModel>()) != null))
                                    {
                                        // TREs are converted first because the segment view model
                                        // receives the TRE list in its constructor; a segment
                                        // without TREs passes null there.
                                        lProcessStatus = ProcessTREMetadataModels(lDESTREMetadataList, lTREViewModels);
                                    }
                                    lDESTREMetadataList = null;

                                    //next, do standard metadata
                                    if (lProcessStatus && (lDataExtensionSegmentMetadata = new NITFStdDataSegmentViewModel(
                                        lNITFISDModel.GetNITFVersionNumber(),
                                        lTREViewModels, //standard data segment TREs
                                        null,
                                        ISDViewModelCnst.STR_NITF_HEADER_DATA_EXTENSION_SEGMENT, //typically non-localized ("DATA EXTENSION SEGMENT") result of invoking method LocalizedValueIfNotNull on a const string
                                        ISDViewModelCnst.KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT)) != null &&
                                        //standard data segment metadata
                                        (lProcessStatus = ProcessStdDataSegmentMetadataModels(lDataExtensionSegmentMetadataModel, lDataExtensionSegmentMetadata)))
                                    {
                                        // The ID and the classification field key come from the
                                        // derived version-specific methods. SegmentIndex is the
                                        // position in the model's segment list.
                                        lDataExtensionSegmentMetadata.DataSegmentID = GetDataExtensionSegmentID(i, lNITFISDModel);
                                        lDataExtensionSegmentMetadata.SegmentIndex = i;
                                        lDataExtensionSegmentMetadata.SecurityClassification = GetDataSegmentField(i, lNITFISDModel, ISDViewModelCnst.KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT, GetDESSecurityClassificationFieldKey());
                                        m_DESsMetadata.Add(lDataExtensionSegmentMetadata); //standard image support data model, both TRE and generic vverion of standard data segment metadata

                                        lDataExtensionSegmentMetadata = null;
                                        // Only the local slots are nulled and the local list is
                                        // dropped here. The TRE view models are not cleaned,
                                        // unlike in the failure clean-up below, because the
                                        // segment view model was built with them.
                                        if (lTREViewModels != null)
                                        {
                                            for (int j = 0; j < lTREViewModels.Count; j++)
                                            {
                                                lTREViewModels[j] = null;
                                            }
                                            lTREViewModels.Clear();
                                            lTREViewModels = null;
                                        }
                                        continue;
                                    }
                                }

                                lDataExtensionSegmentMetadataModel = null;
                                lDESTREMetadataList = null;

                                // A segment view model that failed its metadata step is cleaned,
                                // and the loop stops because that step set lProcessStatus to false.
                                if (lDataExtensionSegmentMetadata != null)
                                {
                                    lDataExtensionSegmentMetadata.Cleanup();
                                    lDataExtensionSegmentMetadata = null;
                                }
                            }
                            if (lProcessStatus)
                            {
                                return true;
                            }
                        }
                    }
                }
                catch (Exception) { }

                //clean-up
                if (lDataExtensionSegmentMetadata != null)
                {
                    lDataExtensionSegmentMetadata.Cleanup();
                    lDataExtensionSegmentMetadata = null;
                }
                // On failure or exception, the partly built segment and its TRE view models are
                // cleaned, then every segment already added to m_DESsMetadata, and the field ends
                // null.
                if (lTREViewModels != null)
                {
                    for (int i = 0; i < lTREViewModels.Count; i++)
                    {
                        if (lTREViewModels[i] != null)
                        {
                            lTREViewModels[i].Cleanup();
                            lTREViewModels[i] = null;
                        }
                    }
                    lTREViewModels.Clear();
                    lTREViewModels = null;
                }
                if (m_DESsMetadata != null)
                {
                    this.CleanupDESsMetadata();
                }
            }

            // Every failure path, the null segment list included, ends here with m_isValid
            // cleared.
            m_isValid = false;
            return false;
        }

        /// <summary>
        /// sets NITF ISD model NITF image segment properties.
        /// </summary>
        /// <returns>true if successful</returns>
        protected virtual bool SetImageSegmentsMetadata()
        {
            // Builds one view model per image segment into a new m_ImageSegmentsMetadata list.
            // Each view model has its TREs, overflow TREs, standard fields and sensor model
            // information. A null segment list fails the step, and an empty list succeeds with
            // nothing added.
            ESRI.SensorModel.CSM.Model.ISDModelNITF lNITFISDModel = (m_ISDModel != null) ? m_ISDModel as ESRI.SensorModel.CSM.Model.ISDModelNITF : null;

            List<TREViewModel> lTREViewModels = null;
            List<TREViewModel> lOverflowTREViewModels = null;
            NITFStdDataSegmentViewModel lImageSegmentMetadata = null;
            
            if (m_isValid && lNITFISDModel != null)
            {
                try
                {
                    List<ESRI.SensorModel.CSM.Model.ISDMetadataModel> lImageSegments = lNITFISDModel.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_IMAGE_SEGMENT);

                    if ((m_ImageSegmentsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
                    {
                        m_ImageSegmentsMetadata.Clear();
                        if (lImageSegments != null)
                        {
                            //IS segment section
                            bool lProcessStatus = true;
                            // This is recomputed for every segment that returns sensor model
                            // names, so the initial true is never used on its own.
                            bool lDLLNamePerModel = true;
                            int lNumSegments = lImageSegments.Count;
                            int lNumSensorModels = 0;
                            // No image segments is success with an empty list.
                            if (lNumSegments == 0) { return true; }
                            string lContainerDLLName = null;
                            string lSensorModelName = null;
                            List<ESRI.SensorModel.CSM.Model.NITFMetadataModelTRE> lISTREMetadataList = null;
                            List<SensorModelInfoViewModel> lSensorModelInfoViewModels = null;
                            ESRI.SensorModel.CSM.Model.NITFMetadataModelStdDataSegment lImageSegmentMetadataModel = null;
                            string lImageSegmentType = null;
                            // These output lists for GetSensorModelsOfImageSegment are reused and
                            // cleared after each segment, so names never carry over to the next
                            // one.
                            List<string> lPluginDLLNames = new List<string>();
                            List<string> lSensorModelNames = new List<string>();
                            lPluginDLLNames.Clear();
                            lSensorModelNames.Clear();

                            for (int i = 0; i < lNumSegments && lProcessStatus != false; i++)
                            {
                                lImageSegmentMetadataModel = lImageSegments[i] as ESRI.SensorModel.CSM.Model.NITFMetadataModelStdDataSegment;
                                // As with data extension segments, an entry of another type or
                                // code is skipped while lProcessStatus stays true.
                                if (lImageSegmentMetadataModel != null && lImageSegmentMetadataModel.GetMetadataTypeCode() == ISDViewModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
                                    (lImageSegmentType = lImageSegmentMetadataModel.GetMetadataType()) != null &&
                                    lImageSegmentType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_IMAGE_SEGMENT) == 0)
                                {
                                    //lead with TRE processing
                                    if ((lProcessStatus = lImageSegmentMetadataModel.GetAllNITFMetadataModelTREs(ref lISTREMetadataList)) &&
                                        lISTREMetadataList != null && lISTREMetadataList.Count > 0 &&
                                        ((lTREViewModels = new List<TREViewModel>()) != null))
                                    {
                                        lProcessStatus = ProcessTREMetadataModels(lISTREMetadataList, lTREViewModels);
                                    }
                                    lISTREMetadataList = null;

                                    //next, do overflow TRE processing
                                    if (lProcessStatus &&
                                        (lProcessStatus = lImageSegmentMetadataModel.GetAllNITFMetadataModelOverflowTREs(ref lISTREMetadataList)) &&
                                        lISTREMetadataList != null && lISTREMetadataList.Count > 0 &&
                                        ((lOverflowTREViewModels = new List<TREViewModel>()) != null))
                                    {
                                        // Overflow TREs are converted into their own list under
                                        // the same rules. A failure in either TRE step stops the
                                        // segment before its view model is made.
                                        lProcessStatus = ProcessTREMetadataModels(lISTREMetadataList, lOverflowTREViewModels);
                                    }
                                    lISTREMetadataList = null;

                                    //next, do standard metadata
                                    if (lProcessStatus && (lImageSegmentMetadata = new NITFStdDataSegmentViewModel(
                                        lNITFISDModel.GetNITFVersionNumber(),
                                        lTREViewModels, //standard data segment TREs (ie non-overflow TREs)
                                        lOverflowTREViewModels, //NITF-specific standard data segment overflow TREs
                                        ISDViewModelCnst.STR_NITF_HEADER_IMAGE_SEGMENT, //typically non-localized ("IMAGE SEGMENT") result of invoking method LocalizedValueIfNotNull on a const string
                                        ISDViewModelCnst.KEY_CSM_NITF_METADATA_IMAGE_SEGMENT)) != null &&
                                        //standard data segment metadata
                                        (lProcessStatus = ProcessStdDataSegmentMetadataModels(lImageSegmentMetadataModel, lImageSegmentMetadata)))
                                    {
                                        //process image segment sensor model info
                                        try
                                        {
                                            // The sensor model lookup goes through the base
                                            // m_ISDModel with the image index. Any exception in
                                            // this block is swallowed, so the segment is still
                                            // added, only without SensorModelInfo.
                                            if (m_ISDModel.GetSensorModelsOfImageSegment(i, lPluginDLLNames, lSensorModelNames) && lSensorModelNames != null)
                                            {
                                                // SensorModelInfo is assigned only when at least one
                                                // name is returned; with none, the view model keeps
                                                // whatever value its constructor gave it.
                                                if ((lNumSensorModels = lSensorModelNames.Count) > 0 && (lSensorModelInfoViewModels = new List<SensorModelInfoViewModel>()) != null)
                                                {
                                                    // DLL names are used only when there is one for each
                                                    // sensor model name. Otherwise every entry gets a
                                                    // null DLL name.
                                                    lDLLNamePerModel = (lPluginDLLNames != null && lPluginDLLNames.Count == lNumSensorModels);
                                                    lSensorModelInfoViewModels.Clear();
                                                    for (int j = 0; j < lNumSensorModels; j++)
                                                    {
                                                        lContainerDLLName = (lDLLNamePerModel) ? lPluginDLLNames[j] : null;
                                                        lSensorModelName = lSensorModelNames[j];
                                                        // Empty sensor model names are skipped, so the info
                                                        // list can be shorter than lNumSensorModels.
                                                        if (lSensorModelName != null && lSensorModelName.Length > 0)
                                                        {
                                                            lSensorModelInfoViewModels.Add(new SensorModelInfoViewModel(
                                                            lContainerDLLName,
                                                            lSensorModelName));
                                                        }
                                                    }

                                                    //obtain image segment sensor model (SM) information
                                                    lImageSegmentMetadata.SensorModelInfo = lSensorModelInfoViewModels;
                                                }
                                            }
                                        }
                                        catch (Exception) { }
                                        lSensorModelInfoViewModels = null;
                                        lPluginDLLNames.Clear();
                                        lSensorModelNames.Clear();

                                        // The ID and classification are filled after the sensor
                                        // information. The ID comes from the derived
                                        // version-specific method, and the classification from the
                                        // ISCLAS field.
                                        lImageSegmentMetadata.DataSegmentID = GetImageSegmentID(i, lNITFISDModel);
                                        lImageSegmentMetadata.SegmentIndex = i;
                                        lImageSegmentMetadata.SecurityClassification = GetDataSegmentField(i, lNITFISDModel, ISDViewModelCnst.KEY_CSM_NITF_METADATA_IMAGE_SEGMENT, ISDViewModelCnst.NITF_IS_FIELD_ISCLAS);
                                        m_ImageSegmentsMetadata.Add(lImageSegmentMetadata); //standard image support data model, both TRE and generic vverion of standard data segment metadata

                                        lImageSegmentMetadata = null;
                                        // As in the data extension step, only the local lists are
                                        // emptied; the TRE view models now belong to the segment
                                        // view model and are not cleaned.
                                        if (lOverflowTREViewModels != null)
                                        {
                                            for (int j = 0; j < lOverflowTREViewModels.Count; j++)
                                            {
                                                lOverflowTREViewModels[j] = null;
                                            }
                                            lOverflowTREViewModels.Clear();
                                            lOverflowTREViewModels = null;
                                        }
                                        if (lTREViewModels != null)
                                        {
                                            for (int j = 0; j < lTREViewModels.Count; j++)
                                            {
                                                lTREViewModels[j] = null;
                                            }
                                            lTREViewModels.Clear();
                                            lTREViewModels = null;
                                        }
                                        continue;
                                    }
                                }
                                lImageSegmentMetadataModel = null;
                                lISTREMetadataList = null;
                                if (lImageSegmentMetadata != null)
                                {
                                    lImageSegmentMetadata.Cleanup();
                                    lImageSegmentMetadata = null;
                                }
                            }
                            if (lProcessStatus)
                            {
                                return true;
                            }
                        }
                    }
                }
                catch (Exception) { }

                //clean-up
                if (lImageSegmentMetadata != null)
                {
                    lImageSegmentMetadata.Cleanup();
                    lImageSegmentMetadata = null;
                }
                // On failure, overflow and regular TRE view models are cleaned, then every image
                // segment already added, leaving m_ImageSegmentsMetadata null.
                if (lOverflowTREViewModels != null)
                {
                    for (int i = 0; i < lOverflowTREViewModels.Count; i++)
                    {
                        if (lOverflowTREViewModels[i] != null)
                        {
                            lOverflowTREViewModels[i].Cleanup();
                            lOverflowTREViewModels[i] = null;
                        }
                    }
                    lOverflowTREViewModels.Clear();
                    lOverflowTREViewModels = null;
                }
                if (lTREViewModels != null)
                {
                    for (int i = 0; i < lTREViewModels.Count; i++)
                    {
                        if (lTREViewModels[i] != null)
                        {
                            lTREViewModels[i].Cleanup();
                            lTREViewModels[i] = null;
                        }
                    }
                    lTREViewModels.Clear();
                    lTREViewModels = null;
                }
                // Image segments that were already accepted are discarded too, so the list is
                // never left partly filled.
                if (m_ImageSegmentsMetadata != null)
                {
                    this.CleanupImageSegmentsMetadata();
                }
            }

            m_isValid = false;
            return false;
        }

        /// <summary>
        /// sets current raster input iamge support data file model.
        /// </summary>
        /// <param name="aISDModel">input ISD model</param>
        /// <returns>true if the model and the ISD file name are set</returns>
        protected override bool SetISDModel(ESRI.SensorModel.CSM.Model.ImageSupportDataModel aISDModel)
        {
            // The model is stored even when the result is false. m_isValid becomes true only for a
            // non-null model together with a non-empty file name, and every Set*Metadata step
            // requires it.
            return (m_isValid = (m_ISDModel = aISDModel) != null &&
                m_fqISDFileName != null && m_fqISDFileName.Length > 0);
        }

        /// <summary>
        /// gets NITF ISD model file header properties.
        /// </summary>
        /// <returns>true if successful</returns>
        protected virtual bool SetNITFFileHeaderMetadata()
        {
            // Builds m_NITFFileHeaderMetadata from the model's single file header, converting its
            // TREs, then its overflow TREs, then its standard fields.
            ESRI.SensorModel.CSM.Model.ISDModelNITF lNITFISDModel = (m_ISDModel != null) ? m_ISDModel as ESRI.SensorModel.CSM.Model.ISDModelNITF : null;
            List<TREViewModel> lTREViewModels = null;
            List<TREViewModel> lOverflowTREViewModels = null;
            if (m_isValid && lNITFISDModel != null)
            {
                try
                {
                    List<ESRI.SensorModel.CSM.Model.ISDMetadataModel> lNITFFileHeaders = lNITFISDModel.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_NITF_FILE_HEADER);

                    List<ESRI.SensorModel.CSM.Model.NITFMetadataModelTRE> lHeaderTREMetadataList = null;
                    bool lSuccess = false;
                    ESRI.SensorModel.CSM.Model.NITFMetadataModelStdDataSegment lNITFHeaderMetadataModel = null;
                    string lNITFHeaderType = null;

                    // Exactly one header entry is required. Zero or several entries fail, as does
                    // an entry whose type code or metadata type is not the standard file header.
                    if (lNITFFileHeaders != null && lNITFFileHeaders.Count == 1 &&
                        (lNITFHeaderMetadataModel = lNITFFileHeaders[0] as ESRI.SensorModel.CSM.Model.NITFMetadataModelStdDataSegment) != null &&
                        lNITFHeaderMetadataModel.GetMetadataTypeCode() == ISDViewModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
                        (lNITFHeaderType = lNITFHeaderMetadataModel.GetMetadataType()) != null &&
                        (lSuccess = lNITFHeaderType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_NITF_FILE_HEADER) == 0) != false)
                    {
                        //lead with TREs
                        if ((lSuccess = lNITFHeaderMetadataModel.GetAllNITFMetadataModelTREs(ref lHeaderTREMetadataList)) &&
                            lHeaderTREMetadataList != null && lHeaderTREMetadataList.Count > 0 &&
                            ((lTREViewModels = new List<TREViewModel>()) != null))
                        {
                            lSuccess = ProcessTREMetadataModels(lHeaderTREMetadataList, lTREViewModels);
                        }
                        lHeaderTREMetadataList = null;
                        
                        //next, do overflow TREs
                        if (lSuccess &&
                            (lSuccess = lNITFHeaderMetadataModel.GetAllNITFMetadataModelOverflowTREs(ref lHeaderTREMetadataList)) &&
                            lHeaderTREMetadataList != null && lHeaderTREMetadataList.Count > 0 &&
                            ((lOverflowTREViewModels = new List<TREViewModel>()) != null))
                        {
                            lSuccess = ProcessTREMetadataModels(lHeaderTREMetadataList, lOverflowTREViewModels);
                        }
                        lHeaderTREMetadataList = null;

                        //next, do standard metadata
                        if (lSuccess && (m_NITFFileHeaderMetadata = new NITFStdDataSegmentViewModel(
                            lNITFISDModel.GetNITFVersionNumber(),
                            lTREViewModels,//standard file header TREs
                            lOverflowTREViewModels, //standard file header overflow TREs
                            ISDViewModelCnst.STR_NITF_HEADER_NITF_FILE_HEADER, //typically non-localized ("NITF FILE HEADER") result of invoking method LocalizedValueIfNotNull on a const string
                            ISDViewModelCnst.KEY_CSM_NITF_METADATA_NITF_FILE_HEADER)) != null &&
                            ProcessStdDataSegmentMetadataModels(lNITFHeaderMetadataModel, m_NITFFileHeaderMetadata))
                        {
                            // -1 is passed because GetDataSegmentField ignores the index for the
                            // file header and always reads its only entry.
                            m_NITFFileHeaderMetadata.SecurityClassification = GetDataSegmentField(-1, lNITFISDModel, ISDViewModelCnst.KEY_CSM_NITF_METADATA_NITF_FILE_HEADER, ISDViewModelCnst.NITF_FILE_HEADER_FIELD_FSCLAS);
                            // The file header's fields are the ones given an XML element.
                            foreach (NITFDataFieldViewModel lHeaderField in m_NITFFileHeaderMetadata.NITFDataFieldViewModels)
                            {
                                lHeaderField.XmlNodeBegin = ISDViewModelCnst.STR_DISP_XML_NITF_FILE_HEADER_FIELD_BEGIN;
                                lHeaderField.XmlNodeEnd = ISDViewModelCnst.XML_NITF_FILE_HEADER_FIELD_END;
                            }

                            //clean-up
                            if (lOverflowTREViewModels != null)
                            {
                                // On success only the local references are dropped; the TRE view
                                // models are not cleaned, because the header view model was built
                                // with them.
                                for (int i = 0; i < lOverflowTREViewModels.Count; i++)
                                {
                                    lOverflowTREViewModels[i] = null;
                                }
                                lOverflowTREViewModels.Clear();
                                lOverflowTREViewModels = null;
                            }
                            if (lTREViewModels != null)
                            {
                                for (int i = 0; i < lTREViewModels.Count; i++)
                                {
                                    lTREViewModels[i] = null;
                                }
                                lTREViewModels.Clear();
                                lTREViewModels = null;
                            }
                            return true;
                        }
                    }
                }
                catch (Exception) { }

                //clean-up
                if (lOverflowTREViewModels != null)
                {
                    for (int i = 0; i < lOverflowTREViewModels.Count; i++)
                    {
                        if (lOverflowTREViewModels[i] != null)
                        {
                            lOverflowTREViewModels[i].Cleanup();
                            lOverflowTREViewModels[i] = null;
                        }
                    }
                    lOverflowTREViewModels.Clear();
                    lOverflowTREViewModels = null;
                }
                if (lTREViewModels != null)
                {
                    for (int i = 0; i < lTREViewModels.Count; i++)
                    {
                        if (lTREViewModels[i] != null)
                        {
                            lTREViewModels[i].Cleanup();
                            lTREViewModels[i] = null;
                        }
                    }
                    lTREViewModels.Clear();
                    lTREViewModels = null;
                }
                // On failure or exception, the header view model is cleaned if it was already
                // created, together with any TREs that were converted.
                if (m_NITFFileHeaderMetadata != null)
                {
                    this.CleanupNITFFileHeaderMetadata();
                }
            }

            m_isValid = false;
            return false;
        }

        /// <summary>
        /// sets NITF ISD model reserved extension segment properties, which are distinct from RESs that existed for NITF 2.0 and 1.0.
        /// </summary>
        /// <returns>true if successful</returns>
        protected virtual bool SetReservedExtensionSegmentsMetadata()
        {
            // Builds m_RESsMetadata from the model's reserved extension segments, which carry no
            // TREs. Unlike the data extension, image and text steps, an entry of another type
            // fails this step instead of being skipped.
            ESRI.SensorModel.CSM.Model.ISDModelNITF lNITFISDModel = (m_ISDModel != null) ? m_ISDModel as ESRI.SensorModel.CSM.Model.ISDModelNITF : null;
            NITFStdDataSegmentViewModel lReservedExtensionSegmentMetadata = null;
            if (m_isValid && lNITFISDModel != null)
            {
                try
                {
                    List<ESRI.SensorModel.CSM.Model.ISDMetadataModel> lReservedExtensionSegments = lNITFISDModel.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_RESERVED_EXTENSION_SEGMENT);

                    if ((m_RESsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
                    {
                        m_RESsMetadata.Clear();
                        if (lReservedExtensionSegments != null)
                        {
                            //RES section
                            bool lProcessStatus = true;
                            int lNumRESs = lReservedExtensionSegments.Count;
                            if (lNumRESs == 0) { return true; }
                            ESRI.SensorModel.CSM.Model.NITFMetadataModelStdDataSegment lReservedExtensionSegmentMetadataModel = null;
                            string lReservedExtensionSegmentType = null;

                            for (int i = 0; i < lNumRESs && lProcessStatus != false; i++)
                            {
                                lReservedExtensionSegmentMetadataModel = lReservedExtensionSegments[i] as ESRI.SensorModel.CSM.Model.NITFMetadataModelStdDataSegment;
                                if (lReservedExtensionSegmentMetadataModel != null && lReservedExtensionSegmentMetadataModel.GetMetadataTypeCode() == ISDViewModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
                                    (lReservedExtensionSegmentType = lReservedExtensionSegmentMetadataModel.GetMetadataType()) != null &&
                                    lReservedExtensionSegmentType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_RESERVED_EXTENSION_SEGMENT) == 0)
                                {
                                    if (((lReservedExtensionSegmentMetadata = new NITFStdDataSegmentViewModel(
                                        lNITFISDModel.GetNITFVersionNumber(),
                                        null, //standard data segment TREs (not used here)
                                        null, //NITF-specific standard data segment overflow TREs (not used here)
                                        ISDViewModelCnst.STR_NITF_HEADER_RESERVED_EXTENSION_SEGMENT, //typically non-localized ("RESERVED EXTENSION SEGMENT") result of invoking method LocalizedValueIfNotNull on a const string
                                        ISDViewModelCnst.KEY_CSM_NITF_METADATA_RESERVED_EXTENSION_SEGMENT)) != null) &&
                                    //standard data segment metadata
                                        (lProcessStatus = ProcessStdDataSegmentMetadataModels(lReservedExtensionSegmentMetadataModel, lReservedExtensionSegmentMetadata)))
                                    {
                                        // The ID is the RESID field read through GetRESSegmentID,
                                        // and the classification comes from the RECLAS field.
                                        lReservedExtensionSegmentMetadata.DataSegmentID = GetRESSegmentID(i, lNITFISDModel);
                                        lReservedExtensionSegmentMetadata.SegmentIndex = i;
                                        lReservedExtensionSegmentMetadata.SecurityClassification = GetDataSegmentField(i, lNITFISDModel, ISDViewModelCnst.KEY_CSM_NITF_METADATA_RESERVED_EXTENSION_SEGMENT, ISDViewModelCnst.NITF_RES_FIELD_RECLAS);
                                        m_RESsMetadata.Add(lReservedExtensionSegmentMetadata); //standard image support data model, both TRE and generic vverion of standard data segment metadata

                                        lReservedExtensionSegmentMetadata = null;
                                        continue;
                                    }
                                }
                                else
                                {
                                    // Type or code mismatch ends the loop and, through the
                                    // clean-up, discards every reserved extension segment already
                                    // added.
                                    lProcessStatus = false;
                                }
                                lReservedExtensionSegmentMetadataModel = null;
                                if (lReservedExtensionSegmentMetadata != null)
                                {
                                    lReservedExtensionSegmentMetadata.Cleanup();
                                    lReservedExtensionSegmentMetadata = null;
                                }
                            }
                            if (lProcessStatus)
                            {
                                return true;
                            }
                        }
                    }
                }
                catch (Exception) { }

                //clean-up
                if (lReservedExtensionSegmentMetadata != null)
                {
                    lReservedExtensionSegmentMetadata.Cleanup();
                    lReservedExtensionSegmentMetadata = null;
                }
                if (m_RESsMetadata != null)
                {
                    this.CleanupRESsMetadata();
                }
            }

            m_isValid = false;
            return false;
        }

        /// <summary>
        /// sets NITF ISD model reserved segment properties, which are distinct from RESs that existed for NITF 2.0 and 1.0.
        /// </summary>
        /// <returns>true if successful</returns>
        protected virtual bool SetReservedSegmentsMetadata()
        {
            // Builds m_ReservedSegmentsMetadata in the same way as the reserved extension step,
            // including failing on an entry of another type.
            ESRI.SensorModel.CSM.Model.ISDModelNITF lNITFISDModel = (m_ISDModel != null) ? m_ISDModel as ESRI.SensorModel.CSM.Model.ISDModelNITF : null;
            NITFStdDataSegmentViewModel lReservedSegmentMetadata = null;
            if (m_isValid && lNITFISDModel != null)
            {
                try
                {
                    List<ESRI.SensorModel.CSM.Model.ISDMetadataModel> lReservedSegments = lNITFISDModel.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_RESERVED_SEGMENT);

                    if ((m_ReservedSegmentsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
                    {
                        m_ReservedSegmentsMetadata.Clear();
                        if (lReservedSegments != null)
                        {
                            //reserved segment section
                            bool lProcessStatus = true;
                            int lNumRSs = lReservedSegments.Count;
                            if (lNumRSs == 0) { return true; }
                            ESRI.SensorModel.CSM.Model.NITFMetadataModelStdDataSegment lReservedSegmentMetadataModel = null;
                            string lReservedSegmentType = null;

                            for (int i = 0; i < lNumRSs && lProcessStatus != false; i++)
                            {
                                lReservedSegmentMetadataModel = lReservedSegments[i] as ESRI.SensorModel.CSM.Model.NITFMetadataModelStdDataSegment;
                                if (lReservedSegmentMetadataModel != null && lReservedSegmentMetadataModel.GetMetadataTypeCode() == ISDViewModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
                                    (lReservedSegmentType = lReservedSegmentMetadataModel.GetMetadataType()) != null &&
                                    lReservedSegmentType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_RESERVED_SEGMENT) == 0)
                                {
                                    if (((lReservedSegmentMetadata = new NITFStdDataSegmentViewModel(
                                        lNITFISDModel.GetNITFVersionNumber(),
                                        null, //standard data segment TREs (not used here)
                                        null, //NITF-specific standard data segment overflow TREs (not used here)
                                        ISDViewModelCnst.STR_NITF_HEADER_RESERVED_SEGMENT, //typically non-localized ("RESERVED SEGMENT") result of invoking method LocalizedValueIfNotNull on a const string
                                        ISDViewModelCnst.KEY_CSM_NITF_METADATA_RESERVED_SEGMENT)) != null) &&
                                    //standard data segment metadata
                                        (lProcessStatus = ProcessStdDataSegmentMetadataModels(lReservedSegmentMetadataModel, lReservedSegmentMetadata)))
                                    {
                                        // Only SegmentIndex is set; these view models get neither
                                        // a segment ID nor a security classification.
                                        lReservedSegmentMetadata.SegmentIndex = i;
                                        m_ReservedSegmentsMetadata.Add(lReservedSegmentMetadata); //standard image support data model, both TRE and generic vverion of standard data segment metadata

                                        lReservedSegmentMetadata = null;
                                        continue;
                                    }
                                }
                                else
                                {
                                    // A mismatching entry fails the step and empties
                                    // m_ReservedSegmentsMetadata through the clean-up.
                                    lProcessStatus = false;
                                }
                                lReservedSegmentMetadataModel = null;
                                if (lReservedSegmentMetadata != null)
                                {
                                    lReservedSegmentMetadata.Cleanup();
                                    lReservedSegmentMetadata = null;
                                }
                            }
                            if (lProcessStatus)
                            {
                                return true;
                            }
                        }
                    }
                }
                catch (Exception) { }

                //clean-up
                if (lReservedSegmentMetadata != null)
                {
                    lReservedSegmentMetadata.Cleanup();
                    lReservedSegmentMetadata = null;
                }
                if (m_ReservedSegmentsMetadata != null)
                {
                    this.CleanupReservedSegmentsMetadata();
                }
            }

            m_isValid = false;
            return false;
        }

        /// <summary>
        /// sets NITF ISD model text segment properties.
        /// </summary>
        /// <returns>true if successful</returns>
        protected virtual bool SetTextSegmentsMetadata()
        {
            // Mirrors the image segment step without the sensor model lookup. For each text
            // segment it converts TREs, then overflow TREs, then standard fields into a new
            // m_TextSegmentsMetadata list.
            ESRI.SensorModel.CSM.Model.ISDModelNITF lNITFISDModel = (m_ISDModel != null) ? m_ISDModel as ESRI.SensorModel.CSM.Model.ISDModelNITF : null;
            List<TREViewModel> lTREViewModels = null;
            List<TREViewModel> lOverflowTREViewModels = null;
            NITFStdDataSegmentViewModel lTextSegmentMetadata = null;
            if (m_isValid && lNITFISDModel != null)
            {
                try
                {
                    List<ESRI.SensorModel.CSM.Model.ISDMetadataModel> lTextSegments = lNITFISDModel.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_TEXT_SEGMENT);

                    if ((m_TextSegmentsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
                    {
                        m_TextSegmentsMetadata.Clear();
                        if (lTextSegments != null)
                        {
                            //TS segment section
                            bool lProcessStatus = true;
                            int lNumTextSegments = lTextSegments.Count;
                            if (lNumTextSegments == 0) { return true; }
                            List<ESRI.SensorModel.CSM.Model.NITFMetadataModelTRE> lTSTREMetadataList = null;
                            ESRI.SensorModel.CSM.Model.NITFMetadataModelStdDataSegment lTextSegmentMetadataModel = null;
                            string lTextSegmentType = null;
                            
                            for (int i = 0; i < lNumTextSegments && lProcessStatus != false; i++)
                            {
                                lTextSegmentMetadataModel = lTextSegments[i] as ESRI.SensorModel.CSM.Model.NITFMetadataModelStdDataSegment;
                                // An entry of another type or code is skipped while lProcessStatus
                                // stays true, as in the image and data extension steps.
                                if (lTextSegmentMetadataModel != null && lTextSegmentMetadataModel.GetMetadataTypeCode() == ISDViewModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
                                    (lTextSegmentType = lTextSegmentMetadataModel.GetMetadataType()) != null &&
                                    lTextSegmentType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_TEXT_SEGMENT) == 0)
                                {
                                    //lead with TRE processing
                                    if ((lProcessStatus = lTextSegmentMetadataModel.GetAllNITFMetadataModelTREs(ref lTSTREMetadataList)) &&
                                        lTSTREMetadataList != null && lTSTREMetadataList.Count > 0 &&
                                        ((lTREViewModels = new List<TREViewModel>()) != null))
                                    {
                                        lProcessStatus = ProcessTREMetadataModels(lTSTREMetadataList, lTREViewModels);
                                    }
                                    lTSTREMetadataList = null;

                                    //next, do overflow TRE processing
                                    if (lProcessStatus &&
                                        (lProcessStatus = lTextSegmentMetadataModel.GetAllNITFMetadataModelOverflowTREs(ref lTSTREMetadataList)) &&
                                        lTSTREMetadataList != null && lTSTREMetadataList.Count > 0 &&
                                        ((lOverflowTREViewModels = new List<TREViewModel>()) != null))
                                    {
                                        lProcessStatus = ProcessTREMetadataModels(lTSTREMetadataList, lOverflowTREViewModels);
                                    }
                                    lTSTREMetadataList = null;

                                    //next, do standard metadata
                                    if (lProcessStatus && (lTextSegmentMetadata = new NITFStdDataSegmentViewModel(
                                        lNITFISDModel.GetNITFVersionNumber(),
                                        lTREViewModels, //standard data segment TREs (ie non-overflow TREs)
                                        lOverflowTREViewModels, //NITF-specific standard data segment overflow TREs
                                        ISDViewModelCnst.STR_NITF_HEADER_TEXT_SEGMENT, //typically non-localized ("TEXT SEGMENT") result of invoking method LocalizedValueIfNotNull on a const string
                                        ISDViewModelCnst.KEY_CSM_NITF_METADATA_TEXT_SEGMENT)) != null &&
                                        //standard data segment metadata
                                        (lProcessStatus = ProcessStdDataSegmentMetadataModels(lTextSegmentMetadataModel, lTextSegmentMetadata)))
                                    {
                                        // The ID comes from the TEXTID field through
                                        // GetTextSegmentID, and the classification from the TSCLAS
                                        // field.
                                        lTextSegmentMetadata.DataSegmentID = GetTextSegmentID(i, lNITFISDModel);
                                        lTextSegmentMetadata.SegmentIndex = i;
                                        lTextSegmentMetadata.SecurityClassification = GetDataSegmentField(i, lNITFISDModel, ISDViewModelCnst.KEY_CSM_NITF_METADATA_TEXT_SEGMENT, ISDViewModelCnst.NITF_TS_FIELD_TSCLAS);
                                        m_TextSegmentsMetadata.Add(lTextSegmentMetadata); //standard image support data model, both TRE and generic vverion of standard data segment metadata

                                        lTextSegmentMetadata = null;
                                        // Only the local lists are emptied; the TRE view models
                                        // stay with the text segment view model.
                                        if (lOverflowTREViewModels != null)
                                        {
                                            for (int j = 0; j < lOverflowTREViewModels.Count; j++)
                                            {
                                                lOverflowTREViewModels[j] = null;
                                            }
                                            lOverflowTREViewModels.Clear();
                                            lOverflowTREViewModels = null;
                                        }
                                        if (lTREViewModels != null)
                                        {
                                            for (int j = 0; j < lTREViewModels.Count; j++)
                                            {
                                                lTREViewModels[j] = null;
                                            }
                                            lTREViewModels.Clear();
                                            lTREViewModels = null;
                                        }
                                        continue;
                                    }
                                }
                                lTextSegmentMetadataModel = null;
                                lTSTREMetadataList = null;
                                if (lTextSegmentMetadata != null)
                                {
                                    lTextSegmentMetadata.Cleanup();
                                    lTextSegmentMetadata = null;
                                }
                            }
                            if (lProcessStatus)
                            {
                                return true;
                            }
                        }
                    }
                }
                catch (Exception) { }

                //clean-up
                if (lTextSegmentMetadata != null)
                {
                    lTextSegmentMetadata.Cleanup();
                    lTextSegmentMetadata = null;
                }
                if (lOverflowTREViewModels != null)
                {
                    for (int i = 0; i < lOverflowTREViewModels.Count; i++)
                    {
                        if (lOverflowTREViewModels[i] != null)
                        {
                            lOverflowTREViewModels[i].Cleanup();
                            lOverflowTREViewModels[i] = null;
                        }
                    }
                    lOverflowTREViewModels.Clear();
                    lOverflowTREViewModels = null;
                }
                if (lTREViewModels != null)
                {
                    for (int i = 0; i < lTREViewModels.Count; i++)
                    {
                        if (lTREViewModels[i] != null)
                        {
                            lTREViewModels[i].Cleanup();
                            lTREViewModels[i] = null;
                        }
                    }
                    lTREViewModels.Clear();
                    lTREViewModels = null;
                }
                // On failure, text segments already accepted are cleaned and
                // m_TextSegmentsMetadata ends null.
                if (m_TextSegmentsMetadata != null)
                {
                    this.CleanupTextSegmentsMetadata();
                }
            }

            m_isValid = false;
            return false;
        }

        #endregion view model base class overrides
    }
}
