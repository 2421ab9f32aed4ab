using System;
using System.Collections.Generic;
using System.ComponentModel;

using ESRI.SensorModel.CSM.Model;


namespace ESRI.SensorModel.CSM.ViewModel
{
  /// <summary>
  /// Simple wrapper of an ImageSupportDataViewModel for an NITF file.
  /// </summary>
  public sealed class ISDViewModelInfo : IDisposable
  {
    /// <summary>
    /// 私有构造函数-消除缺省构造函数可用性。
    /// Private default constructor - to remove the default constructor from use.
    /// </summary>
    private ISDViewModelInfo(){
    }
    
    /// <summary>
    /// 唯一的构造函数
    /// Only available constructor
    /// </summary>
    public ISDViewModelInfo(ImageSupportDataViewModel aISDViewModel){

      // The wrapper requires a valid view model with a non-empty fully qualified file name;
      // otherwise it throws.
      if(((m_ISDViewModel=aISDViewModel) != null) && (m_ISDViewModel.IsValid) && 
         ((m_fqISDFileName = m_ISDViewModel.FullyQualifiedISDFileName) != null) && (m_fqISDFileName.Length > 0)){
        // Do nothing...
      }else{
        throw new System.ArgumentException("ERROR: null/Invalid input ImageSupportDataViewModel object.");
      }
    }

    /// <summary>
    /// The finalizer also disposes the wrapped view model, so the instance that was passed in must
    /// not be used after this object is finalized or disposed.
    /// </summary>
    ~ISDViewModelInfo()
    {
      if (!m_ISDViewModelInfoCleaned){
        Cleanup();
      }
    }
    

    private bool m_ISDViewModelInfoCleaned = false;
    
    private ImageSupportDataViewModel m_ISDViewModel = null;

    /// <summary>
    /// This counter is kept locally alongside the wrapped model's own count and is reset to 0 by
    /// Cleanup.
    /// </summary>
    private int m_msCount = 0;
    
    private string m_fqISDFileName; 
    
    private List<string> m_msViewModelUniqueIDs = new List<string>();
    
    private Guid m_isdInfoUniqueID = Guid.NewGuid();

    /// <summary>
    /// 返回完全规定的NITF文件名。
    /// Returns the fully qualified NITF file name.
    /// </summary>
    public string FullyQualifiedISDFileName
    {
      get
      {
        return m_fqISDFileName;
      }
      private set { }
    }

    /// <summary>
    /// 返回图像文件名（NITF）。
    /// Returns the name of the image file (NITF).
    /// </summary>
    public string ImageFileName
    {
      get
      {
        return (m_ISDViewModel != null) ? m_ISDViewModel.ISDFileName : null;
      }
      private set { }
    }

    /// <summary>
    /// 给定一个非负整数，指定图像段（IS）的索引，如果该图像段表示“云覆盖”IS，返回TRUE值。
    /// Given a non-negative integer specifying the index of an image segment (IS),
    /// returns TRUE in case the image segment represents a "cloud coverage" IS.
    /// </summary>
    public bool IsCloudCoverImageSegment(int aImgSegment)
    {
      // A negative index returns false without calling the wrapped model; an index past the end is
      // passed on unchecked.
      return ((aImgSegment >= 0) && (m_ISDViewModel != null)) ? m_ISDViewModel.IsCloudCoverImageSegment(aImgSegment) : false;
    }


    /// <summary>
    /// 返回底层ImageSupportDataViewModel。
    /// Returns the underlying ImageSupportDataViewModel.
    /// </summary>
    public ImageSupportDataViewModel ISDViewModel
    {
      get
      {
        return m_ISDViewModel;
      }
      private set { }
    }

    /// <summary>
    /// 返回底层ImageSupportDataViewModel的图像段的数量。
    /// Returns the number of image segments of the underlying ImageSupportDataViewModel.
    /// </summary>
    public int NumberOfImageSegments
    {
      get
      {
        return ((m_ISDViewModel != null) ? m_ISDViewModel.NumberOfImageSegments : 0);
      }
      private set { }
    }

    /// <summary>
    /// 返回此对象的唯一标识（GUID字符串）。
    /// Returns the unique identifier (GUID string) of this object.
    /// </summary>
    public string UniqueIdentifier
    {
      get
      {
        return m_isdInfoUniqueID.ToString();
      }
      private set { }
    }

    /// <summary>
    /// 添加一个MSViewModel客户程序的唯一ID（一个GUID字符串）。
    /// Adds a MSViewModel client's unique ID (a GUID string).
    /// </summary>
    public bool AddMSViewModelUniqueID(string aUniqueID)
    {
      // A null ID throws NullReferenceException here, before the cleaned check.
      string aUIDTrimmed = aUniqueID.Trim();
      // Returns false after cleanup or for a blank ID; it returns true both when the ID is added
      // and when it was already present, so duplicates are never stored.
      if ((!m_ISDViewModelInfoCleaned) && (aUIDTrimmed.Length > 0) && (m_msViewModelUniqueIDs != null))
      {
        bool found = false;
        for (var i = 0; i < m_msViewModelUniqueIDs.Count; i++)
        {
          // The comparison is culture-sensitive, and IDs are compared and stored in trimmed form.
          if (aUIDTrimmed.CompareTo(m_msViewModelUniqueIDs[i]) == 0)
          {
            found = true;
            break;
          }
        }
        if (!found)
        {
          m_msViewModelUniqueIDs.Add(aUIDTrimmed);
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// The wrapped view model is disposed first, then local state is cleared; the flag makes a
    /// second call a no-op.
    /// </summary>
    private void Cleanup()
    {
      // Just to make sure we are set up for memory cleanup...
      if (!m_ISDViewModelInfoCleaned)
      {
        CleanupUnmanagedResources();
        m_fqISDFileName = null;
        m_msCount = 0;
        if (m_msViewModelUniqueIDs != null)
        {
          m_msViewModelUniqueIDs.Clear();
          m_msViewModelUniqueIDs = null;
        }
        m_ISDViewModelInfoCleaned = true;
      }
    }


    private void CleanupUnmanagedResources()
    {
      if (m_ISDViewModel != null)
      {
        m_ISDViewModel.Dispose();
        m_ISDViewModel = null;
      }
    }

    /// <summary>
    /// 减少MSViewModel（多扫描查看模型）的客户程序的计数。
    /// Decreases the count of client MSViewModels (Multi-Scan View Models).
    /// </summary>
    public int DecreaseMSCount()
    {
      // The wrapped model's count is always decremented, but the local count stops at 0, so the
      // two counts can differ. Returns -1 once disposed.
      if (m_ISDViewModel != null)
      {
        m_ISDViewModel.DecreaseMSCount();
        if (m_msCount > 0)
        {
          m_msCount--;
        }
        return m_msCount;
      }
      else
      {
        return -1;
      }
    }

    /// <summary>
    /// 用于该对象的实际IDisposable接口。
    /// Actual IDisposable interface for this object.
    /// </summary>
    public void Dispose()
    {
      if (!m_ISDViewModelInfoCleaned)
      {
        Cleanup();
      }
      // This is called even when cleanup already ran, so later finalization is skipped.
      GC.SuppressFinalize(this);
    }


    /// <summary>
    /// 返回所有MSViewModel的唯一ID（一列GUID字符串），这些MSViewModel均以该对象作为一个客户程序。
    /// Returns a collection of unique IDs (of GUID strings) of all MSViewModels
    /// having this object as a client.
    /// </summary>
    public List<string> GetAllMSViewModelClientUniqueIDs()
    {
      // Returns a copy, and an empty list after disposal.
      List<string> uids = new List<string>();

      if ((!m_ISDViewModelInfoCleaned) && (m_msViewModelUniqueIDs != null))
      {
        for (var i = 0; i < m_msViewModelUniqueIDs.Count; i++)
        {
          uids.Add(m_msViewModelUniqueIDs[i]);
        }
      }
      return uids;
    }


    /// <summary>
    /// 根据所提供的指定图像段的索引，返回可用传感器模型的名称列表
    /// （与构成ISDViewModel的对象的IS（图像段）一起）。<br/>
    /// 非常重要：此方法不表明ISD中的传感器模型所提供的变形模型类型或该传感器模型与一个投影的匹配情况！
    /// Given an index of an image segment (within the one of this ISDViewModelInfo
    /// ISDViewModel object) returns a list of names of the available sensor models
    /// (together with the IS (image segment) the constitutes the ISD view model).<br/>
    /// VERY IMPORTANT: this method DOES NOT INDICATE THE TYPE OF DEFORMATION MODEL
    /// SUPPLIED BY THE SENSOR MODELS IN THE ISD OR THE CAPABILITY OF THE SENSOR
    /// MODELS IN A MENSURATION PROJECTION!
    /// </summary>
    public List<string> GetAvailableSensorModels(int aImageSegmentIdx)
    {
      // Once disposed the count is 0, so the range check fails before the null model is
      // dereferenced.
      int numOfImageSegments = (m_ISDViewModel != null) ? m_ISDViewModel.NumberOfImageSegments : 0;
      List<string> sensorModels = new List<string>();
      List<string> pluginDLLNames = new List<string>();
      // The first list receives the plugin DLL names and the second the sensor model names; only
      // the names are returned. Returns null for an index out of range or a failed lookup.
      return ((aImageSegmentIdx < 0) || (aImageSegmentIdx >= numOfImageSegments) || !m_ISDViewModel.GetSensorModelsOfImageSegment(aImageSegmentIdx, pluginDLLNames, sensorModels)) ? null : sensorModels;
    }

    /// <summary>
    /// 根据所提供的指定图像段的索引，返回所请求的图像段的0开始索引数值。
    /// Given an index of an image segment (within the one of this ISDViewModelInfo
    /// ISDViewModel object) returns the 0-based (zero-based) index value of the
    /// requested image segment.
    /// </summary>
    public string GetImageIdentifier(int aImageSegmentIdx)
    {
      int numOfImageSegments = (m_ISDViewModel != null) ? m_ISDViewModel.NumberOfImageSegments : 0;
      // Returns null for an index out of range or after disposal.
      return ((aImageSegmentIdx < 0) || (aImageSegmentIdx >= numOfImageSegments)) ? null : m_ISDViewModel.GetImageIdentifier(aImageSegmentIdx);
    }


    /// <summary>
    /// 给定一个图像段标识符（GetImageIdentifier（）方法返回的图像段值），返回ISDViewModel中图像段的整
    /// 数值索引（0开始）。
    /// Given an image segment identifier (the image segment value returned by the
    /// GetImageIdentifier() method), returns the integer value index (0-based) of
    /// the image segment in the ISDViewModel.
    /// </summary>
    public int GetImageSegmentIndex(string aImageSegmentIdentifier)
    {
      int numOfImageSegments = ((m_ISDViewModel != null) ? m_ISDViewModel.NumberOfImageSegments : 0);
      string aImageSegmentIDTmp = (aImageSegmentIdentifier != null) ? aImageSegmentIdentifier.Trim() : "";

      if ((aImageSegmentIDTmp.Length > 0) && (numOfImageSegments > 0))
      {
        string currentISDIdentifier = null;
        const string strOf = " of ";
        int index1;
        int index2;

        try
        {
          // First try parses an identifier of the form "<id>[segment N of ...": N must lie in
          // range, and the text must start with segment N's trimmed identifier and be longer than
          // it. For example, "ABC[segment 2 of 5]" returns 2 if segment 2's identifier is "ABC".
          if ((((index1 = aImageSegmentIDTmp.IndexOf(ISDViewModelCnst.STR_SEGMENT)) > 0) && (index2 = aImageSegmentIDTmp.IndexOf(strOf)) > index1))
          {
            index1 = index1 + ISDViewModelCnst.STR_SEGMENT.Length;
            index2 = index2 - index1;
            if (index2 > 0)
            {
              // If the number fails to parse it throws, and the catch below sends the search to
              // the exact-match fallback.
              var idx = int.Parse(aImageSegmentIDTmp.Substring(index1, index2));

              if ((idx >= 0) && (idx < numOfImageSegments) && ((currentISDIdentifier = m_ISDViewModel.GetImageIdentifier(idx)) != null) && ((currentISDIdentifier = currentISDIdentifier.Trim()).Length > 0) && (aImageSegmentIDTmp.Length > currentISDIdentifier.Length) && aImageSegmentIDTmp.StartsWith(currentISDIdentifier))
              {
                return idx;
              }
            }
          }
        }
        catch (System.Exception)
        {
        }

        // Fallback: exact, untrimmed match against each segment's identifier. The length test only
        // skips the compare sooner.
        var l = aImageSegmentIdentifier.Length;
        for (var i = 0; i < numOfImageSegments; i++)
        {
          if ((currentISDIdentifier = m_ISDViewModel.GetImageIdentifier(i)) != null && (l == currentISDIdentifier.Length) && (currentISDIdentifier.CompareTo(aImageSegmentIdentifier) == 0))
          {
            return i;
          }
        }
      }

      // Returns -1 for null, blank or unmatched input, or when there are no segments.
      return -1;
    }

    /// <summary>
    /// 返回一个对象，该对象的属性表示给定图像段索引，在NITF图像段中，可用传感器模型的名称列表与和这些传
    /// 感器模型关联的插件DLL名称。
    /// Returns an object whose properties represent a list of names of the available
    /// sensor models in a NITF image segment and the plugin DLL names associated with
    /// these sensor models given an index of an image segment.
    /// </summary>
    public bool GetImageSegmentInformation(int aImageSegmentIdx, out List<string> aAvailSensorModels, out List<string> aPluginDLLNames, out string aImageFileName, out string aImageIdentifier)
    {
      int numOfImageSegments = ((m_ISDViewModel != null) ? m_ISDViewModel.NumberOfImageSegments : 0);
      // The new-list null checks always pass; they only create the out lists inside the condition.
      // The DLL-name list is filled before the model-name list.
      if ((aAvailSensorModels = new List<string>()) != null && (aPluginDLLNames = new List<string>()) != null && (numOfImageSegments > 0) && (aImageSegmentIdx >= 0) && (aImageSegmentIdx < numOfImageSegments) && m_ISDViewModel.GetSensorModelsOfImageSegment(aImageSegmentIdx, aPluginDLLNames, aAvailSensorModels))
      {
        aImageFileName = m_ISDViewModel.ISDFileName;
        aImageIdentifier = m_ISDViewModel.GetImageIdentifier(aImageSegmentIdx);
        return true;
      }
      else
      {
        // All outputs are null on failure, so callers must check the return value before using
        // them.
        aAvailSensorModels = null;
        aImageFileName = null;
        aImageIdentifier = null;
        aPluginDLLNames = null;
        return false;
      }
    }

    /// <summary>
    /// 创建一个对象，该对象的属性指示由给定的图像段与传感器模型标识符组合所提供的区域变形模型类型所表
    /// 示的像素量测测量。
    /// Create an object whose properties indicate the pixel mensuration capabilities
    /// represented by the type of regional deformation model supplied by the given
    /// combination of IS (image segment) and sensor model identifiers.
    /// </summary>
    public bool GetMensurationCapabilities(ref bool aErrorPropagationCapable, ref bool aMonoscopicMensurationCapable, ref bool aMultiscopicMensurationCapable, ref bool aShadowMensurationCapable, ref bool aStereoscopicMensurationCapable, int aImageSegment, string aSensorModel)
    {
      // Once disposed, the chain of assignments clears all five flags, since each assignment
      // yields false, and the method returns false.
      return (m_ISDViewModel != null) ? m_ISDViewModel.GetMensurationCapabilities(ref aErrorPropagationCapable, ref aMonoscopicMensurationCapable, ref aMultiscopicMensurationCapable, ref aShadowMensurationCapable, ref aStereoscopicMensurationCapable, aImageSegment, aSensorModel) : ((aErrorPropagationCapable = false) || (aMonoscopicMensurationCapable = false) || (aMultiscopicMensurationCapable = false) || (aShadowMensurationCapable = false) || (aStereoscopicMensurationCapable = false));
    }

    /// <summary>
    /// 创建一个对象，该对象的属性指示由给定的图像段与传感器模型标识符组合所提供的区域变形模型类型所表
    /// 示的像素量测测量。
    /// Create an object whose properties indicate the pixel mensuration capabilities
    /// represented by the type of regional deformation model supplied by the given
    /// combination of IS (image segment) and sensor model identifiers.
    /// </summary>
    public bool GetMensurationCapabilities(ref bool aErrorPropagationCapable, ref bool aMonoscopicMensurationCapable, ref bool aMultiscopicMensurationCapable, ref bool aShadowMensurationCapable, ref bool aStereoscopicMensurationCapable, string aImageSegmentID, string aSensorModel)
    {
      return (m_ISDViewModel != null) ? m_ISDViewModel.GetMensurationCapabilities(ref aErrorPropagationCapable, ref aMonoscopicMensurationCapable, ref aMultiscopicMensurationCapable, ref aShadowMensurationCapable, ref aStereoscopicMensurationCapable, aImageSegmentID, aSensorModel) : ((aErrorPropagationCapable = false) || (aMonoscopicMensurationCapable = false) || (aMultiscopicMensurationCapable = false) || (aShadowMensurationCapable = false) || (aStereoscopicMensurationCapable = false));

    }

    /// <summary>
    /// 返回我们所知的客户程序对象的数量（所有类型！），其中客户程序对象为MSViewModel和CMViewModel对象。
    /// Returns the number of client objects (of any type!) that we are aware of
    /// while the client objects are either MSViewModel or CMViewModel objects.
    /// </summary>
    public int GetMSCount()
    {
      // Only the local counter is returned, not the wrapped model's count.
      return m_msCount;
    }

    /// <summary>
    /// 根据所提供的指定图像段的索引，返回可用传感器模型的DLL名称列表
    /// （与构成ISD视图模型一起）。
    /// Given an index of an image segment (within the one of this ISDViewModelInfo
    /// ISDViewModel object) returns a list of DLL  names of the available sensor models
    /// (together with the IS (image segment) that constitutes the ISD view model).
    /// </summary>
    public List<string> GetSensorModelDLLNames(int aImageSegmentIdx)
    {
      int numOfImageSegments = (m_ISDViewModel != null) ? m_ISDViewModel.NumberOfImageSegments : 0;
      var pluginDLLNames = new List<string>();
      var sensorModels = new List<string>();
      // The same lookup as GetAvailableSensorModels, but this returns the DLL-name list instead.
      return ((aImageSegmentIdx < 0) || (aImageSegmentIdx >= numOfImageSegments) || !m_ISDViewModel.GetSensorModelsOfImageSegment(aImageSegmentIdx, pluginDLLNames, sensorModels)) ? null : pluginDLLNames;
    }

    /// <summary>
    /// 给定图像段的索引，该方法返回与该ISDViewModel的指定图像段关联的传感器类型。
    /// Given an index of an image segment, the method returns the sensor type associated
    /// with the specified image segment of this ISDViewModel.
    /// </summary>
    public string GetSensorType(int aImageSegmentIdx)
    {
      int numOfImageSegments = ((m_ISDViewModel != null) ? m_ISDViewModel.NumberOfImageSegments : 0);

      // Out of range or disposed gives the unknown-type string, never null.
      return ((aImageSegmentIdx < 0) || (aImageSegmentIdx >= numOfImageSegments) || (m_ISDViewModel == null)) ? ISDViewModelCnst.STR_UPPER_UNKNOWN : m_ISDViewModel.GetSensorType(aImageSegmentIdx);
    }

    /// <summary>
    /// 给定图像段直接ID，该方法返回与该ISDViewModel的指定图像段关联的传感器类型。
    /// Given an image segment direct ID, the method returns the sensor type associated
    /// with the specified image segment of this ISDViewModel.
    /// </summary>
    public string GetSensorType(string aImgSegmentUniqueID)
    {
        // The identifier is resolved with the same rules as GetImageSegmentIndex.
        var idx = GetImageSegmentIndex(aImgSegmentUniqueID);

        return idx < 0 ? ISDViewModelCnst.STR_UPPER_UNKNOWN : GetSensorType(idx);
    }

    /// <summary>
    /// 增加MSViewModel客户程序的计数。
    /// Increment the count of the MSViewModel clients.
    /// </summary>
    public int IncreaseMSCount()
    {
      // Returns the new local count, or -1 once disposed, in which case neither count changes.
      if (m_ISDViewModel != null)
      {
        m_ISDViewModel.IncreaseMSCount();
        return ++m_msCount;
      }
      else
      {
        return -1;
      }
    }

    /// <summary>
    /// 移除一个MSViewModel客户程序的唯一ID /GUID字符串）。
    /// Removes a MSViewModel client's unique ID (a GUID string).
    /// </summary>
    public bool RemoveMSViewModelUniqueID(string aUniqueID)
    {
      // A null ID throws here. Returns true even when the ID was not found; false only after
      // cleanup or for a blank ID.
      string aUIDTrimmed = aUniqueID.Trim();
      if ((!m_ISDViewModelInfoCleaned) && (aUIDTrimmed.Length > 0) && (m_msViewModelUniqueIDs != null))
      {
        int index = -1;
        for (var i = 0; i < m_msViewModelUniqueIDs.Count; i++)
        {
          if (aUIDTrimmed.CompareTo(m_msViewModelUniqueIDs[i]) == 0)
          {
            index = i;
            break;
          }
        }
        if (index >= 0)
        {
          m_msViewModelUniqueIDs.RemoveAt(index);
        }
        return true;
      }
      return false;
    }
  }


  /// <summary>
  /// ISD (Image Support Data) View Model有用的常数定义。
  /// Constants useful for the ISD (Image Support Data) View Model implementation.
  /// </summary>
  public class ISDViewModelCnst
  {
    private ISDViewModelCnst()
    {
    }


    /// <summary>
    /// The marker that GetImageSegmentIndex searches for inside segment identifiers; changing it
    /// changes how identifiers are parsed.
    /// </summary>
    public static readonly string STR_SEGMENT = "[segment ";

    internal static readonly int INT_ZERO = 0;

    internal static readonly int INT_ONE = 1;

    internal static readonly int INT_STRING_COMPARISON_EQUAL = 0;

    internal static readonly string STR_EMPTY = "";

    internal static readonly int CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL = ISDModelCnst.CODE_STD_DATA_SEGMENT_NITF_METADATA_MODEL;

    internal static readonly int CODE_TRE_NITF_METADATA_MODEL = ISDModelCnst.CODE_TRE_NITF_METADATA_MODEL;

    internal static readonly string NITF20_DES_FIELD_DESCLAS = "DESCLAS";

    internal static readonly string NITF20_DES_FIELD_DESTAG = "DESTAG";

    internal static readonly string NITF20_IS_FIELD_IID = "IID";

    internal static readonly string NITF20_LS_FIELD_LID = "LID";

    internal static readonly string NITF20_SS_FIELD_SID = "SID";

    internal static readonly string NITF20_LS_FIELD_LSCLAS = "LSCLAS";

    internal static readonly string NITF_SS_FIELD_SSCLAS = "SSCLAS";

    internal static readonly string NITF21_DES_FIELD_DESID = "DESID";

    internal static readonly string NITF21_DES_FIELD_DESCLAS = "DESCLAS";

    internal static readonly string NITF21_GS_FIELD_SID = "SID";

    internal static readonly string NITF21_IS_FIELD_IID1 = "IID1";

    internal static readonly string NITF_RES_FIELD_RECLAS = "RECLAS";

    internal static readonly string NITF_FILE_HEADER_FIELD_FSCLAS = "FSCLAS";

    internal static readonly string NITF_HEADER_ID_NITF20 = ISDModelCnst.StrNITFHeaderIDNITF20();

    internal static readonly string NITF_HEADER_ID_NITF21 = ISDModelCnst.StrNITFHeaderIDNITF21();

    internal static readonly string NITF_HEADER_ID_NSIF10 = ISDModelCnst.StrNITFHeaderIDNSIF10();

    internal static readonly string NITF_IS_FIELD_ISCLAS = "ISCLAS";

    internal static readonly string NITF_RES_FIELD_RESID = "RESID";

    internal static readonly string NITF_TS_FIELD_TEXTID = "TEXTID";

    internal static readonly string NITF_TS_FIELD_TSCLAS = "TSCLAS";

    internal static readonly string NITF_SC_CONFIDENTIAL = ISDModelCnst.StrSecurityClassificationConfidential();

    internal static readonly string NITF_SC_RESTRICTED = ISDModelCnst.StrSecurityClassificationRestricted();

    internal static readonly string NITF_SC_SECRET = ISDModelCnst.StrSecurityClassificationSecret();

    internal static readonly string NITF_SC_TOP_SECRET = ISDModelCnst.StrSecurityClassificationTopSecret();

    internal static readonly string NITF_SC_UNCLASSIFIED = ISDModelCnst.StrSecurityClassificationUnclassified();


    public static readonly int NITF_VERSION_NUMBER_20 = ISDModelCnst.IntNITFVersionNumber20();
    public static readonly int NITF_VERSION_NUMBER_21 = ISDModelCnst.IntNITFVersionNumber21();
    public static readonly int NITF_VERSION_NUMBER_UNKNOWN = ISDModelCnst.IntNITFVersionNumberUnknown();
    public static readonly int NSIF_VERSION_NUMBER_10 = ISDModelCnst.IntNSIFVersionNumber10();

    public static readonly string KEY_CSM_NITF_METADATA_DATA_EXTENSION_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataDataExtensionSegment();
    public static readonly string KEY_CSM_NITF_METADATA_GRAPHIC_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataGraphicSegment();
    public static readonly string KEY_CSM_NITF_METADATA_IMAGE_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataImageSegment();
    public static readonly string KEY_CSM_NITF_METADATA_LABEL_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataLabelSegment();
    public static readonly string KEY_CSM_NITF_METADATA_NITF_FILE_HEADER = ISDModelCnst.StrKeyCSMNITFMetadataNITFFileHeader();
    public static readonly string KEY_CSM_NITF_METADATA_RESERVED_EXTENSION_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataReservedExtensionSegment();
    public static readonly string KEY_CSM_NITF_METADATA_RESERVED_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataReservedSegment();
    public static readonly string KEY_CSM_NITF_METADATA_SYMBOL_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataSymbolSegment();
    public static readonly string KEY_CSM_NITF_METADATA_TEXT_SEGMENT = ISDModelCnst.StrKeyCSMNITFMetadataTextSegment();
    public static readonly string KEY_TRE = ISDModelCnst.StrKeyTRE();

    public static readonly string NITF_FIELD_TYPE_CONDITIONAL = ISDModelCnst.StrNITFFieldTypeConditional();
    public static readonly string NITF_FIELD_TYPE_CONDITIONAL_SPACE_OK = ISDModelCnst.StrNITFFieldTypeConditionalSpaceOK();
    public static readonly string NITF_FIELD_TYPE_CONDITIONAL_SPACE_OK_XML_OUTPUT = ISDModelCnst.StrNITFFieldTypeConditionalSpaceOKXmlOutput();
    public static readonly string NITF_FIELD_TYPE_OPTIONAL = ISDModelCnst.StrNITFFieldTypeOptional();
    public static readonly string NITF_FIELD_TYPE_REQUIRED = ISDModelCnst.StrNITFFieldTypeRequired();
    public static readonly string NITF_FIELD_TYPE_REQUIRED_SPACE_OK = ISDModelCnst.StrNITFFieldTypeRequiredSpaceOK();
    public static readonly string NITF_FIELD_TYPE_REQUIRED_SPACE_OK_XML_OUTPUT = ISDModelCnst.StrNITFFieldTypeRequiredSpaceOKXmlOutput();
    public static readonly string NITF_FIELD_TYPE_UNKNOWN = ISDModelCnst.StrNITFFieldTypeUnknown();

    public static readonly string OPER_NITF_ADD_TO_MS = "Add This ISD to a Mensuration Session...";
    public static readonly string OPER_NITF_REMOVE_FROM_SYS = "Remove From the System";
    public static readonly string OPER_NITF_SHOW_2ND_TARGET_INFO = "Show Secondary Target Information";
    public static readonly string OPER_NITF_SHOW_DERIVED_IMG_TARGET_INFO = "Show Derived-Image Target Information";

    public static readonly string STR_ISD_SET_NITF = "NITFs";
    public static readonly string STR_ISD_SET_TFRD = "TFRDs";

    public static readonly string STR_NITF_HEADER_DATA_EXTENSION_SEGMENT = ISDModelCnst.StrNITFHeaderDataExtensionSegment();
    public static readonly string STR_NITF_HEADER_GRAPHIC_SEGMENT = ISDModelCnst.StrNITFHeaderGraphicSegment();
    public static readonly string STR_NITF_HEADER_IMAGE_SEGMENT = ISDModelCnst.StrNITFHeaderImageSegment();
    public static readonly string STR_NITF_HEADER_LABEL_SEGMENT = ISDModelCnst.StrNITFHeaderLabelSegment();
    public static readonly string STR_NITF_HEADER_NITF_FILE_HEADER = ISDModelCnst.StrNITFHeaderNITFFileHeader();
    public static readonly string STR_NITF_HEADER_RESERVED_EXTENSION_SEGMENT = ISDModelCnst.StrNITFHeaderReservedExtensionSegment();
    public static readonly string STR_NITF_HEADER_RESERVED_SEGMENT = ISDModelCnst.StrNITFHeaderReservedSegment();
    public static readonly string STR_NITF_HEADER_SYMBOL_SEGMENT = ISDModelCnst.StrNITFHeaderSymbolSegment();
    public static readonly string STR_NITF_HEADER_TAGGED_RECORD_EXTENSION = ISDModelCnst.StrNITFHeaderTaggedRecordExtension();
    public static readonly string STR_NITF_HEADER_TEXT_SEGMENT = ISDModelCnst.StrNITFHeaderTextSegment();
    internal static readonly string STR_DATA = "DATA";
    internal static readonly string STR_DISP_OUTPUT_FIELD = "field=\"";
    internal static readonly string STR_DISP_OUTPUT_NAME = "name=\"";
    internal static readonly string STR_DISP_OUTPUT_SIZE = "size=\"";
    internal static readonly string STR_DISP_OUTPUT_TYPE = "type=\"";
    internal static readonly string STR_DISP_OUTPUT_VALUE = "value=\"";
    internal static readonly string STR_ISD_NITF_UNKNOWN_FILE_NAME = "Unknown NITF File Name";
    internal static readonly string STR_ISD_SET = "Image Support Data (ISD) Set";
    internal static readonly string STR_ISD_TFRD_UNKNOWN_FILE_NAME = "Unknown TFRD File Name";
    internal static readonly string STR_UNPROCESSED_DATA_STREAM = "Unprocessed Data Stream";
    public static readonly string STR_SUPPORTED_ISD_RASTER_FORMAT_NITF = ISDModelCnst.StrSupportedISDRasterFormatNITF();
    public static readonly string STR_SUPPORTED_ISD_RASTER_FORMAT_TFRD = ISDModelCnst.StrSupportedISDRasterFormatTFRD();

    public static readonly string STR_SC_CONFIDENTIAL = ISDModelCnst.StrSCConfidential();
    public static readonly string STR_SC_RESTRICTED = ISDModelCnst.StrSCRestricted();
    public static readonly string STR_SC_SECRET = ISDModelCnst.StrSCSecret();
    public static readonly string STR_SC_TOP_SECRET = ISDModelCnst.StrSCTopSecret();
    public static readonly string STR_SC_UNCLASSIFIED = ISDModelCnst.StrSCUnclassified();
    public static readonly string STR_SC_UNKNOWN = ISDModelCnst.StrSCUnknown();
    internal static readonly string STR_CATEGORY = "Category";
    internal static readonly string STR_CSM_PLUGINS_NAME = "CSM Plugins";
    internal static readonly string STR_DISP_EMPTY_STR = "\"\"";
    internal static readonly string STR_DISP_XML_NITF_FILE_HEADER_FIELD_BEGIN = "<FHField";
    internal static readonly string STR_LIB_DIR = "Library Directory";
    internal static readonly string STR_LIB_NAME = "Library Name";
    internal static readonly string STR_MANUFACTURER = "Manufacturer";
    internal static readonly string STR_NITF_DES_GROUP = "Data Extension Segments";
    internal static readonly string STR_NITF_GS_GROUP = "Graphic Segments";
    internal static readonly string STR_NITF_IS_GROUP = "Image Segments";
    internal static readonly string STR_NITF_LS_GROUP = "Label Segments";
    internal static readonly string STR_NITF_SS_GROUP = "Symbol Segments";
    internal static readonly string STR_NITF_TRE_GROUP = "Tagged Record Extensions (TRE)";
    internal static readonly string STR_NITF_TS_GROUP = "Text Segments";
    internal static readonly string STR_NO_DESC_AVAIL = "No descriptions available.";
    internal static readonly string STR_PLUGIN_NAME = "Plugin Name";
    internal static readonly string STR_PLUGIN_RELEASE_DATE = "Plugin Release Date";
    internal static readonly string STR_SENSOR_MODELS = "Sensor Models";
    internal static readonly string STR_SENSOR_TYPE = "Sensor Type";
    internal static readonly string STR_TT_COMPLEXITY_LEVEL = "complexity level: ";
    internal static readonly string STR_TT_COMPLIANCE_LEVEL = "compliance level: ";
    internal static readonly string STR_TT_FILE_LENGTH = "file length: ";
    internal static readonly string STR_TT_FILE_SECURITY_CLASSIFICATION = "file security classification: ";
    internal static readonly string STR_TT_NITF_DES = "data extension segment(s): ";
    internal static readonly string STR_TT_NITF_GS = "graphic segment(s): ";
    internal static readonly string STR_TT_NITF_IS = "image segment(s): ";
    internal static readonly string STR_TT_NITF_LS = "label segment(s): ";
    internal static readonly string STR_TT_NITF_SS = "symbol segment(s): ";
    internal static readonly string STR_TT_NITF_TS = "text segment(s): ";
    internal static readonly string XML_NITF_FILE_HEADER_FIELD_END = "</FHField>";
    public static readonly string STR_UPPER_UNKNOWN = ISDModelCnst.StrUpperUnknown();
  }


  /// <summary>
  /// Utility functions for the ISD (Image Support Data) View Model components.
  /// </summary>
  public sealed class ISDViewModelUtil
  {
    public static string GetDefaultHighestClassificationLevel()
    {
        return ISDModelFactory.GetHighestClassificationLevel();
    }
  }
}
