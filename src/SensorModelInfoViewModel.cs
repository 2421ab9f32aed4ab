/*
 * Holds a sensor model name and the name of the DLL that contains it, both trimmed when the object
 * is constructed. The sensor model name is required and the DLL name is optional.
 */
using System;

namespace ESRI.SensorModel.CSM.ViewModel
{
    public class SensorModelInfoViewModel
    {
        private string m_containerDLLName;
        private string m_sensorModelName;

        private SensorModelInfoViewModel()
        {
        }

        public SensorModelInfoViewModel(string aContainerDLLName, string aSensorModelName)
        {
            string containerDLLName = aContainerDLLName != null ? aContainerDLLName.Trim() : "";
            string sensorModelName = aSensorModelName != null ? aSensorModelName.Trim() : "";

            // A null or whitespace-only sensor model name throws; for example ("", "  ") fails,
            // while ("", "M") succeeds.
            if (sensorModelName.Length > 0)
            {
                m_sensorModelName = sensorModelName;

                // A blank DLL name leaves m_containerDLLName null rather than empty, so
                // ContainerDLLName returns null in that case.
                if (containerDLLName.Length > 0)
                {
                    m_containerDLLName = containerDLLName;
                }
            }
            else
            {
                throw new ArgumentException("ERROR: Invalid/null input sensor model name.");
            }
        }

        public string ContainerDLLName {
            get { return m_containerDLLName; }
            private set { ; }
        }

        public string SensorModelName {
            get { return m_sensorModelName; }
            private set { ; }
        }
    }
}
