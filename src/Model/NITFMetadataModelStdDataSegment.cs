using System.Collections.Generic;

namespace ESRI.SensorModel.CSM.Model
{
    /// <summary>
    /// A NITF standard data segment (the file header or one segment subheader) with its tagged
    /// record extensions and the ones that overflowed into a data extension segment.
    /// </summary>
    public sealed class NITFMetadataModelStdDataSegment : NITFMetadataModel
    {
        private string m_metadataType;

        internal List<NITFMetadataModelTRE> m_TREs;

        internal List<NITFMetadataModelTRE> m_overflowTREs = new List<NITFMetadataModelTRE>();

        /// <summary>
        /// The segment's security classification code, e.g. "U".
        /// </summary>
        internal string m_securityClassification;

        internal NITFMetadataModelStdDataSegment(string aMetadataType, List<Field> aFields, List<NITFMetadataModelTRE> aTREs, string aSecurityClassification)
            : base(aFields)
        {
            m_metadataType = aMetadataType;
            m_TREs = aTREs;
            m_securityClassification = aSecurityClassification;
        }

        public override int GetMetadataTypeCode()
        {
            return ISDModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL;
        }

        public override string GetMetadataType()
        {
            return m_metadataType;
        }

        public bool GetAllNITFMetadataModelTREs(ref List<NITFMetadataModelTRE> aTREs)
        {
            aTREs = new List<NITFMetadataModelTRE>(m_TREs ?? new List<NITFMetadataModelTRE>());
            return true;
        }

        public bool GetAllNITFMetadataModelOverflowTREs(ref List<NITFMetadataModelTRE> aTREs)
        {
            aTREs = new List<NITFMetadataModelTRE>(m_overflowTREs ?? new List<NITFMetadataModelTRE>());
            return true;
        }

        internal override void Cleanup()
        {
            base.Cleanup();
            m_TREs = null;
            m_overflowTREs = null;
        }
    }
}
