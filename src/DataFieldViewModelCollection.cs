/*
 * Groups the data field view models that share one source data type, named by the collection
 * header, under a data group ID. Add accepts a field only when its trimmed source type matches the
 * header and records the tag of each binary field in a side dictionary; Remove keeps that
 * dictionary in step. BinaryFields, DataFieldViewModels and NumberOfFields read the current state.
 * Cleanup cleans every field and drops both containers, after which the getters return empty
 * results and Add returns false.
 */
using System;
using System.Collections.Generic;

namespace ESRI.SensorModel.CSM.ViewModel
{
   public class DataFieldViewModelCollection
   {
      #region Protected Attributes

      /// <summary>
      /// If <c>true</c>, this DataFieldViewModelCollection has been called its Cleanup method and does not contain valid data members.
      /// </summary>
      protected bool m_DataFieldViewModelCollectionCleaned;

      protected string m_collectionHeader;

      protected string m_dataGroupID;

      /// <summary>
      /// Tag of each binary field, stored as both key and value, so a tag shared by two binary
      /// fields is recorded once.
      /// </summary>
      protected Dictionary<string, string> m_binaryDataFields = new Dictionary<string, string>();

      protected List<DataFieldViewModel> m_dataFieldVMCollection = new List<DataFieldViewModel>();
      #endregion 

      #region Constructor(s)

      /// <summary>
      /// This constructor is hidden.
      /// </summary>
      protected DataFieldViewModelCollection()
      {
      }

      /// <summary>
      /// Header and group ID are trimmed, and either being null or blank throws, so every
      /// constructed collection has both.
      /// </summary>
      internal DataFieldViewModelCollection(string aCollectionHeader, string aDataGroupID)
      {
         m_collectionHeader = (null != aCollectionHeader) ? aCollectionHeader.Trim() : null;
         m_dataGroupID = (null != aDataGroupID) ? aDataGroupID.Trim() : null;
         if( (null != m_collectionHeader) && (m_collectionHeader.Length > 0) &&
             (null != m_dataGroupID) && (m_dataGroupID.Length > 0) )
         {
            return;
         }
         throw new System.ArgumentException("ERROR: Invalid/null collection header and/or data group ID string.");
      }
      #endregion // Constructor(s)

      #region Public Attributes

      /// <summary>
      /// A string identifying this particular instance of <c>DataFieldViewModelCollection</c>.
      /// </summary>
      public string CollectionHeader
      {
         get
         {
            return m_collectionHeader;
         }
         private set {}
      }

      public List<string> BinaryFields
      {
         get
         {
            // A fresh list of the binary tags on each call; empty, not null, once cleaned.
            List<string> lBinarySubdataField = new List<string>();
            if ((false == m_DataFieldViewModelCollectionCleaned) && (null != m_binaryDataFields))
            {
               foreach (string s in m_binaryDataFields.Keys)
               {
                  lBinarySubdataField.Add(s);
               }
            }
            return lBinarySubdataField;
         }
         private set {}
      }

      /// <summary>
      /// True, if this data field view model collection object contains at least one binary field name; otherwise, false.
      /// </summary>
      public bool ContainsBinaryFields
      {
         get
         {
            if ((false == m_DataFieldViewModelCollectionCleaned) && (null != m_binaryDataFields))
            {
               if (m_binaryDataFields.Count > 0)
               {
                  return true;
               }
            }
            return false;
         }
         private set {}
      }

      public List<DataFieldViewModel> DataFieldViewModels
      {
         get
         {
            // Shallow copy: the list is new, but the field objects are the ones this collection
            // holds and will clean.
            List<DataFieldViewModel> lDataFieldVMCollection = new List<DataFieldViewModel>();
            if((false == m_DataFieldViewModelCollectionCleaned) && (m_dataFieldVMCollection != null)) 
            {
               for (int i = 0; i < m_dataFieldVMCollection.Count; i++)
               {
                  lDataFieldVMCollection.Add(m_dataFieldVMCollection[i]);
               }
            }
            return lDataFieldVMCollection;
         }
         private set {}
      }

      public string DataGroupID
      {
         get
         {
            return m_dataGroupID;
         }
         private set {}
      }

      /// <summary>
      /// The total number of data fields contained in this DataFieldViewModelCollection object.
      /// </summary>
      public int NumberOfFields
      {
         get
         {
            if( (true == m_DataFieldViewModelCollectionCleaned) || (m_dataFieldVMCollection == null) )
            {
               return 0;
            }
            return m_dataFieldVMCollection.Count;
         }
         private set {}
      }
      #endregion

      #region Public Methods

      public virtual bool Add(DataFieldViewModel aDataFieldVM)
      {
         if(false == m_DataFieldViewModelCollectionCleaned)
         {
            string lDataFieldTagInDataFieldModel = null;
            string lSrcDataType = (null != aDataFieldVM) ? aDataFieldVM.SrcDataType : null;
            if (null != lSrcDataType)
            {
               lSrcDataType = lSrcDataType.Trim();
            }
            // CompareTo makes a case-sensitive, culture-aware comparison with the header, so a
            // field with source type " TRE " joins a collection headed "TRE", while "tre" is
            // rejected.
            if ((null != lSrcDataType) && (lSrcDataType.CompareTo(m_collectionHeader) == 0))
            {
               if ((lDataFieldTagInDataFieldModel = aDataFieldVM.FieldTag) != null)
               {
                  // The same instance is not checked for, so adding it twice stores it twice.
                  m_dataFieldVMCollection.Add(aDataFieldVM);
                  if (aDataFieldVM.BinaryData && (false == m_binaryDataFields.ContainsKey(lDataFieldTagInDataFieldModel)))
                  {
                     m_binaryDataFields.Add(lDataFieldTagInDataFieldModel, lDataFieldTagInDataFieldModel);
                  }
                  return true;
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Cleans each contained field too, so field objects obtained earlier from this collection
      /// are emptied as well; the flag makes repeated calls harmless.
      /// </summary>
      public virtual void Cleanup()
      {
         if (false == m_DataFieldViewModelCollectionCleaned)
         {
            if (null != m_binaryDataFields)
            {
               m_binaryDataFields.Clear();
               m_binaryDataFields = null;
            }
            for (int i = 0; i < m_dataFieldVMCollection.Count; i++)
            {
               m_dataFieldVMCollection[i].Cleanup();
            }
            m_dataFieldVMCollection.Clear();
            m_collectionHeader = null;
            m_dataFieldVMCollection = null;
            m_dataGroupID = null;
            m_DataFieldViewModelCollectionCleaned = true;
         }
      }

      public virtual bool Remove(DataFieldViewModel aDataFieldVM)
      {
         // Remove the selected field from the list
         string strName = (null != aDataFieldVM) ? aDataFieldVM.FieldTag : null;
         if ((null != aDataFieldVM) && (null != strName))
         {
            // The cleaned flag is tested first, so Count is never read on the list that Cleanup
            // set to null. Contains and Remove compare by reference, as DataFieldViewModel does
            // not override Equals.
            if ((false == m_DataFieldViewModelCollectionCleaned) && 
                (m_dataFieldVMCollection.Count > 0) &&
                m_dataFieldVMCollection.Contains(aDataFieldVM))
            {
                m_dataFieldVMCollection.Remove(aDataFieldVM);

                // Update list of data fields containing binary data; the tag stays while another
                // binary field holds it.
                if (m_binaryDataFields.ContainsKey(strName) &&
                    !m_dataFieldVMCollection.Exists(f => f.BinaryData && f.FieldTag == strName))
                {
                    m_binaryDataFields.Remove(strName);
                }
            }
            // Returns true for any non-null field with a tag, whether or not it was in the
            // collection and even after Cleanup.
            return true;
         }
         return false;
      }
      #endregion // Public Methods
   }
}
