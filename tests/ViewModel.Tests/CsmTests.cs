/*
 * Checks the view models over the installed plugin: the plugin list with its metadata rows, then
 * the sensor models, library names, sensor types and mensuration flags of image segments from
 * loaded NITF and NSIF test files. A segment yields the model only with a usable RPC00B, and
 * out-of-range indexes or unmatched IDs fail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ESRI.SensorModel.CSM.ViewModel;
using Xunit;

namespace ViewModel.Tests
{
    public class CsmTests
    {
        private const string MODEL = "RPC_SENSOR_MODEL";

        /// <summary>
        /// xUnit creates a new instance for each test, so every test reads from its own source.
        /// </summary>
        private readonly DataSrcISDViewModel m_source = new DataSrcISDViewModel();

        [Fact]
        public void ListsTheInstalledPluginWithItsMetadata()
        {
            CsmPluginInfoViewModelCollection plugins = m_source.CSMPluginsInfo.Single();
            CsmPluginInfoViewModel plugin = plugins.CsmPluginInfoViewModels.Single();
            string library = typeof(Csm.Plugin).Assembly.Location;

            Assert.Equal("CSM Plugins", plugins.Name);
            Assert.Equal("RPC_PLUGIN", plugin.PluginName);
            List<ICsmPluginDataFieldViewModel> rows = plugin.CsmPluginMetadata;
            Assert.Equal(new[] { "Category", "Library Directory", "Library Name", "Manufacturer", "Plugin Release Date", "Sensor Models", "Sensor Type" },
                         rows.Select(r => r.FieldName));
            // Only the first five rows are plain value rows; row 5 is the sensor-model list and
            // row 6 is checked separately.
            Assert.Equal(new[] { "RPC", Path.GetDirectoryName(library), Path.GetFileName(library), "CSM stand-in", "20261214" },
                         rows.Take(5).Cast<CsmPluginDataFieldViewModel>().Select(r => r.FieldValue));
            Assert.Equal(new[] { MODEL }, ((CsmPluginDataFieldViewModelSensorModels)rows[5]).SensorModels);
            Assert.Equal("EO/IR/SAR", ((CsmPluginDataFieldViewModel)rows[6]).FieldValue);
        }

        [Fact]
        public void NamesTheSensorModelsOfAnImageSegmentWithRPC00B()
        {
            ISDViewModelNITF isd = TestData.Load(m_source, "nitf21.ntf");
            ISDViewModelInfo info = new ISDViewModelInfo(isd);
            List<string> models, dlls;
            string file, id;

            Assert.Equal(new[] { MODEL }, info.GetAvailableSensorModels(0));
            // The DLL name is the file name of the plugin class's assembly location.
            Assert.Equal(new[] { "Csm.dll" }, info.GetSensorModelDLLNames(0));
            Assert.True(info.GetImageSegmentInformation(0, out models, out dlls, out file, out id));
            Assert.Equal(new[] { MODEL }, models);
            Assert.Equal(new[] { "Csm.dll" }, dlls);
            Assert.Equal("nitf21.ntf", file);
            Assert.Equal("FIRSTIMG", id);
            // A valid segment with no buildable model gives an empty list, while index 2, past the
            // segments, gives null.
            Assert.Empty(info.GetAvailableSensorModels(1));
            Assert.Null(info.GetAvailableSensorModels(2));

            NITFStdDataSegmentViewModel[] segments = TestData.Segments(isd);
            Assert.EndsWith("Available Community Sensor Model(s):\n- sensor model: " + MODEL + " | plugin dll: Csm.dll", segments[1].DefaultToolTip);
            Assert.EndsWith("Available Sensor Model(s): NONE", segments[2].DefaultToolTip);
        }

        [Fact]
        public void GivesTheSensorTypeOfTheImageSegmentsModel()
        {
            ISDViewModelInfo info = new ISDViewModelInfo(TestData.Load(m_source, "nitf21.ntf"));

            Assert.Equal("EO", info.GetSensorType(0));
            Assert.Equal("EO", info.GetSensorType("FIRSTIMG"));
            // No model can be built here, so the fallback UNKNOWN is returned instead of a
            // plugin's type.
            Assert.Equal("UNKNOWN", info.GetSensorType(1));
            Assert.Equal("UNKNOWN", info.GetSensorType("NOSUCHIMG"));
        }

        [Fact]
        public void GivesTheMensurationCapabilitiesOfAModel()
        {
            ISDViewModelInfo nitf = new ISDViewModelInfo(TestData.Load(m_source, "nitf21.ntf"));
            ISDViewModelInfo nsif = new ISDViewModelInfo(TestData.Load(m_source, "nsif10.nsf"));
            // shadow starts true so the next assertion shows the method clears it; the RPC model
            // never knows an illumination direction.
            bool error = false, mono = false, multi = false, shadow = true, stereo = false;

            Assert.True(nitf.GetMensurationCapabilities(ref error, ref mono, ref multi, ref shadow, ref stereo, 0, MODEL));
            Assert.Equal(new[] { true, true, true, false, true }, new[] { error, mono, multi, shadow, stereo });
            // The flags left by the previous call are reset, and error turns false, so this
            // segment's RPC00B error fields must both read zero or fail to parse.
            Assert.True(nsif.GetMensurationCapabilities(ref error, ref mono, ref multi, ref shadow, ref stereo, "NSIFIMG", MODEL));
            Assert.False(error);
            // No model is constructible from this segment, so it returns false after resetting the
            // flags left true by the last call.
            Assert.False(nitf.GetMensurationCapabilities(ref error, ref mono, ref multi, ref shadow, ref stereo, "CLOUDIMG", MODEL));
            Assert.Equal(new[] { false, false, false, false, false }, new[] { error, mono, multi, shadow, stereo });
            // A blank model name, trimmed to empty, throws before any flag is touched.
            Assert.Throws<ArgumentException>(() => nitf.GetMensurationCapabilities(ref error, ref mono, ref multi, ref shadow, ref stereo, 0, " "));
            Assert.Throws<ArgumentException>(() => nitf.GetMensurationCapabilities(ref error, ref mono, ref multi, ref shadow, ref stereo, 2, MODEL));
        }
    }
}
