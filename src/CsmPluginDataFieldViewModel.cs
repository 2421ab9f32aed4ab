using System;

using ESRI.SensorModel.CSM.Model;

namespace ESRI.SensorModel.CSM.ViewModel
{
  /// <summary>
  /// Class implementing an CSM plugin-based data field view model
  /// </summary>
  public sealed class CsmPluginDataFieldViewModel : ICsmPluginDataFieldViewModel
  {
    /// <summary>
    /// 私有构造函数-消除缺省构造函数可用性。
    /// Private default constructor - to remove default constructor use.
    /// </summary>
    private CsmPluginDataFieldViewModel()
    {
    }

    /// <summary>
    /// 表示数据字段描述/别名的可选属性。
    /// Optional property describing the data field label/alias
    /// </summary>
    public string FieldDescription
    {
      get { return m_fieldDescription; }
      private set { }
    }

    /// <summary>
    /// 描述字段名称/id的属性
    /// Property describing the data field  name / id   
    /// </summary>
    public string FieldName
    {
      get { return m_fieldName; }
      private set { }
    }

    /// <summary>
    /// Property describing the data field value with respect to its FieldName property   
    /// </summary>
    public string FieldValue
    {
      get { return m_fieldValue; }
      private set { }
    }

    /// <summary>
    /// 唯一的构造函数
    /// The only available  constructor
    /// </summary>
    /// <param name="aFieldDescription">field display label - maybe null (use the name as the display label)</param> 
    /// <param name="aFieldName">field name / id.</param> 
    /// <param name="aFieldValue">field value.</param>
    public CsmPluginDataFieldViewModel(string aFieldDescription, string aFieldName, string aFieldValue)
    {
      // The name is trimmed, and a missing or blank name throws below; the value is kept
      // untrimmed.
      m_fieldName = (aFieldName != null) ? aFieldName.Trim() : null;
      if (aFieldValue != null)
      {
        // A null value leaves the initial empty string, so FieldValue is never null.
        m_fieldValue = aFieldValue;
      }
      // A blank description leaves FieldDescription null, and the caller then uses the name as the
      // label.
      string fieldDescriptionTrimmed = (aFieldDescription != null) ? aFieldDescription.Trim() : "";
      if (fieldDescriptionTrimmed.Length > 0)
      {
        m_fieldDescription = fieldDescriptionTrimmed;
      }
      if ((m_fieldName != null) && (m_fieldName.Length > 0))
      {
        return;
      }
      else
      {
        throw new System.ArgumentException("ERROR: null/Invalid required input argument (field name).");
      }
    }

    private string m_fieldDescription;

    private string m_fieldName;

    private string m_fieldValue = "";


  }
}
