/*
 * Describes the NITF 2.0 layout as static field tables that the base class ISDModelNITF reads
 * through the overridden getters. Security builds the block of classification fields for a given
 * prefix. Table is handed plain entries together with whole arrays such as that block, and it
 * yields one table per header or subheader. s_segmentKinds ties each segment type to its count and
 * length fields in the file header and to its subheader table. The remaining overrides give the
 * image identifier field, the test for TRE overflow data extension segments, and the version
 * constants.
 */
namespace ESRI.SensorModel.CSM.Model
{
    /// <summary>
    /// A NITF 2.0 file: the field tables of MIL-STD-2500A, with its symbol and label segments.
    /// </summary>
    public sealed class ISDModelNITF20 : ISDModelNITF
    {
        // The security fields of every subheader, e.g. FSCLAS ... FSDWNG (and FSDEVT for a
        // downgrade event, 999998) for the file header.
        private static string[] Security(string aPrefix, string aName)
        {
            // Entries take the form name|width|label, with an optional trailing flag. The prefix
            // keeps the names distinct per header, so FS gives FSCLAS and IS gives ISCLAS. IF, the
            // guarded field and END are separate array entries, so the condition covers exactly
            // the one DEVT field.
            return new string[]
            {
                aPrefix + "CLAS|1|" + aName + " Security Classification",
                aPrefix + "CODE|40|" + aName + " Codewords|*",
                aPrefix + "CTLH|40|" + aName + " Control and Handling|*",
                aPrefix + "REL|40|" + aName + " Releasing Instructions|*",
                aPrefix + "CAUT|20|" + aName + " Classification Authority|*",
                aPrefix + "CTLN|20|" + aName + " Security Control Number|*",
                aPrefix + "DWNG|6|" + aName + " Security Downgrade|*",
                "IF " + aPrefix + "DWNG=999998", aPrefix + "DEVT|40|" + aName + " Downgrading Event", "END"
            };
        }

        /// <summary>
        /// Each LOOP block repeats a subheader-length and segment-length pair once per count read
        /// just before it, so with NUMI of 2 the pair LISH and LI occurs twice. s_segmentKinds
        /// refers to these count and length names, so renaming a field here means changing it there
        /// as well.
        /// </summary>
        private static readonly string[] s_fileHeader = Table(
            "FHDR|4|File Type", "FVER|5|File Version", "CLEVEL|2|Compliance Level", "STYPE|4|System Type",
            "OSTAID|10|Originating Station ID", "FDT|14|File Date and Time", "FTITLE|80|File Title|*",
            Security("FS", "File"),
            "FSCOP|5|File Copy Number", "FSCPYS|5|File Number of Copies", "ENCRYP|1|Encryption",
            "ONAME|27|Originator's Name|*", "OPHONE|18|Originator's Phone Number|*",
            "FL|12|File Length", "HL|6|NITF File Header Length",
            "NUMI|3|Number of Image Segments",
            "LOOP NUMI", "LISH|6|Length of Image Subheader", "LI|10|Length of Image Segment", "END",
            "NUMS|3|Number of Symbol Segments",
            "LOOP NUMS", "LSSH|4|Length of Symbol Subheader", "LS|6|Length of Symbol Segment", "END",
            "NUML|3|Number of Label Segments",
            "LOOP NUML", "LLSH|4|Length of Label Subheader", "LL|3|Length of Label Segment", "END",
            "NUMT|3|Number of Text Segments",
            "LOOP NUMT", "LTSH|4|Length of Text Segment Subheader", "LT|5|Length of Text Segment", "END",
            "NUMDES|3|Number of Data Extension Segments",
            "LOOP NUMDES", "LDSH|4|Length of Data Extension Segment Subheader", "LD|9|Length of Data Extension Segment", "END",
            "NUMRES|3|Number of Reserved Extension Segments",
            "LOOP NUMRES", "LRESH|4|Length of Reserved Extension Segment Subheader", "LRE|7|Length of Reserved Extension Segment", "END",
            Extension("UDHDL", "UDHOFL", "UDHD", "User Defined Header Data"),
            Extension("XHDL", "XHDLOFL", "XHD", "Extended Header Data"));

        /// <summary>
        /// Optional fields follow guards on earlier values. IGEOLO depends on ICORDS not being N,
        /// ICOM repeats NICOM times, and COMRAT is listed only when IC is neither NC nor NM, with
        /// the comma separating the alternatives. The band and layout entries come from the shared
        /// s_imageBands and s_imageLayout arrays of the base class.
        /// </summary>
        private static readonly string[] s_imageSubheader = Table(
            "IM|2|File Part Type", "IID|10|Image ID", "IDATIM|14|Image Date and Time",
            "TGTID|17|Target ID|*", "ITITLE|80|Image Title|*",
            Security("IS", "Image"),
            "ENCRYP|1|Encryption", "ISORCE|42|Image Source|*", "NROWS|8|Number of Significant Rows in Image",
            "NCOLS|8|Number of Significant Columns in Image", "PVTYPE|3|Pixel Value Type", "IREP|8|Image Representation",
            "ICAT|8|Image Category", "ABPP|2|Actual Bits-Per-Pixel Per Band", "PJUST|1|Pixel Justification",
            "ICORDS|1|Image Coordinate System",
            "IF ICORDS!=N", "IGEOLO|60|Image Geographic Location", "END",
            "NICOM|1|Number of Image Comments",
            "LOOP NICOM", "ICOM|80|Image Comment|*", "END",
            "IC|2|Image Compression",
            "IF IC!=NC,NM", "COMRAT|4|Compression Rate Code", "END",
            "NBANDS|1|Number of Bands",
            s_imageBands,
            s_imageLayout,
            Extension("UDIDL", "UDOFL", "UDID", "User Defined Image Data"),
            Extension("IXSHDL", "IXSOFL", "IXSHD", "Image Extended Subheader Data"));

        /// <summary>
        /// DLUT's width is written as an expression on NELUT rather than as a fixed number. It is
        /// guarded by NELUT&gt;0, so the look-up table is listed only when the count is positive.
        /// </summary>
        private static readonly string[] s_symbolSubheader = Table(
            "SY|2|File Part Type", "SID|10|Symbol ID", "SNAME|20|Symbol Name|*",
            Security("SS", "Symbol"),
            "ENCRYP|1|Encryption", "STYPE|1|Symbol Type", "NLIPS|4|Number of Lines Per Symbol",
            "NPIXPL|4|Number of Pixels Per Line", "NWDTH|4|Line Width", "NBPP|1|Number of Bits Per Pixel",
            "SDLVL|3|Display Level", "SALVL|3|Symbol Attachment Level", "SLOC|10|Symbol Location",
            "SLOC2|10|Second Symbol Location", "SCOLOR|1|Symbol Color", "SNUM|6|Symbol Number",
            "SROT|3|Symbol Rotation", "NELUT|3|Number of LUT Entries",
            "IF NELUT>0", "DLUT|=NELUT*3|Symbol Look-up Table|B", "END",
            Extension("SXSHDL", "SXSOFL", "SXSHD", "Extended Subheader Data"));

        /// <summary>
        /// The label segment has no counterpart in the NITF 2.1 tables. LTC and LBC carry the B
        /// flag, as DLUT does.
        /// </summary>
        private static readonly string[] s_labelSubheader = Table(
            "LA|2|File Part Type", "LID|10|Label ID",
            Security("LS", "Label"),
            "ENCRYP|1|Encryption", "LFS|1|Label Font Style", "LCW|2|Label Cell Width", "LCH|2|Label Cell Height",
            "LDLVL|3|Display Level", "LALVL|3|Label Attachment Level", "LLOC|10|Label Location",
            "LTC|3|Label Text Color|B", "LBC|3|Label Background Color|B",
            Extension("LXSHDL", "LXSOFL", "LXSHD", "Extended Subheader Data"));

        private static readonly string[] s_textSubheader = Table(
            "TE|2|File Part Type", "TEXTID|10|Text ID", "TXTDT|14|Text Date and Time", "TXTITL|80|Text Title|*",
            Security("TS", "Text"),
            "ENCRYP|1|Encryption", "TXTFMT|3|Text Format",
            Extension("TXSHDL", "TXSOFL", "TXSHD", "Extended Subheader Data"));

        /// <summary>
        /// The guard lists the same two DESTAG values that IsTREOverflowDES accepts. Keep them in
        /// step: this guard decides whether DESOFLW and DESITEM are read, and that method
        /// classifies the segment. DESSHF takes its width from DESSHL and appears only when DESSHL
        /// is positive.
        /// </summary>
        private static readonly string[] s_dataExtensionSubheader = Table(
            "DE|2|File Part Type", "DESTAG|25|Unique DES Type Identifier", "DESVER|2|Version of the Data Definition",
            Security("DES", "Data Extension"),
            "IF DESTAG=Registered Extensions,Controlled Extensions",
            "DESOFLW|6|Overflowed Header Type", "DESITEM|3|Data Item Overflowed", "END",
            "DESSHL|4|DES User-defined Subheader Length",
            "IF DESSHL>0", "DESSHF|=DESSHL|DES User-defined Subheader Fields", "END");

        /// <summary>
        /// Mirrors the data extension subheader without the overflow fields. RESSHF's width comes
        /// from RESSHL.
        /// </summary>
        private static readonly string[] s_reservedExtensionSubheader = Table(
            "RE|2|File Part Type", "RESTAG|25|Unique RES Type Identifier", "RESVER|2|Version of the Data Definition",
            Security("RES", "Reserved Extension"),
            "RESSHL|4|RES User-defined Subheader Length",
            "IF RESSHL>0", "RESSHF|=RESSHL|RES User-defined Subheader Fields", "END");

        /// <summary>
        /// Static initializers run in textual order, so this array must stay below the subheader
        /// tables it references; placed above them, it would capture null tables. Each entry names
        /// a segment type with its count, subheader-length and segment-length fields from
        /// s_fileHeader, then its subheader table and its classification field. For images these
        /// are NUMI, LISH, LI and ISCLAS. Six kinds are listed, one per LOOP block in the file
        /// header.
        /// </summary>
        private static readonly SegmentKind[] s_segmentKinds =
        {
            new SegmentKind(ISDModelCnst.StrKeyCSMNITFMetadataImageSegment(), ISDModelCnst.StrNITFHeaderImageSegment(), "NUMI", "LISH", "LI", s_imageSubheader, "ISCLAS"),
            new SegmentKind(ISDModelCnst.StrKeyCSMNITFMetadataSymbolSegment(), ISDModelCnst.StrNITFHeaderSymbolSegment(), "NUMS", "LSSH", "LS", s_symbolSubheader, "SSCLAS"),
            new SegmentKind(ISDModelCnst.StrKeyCSMNITFMetadataLabelSegment(), ISDModelCnst.StrNITFHeaderLabelSegment(), "NUML", "LLSH", "LL", s_labelSubheader, "LSCLAS"),
            new SegmentKind(ISDModelCnst.StrKeyCSMNITFMetadataTextSegment(), ISDModelCnst.StrNITFHeaderTextSegment(), "NUMT", "LTSH", "LT", s_textSubheader, "TSCLAS"),
            new SegmentKind(ISDModelCnst.StrKeyCSMNITFMetadataDataExtensionSegment(), ISDModelCnst.StrNITFHeaderDataExtensionSegment(), "NUMDES", "LDSH", "LD", s_dataExtensionSubheader, "DESCLAS"),
            new SegmentKind(ISDModelCnst.StrKeyCSMNITFMetadataReservedExtensionSegment(), ISDModelCnst.StrNITFHeaderReservedExtensionSegment(), "NUMRES", "LRESH", "LRE", s_reservedExtensionSubheader, "RESCLAS")
        };

        /// <exception cref="System.FormatException">Thrown when the file is not a well-formed NITF 2.0 file.</exception>
        internal ISDModelNITF20(string aFqFileName)
            : base(aFqFileName)
        {
        }

        protected override string[] GetFileHeaderTable()
        {
            // The same static array is returned on every call, so callers share it.
            return s_fileHeader;
        }

        protected override SegmentKind[] GetSegmentKinds()
        {
            return s_segmentKinds;
        }

        protected override string GetImageIdentifierTag()
        {
            // Must match the identifier field name in s_imageSubheader; the 2.1 model returns IID1
            // instead.
            return "IID";
        }

        protected override bool IsTREOverflowDES(NITFMetadataModel aDES)
        {
            // DESTAG is compared after Trim, so padding up to its 25-character width does not
            // prevent a match; a null value yields false.
            string tag = aDES.GetMetadataValue("DESTAG");
            return tag != null && (tag.Trim() == "Registered Extensions" || tag.Trim() == "Controlled Extensions");
        }

        public override int GetNITFVersionNumber()
        {
            // Fixed for this class, since a NITF 2.0 file has no variant flag.
            return ISDModelCnst.IntNITFVersionNumber20();
        }

        public override string GetFileTypeAndVersion()
        {
            return ISDModelCnst.StrNITFHeaderIDNITF20();
        }
    }
}
