/*
 * Holds the string and number constants the ISD model reads from files and writes out: metadata
 * model codes, NITF version numbers and header identifiers, the keys that name segment lists,
 * display headers, field type marks and security classification codes and words. The class cannot
 * be instantiated; apart from the two metadata model codes, which are static readonly fields,
 * every value comes from a static method returning a literal. The NITF model uses the keys as
 * dictionary keys for its segments, maps each classification code to its word, and marks each
 * parsed field with one of the field type strings.
 */
namespace ESRI.SensorModel.CSM.Model
{
    /// <summary>
    /// Constants of the Image Support Data (ISD) model: metadata model codes, NITF versions and
    /// header identifiers, metadata keys, segment headers, field types and security
    /// classifications.
    /// </summary>
    public sealed class ISDModelCnst
    {
        /// <summary>
        /// The private constructor leaves only static members in use.
        /// </summary>
        private ISDModelCnst()
        {
        }

        /// <summary>
        /// The two codes tell the two metadata model kinds apart; as static readonly fields they
        /// are read at run time rather than copied into callers as const values would be.
        /// </summary>
        public static readonly int CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL = 1;

        public static readonly int CODE_TRE_NITF_METADATA_MODEL = 2;

        public static int IntNITFVersionNumber20() { return 20; }

        public static int IntNITFVersionNumber21() { return 21; }

        public static int IntNSIFVersionNumber10() { return 10; }

        /// <summary>
        /// -1 lies outside the known numbers 10, 20 and 21, so it cannot be taken for a real
        /// version.
        /// </summary>
        public static int IntNITFVersionNumberUnknown() { return -1; }

        /// <summary>
        /// Display identifiers with a space; the file profiles the factory compares are the
        /// 9-character forms without one.
        /// </summary>
        public static string StrNITFHeaderIDNITF20() { return "NITF 2.0"; }

        public static string StrNITFHeaderIDNITF21() { return "NITF 2.1"; }

        public static string StrNITFHeaderIDNSIF10() { return "NSIF 1.0"; }

        /// <summary>
        /// Keys are the dictionary keys of a NITF model's segment lists, so a key changed here must
        /// match the one given for the segment kind.
        /// </summary>
        public static string StrKeyCSMNITFMetadataNITFFileHeader() { return "NITF_FILE_HEADER"; }

        public static string StrKeyCSMNITFMetadataImageSegment() { return "IMAGE_SEGMENT"; }

        public static string StrKeyCSMNITFMetadataGraphicSegment() { return "GRAPHIC_SEGMENT"; }

        public static string StrKeyCSMNITFMetadataLabelSegment() { return "LABEL_SEGMENT"; }

        public static string StrKeyCSMNITFMetadataSymbolSegment() { return "SYMBOL_SEGMENT"; }

        public static string StrKeyCSMNITFMetadataTextSegment() { return "TEXT_SEGMENT"; }

        public static string StrKeyCSMNITFMetadataDataExtensionSegment() { return "DATA_EXTENSION_SEGMENT"; }

        public static string StrKeyCSMNITFMetadataReservedExtensionSegment() { return "RESERVED_EXTENSION_SEGMENT"; }

        public static string StrKeyCSMNITFMetadataReservedSegment() { return "RESERVED_SEGMENT"; }

        public static string StrKeyTRE() { return "TRE"; }

        /// <summary>
        /// Display headers; the file header one is passed as the header of the file header segment.
        /// </summary>
        public static string StrNITFHeaderNITFFileHeader() { return "NITF FILE HEADER"; }

        public static string StrNITFHeaderImageSegment() { return "IMAGE SEGMENT"; }

        public static string StrNITFHeaderGraphicSegment() { return "GRAPHIC SEGMENT"; }

        public static string StrNITFHeaderLabelSegment() { return "LABEL SEGMENT"; }

        public static string StrNITFHeaderSymbolSegment() { return "SYMBOL SEGMENT"; }

        public static string StrNITFHeaderTextSegment() { return "TEXT SEGMENT"; }

        public static string StrNITFHeaderDataExtensionSegment() { return "DATA EXTENSION SEGMENT"; }

        public static string StrNITFHeaderReservedExtensionSegment() { return "RESERVED EXTENSION SEGMENT"; }

        public static string StrNITFHeaderReservedSegment() { return "RESERVED SEGMENT"; }

        public static string StrNITFHeaderTaggedRecordExtension() { return "TAGGED RECORD EXTENSION"; }

        // Field types; the standard's R, <R>, C and <C> are M, M*, C and C*.
        public static string StrNITFFieldTypeRequired() { return "M"; }

        /// <summary>
        /// The * form marks a field that may be all spaces; the NITF table reader produces only M,
        /// M*, C and C*.
        /// </summary>
        public static string StrNITFFieldTypeRequiredSpaceOK() { return "M*"; }

        public static string StrNITFFieldTypeOptional() { return "O"; }

        public static string StrNITFFieldTypeConditional() { return "C"; }

        public static string StrNITFFieldTypeConditionalSpaceOK() { return "C*"; }

        public static string StrNITFFieldTypeRequiredSpaceOKXmlOutput() { return "M*X"; }

        public static string StrNITFFieldTypeConditionalSpaceOKXmlOutput() { return "C*X"; }

        public static string StrNITFFieldTypeUnknown() { return "UNKNOWN"; }

        // Security classification field codes.
        public static string StrSecurityClassificationConfidential() { return "C"; }

        /// <summary>
        /// Classification codes are the single letters the classification fields hold; the NITF
        /// model maps each to its word and takes T, S, C, R, U as highest to lowest.
        /// </summary>
        public static string StrSecurityClassificationRestricted() { return "R"; }

        public static string StrSecurityClassificationSecret() { return "S"; }

        public static string StrSecurityClassificationTopSecret() { return "T"; }

        public static string StrSecurityClassificationUnclassified() { return "U"; }

        // Security classification words.
        public static string StrSCConfidential() { return "CONFIDENTIAL"; }

        public static string StrSCRestricted() { return "RESTRICTED"; }

        public static string StrSCSecret() { return "SECRET"; }

        public static string StrSCTopSecret() { return "TOP SECRET"; }

        public static string StrSCUnclassified() { return "UNCLASSIFIED"; }

        /// <summary>
        /// Returned for a classification code that is blank, missing or not one of the five
        /// letters.
        /// </summary>
        public static string StrSCUnknown() { return "UNKNOWN"; }

        /// <summary>
        /// IsSupportedISDFile returns this format name for every supported profile, NSIF 1.0
        /// included.
        /// </summary>
        public static string StrSupportedISDRasterFormatNITF() { return "NITF"; }

        public static string StrSupportedISDRasterFormatTFRD() { return "TFRD"; }

        public static string StrUpperUnknown() { return "UNKNOWN"; }
    }
}
