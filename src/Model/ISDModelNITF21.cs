/*
 * Describes the NITF 2.1 layout as static field tables, and the same tables also serve NSIF 1.0
 * files. Security builds the longer 2.1 classification block for a prefix, and Table assembles
 * each header from plain entries and nested arrays. s_segmentKinds ties each segment type to its
 * file header count and length fields and to its subheader table. The only per-instance state is
 * m_isNSIF, which chooses between the NITF 2.1 and NSIF 1.0 version values while every table stays
 * shared.
 */
namespace ESRI.SensorModel.CSM.Model
{
    /// <summary>
    /// A NITF 2.1 or NSIF 1.0 file: the field tables of MIL-STD-2500C.
    /// </summary>
    public sealed class ISDModelNITF21 : ISDModelNITF
    {
        // The security fields of every subheader, e.g. FSCLAS ... FSCTLN for the file header.
        private static string[] Security(string aPrefix, string aName)
        {
            // Unlike the 2.0 block, this one has no guarded entry: all sixteen fields are always
            // listed. Every field after CLAS carries the * flag.
            return new string[]
            {
                aPrefix + "CLAS|1|" + aName + " Security Classification",
                aPrefix + "CLSY|2|" + aName + " Security Classification System|*",
                aPrefix + "CODE|11|" + aName + " Codewords|*",
                aPrefix + "CTLH|2|" + aName + " Control and Handling|*",
                aPrefix + "REL|20|" + aName + " Releasing Instructions|*",
                aPrefix + "DCTP|2|" + aName + " Declassification Type|*",
                aPrefix + "DCDT|8|" + aName + " Declassification Date|*",
                aPrefix + "DCXM|4|" + aName + " Declassification Exemption|*",
                aPrefix + "DG|1|" + aName + " Downgrade|*",
                aPrefix + "DGDT|8|" + aName + " Downgrade Date|*",
                aPrefix + "CLTX|43|" + aName + " Classification Text|*",
                aPrefix + "CATP|1|" + aName + " Classification Authority Type|*",
                aPrefix + "CAUT|40|" + aName + " Classification Authority|*",
                aPrefix + "CRSN|1|" + aName + " Classification Reason|*",
                aPrefix + "SRDT|8|" + aName + " Security Source Date|*",
                aPrefix + "CTLN|15|" + aName + " Security Control Number|*"
            };
        }

        /// <summary>
        /// NUMX is a count with no LOOP block and no segment kind, so nothing is read for it. The
        /// LOOP blocks for NUMI, NUMS, NUMT, NUMDES and NUMRES supply the length fields named in
        /// s_segmentKinds, which means renaming one here requires the same change there.
        /// </summary>
        private static readonly string[] s_fileHeader = Table(
            "FHDR|4|File Profile Name", "FVER|5|File Version", "CLEVEL|2|Complexity Level", "STYPE|4|Standard Type",
            "OSTAID|10|Originating Station ID", "FDT|14|File Date and Time", "FTITLE|80|File Title|*",
            Security("FS", "File"),
            "FSCOP|5|File Copy Number", "FSCPYS|5|File Number of Copies", "ENCRYP|1|Encryption",
            "FBKGC|3|File Background Color|B", "ONAME|24|Originator's Name|*", "OPHONE|18|Originator's Phone Number|*",
            "FL|12|File Length", "HL|6|NITF File Header Length",
            "NUMI|3|Number of Image Segments",
            "LOOP NUMI", "LISH|6|Length of Image Subheader", "LI|10|Length of Image Segment", "END",
            "NUMS|3|Number of Graphic Segments",
            "LOOP NUMS", "LSSH|4|Length of Graphic Subheader", "LS|6|Length of Graphic Segment", "END",
            "NUMX|3|Reserved for Future Use",
            "NUMT|3|Number of Text Segments",
            "LOOP NUMT", "LTSH|4|Length of Text Segment Subheader", "LT|5|Length of Text Segment", "END",
            "NUMDES|3|Number of Data Extension Segments",
            "LOOP NUMDES", "LDSH|4|Length of Data Extension Segment Subheader", "LD|9|Length of Data Extension Segment", "END",
            "NUMRES|3|Number of Reserved Extension Segments",
            "LOOP NUMRES", "LRESH|4|Length of Reserved Extension Segment Subheader", "LRE|7|Length of Reserved Extension Segment", "END",
            Extension("UDHDL", "UDHOFL", "UDHD", "User Defined Header Data"),
            Extension("XHDL", "XHDLOFL", "XHD", "Extended Header Data"));

        /// <summary>
        /// The identifier fields are IID1 and IID2, and GetImageIdentifierTag must name IID1 to
        /// match. XBANDS appears only when NBANDS is 0, and COMRAT only when IC is neither NC nor
        /// NM. The band and layout entries are shared with the 2.0 model through s_imageBands and
        /// s_imageLayout.
        /// </summary>
        private static readonly string[] s_imageSubheader = Table(
            "IM|2|File Part Type", "IID1|10|Image Identifier 1", "IDATIM|14|Image Date and Time",
            "TGTID|17|Target Identifier|*", "IID2|80|Image Identifier 2|*",
            Security("IS", "Image"),
            "ENCRYP|1|Encryption", "ISORCE|42|Image Source|*", "NROWS|8|Number of Significant Rows in Image",
            "NCOLS|8|Number of Significant Columns in Image", "PVTYPE|3|Pixel Value Type", "IREP|8|Image Representation",
            "ICAT|8|Image Category", "ABPP|2|Actual Bits-Per-Pixel Per Band", "PJUST|1|Pixel Justification",
            "ICORDS|1|Image Coordinate Representation|*",
            "IF ICORDS!=", "IGEOLO|60|Image Geographic Location", "END",
            "NICOM|1|Number of Image Comments",
            "LOOP NICOM", "ICOM|80|Image Comment|*", "END",
            "IC|2|Image Compression",
            "IF IC!=NC,NM", "COMRAT|4|Compression Rate Code", "END",
            "NBANDS|1|Number of Bands",
            "IF NBANDS=0", "XBANDS|5|Number of Multispectral Bands", "END",
            s_imageBands,
            s_imageLayout,
            Extension("UDIDL", "UDOFL", "UDID", "User Defined Image Data"),
            Extension("IXSHDL", "IXSOFL", "IXSHD", "Image Extended Subheader Data"));

        /// <summary>
        /// Reuses the SY, SID and SS names of the 2.0 symbol subheader, so the NUMS, LSSH and LS
        /// fields in the file header still select this table.
        /// </summary>
        private static readonly string[] s_graphicSubheader = Table(
            "SY|2|File Part Type", "SID|10|Graphic Identifier", "SNAME|20|Graphic Name|*",
            Security("SS", "Graphic"),
            "ENCRYP|1|Encryption", "SFMT|1|Graphic Type", "SSTRUCT|13|Reserved for Future Use",
            "SDLVL|3|Graphic Display Level", "SALVL|3|Graphic Attachment Level", "SLOC|10|Graphic Location",
            "SBND1|10|First Graphic Bound Location", "SCOLOR|1|Graphic Color", "SBND2|10|Second Graphic Bound Location",
            "SRES2|2|Reserved for Future Use",
            Extension("SXSHDL", "SXSOFL", "SXSHD", "Graphic Extended Subheader Data"));

        /// <summary>
        /// TEXTID is 7 characters wide here, against 10 in the 2.0 table, and TXTALVL follows it.
        /// </summary>
        private static readonly string[] s_textSubheader = Table(
            "TE|2|File Part Type", "TEXTID|7|Text Identifier", "TXTALVL|3|Text Attachment Level",
            "TXTDT|14|Text Date and Time", "TXTITL|80|Text Title|*",
            Security("TS", "Text"),
            "ENCRYP|1|Encryption", "TXTFMT|3|Text Format",
            Extension("TXSHDL", "TXSOFL", "TXSHD", "Text Extended Subheader Data"));

        /// <summary>
        /// The DESOFLW and DESITEM guard tests the same DESID value as IsTREOverflowDES. Changing
        /// one without the other would make the fields read disagree with how the segment is
        /// classified. DESSHF's width comes from DESSHL.
        /// </summary>
        private static readonly string[] s_dataExtensionSubheader = Table(
            "DE|2|File Part Type", "DESID|25|Unique DES Type Identifier", "DESVER|2|Version of the Data Definition",
            Security("DES", "Data Extension"),
            "IF DESID=TRE_OVERFLOW", "DESOFLW|6|DES Overflowed Header Type", "DESITEM|3|DES Data Item Overflowed", "END",
            "DESSHL|4|DES User-defined Subheader Length",
            "IF DESSHL>0", "DESSHF|=DESSHL|DES User-defined Subheader Fields", "END");

        /// <summary>
        /// Same structure as the data extension subheader without the overflow fields; RESSHF's
        /// width comes from RESSHL.
        /// </summary>
        private static readonly string[] s_reservedExtensionSubheader = Table(
            "RE|2|File Part Type", "RESID|25|Unique RES Type Identifier", "RESVER|2|Version of the Data Definition",
            Security("RES", "Reserved Extension"),
            "RESSHL|4|RES User-defined Subheader Length",
            "IF RESSHL>0", "RESSHF|=RESSHL|RES User-defined Subheader Fields", "END");

        /// <summary>
        /// This array must stay below the tables it references, because static initializers run in
        /// textual order. There are five kinds, one fewer than in NITF 2.0, since labels have no
        /// entry and NUMX has none.
        /// </summary>
        private static readonly SegmentKind[] s_segmentKinds =
        {
            new SegmentKind(ISDModelCnst.StrKeyCSMNITFMetadataImageSegment(), ISDModelCnst.StrNITFHeaderImageSegment(), "NUMI", "LISH", "LI", s_imageSubheader, "ISCLAS"),
            new SegmentKind(ISDModelCnst.StrKeyCSMNITFMetadataGraphicSegment(), ISDModelCnst.StrNITFHeaderGraphicSegment(), "NUMS", "LSSH", "LS", s_graphicSubheader, "SSCLAS"),
            new SegmentKind(ISDModelCnst.StrKeyCSMNITFMetadataTextSegment(), ISDModelCnst.StrNITFHeaderTextSegment(), "NUMT", "LTSH", "LT", s_textSubheader, "TSCLAS"),
            new SegmentKind(ISDModelCnst.StrKeyCSMNITFMetadataDataExtensionSegment(), ISDModelCnst.StrNITFHeaderDataExtensionSegment(), "NUMDES", "LDSH", "LD", s_dataExtensionSubheader, "DESCLAS"),
            new SegmentKind(ISDModelCnst.StrKeyCSMNITFMetadataReservedExtensionSegment(), ISDModelCnst.StrNITFHeaderReservedExtensionSegment(), "NUMRES", "LRESH", "LRE", s_reservedExtensionSubheader, "RESCLAS")
        };

        /// <summary>
        /// Set once in the constructor and read only by the two version getters.
        /// </summary>
        private bool m_isNSIF;

        /// <exception cref="System.FormatException">Thrown when the file is not a well-formed NITF 2.1 or NSIF 1.0 file.</exception>
        internal ISDModelNITF21(string aFqFileName, bool aIsNSIF)
            : base(aFqFileName)
        {
            // Assigned after the base constructor call has returned.
            m_isNSIF = aIsNSIF;
        }

        protected override string[] GetFileHeaderTable()
        {
            return s_fileHeader;
        }

        protected override SegmentKind[] GetSegmentKinds()
        {
            return s_segmentKinds;
        }

        protected override string GetImageIdentifierTag()
        {
            // Names the first image identifier field of s_imageSubheader.
            return "IID1";
        }

        protected override bool IsTREOverflowDES(NITFMetadataModel aDES)
        {
            // DESID is trimmed so padding within its 25-character width still matches; a null
            // value yields false.
            string id = aDES.GetMetadataValue("DESID");
            return id != null && id.Trim() == "TRE_OVERFLOW";
        }

        public override int GetNITFVersionNumber()
        {
            // For example, a file opened with aIsNSIF true reports the NSIF 1.0 number, even
            // though its field tables are the same as for NITF 2.1.
            return m_isNSIF ? ISDModelCnst.IntNSIFVersionNumber10() : ISDModelCnst.IntNITFVersionNumber21();
        }

        public override string GetFileTypeAndVersion()
        {
            // Follows the same flag as GetNITFVersionNumber, so the two values always describe the
            // same format.
            return m_isNSIF ? ISDModelCnst.StrNITFHeaderIDNSIF10() : ISDModelCnst.StrNITFHeaderIDNITF21();
        }
    }
}
