/*
 * Checks DataSrcISDViewModel against a NITF 2.1 sample, an NSIF 1.0 sample and several broken
 * inputs. It covers the segment tree, fields, TREs and overflowed TREs, the XML output, the
 * security markings and the ISDViewModelInfo lookups. It also covers the source's loaded-ISD
 * collections and an ISD's allowed operations and selection. Broken inputs are written at run time
 * to the temp directory by cutting or patching nitf21.ntf. Latin1 maps each byte to one char and
 * back, so a same-width text edit leaves every other byte and offset as it was.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using ESRI.SensorModel.CSM.ViewModel;
using Xunit;

namespace ViewModel.Tests
{
    public class NITF21Tests
    {
        private readonly DataSrcISDViewModel m_source = new DataSrcISDViewModel();

        [Fact]
        public void LoadsANITF21FileWithItsSegmentsFieldsAndTREs()
        {
            ISDViewModelNITF isd = TestData.Load(m_source, "nitf21.ntf");

            Assert.IsType<ISDViewModelNITF21>(isd);
            Assert.Equal("NITF 2.1", isd.FileTypeAndVersion);
            Assert.Equal("Two images, a graphic, a text and a DES", isd.NITFFileTitle);
            Assert.Equal("file security classification: SECRET | image segment(s): 2 | graphic segment(s): 1 | text segment(s): 1 | "
                         + "data extension segment(s): 1 | complexity level: 3 | file length: 3286 bytes", isd.FileStatistics);
            // With two images, the image segments are grouped into one node named "Image
            // Segments".
            Assert.Equal(new[] { "NITF FILE HEADER", "Image Segments", "GRAPHIC SEGMENT", "TEXT SEGMENT", "DATA EXTENSION SEGMENT" },
                         isd.StdDataSegmentViewModels.Select(s => s.Name));

            // Flattened indexes: 0 header, 1 and 2 images, 3 graphic, 4 text, 5 DES.
            NITFStdDataSegmentViewModel[] segments = TestData.Segments(isd);
            // A header field repeated for each segment gets a bracketed index in its tag.
            NITFDataFieldViewModel lish2 = TestData.Field(segments[0], "LISH[2]");
            Assert.Equal("000439", lish2.FieldValue);
            Assert.Equal(6, lish2.FieldSize);
            Assert.Equal("C", lish2.FieldType);
            Assert.Equal("FIRSTIMG  ", TestData.Field(segments[1], "IID1").FieldValue);
            // In 2.1 the display header takes the identifier from IID1, where the 2.0 test sees
            // IID.
            Assert.Equal("IMAGE SEGMENT 1  (IID1: CLOUDIMG)", segments[2].DisplayHeader);
            Assert.Equal("GRAPHIC SEGMENT 0  (SID: 0000000000)", segments[3].DisplayHeader);
            Assert.Equal(-1, TestData.Field(segments[1], "IXSHD").MaxFieldSize);

            TREViewModel[] imageTREs = TestData.TREs(segments[1].DataSegmentTREDataFieldViewModels);
            // TREs keep their order in the segment.
            Assert.Equal(new[] { "TESTBB", "RPC00B" }, imageTREs.Select(t => t.TreCERETAG));
            // TESTBB is kept as a generic TRE: its single field holds the raw stream and is
            // flagged as unprocessed.
            Assert.True(imageTREs[0].GenericTRE);
            Assert.Equal("IMAGE TRE DATA", imageTREs[0].TreRawDataStream);
            Assert.Equal("IMAGE TRE DATA", imageTREs[0].DataFieldViewModels.Single().FieldValue);
            Assert.True(imageTREs[0].DataFieldViewModels.Single().IsUnprocessedDataStream);
            // RPC00B is parsed into 93 named fields, and repeated coefficients are tagged with a
            // bracketed index.
            Assert.False(imageTREs[1].GenericTRE);
            Assert.Equal("0000.50", TestData.Field(imageTREs[1], "ERR_BIAS").FieldValue);
            Assert.Equal(93, imageTREs[1].NumberOfFields);
            Assert.Equal("+1.000000E+0", TestData.Field(imageTREs[1], "LINE_NUM_COEFF[1]").FieldValue);
            Assert.Equal("FILE HEADER TRE", TestData.TREs(segments[0].DataSegmentTREDataFieldViewModels).Single().TreRawDataStream);
        }

        [Fact]
        public void LoadsAnNSIF10File()
        {
            ISDViewModelNITF isd = TestData.Load(m_source, "nsif10.nsf");

            Assert.IsType<ISDViewModelNITF21>(isd);
            Assert.Equal("NSIF 1.0", isd.FileTypeAndVersion);
            Assert.Equal("NSIF", TestData.Field(TestData.Segments(isd)[0], "FHDR").FieldValue);
            Assert.Equal("IMAGE SEGMENT 0  (IID1: NSIFIMG)", TestData.Segments(isd)[1].DisplayHeader);
        }

        [Fact]
        public void GivesNullForAFileThatIsNotNITFOrIsMissingOrTruncated()
        {
            // The first 2000 of the file's 3286 bytes cut it off partway through.
            byte[] nitf = File.ReadAllBytes(TestData.PathOf("nitf21.ntf"));
            string truncated = Path.Combine(Path.GetTempPath(), "truncated.ntf");
            File.WriteAllBytes(truncated, nitf.Take(2000).ToArray());
            // TESTBB's length (CEL) runs past the end of its extension field.
            string badTRE = Path.Combine(Path.GetTempPath(), "bad_tre.ntf");
            string text = System.Text.Encoding.Latin1.GetString(nitf);
            // The CEL 00014 matches the 14 characters of "IMAGE TRE DATA". Writing 09999 keeps the
            // string the same width, so only the claimed length changes.
            File.WriteAllBytes(badTRE, System.Text.Encoding.Latin1.GetBytes(text.Replace("TESTBB00014", "TESTBB09999")));

            Assert.Null(m_source.LoadISD(TestData.PathOf("not_nitf.txt")));
            Assert.Null(m_source.LoadISD(TestData.PathOf("missing.ntf")));
            Assert.Null(m_source.LoadISD(truncated));
            Assert.Null(m_source.LoadISD(badTRE));
            // None of the four failed loads is added to the source.
            Assert.Equal(0, m_source.Count);
        }

        [Fact]
        public void ShowsTheTREsThatOverflowedIntoATREOverflowDES()
        {
            NITFStdDataSegmentViewModel[] segments = TestData.Segments(TestData.Load(m_source, "nitf21.ntf"));

            TREViewModel[] overflow = TestData.TREs(segments[1].OverflowTREDataFieldViewModels);
            Assert.Equal(new[] { "OFLWAA", "OFLWBB" }, overflow.Select(t => t.TreCERETAG));
            Assert.Equal("OVERFLOWED1", overflow[0].TreRawDataStream);
            // TREDataFieldViewModels gives four TREs for this image, against two in the segment
            // itself and two in the overflow.
            Assert.Equal(4, TestData.TREs(segments[1].TREDataFieldViewModels).Length);
            // The second image has no overflow, and the list is empty rather than null, since
            // Assert.Empty would throw on null.
            Assert.Empty(segments[2].OverflowTREDataFieldViewModels);
            // A 2.1 DES is named by DESID, where the 2.0 test sees DESTAG.
            Assert.Equal("DATA EXTENSION SEGMENT 0  (DESID: TRE_OVERFLOW)", segments[5].DisplayHeader);
        }

        [Fact]
        public void SerializesTheISDAndTheFileHeaderFieldsAsXml()
        {
            ISDViewModelNITF isd = TestData.Load(m_source, "nitf21.ntf");

            XDocument document = XDocument.Parse(isd.XmlFormattedISDMetadataString);
            // There are six root-level Segment elements, one for each flattened segment.
            Assert.Equal(6, document.Root.Elements("Segment").Count());
            // Values are written with their padding, as in "CLOUDIMG  " with two trailing spaces.
            Assert.Contains(document.Descendants("Field"), f => (string)f.Attribute("tag") == "IID1" && f.Value == "CLOUDIMG  ");
            Assert.Contains(document.Descendants("Field"), f => (string)f.Attribute("tag") == "FBKGC" && f.Value == "000000");

            NITFStdDataSegmentViewModel header = TestData.Segments(isd)[0];
            XElement fhdr = XElement.Parse(TestData.Field(header, "FHDR").XmlSerialization);
            Assert.Equal("FHField", fhdr.Name.LocalName);
            Assert.Equal("NITF", fhdr.Value);
            // The IM field serializes to an empty string rather than to an element.
            Assert.Equal("", TestData.Field(TestData.Segments(isd)[1], "IM").XmlSerialization);

            // Markup in a value stays text.
            string markup = Path.Combine(Path.GetTempPath(), "markup.ntf");
            string text = System.Text.Encoding.Latin1.GetString(File.ReadAllBytes(TestData.PathOf("nitf21.ntf")));
            // "Two images," and "Two <img> &" are both 11 characters, so FTITLE keeps its width.
            // The XML parsing and reading back the raw characters show that < and & were escaped.
            File.WriteAllBytes(markup, System.Text.Encoding.Latin1.GetBytes(text.Replace("Two images,", "Two <img> &")));
            XElement ftitle = XElement.Parse(TestData.Field(TestData.Segments(TestData.Load(m_source, markup))[0], "FTITLE").XmlSerialization);
            Assert.StartsWith("Two <img> & a graphic", ftitle.Value);
        }

        [Fact]
        public void ShowsTheSecurityMarkingsOfTheFileAndOfEachSegment()
        {
            ISDViewModelNITF isd = TestData.Load(m_source, "nitf21.ntf");

            Assert.Equal("SECRET", isd.ImageFileHighestSecurityMarking);
            // Distinct markings only: the segments hold S, U, C, R, U, U, yet the list has four
            // entries and not in segment order.
            Assert.Equal(new[] { "SECRET", "CONFIDENTIAL", "RESTRICTED", "UNCLASSIFIED" }, isd.ImageFileSecurityMarkingList);
            Assert.Equal(new[] { "S", "U", "C", "R", "U", "U" }, TestData.Segments(isd).Select(s => s.SecurityClassification));
        }

        [Fact]
        public void AnswersForItsImageSegmentsThroughISDViewModelInfo()
        {
            ISDViewModelInfo info = new ISDViewModelInfo(TestData.Load(m_source, "nitf21.ntf"));

            Assert.Equal(2, info.NumberOfImageSegments);
            // Indexes are zero-based, and index 2 is past the two images, so it gives null rather
            // than an exception.
            Assert.Equal("CLOUDIMG", info.GetImageIdentifier(1));
            Assert.Null(info.GetImageIdentifier(2));
            Assert.Equal(1, info.GetImageSegmentIndex("CLOUDIMG"));
            // A name followed by a "[segment 0 of 2]" suffix still resolves to index 0.
            Assert.Equal(0, info.GetImageSegmentIndex("FIRSTIMG[segment 0 of 2]"));
            Assert.Equal(-1, info.GetImageSegmentIndex("NOSUCHIMG"));
            Assert.True(info.IsCloudCoverImageSegment(1));
            Assert.False(info.IsCloudCoverImageSegment(0));
            // The count goes up to 1 here and back to 0 at the end of the test.
            Assert.Equal(1, info.IncreaseMSCount());
            // IDs are trimmed, so " client-1 " and "client-1" leave one entry, and adding the same
            // ID again still returns true.
            Assert.True(info.AddMSViewModelUniqueID(" client-1 "));
            Assert.True(info.AddMSViewModelUniqueID("client-1"));
            Assert.Equal(new[] { "client-1" }, info.GetAllMSViewModelClientUniqueIDs());
            Assert.Equal(0, info.DecreaseMSCount());
        }

        [Fact]
        public void KeepsTheLoadedISDsAndTheirCollections()
        {
            List<string> changes = new List<string>();
            // Records every property name the source raises, to check the collection notification
            // below.
            m_source.PropertyChanged += (s, e) => changes.Add(e.PropertyName);

            ISDViewModelNITF nitf21 = TestData.Load(m_source, "nitf21.ntf");
            ISDViewModelNITF nsif = TestData.Load(m_source, "nsif10.nsf");

            // Loading a path that is already loaded returns the same instance and adds nothing, so
            // Count stays 2.
            Assert.Same(nitf21, m_source.LoadISD(TestData.PathOf("nitf21.ntf")));
            Assert.Equal(2, m_source.Count);
            Assert.Equal(2, m_source.CountNITF);
            Assert.Equal(0, m_source.CountTFRD);
            Assert.Equal("Image Support Data (ISD) Set", m_source.DatasetName);
            Assert.Equal("NITFs", m_source.DatasetNameNITF);
            Assert.Equal("TFRDs", m_source.DatasetNameTFRD);
            // Both category nodes, NITF and TFRD, exist even though no TFRD is loaded.
            Assert.Equal(new[] { "NITF", "TFRD" }, m_source.ISDViewModels.Select(c => c.ISDType));
            Assert.Equal(new ImageSupportDataViewModel[] { nitf21, nsif }, m_source.ISDViewModels[0].ISDViewModels);
            Assert.Equal("NITFs", m_source.NITFISDViewModels.Single().Name);
            Assert.Empty(m_source.TFRDISDViewModels.Single().ISDTFRDViewModels);
            Assert.Contains("NITFISDViewModels", changes);

            // Removal clears the ISD's segment tree to null, and a second removal of the same ISD
            // returns false.
            Assert.True(m_source.RemoveISD(nitf21));
            Assert.False(m_source.IsLoadedISD(nitf21));
            Assert.True(m_source.IsLoadedISD(nsif));
            Assert.False(m_source.RemoveISD(nitf21));
            Assert.Null(nitf21.StdDataSegmentViewModels);
            Assert.Equal(new[] { nsif }, m_source.NITFISDViewModels.Single().ISDNITFViewModels);
        }

        [Fact]
        public void KeepsItsAllowedOperationsAndTellsOfSelection()
        {
            ISDViewModelNITF isd = TestData.Load(m_source, "nitf21.ntf");
            List<string> changes = new List<string>();
            isd.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
            ICommand remove = new TestCommand();

            // The entry with a null command is dropped.
            Assert.True(isd.SetAllowedOperations(new Dictionary<string, ICommand> { { ISDViewModelCnst.OPER_NITF_REMOVE_FROM_SYS, remove }, { "none", null } }));
            Dictionary<string, ICommand> operations = new Dictionary<string, ICommand> { { "old", remove } };
            // The ref dictionary is replaced: its "old" entry is gone afterwards and only the
            // stored operation remains.
            isd.GetAllowedOperations(ref operations);
            isd.IsSelected = true;

            Assert.Equal(new[] { ISDViewModelCnst.OPER_NITF_REMOVE_FROM_SYS }, operations.Keys);
            Assert.Same(remove, operations[ISDViewModelCnst.OPER_NITF_REMOVE_FROM_SYS]);
            Assert.True(isd.IsSelected);
            // Setting and getting operations raise no property change, and selecting raises only
            // IsSelected.
            Assert.Equal(new[] { "IsSelected" }, changes);
        }
    }
}
