using System.Collections.Generic;
using System.Text;

namespace ESRI.SensorModel.CSM.Model
{
    /// <summary>
    /// NITF metadata read from a field table: the fields of a segment subheader or of a tagged
    /// record extension, in file order.
    /// </summary>
    public abstract class NITFMetadataModel : ISDMetadataModel
    {
        /// <summary>
        /// One field as read: its definition (tag, name, type, maximum size, binary) and, for one
        /// occurrence, its output tag and raw value (each byte one char).
        /// </summary>
        internal sealed class Field
        {
            internal string Tag;
            internal string OutputTag;
            internal string Name;
            internal string Type;
            internal int MaxSize;
            internal bool Binary;
            internal string Value;

            // The value as shown: binary values in hex.
            internal string DisplayValue
            {
                get
                {
                    if (!Binary)
                    {
                        return Value;
                    }
                    StringBuilder hex = new StringBuilder();
                    foreach (char c in Value)
                    {
                        hex.Append(((int)c).ToString("X2"));
                    }
                    return hex.ToString();
                }
            }
        }

        internal List<Field> m_fields;

        internal NITFMetadataModel(List<Field> aFields)
        {
            m_fields = aFields;
        }

        internal List<Field> Fields
        {
            get { return m_fields ?? new List<Field>(); }
        }

        /// <summary>
        /// The raw value of the field with this (output) tag, or null when there is none.
        /// </summary>
        public string GetMetadataValue(string aTag)
        {
            foreach (Field field in Fields)
            {
                if (field.OutputTag == aTag)
                {
                    return field.Value;
                }
            }
            return null;
        }

        public bool ContainsBinaryFields()
        {
            return GetBinaryFieldList().Count > 0;
        }

        /// <summary>
        /// The tags of the binary fields, each once.
        /// </summary>
        public List<string> GetBinaryFieldList()
        {
            List<string> tags = new List<string>();
            foreach (Field field in Fields)
            {
                if (field.Binary && !tags.Contains(field.Tag))
                {
                    tags.Add(field.Tag);
                }
            }
            return tags;
        }

        /// <summary>
        /// Gives the field definitions (unique tags, with their names, types, maximum sizes and
        /// editability) and the fields read (values and sizes by output tag, output tags in file
        /// order). A repeated field's output tag is its tag with the 1-based repetition in
        /// brackets, e.g. LISH[2] or LUTD[1,2]. No field is editable and there are no descriptions.
        /// </summary>
        public bool GetMetadata(ref Dictionary<string, bool> aEditability,
                                ref Dictionary<string, int> aActualSizes,
                                ref Dictionary<string, int> aMaxSizes,
                                ref Dictionary<string, string> aTypes,
                                ref Dictionary<string, string> aValues,
                                ref List<string> aDescriptions,
                                ref List<string> aNames,
                                ref List<string> aTags,
                                ref List<string> aOrderedOutputTags,
                                ref string aDataType)
        {
            if (m_fields == null)
            {
                return false;
            }
            aEditability = new Dictionary<string, bool>();
            aActualSizes = new Dictionary<string, int>();
            aMaxSizes = new Dictionary<string, int>();
            aTypes = new Dictionary<string, string>();
            aValues = new Dictionary<string, string>();
            aDescriptions = null;
            aNames = new List<string>();
            aTags = new List<string>();
            aOrderedOutputTags = new List<string>();
            aDataType = GetMetadataType();
            foreach (Field field in m_fields)
            {
                if (!aEditability.ContainsKey(field.Tag))
                {
                    aEditability.Add(field.Tag, false);
                    aMaxSizes.Add(field.Tag, field.MaxSize);
                    aTypes.Add(field.Tag, field.Type);
                    aNames.Add(field.Name);
                    aTags.Add(field.Tag);
                }
                aActualSizes.Add(field.OutputTag, field.Value.Length);
                aValues.Add(field.OutputTag, field.DisplayValue);
                aOrderedOutputTags.Add(field.OutputTag);
            }
            return true;
        }

        internal virtual void Cleanup()
        {
            m_fields = null;
        }
    }
}
