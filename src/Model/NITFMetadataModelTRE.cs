using System.Collections.Generic;

namespace ESRI.SensorModel.CSM.Model
{
    /// <summary>
    /// One tagged record extension (TRE): its tag and data (CEDATA), and its fields when the model
    /// has a definition of it (RPC00B); any other TRE is generic and kept raw.
    /// </summary>
    public sealed class NITFMetadataModelTRE : NITFMetadataModel
    {
        private string m_tag;
        private string m_data;
        private string m_name;
        private string m_description;
        private string m_treType;
        private string m_registrationGroup;
        private string m_securityClassification;
        private bool m_isGeneric;

        internal NITFMetadataModelTRE(string aTag, string aData, List<Field> aFields, string aName, string aDescription,
                                      string aTREType, string aRegistrationGroup, string aSecurityClassification)
            : base(aFields ?? new List<Field>())
        {
            m_tag = aTag;
            m_data = aData;
            m_isGeneric = (aFields == null);
            m_name = aName;
            m_description = aDescription;
            m_treType = aTREType;
            m_registrationGroup = aRegistrationGroup;
            m_securityClassification = aSecurityClassification;
        }

        public override int GetMetadataTypeCode()
        {
            return ISDModelCnst.CODE_TRE_NITF_METADATA_MODEL;
        }

        public override string GetMetadataType()
        {
            return ISDModelCnst.StrNITFHeaderTaggedRecordExtension();
        }

        public bool IsTRE()
        {
            return true;
        }

        public bool IsGenericTRE()
        {
            return m_isGeneric;
        }

        public string GetTRECERETag()
        {
            return m_tag;
        }

        public string GetTREName()
        {
            return m_name;
        }

        public string GetTREDescription()
        {
            return m_description;
        }

        /// <summary>
        /// The TRE's data (CEDATA), each byte one char.
        /// </summary>
        public string GetRawDataStream()
        {
            return m_data;
        }

        public string GetRawDataStreamDescription()
        {
            return "CEDATA of " + m_tag + ", " + ((m_data != null) ? m_data.Length : 0) + " bytes";
        }

        public string GetTRERegistrationGroup()
        {
            return m_registrationGroup;
        }

        public string GetSecurityClassification()
        {
            return m_securityClassification;
        }

        /// <summary>
        /// The field that holds the TRE, e.g. UDHD or IXSHD.
        /// </summary>
        public string GetTREType()
        {
            return m_treType;
        }
    }
}
