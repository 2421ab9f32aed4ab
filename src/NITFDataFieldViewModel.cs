/*
 * Describes one NITF field (tag, name, size, type code, value) for display and export. The
 * constructor lets the base store the common values, then checks the size against the maximum, the
 * type code against seven accepted constants and the source against ten NITF segment header names.
 * It throws ArgumentException if any check fails, and otherwise composes the default tooltip.
 * Serialization gives an attribute-style text line, and XmlSerialization wraps the same
 * attributes, escaped, between node begin and end strings that must first be set through
 * XmlNodeBegin and XmlNodeEnd.
 */
using System;
using System.Security;

namespace ESRI.SensorModel.CSM.ViewModel
{
    // This (view model) class represents an NITF (image support data) implementation of a field (NITF data structure agnostic description, name and value).
    // NOTE: Derived from DataFieldViewModel.
    public sealed class NITFDataFieldViewModel : DataFieldViewModel
    {
        /// <summary>
        /// Stored trimmed; both node strings must be set before XmlSerialization produces anything.
        /// </summary>
        private String m_xmlSerializationNodeBegin;
        private String m_xmlSerializationNodeEnd;

        /// <summary>
        /// The internal constructor replaces this with the validated type or throws, so only the
        /// private default constructor leaves the unknown value in place.
        /// </summary>
        private String m_fieldType = ISDViewModelCnst.NITF_FIELD_TYPE_UNKNOWN;

        /// <summary>
        /// Null until set; the array is stored as given, so the setter's caller and this object
        /// share it.
        /// </summary>
        private bool[] m_isMatch;

        // Default constructor
        private NITFDataFieldViewModel() : base()
        {
        }

        // Final (specific) constructor with required parameters.
        // NOTE: Candidate to (field) aggregate within ***DataSegmentViewModel.
        internal NITFDataFieldViewModel(bool aContainsBinaryData, bool aIsEditable, int aActualSize, int aFieldIndex,
                                        int aMaxFieldSize, String aFieldDescription, String aFieldName, String aFieldTag, 
                                        String aFieldType, String aFieldValue, String aSrcDataType) : base(aContainsBinaryData,
                                                                                                           aIsEditable,
                                                                                                           aActualSize,
                                                                                                           aFieldIndex,
                                                                                                           aMaxFieldSize,
                                                                                                           aFieldDescription,
                                                                                                           aFieldName,
                                                                                                           aFieldTag,
                                                                                                           aFieldValue,
                                                                                                           aSrcDataType)
        {
            String trimmedFieldType = ((aFieldType != null) ? aFieldType.Trim() :
                                                              "");

            // The size must be non-negative, and the maximum either positive with size <= maximum,
            // or -1 for no limit. E.g. size 10 with max 25 passes, size 30 with max 25 or any size
            // with max 0 throws, and size 30 with max -1 passes.
            if (m_fieldSize >= 0)
            {
                if (m_maxFieldSize > 0 || m_maxFieldSize == -1)
                {
                    if ((m_fieldSize >= 0 && m_maxFieldSize > 0 && m_fieldSize <= m_maxFieldSize) ||
                        (m_fieldSize >= 0 && m_maxFieldSize == -1))
                    {
                        if (trimmedFieldType.Length > 0)
                        {
                            // The type is compared after trimming, so padded values are accepted,
                            // but only exact matches to these seven constants pass.
                            if (trimmedFieldType.CompareTo(ISDViewModelCnst.NITF_FIELD_TYPE_CONDITIONAL) == 0 ||
                                trimmedFieldType.CompareTo(ISDViewModelCnst.NITF_FIELD_TYPE_CONDITIONAL_SPACE_OK) == 0 ||
                                trimmedFieldType.CompareTo(ISDViewModelCnst.NITF_FIELD_TYPE_CONDITIONAL_SPACE_OK_XML_OUTPUT) == 0 ||
                                trimmedFieldType.CompareTo(ISDViewModelCnst.NITF_FIELD_TYPE_OPTIONAL) == 0 ||
                                trimmedFieldType.CompareTo(ISDViewModelCnst.NITF_FIELD_TYPE_REQUIRED) == 0 ||
                                trimmedFieldType.CompareTo(ISDViewModelCnst.NITF_FIELD_TYPE_REQUIRED_SPACE_OK) == 0 ||
                                trimmedFieldType.CompareTo(ISDViewModelCnst.NITF_FIELD_TYPE_REQUIRED_SPACE_OK_XML_OUTPUT) == 0)
                            {
                                // The source type must name one of these ten NITF header kinds;
                                // anything else throws.
                                if (m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_DATA_EXTENSION_SEGMENT) == 0 ||
                                    m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_GRAPHIC_SEGMENT) == 0 ||
                                    m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_IMAGE_SEGMENT) == 0 ||
                                    m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_LABEL_SEGMENT) == 0 ||
                                    m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_NITF_FILE_HEADER) == 0 ||
                                    m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_RESERVED_EXTENSION_SEGMENT) == 0 ||
                                    m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_RESERVED_SEGMENT) == 0 ||
                                    m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_SYMBOL_SEGMENT) == 0 ||
                                    m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_TAGGED_RECORD_EXTENSION) == 0 ||
                                    m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_TEXT_SEGMENT) == 0)
                                {
                                    // The trimmed type is stored, while the tooltip below shows
                                    // the raw argument.
                                    m_fieldType = trimmedFieldType;

                                    // Example: a 10-character field at assigned index 3 gives
                                    // "name: <FieldName> | size: 10 | type: <type> | field index:
                                    // 3", then a blank line, then the description.
                                    String defaultToolTip = "name: ";
                                    defaultToolTip += FieldName;
                                    defaultToolTip += " | size: ";
                                    defaultToolTip += aActualSize.ToString();
                                    defaultToolTip += " | type: ";
                                    defaultToolTip += aFieldType;

                                    // The index part is left out when the assigned index is
                                    // negative.
                                    if (m_assignedFieldIndex >= 0)
                                    {
                                        defaultToolTip += " | field index: ";
                                        defaultToolTip += m_assignedFieldIndex.ToString();
                                    }

                                    defaultToolTip += "\n\n";
                                    defaultToolTip += FieldDescription;

                                    DefaultToolTip = defaultToolTip;

                                    return;
                                }
                            }
                        }
                    }
                }
            }

            // Reached by any failed check; the base constructor has already run by then.
            throw new ArgumentException("ERROR: One or more input parameters are invalid.");
        }

        // Property to get NITF Field 'Type' property type.
        // Expected values: M (Required), O (Optional), C (Conditional) and C*(Conditional Space Ok)...
        public String FieldType
        {
            get { return m_fieldType; }
            // The empty setter ignores assignments, so the type can only come from the
            // constructor.
            private set { }
        }

        // Property to get/set the last search result: element 0 for the tag, element 1 for the value.
        public bool[] IsMatch
        {
            get { return m_isMatch; }
            set { m_isMatch = value; }
        }

        // Property to get serialized XML string representation.
        public override String Serialization
        {
            // Values are inserted unescaped here, unlike XmlSerialization; a null or empty value
            // is shown as STR_DISP_EMPTY_STR.
            get
            {
                return (ISDViewModelCnst.STR_DISP_OUTPUT_FIELD +
                        m_fieldTag + "\" " +
                        ISDViewModelCnst.STR_DISP_OUTPUT_NAME +
                        m_fieldName + "\" " +
                        ISDViewModelCnst.STR_DISP_OUTPUT_SIZE +
                        m_fieldSize + "\" " +
                        ISDViewModelCnst.STR_DISP_OUTPUT_TYPE +
                        m_fieldType + "\" " +
                        ISDViewModelCnst.STR_DISP_OUTPUT_VALUE +
                        ((m_fieldValue != null && m_fieldValue.Length > 0) ? m_fieldValue :
                                                                             ISDViewModelCnst.STR_DISP_EMPTY_STR) +
                        "\"");
            }
        }

        // XML node begin/end property/'getters' & 'setters'...
        //
        // Used to facilitate the building of the XmlSerialization property.

        // Property to get XML (node) begin string (applies to field/property).
        internal String XmlNodeBegin
        {
            get { return m_xmlSerializationNodeBegin; }
            set
            {
                // Null or blank values are ignored and the previous string is kept, so a node
                // string can't be cleared once set.
                String trimmedValue = ((value != null) ? value.Trim() :
                                                         "");

                if (trimmedValue.Length > 0)
                {
                    m_xmlSerializationNodeBegin = trimmedValue;
                }
            }
        }

        // Property to get XML (node) end string (applies to field/property).
        internal String XmlNodeEnd
        {
            get { return m_xmlSerializationNodeEnd; }
            set
            {
                String trimmedValue = ((value != null) ? value.Trim() :
                                                         "");

                if (trimmedValue.Length > 0)
                {
                    m_xmlSerializationNodeEnd = trimmedValue;
                }
            }
        }

        // Property to get serialized XML string representation.
        // Begin * field element * end as one combined string...
        public String XmlSerialization
        {
            get
            {
                // Without both node strings the result is an empty string.
                if (m_xmlSerializationNodeBegin != null && m_xmlSerializationNodeBegin.Length > 0 &&
                    m_xmlSerializationNodeEnd != null && m_xmlSerializationNodeEnd.Length > 0)
                {
                    // Tag, name and value are escaped, so markup characters in them stay text.
                    String xmlFieldScratch = (m_xmlSerializationNodeBegin + " " +
                                              ISDViewModelCnst.STR_DISP_OUTPUT_FIELD +
                                              SecurityElement.Escape(m_fieldTag) + "\" " +
                                              ISDViewModelCnst.STR_DISP_OUTPUT_NAME +
                                              SecurityElement.Escape(m_fieldName) + "\" " +
                                              ISDViewModelCnst.STR_DISP_OUTPUT_SIZE +
                                              m_fieldSize + "\" " +
                                              ISDViewModelCnst.STR_DISP_OUTPUT_TYPE +
                                              m_fieldType + "\"");

                    if (m_fieldValue != null && m_fieldValue.Length > 0)
                    {
                        // With a value the element is closed by the end string; with none it is
                        // self-closing and the end string is not used.
                        xmlFieldScratch += ">" + SecurityElement.Escape(m_fieldValue) + m_xmlSerializationNodeEnd;
                    }
                    else
                    {
                        xmlFieldScratch += "/>";
                    }

                    return xmlFieldScratch;
                }

                return "";
            }
            private set { }
        }

        // Method to get string representation.
        // Serialization property on-demand...
        public override String ToString()
        {
            // Returns the plain Serialization text, not the XML form.
            return Serialization;
        }
    }
}
