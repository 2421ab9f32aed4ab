namespace ESRI.SensorModel.CSM.Model
{
    /// <summary>
    /// Base of one piece of image support data metadata: a standard data segment or a tagged
    /// record extension.
    /// </summary>
    public abstract class ISDMetadataModel
    {
        internal ISDMetadataModel()
        {
        }

        public abstract int GetMetadataTypeCode();

        public abstract string GetMetadataType();
    }
}
