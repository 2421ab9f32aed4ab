/*
 * Loads a NITF 2.0 sample through DataSrcISDViewModel and checks that the result is an
 * ISDViewModelNITF20 whose segment tree, file statistics, per-segment security classifications,
 * fields and TREs match the sample. It also checks that a segment's downgrading-event field is
 * present only in some segments. xUnit builds a new instance of the class for each test, so each
 * test gets its own source and no loaded ISDs are shared.
 */
using System.Linq;
using ESRI.SensorModel.CSM.ViewModel;
using Xunit;

namespace ViewModel.Tests
{
    public class NITF20Tests
    {
        /// <summary>
        /// A new instance exists for each test, so ISDs loaded by one test never show up in
        /// another.
        /// </summary>
        private readonly DataSrcISDViewModel m_source = new DataSrcISDViewModel();

        [Fact]
        public void LoadsANITF20FileWithSymbolsAndLabels()
        {
            ISDViewModelNITF isd = TestData.Load(m_source, "nitf20.ntf");

            Assert.IsType<ISDViewModelNITF20>(isd);
            Assert.Equal("NITF 2.0", isd.FileTypeAndVersion);
            // The two symbol and two label segments each appear as one grouped node, named in
            // mixed case, while single segments keep their own upper-case name.
            Assert.Equal(new[] { "NITF FILE HEADER", "IMAGE SEGMENT", "Symbol Segments", "Label Segments", "TEXT SEGMENT", "DATA EXTENSION SEGMENT" },
                         isd.StdDataSegmentViewModels.Select(s => s.Name));
            // Flattening gives eight segments in file order: 0 header, 1 image, 2 and 3 symbols, 4
            // and 5 labels, 6 text, 7 DES.
            NITFStdDataSegmentViewModel[] segments = TestData.Segments(isd);
            Assert.Equal(new[]
            {
                "NITF FILE HEADER", "IMAGE SEGMENT 0  (IID: IMAGE20)", "SYMBOL SEGMENT 0  (SID: SYMBOL1)", "SYMBOL SEGMENT 1  (SID: SYMBOL2)",
                "LABEL SEGMENT 0  (LID: LABEL1)", "LABEL SEGMENT 1  (LID: LABEL2)", "TEXT SEGMENT 0  (TEXTID: TEXT20)",
                "DATA EXTENSION SEGMENT 0  (DESTAG: TEST DES)"
            }, segments.Select(s => s.DisplayHeader));
            Assert.Equal("file security classification: SECRET | image segment(s): 1 | symbol segment(s): 2 | label segment(s): 2 | "
                         + "text segment(s): 1 | data extension segment(s): 1 | compliance level: 3 | file length: 2521 bytes", isd.FileStatistics);
            // One classification letter for each flattened segment, in the same order as the
            // display headers above.
            Assert.Equal(new[] { "S", "U", "U", "R", "C", "U", "U", "U" }, segments.Select(s => s.SecurityClassification));

            NITFDataFieldViewModel oname = TestData.Field(segments[0], "ONAME");
            Assert.Equal("Test Originator 20         ", oname.FieldValue);
            // FieldSize counts the padded width: "Test Originator 20" is 18 characters, plus 9
            // trailing spaces, which makes 27.
            Assert.Equal(27, oname.FieldSize);
            Assert.Equal("000000FFFFFF", TestData.Field(segments[2], "DLUT").FieldValue);
            // DLUT is the only field that the first symbol segment reports as binary.
            Assert.Equal(new[] { "DLUT" }, segments[2].BinaryFields);
            // A field added twice and removed once keeps its binary tag.
            NITFDataFieldViewModel dlut = TestData.Field(segments[2], "DLUT");
            segments[2].Add(dlut);
            // Remove returns true because the field is found.
            Assert.True(segments[2].Remove(dlut));
            Assert.Equal(new[] { "DLUT" }, segments[2].BinaryFields);
            Assert.Equal("A NITF 2.0 image", TestData.Field(segments[1], "ITITLE").FieldValue.Trim());
            // Single fails the test unless the image segment carries exactly one TRE.
            Assert.Equal("NITF 2.0 TRE DATA", TestData.TREs(segments[1].DataSegmentTREDataFieldViewModels).Single().TreRawDataStream);
        }

        [Fact]
        public void ReadsADowngradingEventOnlyAfterTheDowngradeCode999998()
        {
            NITFStdDataSegmentViewModel[] segments = TestData.Segments(TestData.Load(m_source, "nitf20.ntf"));

            // Field returns null for an absent tag, so this line also requires the header to hold
            // FSDEVT.
            Assert.Equal("AFTER REVIEW", TestData.Field(segments[0], "FSDEVT").FieldValue.Trim());
            Assert.Equal("C", TestData.Field(segments[0], "FSDEVT").FieldType);
            Assert.Equal("ON RELEASE", TestData.Field(segments[5], "LSDEVT").FieldValue.Trim());
            // Label 0 has no LSDEVT while label 1 has one, so the event field depends on each
            // segment's own downgrade code rather than on the segment type.
            Assert.Null(TestData.Field(segments[4], "LSDEVT"));
            Assert.Null(TestData.Field(segments[2], "SSDEVT"));
        }
    }
}
