// Stand-in for the CSM API's raster geometric model (part of the CSM stand-in in stubs/Csm).
namespace Csm
{
    /// <summary>
    /// A constructed sensor model, reduced to what the model layer asks of it.
    /// </summary>
    public class RasterGM
    {
        public RasterGM(string sensorType, bool hasCovariance, double[] illuminationDirection)
        {
            SensorType = sensorType;
            HasCovariance = hasCovariance;
            IlluminationDirection = illuminationDirection;
        }

        public string SensorType { get; private set; }

        public bool HasCovariance { get; private set; }

        /// <summary>
        /// The direction of illumination at the sensor, or null when the model does not know it.
        /// </summary>
        public double[] IlluminationDirection { get; private set; }
    }
}
