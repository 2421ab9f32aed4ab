/*
 * Reads a whole NITF or NSIF file into segment models and answers image support data queries from
 * them. The constructor opens the file and Read parses the file header with the table the subclass
 * supplies. It then walks the segment kinds in order, reading each subheader with a TableReader
 * confined to the byte range that the header's length fields give, and extracts TREs from the
 * extension fields. Overflow DESs are read as TRE sequences and attached to the segments whose
 * overflow fields point at them. Image lookups, security markings, CSM ISD construction and XML
 * serialization all read m_segments until Cleanup clears it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace ESRI.SensorModel.CSM.Model
{
    /// <summary>
    /// A NITF/NSIF file read after MIL-STD-2500A (NITF 2.0) and MIL-STD-2500C (NITF 2.1, NSIF 1.0).
    /// One reader walks the field tables that each version supplies: a table entry is a field
    /// "TAG|LENGTH|Name[|flags]", where LENGTH is a number or "=TAG", "=TAG-n" or "=TAG*n" (a
    /// variable length read from an earlier field) and the flags are * (may be all spaces) and
    /// B (binary); or "IF TAG=V1,V2", "IF TAG!=V1,V2", "IF TAG>n" and "LOOP COUNT" blocks closed by
    /// "END", where COUNT is a number or the first field read of a comma-separated list.
    /// </summary>
    public abstract class ISDModelNITF : ImageSupportDataModel
    {
        /// <summary>
        /// One kind of segment after the file header: its metadata key and header, the file header
        /// fields giving its count and lengths, its subheader table and its classification field.
        /// </summary>
        protected sealed class SegmentKind
        {
            public readonly string Key;
            public readonly string Header;
            /// <summary>
            /// Names the file header field that counts the segments of this kind; the two length
            /// tags are looked up per segment with a 1-based index, e.g. a tag with "[2]", as the
            /// header table's loops name repeated fields.
            /// </summary>
            public readonly string CountTag;
            public readonly string SubheaderLengthTag;
            public readonly string DataLengthTag;
            /// <summary>
            /// The subheader table, in the entry syntax of the class summary.
            /// </summary>
            public readonly string[] Table;
            /// <summary>
            /// The subheader field whose trimmed value becomes the segment's classification code.
            /// </summary>
            public readonly string ClassificationTag;

            public SegmentKind(string aKey, string aHeader, string aCountTag, string aSubheaderLengthTag, string aDataLengthTag, string[] aTable, string aClassificationTag)
            {
                Key = aKey;
                Header = aHeader;
                CountTag = aCountTag;
                SubheaderLengthTag = aSubheaderLengthTag;
                DataLengthTag = aDataLengthTag;
                Table = aTable;
                ClassificationTag = aClassificationTag;
            }
        }

        // The fields holding tagged record extensions, each with its overflow field.
        private static readonly Dictionary<string, string> s_TREFields = new Dictionary<string, string>
        {
            { "UDHD", "UDHOFL" }, { "XHD", "XHDLOFL" }, { "UDID", "UDOFL" }, { "IXSHD", "IXSOFL" },
            { "SXSHD", "SXSOFL" }, { "LXSHD", "LXSOFL" }, { "TXSHD", "TXSOFL" }
        };

        // RPC00B, Rapid Positioning Capability (MIL-STD-2500C, STDI-0002).
        private static readonly string[] s_RPC00BTable =
        {
            "SUCCESS|1|Success", "ERR_BIAS|7|Error - Bias", "ERR_RAND|7|Error - Random",
            "LINE_OFF|6|Line Offset", "SAMP_OFF|5|Sample Offset", "LAT_OFF|8|Geodetic Latitude Offset",
            "LONG_OFF|9|Geodetic Longitude Offset", "HEIGHT_OFF|5|Geodetic Height Offset",
            "LINE_SCALE|6|Line Scale", "SAMP_SCALE|5|Sample Scale", "LAT_SCALE|8|Geodetic Latitude Scale",
            "LONG_SCALE|9|Geodetic Longitude Scale", "HEIGHT_SCALE|5|Geodetic Height Scale",
            "LOOP 20", "LINE_NUM_COEFF|12|Line Numerator Coefficient", "END",
            "LOOP 20", "LINE_DEN_COEFF|12|Line Denominator Coefficient", "END",
            "LOOP 20", "SAMP_NUM_COEFF|12|Sample Numerator Coefficient", "END",
            "LOOP 20", "SAMP_DEN_COEFF|12|Sample Denominator Coefficient", "END"
        };

        /// <summary>
        /// Only an RPC00B TRE of exactly this length is parsed into fields; the table sums to it:
        /// 81 characters of offsets and scales plus 4 × 20 × 12 = 960 of coefficients, 1041 in all.
        /// Other lengths stay generic.
        /// </summary>
        private const int RPC00B_LENGTH = 1041;

        /// <summary>
        /// Highest first; GetAllSecurityClassificationMarkings lists words in this order.
        /// </summary>
        private static readonly string[] s_classificationOrder = { "T", "S", "C", "R", "U" };

        /// <summary>
        /// Keyed by metadata key, with the file header stored under its own key; null after
        /// Cleanup, which every query checks.
        /// </summary>
        private string m_fqFileName;
        private long m_fileSize;
        private NITFMetadataModelStdDataSegment m_fileHeader;
        private Dictionary<string, List<NITFMetadataModelStdDataSegment>> m_segments = new Dictionary<string, List<NITFMetadataModelStdDataSegment>>();

        /// <summary>
        /// Reads the whole file.
        /// </summary>
        /// <exception cref="System.FormatException">Thrown when the file is not a well-formed NITF file.</exception>
        protected ISDModelNITF(string aFqFileName)
        {
            // The full path is what GetImageFileName and the XML "file" attribute report.
            m_fqFileName = Path.GetFullPath(aFqFileName);
            using (FileStream stream = new FileStream(m_fqFileName, FileMode.Open, FileAccess.Read))
            {
                // The size is taken before parsing so Read can check the segment lengths against
                // it.
                m_fileSize = stream.Length;
                Read(stream);
            }
        }

        #region version tables and identifiers

        // The image bands (NBANDS, or XBANDS when NBANDS is 0) with their look-up tables.
        protected static readonly string[] s_imageBands =
        {
            "LOOP XBANDS,NBANDS",
            "IREPBAND|2|Band Representation|*", "ISUBCAT|6|Band Subcategory|*", "IFC|1|Band Image Filter Condition",
            "IMFLT|3|Band Standard Image Filter Code|*", "NLUTS|1|Number of LUTs for the Image Band",
            "IF NLUTS>0", "NELUT|5|Number of LUT Entries for the Image Band", "END",
            "LOOP NLUTS", "LUTD|=NELUT|Image Band LUT Data|B", "END",
            "END"
        };

        // The image fields from ISYNC to IMAG.
        protected static readonly string[] s_imageLayout =
        {
            "ISYNC|1|Image Sync Code", "IMODE|1|Image Mode", "NBPR|4|Number of Blocks Per Row",
            "NBPC|4|Number of Blocks Per Column", "NPPBH|4|Number of Pixels Per Block Horizontal",
            "NPPBV|4|Number of Pixels Per Block Vertical", "NBPP|2|Number of Bits Per Pixel Per Band",
            "IDLVL|3|Image Display Level", "IALVL|3|Image Attachment Level", "ILOC|10|Image Location",
            "IMAG|4|Image Magnification"
        };

        /// <summary>
        /// An extension holding TREs: its length field and, when that is not 0, its overflow field
        /// and its data.
        /// </summary>
        protected static string[] Extension(string aLengthTag, string aOverflowTag, string aDataTag, string aName)
        {
            // The stated length includes the 3-character overflow field, so data is that length
            // minus 3: a length of 00105 reads a 3-character overflow and 102 characters of data;
            // 00000 skips both.
            return new string[]
            {
                aLengthTag + "|5|" + aName + " Length", "IF " + aLengthTag + ">0", aOverflowTag + "|3|" + aName + " Overflow",
                aDataTag + "|=" + aLengthTag + "-3|" + aName, "END"
            };
        }

        /// <summary>
        /// Joins table entries and blocks of entries into one table.
        /// </summary>
        protected static string[] Table(params object[] aParts)
        {
            // Strings become single entries and string arrays are spliced in; any other part type
            // makes the cast throw InvalidCastException.
            List<string> table = new List<string>();
            foreach (object part in aParts)
            {
                if (part is string[])
                {
                    table.AddRange((string[])part);
                }
                else
                {
                    table.Add((string)part);
                }
            }
            return table.ToArray();
        }

        protected abstract string[] GetFileHeaderTable();

        /// <summary>
        /// Kinds are read in the order returned, and position runs across them, so this order must
        /// be the order of the segments in the file.
        /// </summary>
        protected abstract SegmentKind[] GetSegmentKinds();

        /// <summary>
        /// The image segment field holding the image identifier.
        /// </summary>
        protected abstract string GetImageIdentifierTag();

        /// <summary>
        /// True for a data extension segment that holds overflowed tagged record extensions.
        /// </summary>
        protected abstract bool IsTREOverflowDES(NITFMetadataModel aDES);

        public abstract int GetNITFVersionNumber();

        public abstract string GetFileTypeAndVersion();

        #endregion

        #region reading

        private void Read(FileStream aStream)
        {
            // The header reader may range up to the end of the file; the table alone decides how
            // many bytes it consumes.
            List<NITFMetadataModel.Field> headerFields = new TableReader(aStream, 0, m_fileSize).Read(GetFileHeaderTable());
            m_fileHeader = NewSegment(ISDModelCnst.StrNITFHeaderNITFFileHeader(), headerFields, "FSCLAS");
            m_segments[ISDModelCnst.StrKeyCSMNITFMetadataNITFFileHeader()] = new List<NITFMetadataModelStdDataSegment> { m_fileHeader };

            // Segments start at the header length HL, not where the header table stopped, so
            // header bytes the table does not cover are skipped.
            long position = Number(m_fileHeader, "HL");
            foreach (SegmentKind kind in GetSegmentKinds())
            {
                List<NITFMetadataModelStdDataSegment> segments = new List<NITFMetadataModelStdDataSegment>();
                // A count of 0 reads nothing, but an empty list is still stored under the kind's
                // key.
                long count = Number(m_fileHeader, kind.CountTag);
                for (int i = 1; i <= count; i++)
                {
                    long subheaderLength = Number(m_fileHeader, kind.SubheaderLengthTag + "[" + i + "]");
                    long dataLength = Number(m_fileHeader, kind.DataLengthTag + "[" + i + "]");
                    NITFMetadataModelStdDataSegment segment = NewSegment(kind.Header,
                        new TableReader(aStream, position, position + subheaderLength).Read(kind.Table), kind.ClassificationTag);
                    position += subheaderLength;
                    if (kind.Key == ISDModelCnst.StrKeyCSMNITFMetadataDataExtensionSegment() && IsTREOverflowDES(segment))
                    {
                        // The data (DESDATA) of an overflow DES is a sequence of TREs.
                        string desData = new TableReader(aStream, position, position + dataLength).ReadChars(dataLength);
                        // The TREs are typed with the field DESOFLW names, or with DESDATA when it
                        // is blank.
                        string overflowedField = (segment.GetMetadataValue("DESOFLW") ?? "").Trim();
                        segment.m_TREs = ReadTREs(desData, overflowedField.Length > 0 ? overflowedField : "DESDATA", segment.m_securityClassification);
                    }
                    position += dataLength;
                    segments.Add(segment);
                }
                m_segments[kind.Key] = segments;
            }
            // Reads past the end already fail in ReadChars; this also catches data lengths that
            // were skipped without being read.
            if (position > m_fileSize)
            {
                throw new FormatException("ERROR: The NITF file is shorter than its segments.");
            }

            // Each ...OFL field gives the 1-based number of the DES holding the overflowed TREs.
            List<NITFMetadataModelStdDataSegment> dess = m_segments[ISDModelCnst.StrKeyCSMNITFMetadataDataExtensionSegment()];
            foreach (List<NITFMetadataModelStdDataSegment> segments in m_segments.Values)
            {
                foreach (NITFMetadataModelStdDataSegment segment in segments)
                {
                    foreach (string overflowTag in s_TREFields.Values)
                    {
                        // Every segment is checked for every overflow tag, and a missing field
                        // counts as 0; e.g. a value of 002 with three DESs attaches the TREs of
                        // the second. 0, numbers beyond the DES count and DESs without TREs are
                        // ignored.
                        long des = (segment.GetMetadataValue(overflowTag) != null) ? Number(segment, overflowTag) : 0;
                        if (des > 0 && des <= dess.Count && dess[(int)des - 1].m_TREs != null)
                        {
                            segment.m_overflowTREs.AddRange(dess[(int)des - 1].m_TREs);
                        }
                    }
                }
            }
        }

        private NITFMetadataModelStdDataSegment NewSegment(string aHeader, List<NITFMetadataModel.Field> aFields, string aClassificationTag)
        {
            string classification = null;
            List<NITFMetadataModelTRE> tres = new List<NITFMetadataModelTRE>();
            foreach (NITFMetadataModel.Field field in aFields)
            {
                // A matching field's trimmed value wins, the last one if several match; an
                // all-space value gives "", which maps to UNKNOWN.
                if (field.Tag == aClassificationTag)
                {
                    classification = field.Value.Trim();
                }
            }
            // A second pass so every TRE gets the classification, wherever its field lies relative
            // to the extension fields.
            foreach (NITFMetadataModel.Field field in aFields)
            {
                if (s_TREFields.ContainsKey(field.Tag))
                {
                    // The extension field's value is the TRE sequence, and its tag becomes each
                    // TRE's type.
                    tres.AddRange(ReadTREs(field.Value, field.Tag, classification));
                }
            }
            return new NITFMetadataModelStdDataSegment(aHeader, aFields, tres, classification);
        }

        // Reads a sequence of TREs: CETAG (6), CEL (5) and CEDATA (CEL bytes) each.
        private static List<NITFMetadataModelTRE> ReadTREs(string aData, string aTREType, string aSecurityClassification)
        {
            List<NITFMetadataModelTRE> tres = new List<NITFMetadataModelTRE>();
            // Types starting with UD are tagged REGISTERED; all others CONTROLLED.
            string group = aTREType.StartsWith("UD") ? "REGISTERED" : "CONTROLLED";
            int position = 0;
            while (position < aData.Length)
            {
                // Each TRE needs 11 header characters, 6 for the tag and 5 for the length; e.g.
                // RPC00B with length 01041 moves position by 1052.
                if (position + 11 > aData.Length)
                {
                    throw new FormatException("ERROR: Truncated tagged record extension.");
                }
                string tag = aData.Substring(position, 6).Trim();
                // ParseNumber accepts digits only, so the length can never be negative.
                int length = (int)ParseNumber(aData.Substring(position + 6, 5));
                if (position + 11 + length > aData.Length)
                {
                    throw new FormatException("ERROR: Truncated tagged record extension " + tag + ".");
                }
                string data = aData.Substring(position + 11, length);
                position += 11 + length;
                if (tag == "RPC00B" && length == RPC00B_LENGTH)
                {
                    // ToBytes reverses ReadChars one character per byte, so the table reads
                    // exactly the TRE's bytes.
                    MemoryStream stream = new MemoryStream(TableReader.ToBytes(data));
                    tres.Add(new NITFMetadataModelTRE(tag, data, new TableReader(stream, 0, length).Read(s_RPC00BTable),
                        "Rapid Positioning Capability", "Rational polynomial coefficients relating ground to image coordinates.",
                        aTREType, group, aSecurityClassification));
                }
                else
                {
                    // Other TREs get no fields and use their tag as name, so consumers take them
                    // as generic and use the raw data.
                    tres.Add(new NITFMetadataModelTRE(tag, data, null, tag, null, aTREType, group, aSecurityClassification));
                }
            }
            return tres;
        }

        /// <summary>
        /// A missing count or length field is a FormatException, which fails the whole load.
        /// </summary>
        private static long Number(NITFMetadataModel aModel, string aOutputTag)
        {
            string value = aModel.GetMetadataValue(aOutputTag);
            if (value == null)
            {
                throw new FormatException("ERROR: Missing NITF field " + aOutputTag + ".");
            }
            return ParseNumber(value);
        }

        private static long ParseNumber(string aValue)
        {
            long number;
            // With NumberStyles.None after Trim only plain digits pass: " 0042" gives 42, while
            // "+1", "-1", "1,000" and all spaces throw.
            if (!long.TryParse(aValue.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out number))
            {
                throw new FormatException("ERROR: Invalid NITF number \"" + aValue + "\".");
            }
            return number;
        }

        /// <summary>
        /// Walks one field table over a range of a stream.
        /// </summary>
        private sealed class TableReader
        {
            private readonly Stream m_stream;
            /// <summary>
            /// Advances with each read; reads may not pass m_end.
            /// </summary>
            private long m_position;
            private readonly long m_end;
            private readonly List<NITFMetadataModel.Field> m_fields = new List<NITFMetadataModel.Field>();
            // The last value read of each tag, for lengths, conditions and loop counts.
            private readonly Dictionary<string, string> m_last = new Dictionary<string, string>();

            internal TableReader(Stream aStream, long aPosition, long aEnd)
            {
                m_stream = aStream;
                m_position = aPosition;
                m_end = aEnd;
            }

            internal List<NITFMetadataModel.Field> Read(string[] aTable)
            {
                int entry = 0;
                // One entry index is shared by reference, so a nested Walk leaves it just after
                // the END of its block.
                Walk(aTable, ref entry, true, false, new List<int>());
                return m_fields;
            }

            // Walks the entries up to the END of the current block; reads them only if aRead.
            private void Walk(string[] aTable, ref int aEntry, bool aRead, bool aConditional, List<int> aRepetition)
            {
                while (aEntry < aTable.Length)
                {
                    string entry = aTable[aEntry++];
                    if (entry == "END")
                    {
                        return;
                    }
                    if (entry.StartsWith("IF "))
                    {
                        // The block is walked even when false, with reading off, to move past its
                        // END; fields read inside it are typed conditional.
                        Walk(aTable, ref aEntry, aRead && IsTrue(entry.Substring(3)), true, aRepetition);
                    }
                    else if (entry.StartsWith("LOOP "))
                    {
                        string countExpression = entry.Substring(5);
                        // Literal counts such as LOOP 20 keep fields required; counts read from
                        // fields make them conditional.
                        bool literal = char.IsDigit(countExpression[0]);
                        // When not reading, no count is parsed, so a count field missing from a
                        // skipped block does not throw.
                        int count = aRead ? Count(countExpression) : 0;
                        int first = aEntry;
                        if (count == 0)
                        {
                            // Walked once with reading off only to skip to the loop's END.
                            Walk(aTable, ref aEntry, false, true, aRepetition);
                        }
                        for (int i = 1; i <= count; i++)
                        {
                            // Each pass restarts at the loop's first entry; after the last pass
                            // the index stands after END.
                            aEntry = first;
                            // A copy per pass so indexes nest without sharing: LUTD in band 2, LUT
                            // 3 gets the output tag LUTD[2,3].
                            List<int> repetition = new List<int>(aRepetition);
                            repetition.Add(i);
                            Walk(aTable, ref aEntry, true, aConditional || !literal, repetition);
                        }
                    }
                    else if (aRead)
                    {
                        ReadField(entry, aConditional, aRepetition);
                    }
                }
            }

            private void ReadField(string aEntry, bool aConditional, List<int> aRepetition)
            {
                string[] parts = aEntry.Split('|');
                // Flags are the optional fourth part; a missing part means required and not
                // binary.
                string flags = (parts.Length > 3) ? parts[3] : "";
                bool spaceOK = flags.Contains("*");
                bool variable = parts[1].StartsWith("=");
                long length = variable ? Length(parts[1].Substring(1)) : ParseNumber(parts[1]);
                NITFMetadataModel.Field field = new NITFMetadataModel.Field();
                field.Tag = parts[0];
                field.OutputTag = (aRepetition.Count == 0) ? parts[0] : parts[0] + "[" + string.Join(",", aRepetition) + "]";
                field.Name = parts[2];
                field.Type = aConditional ? (spaceOK ? ISDModelCnst.StrNITFFieldTypeConditionalSpaceOK() : ISDModelCnst.StrNITFFieldTypeConditional())
                                          : (spaceOK ? ISDModelCnst.StrNITFFieldTypeRequiredSpaceOK() : ISDModelCnst.StrNITFFieldTypeRequired());
                // -1 marks a variable length; fixed fields keep their table length.
                field.MaxSize = variable ? -1 : (int)length;
                field.Binary = flags.Contains("B");
                field.Value = ReadChars(length);
                m_fields.Add(field);
                // Keyed by plain tag, so in a loop only the latest repetition is kept for later
                // lengths, conditions and counts.
                m_last[field.Tag] = field.Value;
            }

            // "TAG", "TAG-n" or "TAG*n".
            private long Length(string aExpression)
            {
                // At most one operator: with NELUT "00256" the expression NELUT gives 256, "TAG-3"
                // on "00105" gives 102, and "TAG*2" on "00010" gives 20.
                int op = aExpression.IndexOfAny(new char[] { '-', '*' });
                long value = ParseNumber(Last((op < 0) ? aExpression : aExpression.Substring(0, op)));
                long length = (op < 0) ? value :
                              (aExpression[op] == '-') ? value - ParseNumber(aExpression.Substring(op + 1)) : value * ParseNumber(aExpression.Substring(op + 1));
                // A minus can go below zero, e.g. 00002 minus 3, which throws here.
                if (length < 0)
                {
                    throw new FormatException("ERROR: Negative NITF field length.");
                }
                return length;
            }

            private bool IsTrue(string aCondition)
            {
                // The first !, = or > splits tag from operand: "NLUTS>0" compares NLUTS as a
                // number; for != the values start two characters after the operator.
                int op = aCondition.IndexOfAny(new char[] { '!', '=', '>' });
                string tag = aCondition.Substring(0, op);
                if (!m_last.ContainsKey(tag))
                {
                    // A tag never read, e.g. in a skipped block, makes both = and != false.
                    return false;
                }
                string value = m_last[tag].Trim();
                if (aCondition[op] == '>')
                {
                    return ParseNumber(value) > ParseNumber(aCondition.Substring(op + 1));
                }
                bool equal = aCondition[op] == '=';
                string[] values = aCondition.Substring(op + (equal ? 1 : 2)).Split(',');
                // Values are compared case-sensitively with the trimmed last value; the condition
                // holds when membership matches the operator.
                return (Array.IndexOf(values, value) >= 0) == equal;
            }

            private int Count(string aExpression)
            {
                if (char.IsDigit(aExpression[0]))
                {
                    return (int)ParseNumber(aExpression);
                }
                // The first listed tag that has been read gives the count: with "XBANDS,NBANDS",
                // XBANDS unread and NBANDS "3", the loop runs 3 times.
                foreach (string tag in aExpression.Split(','))
                {
                    if (m_last.ContainsKey(tag))
                    {
                        return (int)ParseNumber(m_last[tag]);
                    }
                }
                throw new FormatException("ERROR: Missing NITF count field " + aExpression + ".");
            }

            private string Last(string aTag)
            {
                if (!m_last.ContainsKey(aTag))
                {
                    throw new FormatException("ERROR: Missing NITF field " + aTag + ".");
                }
                return m_last[aTag];
            }

            internal string ReadChars(long aLength)
            {
                // Checked against both the reader's bound and the stream's real length.
                if (m_position + aLength > m_end || m_position + aLength > m_stream.Length)
                {
                    throw new FormatException("ERROR: Truncated NITF data.");
                }
                byte[] bytes = new byte[aLength];
                m_stream.Seek(m_position, SeekOrigin.Begin);
                int read = 0;
                // Stream.Read may return fewer bytes than asked, so reading repeats until the
                // field is complete.
                while (read < aLength)
                {
                    read += m_stream.Read(bytes, read, (int)aLength - read);
                }
                m_position += aLength;
                char[] chars = new char[aLength];
                for (int i = 0; i < aLength; i++)
                {
                    // Each byte becomes one character from 0 to 255, so binary values survive and
                    // ToBytes can restore them exactly.
                    chars[i] = (char)bytes[i];
                }
                return new string(chars);
            }

            internal static byte[] ToBytes(string aChars)
            {
                byte[] bytes = new byte[aChars.Length];
                for (int i = 0; i < aChars.Length; i++)
                {
                    // Inverse of ReadChars for the strings it produced, whose characters never
                    // exceed 255.
                    bytes[i] = (byte)aChars[i];
                }
                return bytes;
            }
        }

        #endregion

        #region file and segments

        public override string GetImageFileName()
        {
            return m_fqFileName;
        }

        public long GetFileSize()
        {
            return m_fileSize;
        }

        public string GetNITFFileTitle()
        {
            // Null before parsing or after Cleanup, otherwise trimmed.
            string title = (m_fileHeader != null) ? m_fileHeader.GetMetadataValue("FTITLE") : null;
            return (title != null) ? title.Trim() : null;
        }

        /// <summary>
        /// The complexity level (CLEVEL), or -1 when it cannot be read.
        /// </summary>
        public int GetNITFFileHeaderFieldCLEVEL()
        {
            int level;
            string value = (m_fileHeader != null) ? m_fileHeader.GetMetadataValue("CLEVEL") : null;
            // "05" gives 5; blank, non-digit or missing values give -1.
            return (value != null && int.TryParse(value.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out level)) ? level : -1;
        }

        public string GetFileSecurityClassification()
        {
            return ClassificationWord((m_fileHeader != null) ? m_fileHeader.m_securityClassification : null);
        }

        /// <summary>
        /// A new list, in file order, of the segments of the kind; empty for a kind the file has none of.
        /// </summary>
        public List<ISDMetadataModel> GetMetadataModels(string aKey)
        {
            List<ISDMetadataModel> models = new List<ISDMetadataModel>();
            List<NITFMetadataModelStdDataSegment> segments;
            // After Cleanup or for an unknown key the list is empty; the list is new but the
            // segments are shared.
            if (aKey != null && m_segments != null && m_segments.TryGetValue(aKey, out segments))
            {
                models.AddRange(segments);
            }
            return models;
        }

        private List<NITFMetadataModelStdDataSegment> ImageSegments
        {
            get
            {
                List<NITFMetadataModelStdDataSegment> images;
                // An empty list when there are no image segments or after Cleanup, so the index
                // checks below never meet null.
                return (m_segments != null && m_segments.TryGetValue(ISDModelCnst.StrKeyCSMNITFMetadataImageSegment(), out images)) ?
                       images : new List<NITFMetadataModelStdDataSegment>();
            }
        }

        public override int GetNumOfImageSegments()
        {
            return ImageSegments.Count;
        }

        public override string GetImageIdentifier(int aImageSegmentIdx)
        {
            if (aImageSegmentIdx < 0 || aImageSegmentIdx >= ImageSegments.Count)
            {
                return null;
            }
            string id = ImageSegments[aImageSegmentIdx].GetMetadataValue(GetImageIdentifierTag());
            return (id != null) ? id.Trim() : null;
        }

        public override int GetImageSegmentIndex(string aImageSegmentID)
        {
            string id = (aImageSegmentID != null) ? aImageSegmentID.Trim() : null;
            // First match wins, comparing trimmed identifiers; null gives -1.
            for (int i = 0; id != null && i < ImageSegments.Count; i++)
            {
                if (GetImageIdentifier(i) == id)
                {
                    return i;
                }
            }
            return -1;
        }

        public override bool IsCloudCoverImageSegment(int aImageSegmentIdx)
        {
            string category = (aImageSegmentIdx >= 0 && aImageSegmentIdx < ImageSegments.Count) ?
                              ImageSegments[aImageSegmentIdx].GetMetadataValue("ICAT") : null;
            // Only the exact trimmed category CLOUD counts; an index out of range gives false.
            return category != null && category.Trim() == "CLOUD";
        }

        protected override Csm.Isd GetIsd(int aImageSegmentIdx)
        {
            // Unlike the other queries the index is not checked here; an out-of-range one throws
            // ArgumentOutOfRangeException.
            NITFMetadataModelStdDataSegment image = ImageSegments[aImageSegmentIdx];
            List<KeyValuePair<string, string>> tres = new List<KeyValuePair<string, string>>();
            // The subheader's TREs come first, then its overflow TREs, as tag and raw data pairs.
            foreach (NITFMetadataModelTRE tre in image.m_TREs)
            {
                tres.Add(new KeyValuePair<string, string>(tre.GetTRECERETag(), tre.GetRawDataStream()));
            }
            foreach (NITFMetadataModelTRE tre in image.m_overflowTREs)
            {
                tres.Add(new KeyValuePair<string, string>(tre.GetTRECERETag(), tre.GetRawDataStream()));
            }
            return new Csm.Isd(m_fqFileName, aImageSegmentIdx, image.GetMetadataValue("ICAT"), tres);
        }

        #endregion

        #region security markings

        private static string ClassificationWord(string aCode)
        {
            // Null, blank or unrecognised codes give UNKNOWN.
            switch (aCode)
            {
                case "T": return ISDModelCnst.StrSCTopSecret();
                case "S": return ISDModelCnst.StrSCSecret();
                case "C": return ISDModelCnst.StrSCConfidential();
                case "R": return ISDModelCnst.StrSCRestricted();
                case "U": return ISDModelCnst.StrSCUnclassified();
                default: return ISDModelCnst.StrSCUnknown();
            }
        }

        /// <summary>
        /// Each distinct classification of the file header and the segments, as its word, highest first.
        /// </summary>
        public override List<string> GetAllSecurityClassificationMarkings()
        {
            List<string> markings = new List<string>();
            if (m_segments != null)
            {
                // Codes form the outer loop, so words come out highest first and each at most
                // once: a U header with one S image gives SECRET, UNCLASSIFIED. TRE
                // classifications are not consulted.
                foreach (string code in s_classificationOrder)
                {
                    bool found = false;
                    foreach (List<NITFMetadataModelStdDataSegment> segments in m_segments.Values)
                    {
                        found = found || segments.Exists(segment => segment.m_securityClassification == code);
                    }
                    if (found)
                    {
                        markings.Add(ClassificationWord(code));
                    }
                }
            }
            return markings;
        }

        public override string GetHighestSecurityClassificationMarking()
        {
            List<string> markings = GetAllSecurityClassificationMarkings();
            // With no known code, or after Cleanup, the highest marking is UNKNOWN.
            return (markings.Count > 0) ? markings[0] : ISDModelCnst.StrSCUnknown();
        }

        #endregion

        #region serialization and cleanup

        /// <summary>
        /// One XML document of the whole ISD: the file, its version, and each segment's fields and
        /// TREs; binary values, and values an XML document cannot hold, in hex.
        /// </summary>
        public override string Serialize()
        {
            if (m_segments == null)
            {
                return null;
            }
            XElement root = new XElement("ImageSupportData",
                new XAttribute("file", m_fqFileName),
                new XAttribute("format", GetFileTypeAndVersion()),
                new XAttribute("version", GetNITFVersionNumber()),
                new XAttribute("size", m_fileSize));
            // Segments are indexed from 0 within their own kind, in the order the dictionary
            // enumerates its keys.
            foreach (KeyValuePair<string, List<NITFMetadataModelStdDataSegment>> kind in m_segments)
            {
                for (int i = 0; i < kind.Value.Count; i++)
                {
                    NITFMetadataModelStdDataSegment segment = kind.Value[i];
                    XElement element = new XElement("Segment", new XAttribute("type", segment.GetMetadataType()), new XAttribute("index", i));
                    AddFields(element, segment);
                    AddTREs(element, segment.m_TREs, false);
                    AddTREs(element, segment.m_overflowTREs, true);
                    root.Add(element);
                }
            }
            return new XDocument(root).ToString();
        }

        private static void AddTREs(XElement aElement, List<NITFMetadataModelTRE> aTREs, bool aOverflow)
        {
            foreach (NITFMetadataModelTRE tre in aTREs)
            {
                XElement element = new XElement("TRE",
                    new XAttribute("tag", tre.GetTRECERETag()),
                    new XAttribute("type", tre.GetTREType()),
                    new XAttribute("group", tre.GetTRERegistrationGroup()),
                    new XAttribute("overflow", aOverflow));
                // A generic TRE's raw data goes in a Data element; a parsed TRE contributes
                // fields.
                if (tre.IsGenericTRE())
                {
                    element.Add(Value(new XElement("Data"), tre.GetRawDataStream(), false));
                }
                AddFields(element, tre);
                aElement.Add(element);
            }
        }

        private static void AddFields(XElement aElement, NITFMetadataModel aModel)
        {
            foreach (NITFMetadataModel.Field field in aModel.Fields)
            {
                // The size attribute is the value's actual length, also for variable fields whose
                // MaxSize is -1.
                aElement.Add(Value(new XElement("Field",
                    new XAttribute("tag", field.OutputTag),
                    new XAttribute("name", field.Name),
                    new XAttribute("size", field.Value.Length),
                    new XAttribute("type", field.Type)), field.Value, field.Binary));
            }
        }

        private static XElement Value(XElement aElement, string aValue, bool aBinary)
        {
            bool hex = aBinary;
            foreach (char c in aValue)
            {
                // Hex when flagged binary or when any character lies outside printable ASCII,
                // space to tilde: "AB" followed by byte 01 becomes 414201 with encoding="hex".
                hex = hex || c < ' ' || c > '~';
            }
            if (hex)
            {
                aElement.Add(new XAttribute("encoding", "hex"));
                // BitConverter joins bytes with dashes, e.g. 41-42, which Replace removes.
                aElement.Add(BitConverter.ToString(TableReader.ToBytes(aValue)).Replace("-", ""));
            }
            else
            {
                aElement.Add(aValue);
            }
            return aElement;
        }

        /// <summary>
        /// Releases the parsed data; a second call does nothing.
        /// </summary>
        public override void Cleanup()
        {
            if (m_segments != null)
            {
                foreach (List<NITFMetadataModelStdDataSegment> segments in m_segments.Values)
                {
                    foreach (NITFMetadataModelStdDataSegment segment in segments)
                    {
                        // Each segment is cleaned before the dictionary is dropped; a null
                        // m_segments makes a second call do nothing.
                        segment.Cleanup();
                    }
                }
                m_segments = null;
                m_fileHeader = null;
            }
        }

        #endregion
    }
}
