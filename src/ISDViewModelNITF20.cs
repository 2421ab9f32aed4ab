/*
 * Extends the NITF image support data view model for version 2.0 files, which carry label and
 * symbol segments alongside the image, text and data extension segment lists it inherits. Setup
 * runs through SetVersionSpecificDataSegmentsMetadata, which builds one
 * NITFStdDataSegmentViewModel per label segment and then per symbol segment from the model's
 * metadata, turning each segment's TREs and overflow TREs into TREViewModel lists. Those two lists
 * then feed LoadVersionSpecificDataSegmentViewModels, which appends them to a caller's list, and
 * SetFileStatistics, which counts them in a summary string. Segment IDs and classifications are
 * read through the 2.0 field keys. One cleaned flag, set by Cleanup, makes later setup, load and
 * statistics calls do nothing.
 */
using System;
using System.Collections.Generic;

using ESRI.SensorModel.CSM.Model;

namespace ESRI.SensorModel.CSM.ViewModel
{
    /// <summary>
    /// Instances can only be made through the internal constructor that takes an ISDModelNITF20;
    /// the private parameterless constructor blocks default construction from outside.
    /// </summary>
    public class ISDViewModelNITF20 : ISDViewModelNITF
    {
        // NITF Version 2.0 type specific Clean Up flag:
        private bool m_ISDViewModelNITF20Cleaned;

        // NITF Version 2.0 specific SegmentsMetadata:
        protected List<NITFStdDataSegmentViewModel> m_LabelSegmentsMetadata;
        /// <summary>
        /// Same layout as the label list, filled by SetSymbolSegmentsMetadata.
        /// </summary>
        protected List<NITFStdDataSegmentViewModel> m_SymbolSegmentsMetadata;

        // Constructor(s), Initializer:

        private ISDViewModelNITF20()
        {
        }

        /// <summary>
        /// The base constructor gets the image file name, or null when the model is null, so a null
        /// argument still reaches the body, where a false result from SetISDModel leads to the
        /// exception.
        /// </summary>
        internal ISDViewModelNITF20(ref ISDModelNITF20 aISDModelNITF20) :
            base((aISDModelNITF20 != null) ? aISDModelNITF20.GetImageFileName() : null)
        {
            // Initialize the model with aISDModelNITF20
            if (SetISDModel(aISDModelNITF20))
            {
                // The caller's variable is cleared only after SetISDModel has accepted the model,
                // so a rejected model stays with the caller.
                aISDModelNITF20 = null; // Note: because ownership of aISDModelNITF20 transferred
                // Set the ViewModel properties with m_ISDModel
                if (SetBasicProperties())
                    return;
            }

            // Disposal happens before the throw because the caller never receives a reference it
            // could dispose of itself.
            Dispose(); // Initialization failed
            throw new ArgumentException("ERROR: Invalid input NITF Version 2.0 Image Support Data Model.");
        }

        // Cleanup, memory management and finalization...

        protected override void Cleanup()
        {
            // The flag makes repeated calls do nothing, so Dispose and explicit cleanup can both
            // reach here without cleaning twice.
            if (!(m_ISDViewModelNITF20Cleaned))
            {
                // Clean up resources of the form ProjectionModelNITF, ImageSupportDataModel, and IDisposable
                base.Cleanup();

                // Clean up resources of the form NITF Version 2.0
                CleanupLabelSegmentsMetadata();
                CleanupSymbolSegmentsMetadata();

                // Set only after the base and both segment lists are cleaned; from now on the
                // setup and load methods return false.
                m_ISDViewModelNITF20Cleaned = true;
            }
        }

        /// <summary>
        /// Calls Cleanup on each non-null label view model, nulls its slot, then empties and drops
        /// the list so the field ends null; does nothing when the field is already null. The
        /// failed-setup path also calls this to discard entries added before the failure.
        /// </summary>
        protected virtual void CleanupLabelSegmentsMetadata()
        {
            if (m_LabelSegmentsMetadata != null)
            {
                for (int j = 0; j < m_LabelSegmentsMetadata.Count; j++)    
                {
                    if (m_LabelSegmentsMetadata[j] != null)
                    {
                        m_LabelSegmentsMetadata[j].Cleanup();
                        m_LabelSegmentsMetadata[j] = null;
                    }
                }
                m_LabelSegmentsMetadata.Clear();
                m_LabelSegmentsMetadata = null;
            }
        }

        /// <summary>
        /// Mirror of the label cleanup for the symbol list: each non-null entry is cleaned and
        /// nulled, then the field is set to null.
        /// </summary>
        protected virtual void CleanupSymbolSegmentsMetadata()
        {
            if (m_SymbolSegmentsMetadata != null)
            {
                for (int j = 0; j < m_SymbolSegmentsMetadata.Count; j++)    
                {
                    if (m_SymbolSegmentsMetadata[j] != null)
                    {
                        m_SymbolSegmentsMetadata[j].Cleanup();
                        m_SymbolSegmentsMetadata[j] = null;
                    }
                }
                m_SymbolSegmentsMetadata.Clear();
                m_SymbolSegmentsMetadata = null;
            }
        }

        // Attribute types concept specific...

        protected override string GetDataExtensionSegmentID(int aSegmentIndex, ISDModelNITF aISDModelNITF)
        {
            // The DES list is fetched from the model by its metadata key; a null model simply
            // yields no list.
            List<ISDMetadataModel> aListISDMetadataModels = (aISDModelNITF != null) ?
                aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT) : null;
            NITFMetadataModel aNITFMetadataModel = null;

            string aStrDESTAG = null;
            // Null model, missing list, negative index or index past the end all return null; for
            // example index 2 with two entries fails the last test.
            if ((aListISDMetadataModels != null) && (aSegmentIndex >= 0 ) && (aListISDMetadataModels.Count > 0) &&
                (aSegmentIndex < aListISDMetadataModels.Count))
            {
                // An entry that is not a NITFMetadataModel also yields null rather than an
                // exception.
                if ((aNITFMetadataModel = aListISDMetadataModels[aSegmentIndex] as NITFMetadataModel) != null)
                {
                    // Reads the DESTAG field through the version 2.0 key.
                    aStrDESTAG = aNITFMetadataModel.GetMetadataValue(ISDViewModelCnst.NITF20_DES_FIELD_DESTAG);
                }
            }
            return aStrDESTAG;
        }

        /// <summary>
        /// Supplies the version 2.0 key when the DES security classification field is asked for.
        /// </summary>
        protected override string GetDESSecurityClassificationFieldKey()
        {
            return ISDViewModelCnst.NITF20_DES_FIELD_DESCLAS;
        }

        protected override string GetImageSegmentID(int aSegmentIndex, ISDModelNITF aISDModelNITF)
        {
            // Same lookup pattern as the DES ID, over the image segment metadata list.
            List<ISDMetadataModel> aListISDMetadataModels = (aISDModelNITF != null) ?
                aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_IMAGE_SEGMENT) : null;
            NITFMetadataModel aNITFMetadataModel = null;

            string aStrIID = null;
            if ((aListISDMetadataModels != null) && (aSegmentIndex >= 0 ) && (aListISDMetadataModels.Count > 0) &&
                (aSegmentIndex < aListISDMetadataModels.Count))
            {
                if ((aNITFMetadataModel = aListISDMetadataModels[aSegmentIndex] as NITFMetadataModel) != null)
                {
                    // Returns the IID field of the chosen image segment, or null under the same
                    // range and type checks as the DES lookup.
                    aStrIID = aNITFMetadataModel.GetMetadataValue(ISDViewModelCnst.NITF20_IS_FIELD_IID);
                }
            }
            return aStrIID;
        }

        protected override string GetVersionSpecificID(int aSegmentIndex, ISDModelNITF aISDModelNITF, string aDataSegmentType)
        {
            // -1 marks a segment type this version does not give an ID to.
            int aSegmentKind = -1;
            // Null becomes an empty string so CompareTo can run; surrounding whitespace is
            // trimmed, and the trimmed string is also the key used to fetch the metadata list
            // below.
            string aStrDataSegmentType = aDataSegmentType != null ? aDataSegmentType.Trim() : "";
            List<ISDMetadataModel> aListISDMetadataModels = null;
            if (aStrDataSegmentType.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_LABEL_SEGMENT) == 0)
            {
                // 0 selects the label ID field and 1 the symbol ID field when the value is read.
                aSegmentKind = 0;
            }
            else if (aStrDataSegmentType.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT) == 0)
            {
                aSegmentKind = 1; 
            }

            NITFMetadataModel aNITFMetadataModel = null;

            string aStrVersionSpecificID = null;
            if (aISDModelNITF != null)
            {
                // Any other type returns null without touching the model, even if the model holds
                // metadata under that key.
                if ((aSegmentKind == 0) || (aSegmentKind == 1))
                {
                    if ((aListISDMetadataModels = aISDModelNITF.GetMetadataModels(aStrDataSegmentType)) != null)
                    {
                        // Range and type checks match the other ID lookups; asking for index 3
                        // when the model has two label segments returns null.
                        if ((aSegmentIndex >= 0) && (aListISDMetadataModels.Count > 0) && (aSegmentIndex < aListISDMetadataModels.Count) &&
                            ((aNITFMetadataModel = aListISDMetadataModels[aSegmentIndex] as NITFMetadataModel) != null))
                        {
                            // Kind 0 reads the LID field and kind 1 the SID field of the same
                            // entry.
                            aStrVersionSpecificID = aNITFMetadataModel.GetMetadataValue((aSegmentKind == 0) ?
                                ISDViewModelCnst.NITF20_LS_FIELD_LID :
                                ISDViewModelCnst.NITF20_SS_FIELD_SID);
                        }
                    }
                }
            }
            return aStrVersionSpecificID;
        }

        /// <summary>
        /// Appends the symbol view models and then the label view models to aStdDataSegmentVMs, so
        /// symbols always come first.
        /// </summary>
        protected override bool LoadVersionSpecificDataSegmentViewModels(List<INITFStdDataSegmentViewModel> aStdDataSegmentVMs)
        {
            // A cleaned object or a null target list returns false without adding anything.
            if (!m_ISDViewModelNITF20Cleaned && (aStdDataSegmentVMs != null))
            {
                bool aIsSuccessful = true;
                NITFStdDataSegmentViewModelCollection aNITFStdDataSegmentVMCollection = null;
                try
                {
                    // Check SymbolSegmentsMetadata:
                    if ((m_SymbolSegmentsMetadata != null) && (m_SymbolSegmentsMetadata.Count > 0))
                    {
                        // Check whether to create a grouping or just an instance of NITFStdDataSegmentViewModel
                        if (m_SymbolSegmentsMetadata.Count > 1)
                        {
                            // Create and Populate aNITFStdDataSegmentVMCollection
                            if (aIsSuccessful = ((aNITFStdDataSegmentVMCollection =
                                new NITFStdDataSegmentViewModelCollection(m_SymbolSegmentsMetadata, ISDViewModelCnst.STR_NITF_SS_GROUP)) != null))
                            {
                                // With two or more symbol segments they are grouped under one
                                // collection entry named by the symbol group string instead of
                                // being added one by one.
                                aStdDataSegmentVMs.Add(aNITFStdDataSegmentVMCollection);
                            }
                            // Only the local reference is dropped; the collection now lives in the
                            // caller's list.
                            aNITFStdDataSegmentVMCollection = null;
                        }
                        else if (m_SymbolSegmentsMetadata[0] != null)
                        {
                            // A single symbol segment is added directly, without a collection; a
                            // null sole entry adds nothing and still counts as success.
                            aStdDataSegmentVMs.Add(m_SymbolSegmentsMetadata[0]);
                        }
                    }
                    // Check LabelSegmentsMetadata:
                    if (aIsSuccessful && (m_LabelSegmentsMetadata != null) && (m_LabelSegmentsMetadata.Count > 0))
                    {
                        // Check whether to create a grouping or just an instance of NITFStdDataSegmentViewModel
                        if (m_LabelSegmentsMetadata.Count > 1)
                        {
                            // Create and Populate aNITFStdDataSegmentVMCollection
                            if (aIsSuccessful = ((aNITFStdDataSegmentVMCollection =
                                new NITFStdDataSegmentViewModelCollection(m_LabelSegmentsMetadata, ISDViewModelCnst.STR_NITF_LS_GROUP)) != null))
                            {
                                // Labels follow the same rule: two or more are wrapped in a
                                // collection under the label group string.
                                aStdDataSegmentVMs.Add(aNITFStdDataSegmentVMCollection);
                            }
                            aNITFStdDataSegmentVMCollection = null;
                        }
                        else if (m_LabelSegmentsMetadata[0] != null)
                        {
                            // A single non-null label view model is added as it is.
                            aStdDataSegmentVMs.Add(m_LabelSegmentsMetadata[0]);
                        }
                    }
                    // True even when both lists are null or empty, so a file without label or
                    // symbol segments is not a failure.
                    return aIsSuccessful;
                }
                catch (Exception )
                {
                }
            }
            // Reached when cleaned, when the target list is null, or when an exception was caught;
            // anything added before the exception stays in the caller's list.
            return false;
        }

        protected override void SetFileStatistics()
        {
            // The as-cast gives null when the model is missing or not an ISDModelNITF, and the
            // statistics are then left untouched.
            ISDModelNITF aISDModelNITF = (m_ISDModel != null) ? m_ISDModel as ISDModelNITF : null;
            // Built only once: a non-null m_FileStatistics skips the rebuild, so the counts
            // reflect the lists as they were on the first successful call.
            if ((m_FileStatistics == null) && !(m_ISDViewModelNITF20Cleaned) && (aISDModelNITF != null))
            {
                // Pieces are appended as label, value, then a " | " separator.
                m_FileStatistics = "";
                int aCLEVEL = aISDModelNITF.GetNITFFileHeaderFieldCLEVEL();
                m_FileStatistics += ISDViewModelCnst.STR_TT_FILE_SECURITY_CLASSIFICATION;
                m_FileStatistics += aISDModelNITF.GetFileSecurityClassification();
                m_FileStatistics += " | ";
                // Segment kinds with no entries are left out entirely. For example, three image
                // segments, two labels and nothing else give classification | IS label 3 | LS
                // label 2 | compliance level | file length in bytes.
                if ((m_ImageSegmentsMetadata != null) && (m_ImageSegmentsMetadata.Count > 0))
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_IS;
                    m_FileStatistics += m_ImageSegmentsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }
                // The symbol and label counts come from this class's lists, so they are only
                // present after SetVersionSpecificDataSegmentsMetadata has filled them.
                if ((m_SymbolSegmentsMetadata != null) && (m_SymbolSegmentsMetadata.Count > 0))
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_SS;
                    m_FileStatistics += m_SymbolSegmentsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }
                if ((m_LabelSegmentsMetadata != null) && (m_LabelSegmentsMetadata.Count > 0))
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_LS;
                    m_FileStatistics += m_LabelSegmentsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }
                if ((m_TextSegmentsMetadata != null) && (m_TextSegmentsMetadata.Count > 0))
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_TS;
                    m_FileStatistics += m_TextSegmentsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }
                if ((m_DESsMetadata != null) && (m_DESsMetadata.Count > 0))
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_DES;
                    m_FileStatistics += m_DESsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }
                m_FileStatistics += ISDViewModelCnst.STR_TT_COMPLIANCE_LEVEL;
                // A CLEVEL of -1 is shown as the model's unknown-field text instead of the number.
                m_FileStatistics += (aCLEVEL != -1) ? aCLEVEL.ToString() :
                    ISDModelCnst.StrNITFFieldTypeUnknown();
                m_FileStatistics += " | ";
                m_FileStatistics += ISDViewModelCnst.STR_TT_FILE_LENGTH;
                // The text always ends with the file size followed by " bytes", with no trailing
                // separator.
                m_FileStatistics += aISDModelNITF.GetFileSize().ToString();
                m_FileStatistics += " bytes";
            }
        }

        // Initialization...

        protected virtual bool SetLabelSegmentsMetadata()
        {
            // Needs the model as an ISDModelNITF; a missing or other model falls straight to the
            // failure path.
            ISDModelNITF aISDModelNITF = (m_ISDModel != null) ? m_ISDModel as ISDModelNITF : null;
            // Runs only on a valid, uncleaned object; otherwise it marks the object invalid and
            // returns false.
            if (!m_ISDViewModelNITF20Cleaned && m_isValid && (aISDModelNITF != null))
            {
                List<TREViewModel> aTREVMs = null;
                List<TREViewModel> aOFLTREVMs = null;
                NITFStdDataSegmentViewModel aNITFStdDataSegmentVM = null;
                try
                {
                    List<ISDMetadataModel> aListISDMetadataModels = aISDModelNITF.GetMetadataModels(
                        ISDViewModelCnst.KEY_CSM_NITF_METADATA_LABEL_SEGMENT);
                    // A fresh list is made on every call, so the field holds only this pass's
                    // results.
                    if ((m_LabelSegmentsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
                    {
                        m_LabelSegmentsMetadata.Clear();

                        // A null metadata list from the model skips to the failure path, which
                        // discards the new list and marks the object invalid.
                        if (aListISDMetadataModels != null)
                        {
                            bool aIsSuccessful = true;
                            int aNumISDMetadataModels = aListISDMetadataModels.Count;
                            // An empty list, unlike a null one, is success and leaves the field as
                            // an empty list.
                            if (aNumISDMetadataModels == 0)
                            {
                                return true;    // Success: There aren't any NITFStdDataSegmentViewModels to load
                            }
                            List<NITFMetadataModelTRE> aListNITFMetadataModelTREMs = null;
                            NITFMetadataModelStdDataSegment aNITFMetadataModelStdDataSegment = null;
                            string aNITFMetadataType = null;
                            // The loop stops at the first entry that fails, so entries after it
                            // are never looked at.
                            for (int j = 0; ((j < aNumISDMetadataModels) && (aIsSuccessful != false)); j++)
                            {
                                // Every entry must be a NITFMetadataModelStdDataSegment with the
                                // standard data segment type code and the label header type; any
                                // other entry fails the whole method.
                                if (aIsSuccessful = (((aNITFMetadataModelStdDataSegment = aListISDMetadataModels[j] as NITFMetadataModelStdDataSegment) != null) &&
                                    (aNITFMetadataModelStdDataSegment.GetMetadataTypeCode() == ISDViewModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL) &&
                                    ((aNITFMetadataType = aNITFMetadataModelStdDataSegment.GetMetadataType()) != null) &&
                                    (aNITFMetadataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_LABEL_SEGMENT) == 0)))
                                {
                                    // Process embedded NITFMetadataModelTREs:
                                    if ((aIsSuccessful = aNITFMetadataModelStdDataSegment.GetAllNITFMetadataModelTREs(
                                            ref aListNITFMetadataModelTREMs)) && (aListNITFMetadataModelTREMs != null) && (aListNITFMetadataModelTREMs.Count > 0) &&
                                        (aIsSuccessful = ((aTREVMs = new List<TREViewModel>()) != null)))
                                    {
                                        // Converts the segment's TREs into aTREVMs; when the
                                        // segment has none, aTREVMs stays null and the view model
                                        // is built without them.
                                        aIsSuccessful = ProcessTREMetadataModels(aListNITFMetadataModelTREMs, aTREVMs);
                                    }
                                    // The same list variable is reused for the overflow TREs, so
                                    // it is reset between the two fetches.
                                    aListNITFMetadataModelTREMs = null;
                                    // Process embedded NITFMetadataModelOverflowTREs:
                                    if (aIsSuccessful && (aIsSuccessful = aNITFMetadataModelStdDataSegment.GetAllNITFMetadataModelOverflowTREs(
                                            ref aListNITFMetadataModelTREMs)) && (aListNITFMetadataModelTREMs != null) && (aListNITFMetadataModelTREMs.Count > 0) &&
                                        (aIsSuccessful = ((aOFLTREVMs = new List<TREViewModel>()) != null)))
                                    {
                                        // Overflow TREs go into their own list, kept apart from
                                        // the ordinary TREs.
                                        aIsSuccessful = ProcessTREMetadataModels(aListNITFMetadataModelTREMs, aOFLTREVMs);
                                    }
                                    aListNITFMetadataModelTREMs = null;
                                    // A failure while fetching or converting TREs skips view model
                                    // creation and ends the loop.
                                    if (aIsSuccessful)
                                    {
                                        // Create instance of NITFStdDataSegmentViewModel [Header Parent View Model]
                                        if ((aIsSuccessful = (((aNITFStdDataSegmentVM = new NITFStdDataSegmentViewModel(
                                                aISDModelNITF.GetNITFVersionNumber(),
                                                aTREVMs,
                                                aOFLTREVMs,
                                                ISDViewModelCnst.STR_NITF_HEADER_LABEL_SEGMENT,
                                                ISDViewModelCnst.KEY_CSM_NITF_METADATA_LABEL_SEGMENT)) != null) &&
                                            ProcessStdDataSegmentMetadataModels(aNITFMetadataModelStdDataSegment, aNITFStdDataSegmentVM))))
                                        {
                                            // Set Version Specific ID and SegmentIndex:
                                            aNITFStdDataSegmentVM.DataSegmentID = GetVersionSpecificID(j, aISDModelNITF, ISDViewModelCnst.KEY_CSM_NITF_METADATA_LABEL_SEGMENT);
                                            // SegmentIndex is the position in the model's label
                                            // list, which is also the index the ID and
                                            // classification lookups use.
                                            aNITFStdDataSegmentVM.SegmentIndex = j;
                                            // The classification is read from the LSCLAS field of
                                            // the same segment.
                                            aNITFStdDataSegmentVM.SecurityClassification = GetDataSegmentField(j, aISDModelNITF,
                                                ISDViewModelCnst.KEY_CSM_NITF_METADATA_LABEL_SEGMENT, ISDViewModelCnst.NITF20_LS_FIELD_LSCLAS);

                                            // Once added, the view model belongs to
                                            // m_LabelSegmentsMetadata and the local reference is
                                            // cleared, so the end-of-iteration check below does
                                            // not clean it.
                                            m_LabelSegmentsMetadata.Add(aNITFStdDataSegmentVM);
                                            aNITFStdDataSegmentVM = null;

                                            // Clean up NITFMetadataModelTRE collections:
                                            if (aOFLTREVMs != null)
                                            {
                                                // Only the references are cleared here; calling
                                                // Cleanup on each TREViewModel is left to the
                                                // failure path.
                                                for (int k = 0; k < aOFLTREVMs.Count; k++)
                                                {
                                                    aOFLTREVMs[k] = null;
                                                }
                                                aOFLTREVMs.Clear();
                                                aOFLTREVMs = null;
                                            }
                                            if (aTREVMs != null)
                                            {
                                                for (int k = 0; k < aTREVMs.Count; k++)
                                                {
                                                    aTREVMs[k] = null;
                                                }
                                                aTREVMs.Clear();
                                                aTREVMs = null;
                                            }
                                        }
                                    }
                                }
                                // Per-iteration reset, so a later segment never sees this one's
                                // state.
                                aNITFMetadataModelStdDataSegment = null;
                                aListNITFMetadataModelTREMs = null;
                                // Still set only when the view model was created but
                                // ProcessStdDataSegmentMetadataModels failed; it is cleaned here
                                // since it was never added.
                                if (aNITFStdDataSegmentVM != null)
                                {
                                    aNITFStdDataSegmentVM.Cleanup();
                                    aNITFStdDataSegmentVM = null;
                                }
                            }
                            // False here means the loop ended early on a failed entry, and control
                            // moves on to the cleanup below.
                            if (aIsSuccessful)
                                return true;    // Success: LabelSegmentMetadata and Embedded TREVM of Collections are initialized
                        }
                    }
                }
                catch (Exception )
                {
                }
                // Perform local cleanup...first
                if (aNITFStdDataSegmentVM != null)
                {
                    // Reached after an exception, a failed entry or a null metadata list; each
                    // leftover local is cleaned before the field is discarded.
                    aNITFStdDataSegmentVM.Cleanup();
                    aNITFStdDataSegmentVM = null;
                }
                // Unlike the success path, each TREViewModel in the leftover lists gets Cleanup,
                // not just a cleared reference.
                if (aOFLTREVMs != null)
                {
                    for (int j = 0; j < aOFLTREVMs.Count; j++)
                    {
                        if (aOFLTREVMs[j] != null)
                        {
                            aOFLTREVMs[j].Cleanup();
                            aOFLTREVMs[j] = null;
                        }
                    }
                    aOFLTREVMs.Clear();
                    aOFLTREVMs = null;
                }
                if (aTREVMs != null)
                {
                    for (int j = 0; j < aTREVMs.Count; j++)
                    {
                        if (aTREVMs[j] != null)
                        {
                            aTREVMs[j].Cleanup();
                            aTREVMs[j] = null;
                        }
                    }
                    aTREVMs.Clear();
                    aTREVMs = null;
                }
                // Entries added before the failure are cleaned too, so a failed pass leaves the
                // field null rather than half filled.
                if (m_LabelSegmentsMetadata != null)
                {
                    CleanupLabelSegmentsMetadata();
                }
            }
            // Marking the object invalid makes SetSymbolSegmentsMetadata and any later setup call
            // refuse to run.
            m_isValid = false;
            return false;    // Failure
        }

        /// <summary>
        /// Same algorithm as SetLabelSegmentsMetadata, applied to the symbol segment metadata list
        /// and the symbol header type.
        /// </summary>
        protected virtual bool SetSymbolSegmentsMetadata()
        {
            ISDModelNITF aISDModelNITF = (m_ISDModel != null) ? m_ISDModel as ISDModelNITF : null;
            if (!m_ISDViewModelNITF20Cleaned && m_isValid && (aISDModelNITF != null))
            {
                List<TREViewModel> aTREVMs = null;
                List<TREViewModel> aOFLTREVMs = null;
                NITFStdDataSegmentViewModel aNITFStdDataSegmentVM = null;
                try
                {
                    List<ISDMetadataModel> aListISDMetadataModels = aISDModelNITF.GetMetadataModels(
                        ISDViewModelCnst.KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT);
                    if ((m_SymbolSegmentsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
                    {
                        m_SymbolSegmentsMetadata.Clear();

                        if (aListISDMetadataModels != null)
                        {
                            bool aIsSuccessful = true;
                            int aNumISDMetadataModels = aListISDMetadataModels.Count;
                            // An empty symbol list is success with an empty field; a null list
                            // from the model is failure.
                            if (aNumISDMetadataModels == 0)
                            {
                                return true;    // Success: There aren't any NITFStdDataSegmentViewModels to load
                            }
                            List<NITFMetadataModelTRE> aListNITFMetadataModelTREMs = null;
                            NITFMetadataModelStdDataSegment aNITFMetadataModelStdDataSegment = null;
                            string aNITFMetadataType = null;
                            for (int j = 0; ((j < aNumISDMetadataModels) && (aIsSuccessful != false)); j++)
                            {
                                // Entries must be standard data segment models typed as symbol
                                // header segments; any other entry stops the loop and fails.
                                if (aIsSuccessful = (((aNITFMetadataModelStdDataSegment = aListISDMetadataModels[j] as NITFMetadataModelStdDataSegment) != null) &&
                                    (aNITFMetadataModelStdDataSegment.GetMetadataTypeCode() == ISDViewModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL) &&
                                    ((aNITFMetadataType = aNITFMetadataModelStdDataSegment.GetMetadataType()) != null) &&
                                    (aNITFMetadataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_SYMBOL_SEGMENT) == 0)))
                                {
                                    // Process embedded NITFMetadataModelTREs:
                                    if ((aIsSuccessful = aNITFMetadataModelStdDataSegment.GetAllNITFMetadataModelTREs(
                                            ref aListNITFMetadataModelTREMs)) && (aListNITFMetadataModelTREMs != null) && (aListNITFMetadataModelTREMs.Count > 0) &&
                                        (aIsSuccessful = ((aTREVMs = new List<TREViewModel>()) != null)))
                                    {
                                        aIsSuccessful = ProcessTREMetadataModels(aListNITFMetadataModelTREMs, aTREVMs);
                                    }
                                    aListNITFMetadataModelTREMs = null;
                                    // Process embedded NITFMetadataModelOverflowTREs:
                                    if (aIsSuccessful && (aIsSuccessful = aNITFMetadataModelStdDataSegment.GetAllNITFMetadataModelOverflowTREs(
                                            ref aListNITFMetadataModelTREMs)) && (aListNITFMetadataModelTREMs != null) && (aListNITFMetadataModelTREMs.Count > 0) &&
                                        (aIsSuccessful = ((aOFLTREVMs = new List<TREViewModel>()) != null)))
                                    {
                                        aIsSuccessful = ProcessTREMetadataModels(aListNITFMetadataModelTREMs, aOFLTREVMs);
                                    }
                                    aListNITFMetadataModelTREMs = null;
                                    if (aIsSuccessful)
                                    {
                                        // Create instance of NITFStdDataSegmentViewModel [Header Parent View Model]
                                        if ((aIsSuccessful = (((aNITFStdDataSegmentVM = new NITFStdDataSegmentViewModel(
                                                aISDModelNITF.GetNITFVersionNumber(),
                                                aTREVMs,
                                                aOFLTREVMs,
                                                ISDViewModelCnst.STR_NITF_HEADER_SYMBOL_SEGMENT,
                                                ISDViewModelCnst.KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT)) != null) &&
                                            ProcessStdDataSegmentMetadataModels(aNITFMetadataModelStdDataSegment, aNITFStdDataSegmentVM))))
                                        {
                                            // Set Version Specific ID and SegmentIndex:
                                            aNITFStdDataSegmentVM.DataSegmentID = GetVersionSpecificID(j, aISDModelNITF, ISDViewModelCnst.KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT);
                                            // SegmentIndex is the entry's position in the model's
                                            // symbol list.
                                            aNITFStdDataSegmentVM.SegmentIndex = j;
                                            // The classification is read through the
                                            // NITF_SS_FIELD_SSCLAS key for the same segment index.
                                            aNITFStdDataSegmentVM.SecurityClassification = GetDataSegmentField(j, aISDModelNITF,
                                                ISDViewModelCnst.KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT, ISDViewModelCnst.NITF_SS_FIELD_SSCLAS);

                                            // The symbol list now holds the view model, so the
                                            // local reference is dropped before the
                                            // end-of-iteration check.
                                            m_SymbolSegmentsMetadata.Add(aNITFStdDataSegmentVM);
                                            aNITFStdDataSegmentVM = null;

                                            // Clean up NITFMetadataModelTRE collections:
                                            if (aOFLTREVMs != null)
                                            {
                                                for (int k = 0; k < aOFLTREVMs.Count; k++)
                                                {
                                                    aOFLTREVMs[k] = null;
                                                }
                                                aOFLTREVMs.Clear();
                                                aOFLTREVMs = null;
                                            }
                                            if (aTREVMs != null)
                                            {
                                                for (int k = 0; k < aTREVMs.Count; k++)
                                                {
                                                    aTREVMs[k] = null;
                                                }
                                                aTREVMs.Clear();
                                                aTREVMs = null;
                                            }
                                        }
                                    }
                                }
                                aNITFMetadataModelStdDataSegment = null;
                                aListNITFMetadataModelTREMs = null;
                                // Only a view model that was built but not processed is still set
                                // here, and it is cleaned instead of being kept.
                                if (aNITFStdDataSegmentVM != null)
                                {
                                    aNITFStdDataSegmentVM.Cleanup();
                                    aNITFStdDataSegmentVM = null;
                                }
                            }
                            if (aIsSuccessful)
                                return true;    // Success: SymbolSegmentMetadata and Embedded TREVM of Collections are initialized
                        }
                    }
                }
                catch (Exception )
                {
                }
                // Perform local cleanup...first
                if (aNITFStdDataSegmentVM != null)
                {
                    aNITFStdDataSegmentVM.Cleanup();
                    aNITFStdDataSegmentVM = null;
                }
                if (aOFLTREVMs != null)
                {
                    for (int j = 0; j < aOFLTREVMs.Count; j++)
                    {
                        if (aOFLTREVMs[j] != null)
                        {
                            aOFLTREVMs[j].Cleanup();
                            aOFLTREVMs[j] = null;
                        }
                    }
                    aOFLTREVMs.Clear();
                    aOFLTREVMs = null;
                }
                if (aTREVMs != null)
                {
                    for (int j = 0; j < aTREVMs.Count; j++)
                    {
                        if (aTREVMs[j] != null)
                        {
                            aTREVMs[j].Cleanup();
                            aTREVMs[j] = null;
                        }
                    }
                    aTREVMs.Clear();
                    aTREVMs = null;
                }
                // Symbol entries added before the failure are discarded along with the list.
                if (m_SymbolSegmentsMetadata != null)
                {
                    CleanupSymbolSegmentsMetadata();
                }
            }
            // Any failure leaves the object invalid.
            m_isValid = false;
            return false;    // Failure
        }

        /// <summary>
        /// Labels are built before symbols; with short-circuit evaluation a label failure skips the
        /// symbol setup, and either failure has already set m_isValid to false.
        /// </summary>
        protected override bool SetVersionSpecificDataSegmentsMetadata()
        {
            return !m_ISDViewModelNITF20Cleaned && SetLabelSegmentsMetadata() && SetSymbolSegmentsMetadata();
        }
    }
}
