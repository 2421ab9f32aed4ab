// Stand-in for one installed CSM plugin (part of the CSM stand-in in stubs/Csm): an RPC sensor
// model built from a segment's RPC00B tagged record extension.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Csm
{
    /// <summary>
    /// Offers one model, built only from the first RPC00B TRE that is at least 1041 chars long and
    /// starts with SUCCESS '1'; the model has covariance when either 7-char error field parses
    /// above zero, no illumination direction, and a sensor type mapped from the image category,
    /// UNKNOWN if unmatched.
    /// </summary>
    public sealed class RpcPlugin : Plugin
    {
        public const string MODEL_NAME = "RPC_SENSOR_MODEL";

        // RPC00B: SUCCESS (1), ERR_BIAS (7), ERR_RAND (7), then offsets, scales and the 4 x 20
        // coefficients, 1041 bytes in all.
        private const int RPC00B_LENGTH = 1041;

        public override string PluginName { get { return "RPC_PLUGIN"; } }

        public override string Manufacturer { get { return "CSM stand-in"; } }

        public override string ReleaseDate { get { return "20261214"; } }

        public override string Description { get { return "Rational polynomial camera model from the RPC00B TRE."; } }

        public override string SensorCategory { get { return "RPC"; } }

        public override string SensorType { get { return "EO/IR/SAR"; } }

        public override List<string> ModelNames { get { return new List<string> { MODEL_NAME }; } }

        public override bool CanModelBeConstructedFromISD(string modelName, Isd isd)
        {
            return modelName == MODEL_NAME && FindRpc(isd) != null;
        }

        public override RasterGM ConstructModelFromISD(string modelName, Isd isd)
        {
            string rpc = (modelName == MODEL_NAME) ? FindRpc(isd) : null;
            if (rpc == null)
            {
                throw new ArgumentException("ERROR: the model cannot be constructed from this ISD.");
            }
            bool hasCovariance = ReadNumber(rpc, 1, 7) > 0 || ReadNumber(rpc, 8, 7) > 0;
            return new RasterGM(SensorTypeOf(isd.ImageCategory), hasCovariance, null);
        }

        // The data of the first RPC00B whose SUCCESS is 1, else null.
        private static string FindRpc(Isd isd)
        {
            if (isd != null && isd.Tres != null)
            {
                foreach (KeyValuePair<string, string> tre in isd.Tres)
                {
                    if (tre.Key == "RPC00B" && tre.Value != null && tre.Value.Length >= RPC00B_LENGTH && tre.Value[0] == '1')
                    {
                        return tre.Value;
                    }
                }
            }
            return null;
        }

        private static double ReadNumber(string data, int offset, int length)
        {
            double value;
            return double.TryParse(data.Substring(offset, length), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0.0;
        }

        private static string SensorTypeOf(string imageCategory)
        {
            switch ((imageCategory ?? "").Trim())
            {
                case "VIS":
                case "MS":
                case "HS":
                case "PAN":
                    return "EO";
                case "IR":
                case "MWIR":
                case "LWIR":
                    return "IR";
                case "SL":
                case "SAR":
                    return "SAR";
                default:
                    return "UNKNOWN";
            }
        }
    }
}
