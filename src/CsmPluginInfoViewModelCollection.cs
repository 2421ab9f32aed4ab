/*
 * Holds the plugin info view models shown under one collection heading, copying the non-null
 * entries from the caller's list at construction. Count, Name and CsmPluginInfoViewModels read
 * that private list. Cleanup cleans each entry and drops the list, after which Count is 0 and the
 * other two getters return null.
 */
using System.Collections.Generic;

namespace ESRI.SensorModel.CSM.ViewModel
{
   public sealed class CsmPluginInfoViewModelCollection
   {
      #region Private Attributes

      private List<CsmPluginInfoViewModel> m_CsmPluginInfoViewModelList = new List<CsmPluginInfoViewModel>();
      
      /// <summary>
      /// Fixed heading text; Name exposes it only while the collection holds at least one entry.
      /// </summary>
      private string m_collectionName = ISDViewModelCnst.STR_CSM_PLUGINS_NAME;
      #endregion

      #region Constructor(s)

      /// <summary>
      /// This constructor is hidden.
      /// </summary>
      private CsmPluginInfoViewModelCollection()
      {
      }

      /// <summary>
      /// A null argument is not rejected and simply leaves the collection empty. Null entries are
      /// skipped, so a list of {a, null, b} gives Count 2.
      /// </summary>
      public CsmPluginInfoViewModelCollection(List<CsmPluginInfoViewModel> aCsmPluginInfoViewModelList)
      {
         if( (null != aCsmPluginInfoViewModelList) &&
             (null != m_CsmPluginInfoViewModelList) )
         {
            m_CsmPluginInfoViewModelList.Clear();
            for(int i = 0; i < aCsmPluginInfoViewModelList.Count; i++)
            {
               if(aCsmPluginInfoViewModelList[i] != null)
               {
                  m_CsmPluginInfoViewModelList.Add(aCsmPluginInfoViewModelList[i]);
               }
            }
         }
      }
      #endregion

      #region Public Attributes

      public int Count
      { 
         get 
         {
            if(m_CsmPluginInfoViewModelList == null)
            {
               return 0;
            }
            return m_CsmPluginInfoViewModelList.Count;
         }
         private set {}
      }

      public string Name
      { 
         get
         {
            // Returns null for an empty or cleaned-up collection, so a caller can tell there is no
            // heading to show.
            if((null != m_CsmPluginInfoViewModelList) && (m_CsmPluginInfoViewModelList.Count > 0))
            {
               return m_collectionName;
            }
            return null;
         }
         private set {}
      }

      public List<CsmPluginInfoViewModel> CsmPluginInfoViewModels
      { 
         get
         {
            // Builds a new list on each call, so a caller may reorder or clear it without touching
            // this collection; the entries themselves are shared.
            List<CsmPluginInfoViewModel> lCsmPluginInfoViewModelList = new List<CsmPluginInfoViewModel>();
            if( (null != m_CsmPluginInfoViewModelList) && (null != lCsmPluginInfoViewModelList) )
            {
               lCsmPluginInfoViewModelList.Clear();
               for(int i=0; i < m_CsmPluginInfoViewModelList.Count; i++)
               {
                  lCsmPluginInfoViewModelList.Add(m_CsmPluginInfoViewModelList[i]);
               }
               return lCsmPluginInfoViewModelList;
            }
            return null;
         }
         private set {}
      }
      #endregion

      public void Cleanup()
      {
         if (null != m_CsmPluginInfoViewModelList)
         {
            for (int i = 0; i < m_CsmPluginInfoViewModelList.Count; i++)
            {
               if (null != m_CsmPluginInfoViewModelList[i])
               {
                  // Each entry is cleaned before its slot is nulled, so entries handed out earlier
                  // through CsmPluginInfoViewModels are cleaned as well.
                  m_CsmPluginInfoViewModelList[i].Cleanup();
                  m_CsmPluginInfoViewModelList[i] = null;
               }
            }
            m_CsmPluginInfoViewModelList.Clear();
            // Nulling the list makes the getters fall back to 0 or null and turns a second Cleanup
            // into a no-op.
            m_CsmPluginInfoViewModelList = null;
         }
      }
   }
}
