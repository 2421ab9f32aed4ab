// Stand-in for the CSM (Community Sensor Model) API's plugin registry. The real API is native
// outside code that cannot be had here; this small replacement keeps only what the model calls.
using System.Collections.Generic;

namespace Csm
{
    /// <summary>
    /// A sensor-model plugin: its description, the models it offers, and whether and how it builds
    /// one of them from an image's support data.
    /// </summary>
    public abstract class Plugin
    {
        private static readonly List<Plugin> s_installed = new List<Plugin> { new RpcPlugin() };

        /// <summary>
        /// The installed plugins: here, the stand-in's one RPC plugin.
        /// </summary>
        public static List<Plugin> GetList()
        {
            return new List<Plugin>(s_installed);
        }

        public abstract string PluginName { get; }

        public abstract string Manufacturer { get; }

        public abstract string ReleaseDate { get; }

        public abstract string Description { get; }

        public abstract string SensorCategory { get; }

        public abstract string SensorType { get; }

        public abstract List<string> ModelNames { get; }

        public abstract bool CanModelBeConstructedFromISD(string modelName, Isd isd);

        /// <summary>
        /// Builds the named model; throws System.ArgumentException when it cannot be built.
        /// </summary>
        public abstract RasterGM ConstructModelFromISD(string modelName, Isd isd);
    }
}
