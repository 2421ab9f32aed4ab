/*
 * Presents the support data of one NITF 2.1 file as a view model, adding graphic segments to what
 * the base class handles. The constructor takes a 2.1 model, passes it to SetISDModel and
 * SetBasicProperties, and throws if either rejects it. SetVersionSpecificDataSegmentsMetadata
 * turns each graphic segment's metadata into a NITFStdDataSegmentViewModel carrying its TREs, ID,
 * index and classification, and stores them in m_GraphicSegmentsMetadata.
 * LoadVersionSpecificDataSegmentViewModels later hands those view models out, and
 * SetFileStatistics counts them in a summary string. The ID getters read identifier fields out of
 * the model's keyed metadata lists, while Cleanup runs once and makes the loaders and
 * SetFileStatistics do nothing afterwards.
 */
using System;
using System.Collections.Generic;

using ESRI.SensorModel.CSM.Model;

namespace ESRI.SensorModel.CSM.ViewModel
{
    // This (view model) class represents an NITF v2.1 ISD (image support data) implementation.
    public class ISDViewModelNITF21 : ISDViewModelNITF
    {
        /// <summary>
        /// One view model per graphic segment that passed processing, in metadata order; null until
        /// SetGraphicSegmentsMetadata runs, and null again after cleanup or a failed setup.
        /// </summary>
        protected List<NITFStdDataSegmentViewModel> m_GraphicSegmentsMetadata;

        /// <summary>
        /// Set by Cleanup so it runs only once; the loaders and SetFileStatistics check it and do
        /// nothing once it is set.
        /// </summary>
        private bool m_ISDViewModelNITF21Cleaned;

        // Default constructor
        private ISDViewModelNITF21() : base()
        {
        }

        // Final (specific) constructor with required parameter(s).
        internal ISDViewModelNITF21(ref ISDModelNITF21 aISDModelNITF21) : base((aISDModelNITF21 != null) ?
                                                                               aISDModelNITF21.GetImageFileName() :
                                                                               null)
        {
            if (SetISDModel(aISDModelNITF21))
            {
                // The caller's ref variable is nulled only after SetISDModel accepts the model; on
                // rejection the caller keeps its reference.
                aISDModelNITF21 = null;

                // If SetBasicProperties fails after the model was accepted, the caller's reference
                // is already null, so the exception leaves the caller nothing to reuse.
                if (SetBasicProperties())
                {
                    return;
                }
            }

            // Dispose runs before the throw on either failure, because a throwing constructor
            // never returns an object for the caller to release.
            Dispose();

            throw new ArgumentException("ERROR: Invalid input NITF Version 2.1 Image Support Data Model.");
        }

        // Method to perform a cleanup for data's memory (and accessed) resources.
        protected override void Cleanup()
        {
            // The flag makes repeated calls harmless: base cleanup and graphic segment cleanup run
            // on the first call only.
            if (!m_ISDViewModelNITF21Cleaned)
            {
                base.Cleanup();

                CleanupGraphicSegmentsMetadata();

                m_ISDViewModelNITF21Cleaned = true;
            }
        }

        // Method to cleanup graphic segments metadata.
        protected virtual void CleanupGraphicSegmentsMetadata()
        {
            // A null list means nothing was set up or it was already cleaned, so the method
            // returns without work.
            if (m_GraphicSegmentsMetadata != null)
            {
                for (int indx = 0; indx < m_GraphicSegmentsMetadata.Count; indx++)
                {
                    if (m_GraphicSegmentsMetadata[indx] != null)
                    {
                        // Each non-null segment view model is cleaned and its slot nulled; then
                        // the list is cleared and the field set to null, so later checks see no
                        // graphic segments at all.
                        m_GraphicSegmentsMetadata[indx].Cleanup();
                        m_GraphicSegmentsMetadata[indx] = null;
                    }
                }

                m_GraphicSegmentsMetadata.Clear();
                m_GraphicSegmentsMetadata = null;
            }
        }

        // Returns the NITF Version 2.1 Data Extension Segment ID (Data Extension Segment ID/Identifier 1).
        // Method from the abstract parent ISDViewModelNITF class, applied to work with the specific implementation.
        protected override String GetDataExtensionSegmentID(int aSegmentIndex, ISDModelNITF aISDModelNITF)
        {
            // A null model gives a null list, which makes the method return null.
            List<ISDMetadataModel> metadataModels = (aISDModelNITF != null) ?
                                                    aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT) :
                                                    null;
            NITFMetadataModel metadataModel = null;

            String desID = null;
            
            // An index outside 0..Count-1 returns null, e.g. index 2 when the model holds two DES
            // entries.
            if (metadataModels != null && aSegmentIndex >= 0 && metadataModels.Count > 0 && aSegmentIndex < metadataModels.Count)
            {
                // An entry that is not a NITFMetadataModel is treated as having no ID, giving null
                // instead of an exception.
                if ((metadataModel = (metadataModels[aSegmentIndex] as NITFMetadataModel)) != null)
                {
                    desID = metadataModel.GetMetadataValue(ISDViewModelCnst.NITF21_DES_FIELD_DESID);
                }
            }

            return desID;
        }

        // Returns the NITF Version 2.1 Data Extension Segment's security classification key/identifier.
        // Method from the abstract parent ISDViewModelNITF class, applied to work with the specific implementation.
        protected override String GetDESSecurityClassificationFieldKey()
        {
            // For this version the DES field key used for security classification is the DESCLAS
            // field.
            return ISDViewModelCnst.NITF21_DES_FIELD_DESCLAS;
        }

        // Returns the NITF Version 2.1 Image Segment ID (Image Segment ID/Identifier 1).
        // Method from the abstract parent ISDViewModelNITF class, applied to work with the specific implementation.
        protected override String GetImageSegmentID(int aSegmentIndex, ISDModelNITF aISDModelNITF)
        {
            // Same lookup as GetDataExtensionSegmentID, but over the image segment list and
            // reading the IID1 field.
            List<ISDMetadataModel> metadataModels = (aISDModelNITF != null) ?
                                                    aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_IMAGE_SEGMENT) :
                                                    null;
            NITFMetadataModel metadataModel = null;

            String imID = null;

            if (metadataModels != null && aSegmentIndex >= 0 && metadataModels.Count > 0 && aSegmentIndex < metadataModels.Count)
            {
                if ((metadataModel = (metadataModels[aSegmentIndex] as NITFMetadataModel)) != null)
                {
                    imID = metadataModel.GetMetadataValue(ISDViewModelCnst.NITF21_IS_FIELD_IID1);
                }
            }

            return imID;
        }

        // Returns the required NITF version specific data segment ID (if available).
        // Method from the abstract parent ISDViewModelNITF class, applied to work with the specific implementation.
        protected override String GetVersionSpecificID(int aSegmentIndex, ISDModelNITF aISDModelNITF, String aDataSegmentType)
        {
            List<ISDMetadataModel> metadataModels = null;

            // A null type becomes an empty string so the comparison below can't throw; surrounding
            // spaces are trimmed, so a padded key still matches.
            String dataSegmentType = (aDataSegmentType != null) ? aDataSegmentType.Trim() : "";

            NITFMetadataModel metadataModel = null;

            String versionSpecificID = null;

            // Graphic segments are the only version-specific type here; any other type, including
            // an empty one, returns null.
            if (aISDModelNITF != null && dataSegmentType.CompareTo(ISDViewModelCnst.KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT) == 0)
            {
                // Same bounds and type checks as the other ID getters, here reading the graphic
                // segment's SID field.
                if ((metadataModels = aISDModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT)) != null &&
                    aSegmentIndex >= 0 && metadataModels.Count > 0 && aSegmentIndex < metadataModels.Count)
                {
                    if ((metadataModel = (metadataModels[aSegmentIndex] as NITFMetadataModel)) != null)
                    {
                        versionSpecificID = metadataModel.GetMetadataValue(ISDViewModelCnst.NITF21_GS_FIELD_SID);
                    }
                }
            }

            return versionSpecificID;
        }

        // Method to allocate/initialize 'remaining' NITF Version 2.1-specific data segments' metadata view model(s), if applicable.
        // Method from the abstract parent ISDViewModelNITF class, applied to work with the specific implementation.
        protected override bool LoadVersionSpecificDataSegmentViewModels(List<INITFStdDataSegmentViewModel> aStdDataSegmentVMs)
        {
            // After cleanup or with a null output list, nothing is added and false is returned.
            if (!m_ISDViewModelNITF21Cleaned && aStdDataSegmentVMs != null)
            {
                bool loaded = true;

                NITFStdDataSegmentViewModelCollection graphicSegmentsVMC = null;

                try
                {
                    // Start with graphic segments metadata that was previously set up...

                    if (m_GraphicSegmentsMetadata != null && m_GraphicSegmentsMetadata.Count > 0)
                    {
                        // Several graphic segments are grouped under one collection view model
                        // labeled STR_NITF_GS_GROUP, so the output list gets a single entry for
                        // the group; a lone segment is added by itself. E.g. three graphic
                        // segments add one collection entry, one segment adds that segment.
                        if (m_GraphicSegmentsMetadata.Count > 1)
                        {
                            if ((loaded = ((graphicSegmentsVMC = new NITFStdDataSegmentViewModelCollection(m_GraphicSegmentsMetadata, ISDViewModelCnst.STR_NITF_GS_GROUP)) != null)))
                            {
                                aStdDataSegmentVMs.Add(graphicSegmentsVMC);
                            }

                            // Drops only the local reference; the output list keeps the
                            // collection.
                            graphicSegmentsVMC = null;
                        }
                        else
                        {
                            // The output list then shares this instance with
                            // m_GraphicSegmentsMetadata, so CleanupGraphicSegmentsMetadata later
                            // cleans the same object the caller holds.
                            if (m_GraphicSegmentsMetadata[0] != null)
                            {
                                aStdDataSegmentVMs.Add(m_GraphicSegmentsMetadata[0]);
                            }
                        }
                    }

                    // With a null or empty graphic list nothing is added and true is still
                    // returned.
                    return loaded;
                }
                catch (Exception) { }
            }

            // Reached after cleanup, with a null output list, or when building the collection
            // throws; the exception is swallowed and turned into false.
            return false;
        }

        // Method to get and define the file statistics property (if applicable).
        protected override void SetFileStatistics()
        {
            // Only an ISDModelNITF can supply the header values; any other model type leaves the
            // statistics unset.
            ISDModelNITF isdModelNITF = ((m_ISDModel != null) ? (m_ISDModel as ISDModelNITF) :
                                          null);

            // Built once: after the first call m_FileStatistics is non-null, so segment lists
            // filled later are not counted unless the field is reset to null.
            if (m_FileStatistics == null && !m_ISDViewModelNITF21Cleaned && isdModelNITF != null)
            {
                // Pieces are joined by " | ", each a label constant followed by its value. For two
                // image segments, one DES, complexity level 5 and 1024 bytes the string holds
                // classification label and value, IS label and 2, DES label and 1, complexity
                // label and 5, then length label and "1024 bytes".
                m_FileStatistics = "";

                int complexityLevel = isdModelNITF.GetNITFFileHeaderFieldCLEVEL();

                m_FileStatistics += ISDViewModelCnst.STR_TT_FILE_SECURITY_CLASSIFICATION;
                m_FileStatistics += isdModelNITF.GetFileSecurityClassification();
                m_FileStatistics += " | ";

                // A segment count appears only for a type with at least one segment, so an empty
                // type leaves no label at all.
                if (m_ImageSegmentsMetadata != null && m_ImageSegmentsMetadata.Count > 0)
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_IS;
                    m_FileStatistics += m_ImageSegmentsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }

                if (m_GraphicSegmentsMetadata != null && m_GraphicSegmentsMetadata.Count > 0)
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_GS;
                    m_FileStatistics += m_GraphicSegmentsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }

                if (m_TextSegmentsMetadata != null && m_TextSegmentsMetadata.Count > 0)
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_TS;
                    m_FileStatistics += m_TextSegmentsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }

                if (m_DESsMetadata != null && m_DESsMetadata.Count > 0)
                {
                    m_FileStatistics += ISDViewModelCnst.STR_TT_NITF_DES;
                    m_FileStatistics += m_DESsMetadata.Count.ToString();
                    m_FileStatistics += " | ";
                }

                m_FileStatistics += ISDViewModelCnst.STR_TT_COMPLEXITY_LEVEL;
                // A CLEVEL of -1 is shown as the unknown-field text instead of a number.
                m_FileStatistics += ((complexityLevel != -1) ? complexityLevel.ToString() :
                                                               ISDModelCnst.StrNITFFieldTypeUnknown());
                m_FileStatistics += " | ";

                m_FileStatistics += ISDViewModelCnst.STR_TT_FILE_LENGTH;
                m_FileStatistics += isdModelNITF.GetFileSize().ToString();
                m_FileStatistics += " bytes";
            }
        }

        // Method to get and define the graphic segments metadata (if applicable).
        protected virtual bool SetGraphicSegmentsMetadata()
        {
            ISDModelNITF isdModelNITF = ((m_ISDModel != null) ? (m_ISDModel as ISDModelNITF) :
                                          null);

            // Also requires m_isValid; when any of these checks fails the method falls through,
            // marks the view model invalid and returns false.
            if (!m_ISDViewModelNITF21Cleaned && m_isValid && isdModelNITF != null)
            {
                List<TREViewModel> segmentStdNITFMetadataModelTREsVMs = null,
                                   segmentOverflowNITFMetadataModelTREsVMs = null;

                NITFStdDataSegmentViewModel graphicSegmentVM = null;

                try
                {
                    // If this list is null no segment is built and the failure path runs, clearing
                    // the graphic list and setting m_isValid false; an empty list instead returns
                    // true with an empty m_GraphicSegmentsMetadata.
                    List<ISDMetadataModel> segmentGraphicStdMetadata = isdModelNITF.GetMetadataModels(ISDViewModelCnst.KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT);

                    // A fresh list replaces any previous reference on every call.
                    if ((m_GraphicSegmentsMetadata = new List<NITFStdDataSegmentViewModel>()) != null)
                    {
                        m_GraphicSegmentsMetadata.Clear();

                        if (segmentGraphicStdMetadata != null)
                        {
                            bool bProcessed = true;

                            int segmentsCount = segmentGraphicStdMetadata.Count;

                            if (segmentsCount == 0)
                            {
                                return true;
                            }

                            List<NITFMetadataModelTRE> segmentNITFMetadataModelTREs = null;

                            NITFMetadataModelStdDataSegment segmentNITFMetadataModelStdDataSegment = null;

                            String metadataType = null;

                            // The loop stops at the first step that reports failure, leaving
                            // bProcessed false for the failure path.
                            for (int segmentIndx = 0; segmentIndx < segmentsCount && bProcessed; segmentIndx++)
                            {
                                // Only entries that are NITFMetadataModelStdDataSegment with the
                                // standard-segment type code and the graphic header type are
                                // built; other entries are skipped without failing, but still use
                                // up an index. E.g. entries [graphic, other, graphic] give view
                                // models with SegmentIndex 0 and 2.
                                if ((segmentNITFMetadataModelStdDataSegment = (segmentGraphicStdMetadata[segmentIndx] as NITFMetadataModelStdDataSegment)) != null && segmentNITFMetadataModelStdDataSegment.GetMetadataTypeCode() == ISDViewModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL &&
                                    (metadataType = segmentNITFMetadataModelStdDataSegment.GetMetadataType()) != null && metadataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_GRAPHIC_SEGMENT) == 0)
                                {
                                    // GetAllNITFMetadataModelTREs returning false fails the whole
                                    // setup; returning true with no TREs leaves the standard TRE
                                    // list null, and it is passed on as null.
                                    if ((bProcessed = segmentNITFMetadataModelStdDataSegment.GetAllNITFMetadataModelTREs(ref segmentNITFMetadataModelTREs)) && segmentNITFMetadataModelTREs != null && segmentNITFMetadataModelTREs.Count > 0)
                                    {
                                        if ((bProcessed = ((segmentStdNITFMetadataModelTREsVMs = new List<TREViewModel>()) != null)))
                                        {
                                            bProcessed = ProcessTREMetadataModels(segmentNITFMetadataModelTREs, segmentStdNITFMetadataModelTREsVMs);
                                        }
                                    }

                                    // The same ref variable is reused for overflow TREs, so it is
                                    // cleared between the two reads.
                                    segmentNITFMetadataModelTREs = null;

                                    if (bProcessed)
                                    {
                                        // Overflow TREs are read only when the standard TREs were
                                        // processed; the same null-or-empty rule applies.
                                        if ((bProcessed = segmentNITFMetadataModelStdDataSegment.GetAllNITFMetadataModelOverflowTREs(ref segmentNITFMetadataModelTREs)) && segmentNITFMetadataModelTREs != null && segmentNITFMetadataModelTREs.Count > 0)
                                        {
                                            if ((bProcessed = ((segmentOverflowNITFMetadataModelTREsVMs = new List<TREViewModel>()) != null)))
                                            {
                                                bProcessed = ProcessTREMetadataModels(segmentNITFMetadataModelTREs, segmentOverflowNITFMetadataModelTREsVMs);
                                            }
                                        }
                                    }

                                    segmentNITFMetadataModelTREs = null;

                                    if (bProcessed)
                                    {
                                        // The segment view model receives both TRE view model
                                        // lists, either of which may be null.
                                        if ((graphicSegmentVM = new NITFStdDataSegmentViewModel(isdModelNITF.GetNITFVersionNumber(),
                                                                                                segmentStdNITFMetadataModelTREsVMs,
                                                                                                segmentOverflowNITFMetadataModelTREsVMs,
                                                                                                ISDViewModelCnst.STR_NITF_HEADER_GRAPHIC_SEGMENT,
                                                                                                ISDViewModelCnst.KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT)) != null)
                                        {
                                            // If filling the view model from the segment metadata
                                            // fails, graphicSegmentVM stays non-null and is
                                            // cleaned at the end of this iteration, while the TRE
                                            // lists remain for the failure path to clean.
                                            if ((bProcessed = ProcessStdDataSegmentMetadataModels(segmentNITFMetadataModelStdDataSegment, graphicSegmentVM)))
                                            {
                                                // segmentIndx is the position in the full graphic
                                                // metadata list, the same index GetVersionSpecificID
                                                // and GetDataSegmentField use to find this segment's
                                                // SID and SSCLAS values.
                                                graphicSegmentVM.DataSegmentID = GetVersionSpecificID(segmentIndx, isdModelNITF, ISDViewModelCnst.KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT);
                                                graphicSegmentVM.SegmentIndex = segmentIndx;
                                                // The security classification is read from the
                                                // SSCLAS field.
                                                graphicSegmentVM.SecurityClassification = GetDataSegmentField(segmentIndx, isdModelNITF, ISDViewModelCnst.KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT, ISDViewModelCnst.NITF_SS_FIELD_SSCLAS);

                                                // Nulling the local right after adding keeps the
                                                // end-of-iteration cleanup below from touching a
                                                // segment the list now holds.
                                                m_GraphicSegmentsMetadata.Add(graphicSegmentVM);

                                                graphicSegmentVM = null;

                                                // On success the TRE list references are released
                                                // without calling Cleanup on the TRE view models,
                                                // unlike the failure path, since they were handed to
                                                // the segment view model; nulling them also stops
                                                // the next segment from reusing them.
                                                if (segmentOverflowNITFMetadataModelTREsVMs != null)
                                                {
                                                    for (int count = 0; count < segmentOverflowNITFMetadataModelTREsVMs.Count; count++)
                                                    {
                                                        segmentOverflowNITFMetadataModelTREsVMs[count] = null;
                                                    }

                                                    segmentOverflowNITFMetadataModelTREsVMs.Clear();
                                                    segmentOverflowNITFMetadataModelTREsVMs = null;
                                                }

                                                if (segmentStdNITFMetadataModelTREsVMs != null)
                                                {
                                                    for (int count = 0; count < segmentStdNITFMetadataModelTREsVMs.Count; count++)
                                                    {
                                                        segmentStdNITFMetadataModelTREsVMs[count] = null;
                                                    }

                                                    segmentStdNITFMetadataModelTREsVMs.Clear();
                                                    segmentStdNITFMetadataModelTREsVMs = null;
                                                }
                                            }
                                        }
                                    }
                                }

                                segmentNITFMetadataModelStdDataSegment = null;
                                segmentNITFMetadataModelTREs = null;

                                // Non-null only when the view model was created but not added,
                                // i.e. ProcessStdDataSegmentMetadataModels failed.
                                if (graphicSegmentVM != null)
                                {
                                    graphicSegmentVM.Cleanup();
                                    graphicSegmentVM = null;
                                }
                            }

                            // Also reached with bProcessed true when every entry was skipped, so a
                            // list with no matching graphic entries succeeds with an empty result.
                            if (bProcessed)
                            {
                                return true;
                            }
                        }
                    }
                }
                catch (Exception) { }

                // Failure path, reached after an exception or a failed step: it releases what the
                // interrupted iteration left, calling Cleanup on any unadded segment view model
                // and on each TRE view model.
                if (graphicSegmentVM != null)
                {
                    graphicSegmentVM.Cleanup();
                    graphicSegmentVM = null;
                }

                if (segmentOverflowNITFMetadataModelTREsVMs != null)
                {
                    for (int count = 0; count < segmentOverflowNITFMetadataModelTREsVMs.Count; count++)
                    {
                        if (segmentOverflowNITFMetadataModelTREsVMs[count] != null)
                        {
                            segmentOverflowNITFMetadataModelTREsVMs[count].Cleanup();
                            segmentOverflowNITFMetadataModelTREsVMs[count] = null;
                        }
                    }

                    segmentOverflowNITFMetadataModelTREsVMs.Clear();
                    segmentOverflowNITFMetadataModelTREsVMs = null;
                }

                if (segmentStdNITFMetadataModelTREsVMs != null)
                {
                    for (int count = 0; count < segmentStdNITFMetadataModelTREsVMs.Count; count++)
                    {
                        if (segmentStdNITFMetadataModelTREsVMs[count] != null)
                        {
                            segmentStdNITFMetadataModelTREsVMs[count].Cleanup();
                            segmentStdNITFMetadataModelTREsVMs[count] = null;
                        }
                    }

                    segmentStdNITFMetadataModelTREsVMs.Clear();
                    segmentStdNITFMetadataModelTREsVMs = null;
                }

                // Segments already built for earlier indices are cleaned too, so a failure leaves
                // m_GraphicSegmentsMetadata null rather than partly filled.
                if (m_GraphicSegmentsMetadata != null)
                {
                    CleanupGraphicSegmentsMetadata();
                }
            }

            // Any failure, including the guard failing, marks the whole view model invalid.
            m_isValid = false;

            return false;
        }

        // Method to setup/define the required/supported NITF version specific data segment(s) metadata view model(s), if applicable.
        // Method from the abstract parent ISDViewModelNITF class, applied to work with the specific implementation.
        protected override bool SetVersionSpecificDataSegmentsMetadata()
        {
            // For version 2.1, graphic segments are the only version-specific segments set up; the
            // cleaned check short-circuits before any work.
            if (!m_ISDViewModelNITF21Cleaned && SetGraphicSegmentsMetadata())
            {
                return true;
            }

            return false;
        }
    }
}
