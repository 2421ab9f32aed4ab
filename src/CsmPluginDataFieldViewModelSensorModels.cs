using System;
using System.Collections.Generic;

namespace ESRI.SensorModel.CSM.ViewModel
{
   /// <summary>
   /// Holds the sensor model names one CSM plugin can produce. A constructed instance always holds
   /// at least one trimmed, non-empty name.
   /// </summary>
   public sealed class CsmPluginDataFieldViewModelSensorModels : ICsmPluginDataFieldViewModel
   {
      #region Private Attributes

      /// <summary>
      /// A list of sensor model names associates to this particular CSM Plugin.
      /// </summary>
      private List<string> m_sensorNames = new List<string>();

      #endregion

      #region Constructor(s)

      /// <summary>
      /// This constructor is hidden.
      /// </summary>
      private CsmPluginDataFieldViewModelSensorModels()
      {
      }

      /// <summary>
      /// Creates a <c>CsmPluginDataFieldViewModelSensorModels</c>  instance using the input sensor model name collection.
      /// </summary>
      /// <param name="aSensorModelNames">
      /// A list of sensor model names.
      /// </param>
      /// <exception cref="ArgumentException">
      /// Thrown when an invalid input parameter was detected.
      /// </exception>
      public CsmPluginDataFieldViewModelSensorModels(List<string> aSensorModelNames)
      {
         // A null or empty list throws. Any null or whitespace-only entry also throws, even after
         // valid names before it were kept.
         if( (aSensorModelNames != null) &&
             (aSensorModelNames.Count > 0) &&
             (null != m_sensorNames) )
         {
            m_sensorNames.Clear();
            bool lValidString = true;
            string lTmpString = null;
            // The loop stops at the first blank entry. lValidString then stays false and control
            // falls through to the throw.
            for(int i=0; ((i < aSensorModelNames.Count) && (false != lValidString)); i++)
            {
               lTmpString = (null != aSensorModelNames[i]) ? aSensorModelNames[i].Trim() : "";
               // The assignment inside the condition is deliberate. It records each entry's
               // validity for both the loop test and the final check.
               if(lValidString = (lTmpString.Length > 0))
               {
                  m_sensorNames.Add(lTmpString);
               }
            }
            if(true == lValidString)
            {
               return;
            }
         }
         throw ( new System.ArgumentException("ERROR: Invalid input parameter.") );
      }
      #endregion

      #region ICsmPluginDataFieldViewModel

      /// <summary>
      /// An integer value indicating the number of sensor model(s) that this particular CSM plugin may produce.
      /// </summary>
      public int Count
      { 
         get 
         {
            if(null == m_sensorNames)
            {
               return 0;
            }
            return m_sensorNames.Count;
         }
         private set {}
      }

      /// <summary>
      /// A string describing this <c>CsmPluginDataFieldViewModelSensorModels</c> attribute.
      /// </summary>
      public string FieldDescription
      { 
         get
         {
            // For example, three names give "Total number of sensor models = 3.".
            string lDescription = "Total number of sensor models = ";
            lDescription += Count;
            lDescription += ".";
            return lDescription;
         }
         private set {}
      }

      /// <summary>
      /// A string identifying this <c>CsmPluginDataFieldViewModelSensorModels</c> attribute.
      /// </summary>
      public string FieldName
      { 
         get
         {
            return ISDViewModelCnst.STR_SENSOR_MODELS;
         }
         private set {}
      }

      /// <summary>
      /// A list of sensor model names associates to this particular CSM Plugin.
      /// </summary>
      public List<string> SensorModels
      { 
         get
         {
            // A new list is returned on each call, so callers can edit it without changing this
            // instance.
            List<string> lSensorModelList = new List<string>();
            if( (m_sensorNames != null) && (lSensorModelList != null) )
            {
               lSensorModelList.Clear();
               for(int i=0; i < m_sensorNames.Count; i++)
               {
                  lSensorModelList.Add(m_sensorNames[i]);
               }
               return lSensorModelList;
            }
            return null;
         }
         private set {}
      }
      #endregion
   }
}
