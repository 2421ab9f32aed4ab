using System;
using System.Collections.Generic;

using ESRI.SensorModel.CSM.Model;

namespace ESRI.SensorModel.CSM.ViewModel
{
  /// <summary>
  /// 表示相联映像支持数据（ISD）集的抽象超级类。
  /// Abstract superclass representing a collection of Image Support Data (ISD).
  /// </summary>
  public class ISDViewModelCollection
  {
    protected ISDViewModelCollection()
    {
    }

    /// <summary>
    /// 构造函数
    /// The constructor
    /// </summary>
    public ISDViewModelCollection(List<ImageSupportDataViewModel> aISDViewModelCollection, string aCollectionName, string aISDType)
    {
      // Null name or type is treated as empty so the checks below can run without null tests; an
      // empty name keeps the default set name.
      string collectionNameTrimmed = (aCollectionName != null) ? aCollectionName.Trim() : "";
      string isdTypeTrimmed = (aISDType != null) ? aISDType.Trim() : "";

      bool status = true;
      // Only the two supported raster formats are accepted; any other type, including empty, ends
      // in the ArgumentException at the end.
      if ((isdTypeTrimmed.CompareTo(ISDViewModelCnst.STR_SUPPORTED_ISD_RASTER_FORMAT_NITF) == 0) || (isdTypeTrimmed.CompareTo(ISDViewModelCnst.STR_SUPPORTED_ISD_RASTER_FORMAT_TFRD) == 0))
      {
        // This is only false once Cleanup has run, and Cleanup cannot have run inside a
        // constructor, so it always holds here.
        if (m_isdList != null)
        {
          m_isdType = isdTypeTrimmed;
          if (collectionNameTrimmed.Length > 0)
          {
            m_collectionName = collectionNameTrimmed;
          }
          if (aISDViewModelCollection != null)
          {
            ImageSupportDataViewModel isdViewModel = null;
            string isdType = null;

            // All elements must have the same type as the collection.
            for (var i = 0; (i < aISDViewModelCollection.Count) && (status != false); i++)
            {
              status = ((isdViewModel = aISDViewModelCollection[i]) != null) && ((isdType = isdViewModel.ISDType) != null) && (isdType.CompareTo(m_isdType) == 0);
              if (status)
              {
                m_isdList.Add(isdViewModel);
              }
            }
          }
          if (status)
          {
            return;
          }
        }
      }
      // Reached for an unsupported type or a rejected element; a null list with a valid type is
      // accepted as an empty collection.
      throw new System.ArgumentException("ERROR: null/Invalid required input parameter(s).");
    }

    /// <summary>
    /// 返回ISD查看模型的数量
    /// Returns the number of ISD View Models
    /// </summary>
    public int Count
    {
      get
      {
        return ((m_isdList != null) ? m_isdList.Count : 0);
      }
      private set { }
    }

    /// <summary>
    /// 返回ISD类型（多数情况下是字符串“NITF”）。
    /// Returns the ISD type (in most cases as a string, "NITF")
    /// </summary>
    public string ISDType
    {
      get
      {
        return m_isdType;
      }
      private set { }
    }

    /// <summary>
    /// 返回所有ISD查看模型的列表。
    /// Returns a list of all ISD view models.
    /// </summary>
    public List<ImageSupportDataViewModel> ISDViewModels
    {
      get
      {
        // Returns a copy so callers cannot change the internal list; after Cleanup it is always an
        // empty list, never null.
        List<ImageSupportDataViewModel> isdlist = new List<ImageSupportDataViewModel>();
        if ((isdlist != null) && (!m_ISDViewModelCollectionCleaned) && (m_isdList != null))
        {
          for (var i = 0; i < m_isdList.Count; i++)
          {
            isdlist.Add(m_isdList[i]);
          }
        }
        return isdlist;
      }
      private set { }
    }

    /// <summary>
    /// 返回集的名称
    /// Returns the name of the collection.
    /// </summary>
    public string Name
    {
      get
      {
        // An empty collection reports no name, even if one was given.
        return (((m_isdList != null) && (m_isdList.Count > 0)) ? m_collectionName : null);
      }
      private set { }
    }

    /// <summary>
    /// 返回此集的唯一标识（GUID字符串）
    /// Returns the unique identifier (GUID string) of this collection.
    /// </summary>
    public string UniqueIdentifier
    {
      get
      {
        return m_isdCollectionUniqueID.ToString();
      }
      private set { }
    }

    protected bool m_ISDViewModelCollectionCleaned = false;

    protected string m_collectionName = ISDViewModelCnst.STR_ISD_SET;
    protected string m_isdType;
    protected List<ImageSupportDataViewModel> m_isdList = new List<ImageSupportDataViewModel>();
    private Guid m_isdCollectionUniqueID = Guid.NewGuid();

    /// <summary>
    /// 清理此对象的资源
    /// Clean up the resources of this object
    /// </summary>
    public void Cleanup()
    {
      // Repeated calls are no-ops; afterwards Count is 0, ISDType and Name are null, and
      // ISDViewModels is empty.
      if (!m_ISDViewModelCollectionCleaned)
      {
        m_collectionName = null;
        m_isdType = null;
        if (m_isdList != null)
        {
          for (var i = 0; i < m_isdList.Count; i++)
          {
            m_isdList[i] = null;
          }
          m_isdList.Clear();
          m_isdList = null;
        }
        m_ISDViewModelCollectionCleaned = true;
      }
    }
  }
}
