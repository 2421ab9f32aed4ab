/*
 * Describes one data field of image support data for display: its name, tag, value, sizes, source
 * data type, description and flags. One constructor builds an ordinary field and requires a
 * non-blank name, tag and source type. The other wraps an unprocessed raw data stream and fills in
 * a default name and tag. The getters expose the stored values, Serialization renders them as one
 * line, and Cleanup clears them, after which Serialization yields an empty string.
 */
using System;
using System.Collections.Generic;

namespace ESRI.SensorModel.CSM.ViewModel
{
   public class DataFieldViewModel : IDataFieldViewModel
   {
      #region Private Attributes

      /// <summary>
      /// Stays -1 unless the constructor is given a non-negative index, so -1 means no assigned
      /// position.
      /// </summary>
      protected int m_assignedFieldIndex = -1;

      /// <summary>
      /// Kept when the given description is null or only whitespace.
      /// </summary>
      protected string m_fieldDescription = "Description not available.";

      protected string m_fieldValue = "";

      /// <summary>
      /// Written only through MatchText; Cleanup leaves it unchanged.
      /// </summary>
      private string m_matchText;
      #endregion

      #region Protected Attributes

      protected bool m_containsBinaryData;

      protected bool m_isEditable;

      protected bool m_isUnprocessedDataStream;

      protected int m_fieldSize;

      protected int m_maxFieldSize;
      
      protected string m_fieldName;

      protected string m_fieldTag;

      protected string m_srcDataType;

      /// <summary>
      /// If not null or empty, it contains the tool tip.  
      /// </summary>
      protected string m_toolTip;

      /// <summary>
      /// If <c>true</c>, this DataFieldViewModel has been called its Cleanup method and does not contain valid data members.
      /// </summary>
      private bool m_DataFieldViewModelCleaned;
     
      /// <summary>
      /// Set by whichever constructor succeeds and required by Serialization; Cleanup resets it.
      /// </summary>
      private bool m_isValid;
      #endregion

      #region Constructor(s)

      /// <summary>
      /// This constructor is hidden.
      /// </summary>
      protected DataFieldViewModel()
      {
      }

      public DataFieldViewModel(bool aContainsBinaryData, 
                                bool aIsEditable, 
                                int aActualSize, 
                                int aAssignedFieldIndex, 
                                int aMaxFieldSize, 
                                string aFieldDescription, 
                                string aFieldName, 
                                string aFieldTag, 
                                string aFieldValue, 
                                string aSrcDataType)
      {
         m_containsBinaryData = aContainsBinaryData;
         m_fieldSize = aActualSize;
         m_isEditable = aIsEditable;
         m_maxFieldSize = aMaxFieldSize;
         // The description is trimmed and replaces the default only when something remains, so "
         // " leaves "Description not available.".
         string lTmpStr = (null != aFieldDescription) ? aFieldDescription.Trim() : "";
         if(aAssignedFieldIndex >= 0)
         {
            m_assignedFieldIndex = aAssignedFieldIndex;
         }
         if(lTmpStr.Length > 0)
         {
            m_fieldDescription = lTmpStr;
         }
         // Name, tag and source type are trimmed, but the value is stored as given, so leading or
         // trailing spaces in field data survive.
         m_fieldName = (null != aFieldName) ? aFieldName.Trim() : "";
         m_fieldTag = (null != aFieldTag) ? aFieldTag.Trim() : "";
         m_srcDataType = (null != aSrcDataType) ? aSrcDataType.Trim() : "";
         if(null != aFieldValue)
         {
            m_fieldValue = aFieldValue;
         }
         // The assignment records validity before the check, so a field with name "N" and tag "T"
         // but a blank source type throws an ArgumentException here.
         if( (m_isValid = ((m_fieldName.Length > 0) && (m_fieldTag.Length > 0) && (m_srcDataType.Length > 0))) == false)
         {
            throw new System.ArgumentException("ERROR: One or more DataFieldViewModel input parameters are invalid.");
         }
      }

      public DataFieldViewModel(bool aContainsBinaryData, 
                                string aDataName, 
                                string aDataTag, 
                                string aRawDataStream, 
                                string aRawDataStreamDesc,
                                string aSrcDataType)
      {
         // Only a non-null, non-empty stream is accepted; FieldSize and MaxFieldSize both become
         // its length, so a 12-character stream gives 12 for each.
         if ((m_fieldValue = aRawDataStream) != null)
         {
            if ((m_fieldSize = m_fieldValue.Length) > 0)
            {
               m_containsBinaryData = aContainsBinaryData;
               m_isUnprocessedDataStream = true;
               m_maxFieldSize = m_fieldSize;
               string lTmpStr = (null != aRawDataStreamDesc) ? aRawDataStreamDesc.Trim() : "";
               if (lTmpStr.Length > 0)
               {
                  m_fieldDescription = lTmpStr;
               }
               lTmpStr = (null != aDataName) ? aDataName.Trim() : "";
               // A blank name or tag falls back to the fixed unprocessed-stream name and data tag
               // constants instead of failing; only the source type must be supplied.
               m_fieldName = (lTmpStr.Length > 0) ? lTmpStr : ISDViewModelCnst.STR_UNPROCESSED_DATA_STREAM;
               lTmpStr = (null != aDataTag) ? aDataTag.Trim() : "";
               m_fieldTag = (lTmpStr.Length > 0) ? lTmpStr : ISDViewModelCnst.STR_DATA;
               m_srcDataType = (null != aSrcDataType) ? aSrcDataType.Trim() : "";
               if ((m_isValid = (m_srcDataType.Length > 0)) != false)
               {
                  return;
               }
            }
         }
         throw new System.ArgumentException("ERROR: One or more invalid input parameters.");
      }
      #endregion

      #region IDataFieldViewModel Attributes

      public bool BinaryData
      {
         get
         {
            return m_containsBinaryData;
         }
         private set {}
      }

      /// <summary>
      /// Same value as FieldName, exposed under the interface's name.
      /// </summary>
      public string DataFieldName
      {
         get
         {
            return FieldName;
         }
         private set {}
      }

      /// <summary>
      /// Always null: a plain field has no sub-fields.
      /// </summary>
      public List<IDataFieldViewModel> DataFieldViewModelSubdataset
      {
         get
         {
            return null;
         }
         private set {}
      }

      /// <summary>
      /// Falls back to the description until a non-blank tool tip is set. The setter ignores blank
      /// values, so a tool tip once set is cleared only by Cleanup, after which this returns null.
      /// </summary>
      public string DefaultToolTip
      {
         get
         {
            if (m_toolTip == null)
            {
               return m_fieldDescription;
            }
            return m_toolTip;
         }
         internal set
         {
            string lTmpStr = (null != value) ? value.Trim() : "";
            if (lTmpStr.Length > 0)
            {
               m_toolTip = lTmpStr;
            }
         }
      }

      public string FieldDescription
      {
         get
         {
            return m_fieldDescription;
         }
         private set {}
      }

      public int FieldIndex
      {
         get
         {
            return m_assignedFieldIndex;
         }
         private set {}
      }

      public string FieldName
      {
         get
         {
            return m_fieldName;
         }
         private set {}
      }

      public int FieldSize
      {
         get
         {
            return m_fieldSize;
         }
         private set {}
      }

      public string FieldTag
      {
         get
         {
            return m_fieldTag;
         }
         private set {}
      }

      public string FieldValue
      {
         get
         {
            return m_fieldValue;
         }
         private set {}
      }

      public bool IsEditable
      {
         get
         {
            return m_isEditable;
         }
         private set {}
      }

      public bool IsUnprocessedDataStream
      {
         get
         {
            return m_isUnprocessedDataStream;
         }
         private set {}
      }

      /// <summary>
      /// The search text last applied to this field by the query commands; the view highlights it.
      /// </summary>
      public string MatchText
      {
         get
         {
            return m_matchText;
         }
         set
         {
            m_matchText = value;
         }
      }

      public int MaxFieldSize
      {
         get
         {
            return m_maxFieldSize;
         }
         private set {}
      }

      public virtual string Serialization
      {
         get
         {
            if( (false == m_DataFieldViewModelCleaned) && m_isValid)
            {
               // Each part is a constant prefix, the value and a closing quote; a null or empty
               // value is shown as the empty-string constant so the value part is still written.
               return ISDViewModelCnst.STR_DISP_OUTPUT_FIELD + m_fieldTag + "\" "
                                + ISDViewModelCnst.STR_DISP_OUTPUT_NAME + m_fieldName + "\" "
                                + ISDViewModelCnst.STR_DISP_OUTPUT_SIZE + m_fieldSize + "\" "
                                + ISDViewModelCnst.STR_DISP_OUTPUT_VALUE + ((m_fieldValue != null) && (m_fieldValue.Length > 0) ? m_fieldValue : ISDViewModelCnst.STR_DISP_EMPTY_STR) + "\"";
            }
            return "";
         }
         private set {}
      }

      public string SrcDataType
      {
         get
         {
            return m_srcDataType;
         }
         private set {}
      }
      #endregion

      #region Public Attributes

      /// <summary>
      /// The "universally unique" identification number for this DataFieldViewModel object.
      /// </summary>        
      private Guid m_dataFieldViewModelUniqueID = Guid.NewGuid();


      /// <summary>
      /// A Universally Unique Identifier, UUID (e.g., 123e4567-e89b-12d3-a456-426655440000),
      /// of this DataFieldViewModel object.
      /// </summary>
      public string UniqueIdentifier
      {
         // Fixed at construction by Guid.NewGuid, so each instance has its own value and it
         // survives Cleanup.
         get { return m_dataFieldViewModelUniqueID.ToString(); }
         private set { }
      }
      #endregion

      #region Destructor(s)

      /// <summary>
      /// Clears the descriptive data and marks the object cleaned, so a second call does nothing
      /// and Serialization and ToString return an empty string afterwards. BinaryData, FieldIndex,
      /// IsUnprocessedDataStream, MatchText and UniqueIdentifier keep their values.
      /// </summary>
      public virtual void Cleanup()
      {
         if( false == m_DataFieldViewModelCleaned)
         {
            m_fieldDescription = null;
            m_fieldName = null;
            m_fieldSize = 0;
            m_fieldTag = null;
            m_fieldValue = null;
            m_isEditable = false;
            m_isValid = false;
            m_maxFieldSize = 0;
            m_srcDataType = null;
            m_toolTip = null;
            m_DataFieldViewModelCleaned = true;
         }
      }
      #endregion

      #region Overriden System.Object Methods

      /// <returns>
      /// Returns a string containing a serialization of this DataFieldViewModel object.
      /// </returns>
      public override string ToString()
      {
         return Serialization;
      }
      #endregion
   }
}
