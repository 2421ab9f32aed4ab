/*
 * Abstract base for a view model of one image support data file. The protected constructor accepts
 * a path only if ISDModelFactory recognises the file, and stores the trimmed path, the detected
 * type and the bare file name. Most queries forward to the protected ImageSupportDataModel once it
 * is set, and return fixed defaults such as the unknown constant, null, -1 or false while it is
 * null. Dispose, the finalizer and Cleanup share one flag, so the teardown, including the derived
 * DeleteISDModel, runs once after it completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using ESRI.SensorModel.CSM.Model;

namespace ESRI.SensorModel.CSM.ViewModel
{
   public abstract class ImageSupportDataViewModel : IDisposable, INotifyPropertyChanged
   {
      #region Private Attributes
      /// <summary>
      /// Starts at the factory's highest classification level; the SecurityMarking setter can
      /// replace it.
      /// </summary>
      private string m_securityMarking = ISDModelFactory.GetHighestClassificationLevel();

      private Guid m_isdViewModelUniqueID = Guid.NewGuid();
      #endregion // Private Attributes

      #region Interface INotifyPropertyChanged Attributes

      /// <summary>
      /// The event that is required to be declared by the INotifyPropertyChanged interface.
      /// </summary>
      public event PropertyChangedEventHandler PropertyChanged;
      #endregion // INotifyPropertyChanged Attributes

      #region Protected Attributes
      /// <summary>
      /// If <c>true</c>, this ImageSupportDataViewModel has been called its Cleanup method and does not contain valid data members.
      /// </summary>
      private bool m_ImageSupportDataViewModelCleaned = false;

      /// <summary>
      /// Replaced by the detected type in the file constructor; Cleanup sets it to null.
      /// </summary>
      protected string m_isdType = ISDViewModelCnst.STR_UPPER_UNKNOWN;

      /// <summary>
      /// True, if this ImageSupportDataViewModel object was correctly initialized using a valid CSM-supported ISD, otherwise false.
      /// </summary>
      protected bool m_isValid;
      
      /// <summary>
      /// Null until assigned from a derived class; the getters below test for null before
      /// forwarding.
      /// </summary>
      protected ImageSupportDataModel m_ISDModel = null;

      /// <summary>
      /// Counter kept by IncreaseMSCount and DecreaseMSCount; Cleanup resets it to 0.
      /// </summary>
      protected int m_msCount;

      protected string m_fqISDFileName;

      protected string m_isdFileName;
      #endregion

      #region Constructor(s)/Destructor

      /// <summary>
      /// This constructor is hidden.
      /// </summary>
      protected ImageSupportDataViewModel()
      {
      }

      /// <summary>
      /// The constructor to be used when an ImageSupportDataViewModel object will be instantiated using a client
      /// provided Image Support Data (ISD) file.
      /// </summary>
      /// <param name="aFqISDFileName">
      /// A valid fully qualified Image Support Data (ISD) file name.
      /// </param>
      /// <exception cref="System.ArgumentException">
      /// Thrown when an invalid input parameter has been provided.
      /// </exception>
      protected ImageSupportDataViewModel(string aFqISDFileName)
      {
         string lFqISDFileName = ( null != aFqISDFileName ? aFqISDFileName.Trim() : "");
         string lISDType;
         // Short-circuit order matters: the factory is asked only about a non-blank path, and a
         // null or empty type string marks the file as unsupported; both cases fall through to the
         // throw.
         if(lFqISDFileName.Length > 0 && (lISDType = ISDModelFactory.IsSupportedISDFile(lFqISDFileName)) != null && lISDType.Length > 0)
         {
            m_fqISDFileName = lFqISDFileName;
            m_isdType = lISDType;
            // FileInfo.Name strips the directory, so a path ending in "image.ntf" yields
            // "image.ntf"; a blank result falls back to the unknown-file-name constant.
            FileInfo lFI = new FileInfo(m_fqISDFileName);
            m_isdFileName = lFI.Name;
            if( null == m_isdFileName ||  0 == m_isdFileName.Length)
            {
               m_isdFileName = ISDViewModelCnst.STR_ISD_NITF_UNKNOWN_FILE_NAME;
            }
         }
         else
         {
            throw new System.ArgumentException( "ERROR: Invalid input Image Support Data (ISD) file name, the file doesn't exist, or it is not a CSM-supported ISD file.");
         }

      }

      /// <summary>
      /// Runs only if Dispose was not called, since Dispose suppresses finalization; it then
      /// performs the same one-time Cleanup.
      /// </summary>
      ~ImageSupportDataViewModel()
      {
         if (!m_ImageSupportDataViewModelCleaned)
         {
            Cleanup();
         }
      }
      #endregion // Constructor(s)/Destructor

      #region Public Attributes
      public string FullyQualifiedISDFileName
      {
         get
         {
            return m_fqISDFileName;
         }
         private set {}
      }

      /// <summary>
      /// Reports the model's highest marking, unlike SecurityMarking, which starts from the factory
      /// level and can be set.
      /// </summary>
      public string ImageFileHighestSecurityMarking
      {
         get
         {
            if( null == m_ISDModel)
            {
               return ISDViewModelCnst.STR_UPPER_UNKNOWN;
            }
            return m_ISDModel.GetHighestSecurityClassificationMarking();
         }
         private set {}
      }

      /// <summary>
      /// Never returns null or an empty list: with no model, or when the model reports no markings,
      /// a one-element list holding the unknown constant is returned.
      /// </summary>
      public List<string> ImageFileSecurityMarkingList
      {
         get
         {
            if(null != m_ISDModel)
            {
               List<string> sList = m_ISDModel.GetAllSecurityClassificationMarkings();
               if (null != sList && sList.Count > 0)
               {
                  return sList;
               }
            }
            List<string> lList = new List<string>();
            if(null != lList)
            {
               lList.Add(ISDViewModelCnst.STR_UPPER_UNKNOWN);
            }
            return lList;
         }
         private set {}
      }

      public string ISDFileName
      {
         get
         {
            return m_isdFileName;
         }
         private set {}
      }

      public ImageSupportDataModel ISDModel
      {
         get
         {
            return m_ISDModel;
         }
         private set {}
      }

      public string ISDType
      {
         get
         {
            return m_isdType;
         }
         private set {}
      }

      /// <summary>
      /// Nothing in this class sets the flag to true; Cleanup resets it to false.
      /// </summary>
      public bool IsValid
      {
         get
         {
            return m_isValid;
         }
         private set {}
      }

      /// <summary>
      /// 0 when no model is set.
      /// </summary>
      public int NumberOfImageSegments
      {
         get
         {
            if( null == m_ISDModel)
            {
               return 0;
            }
            return m_ISDModel.GetNumOfImageSegments();
         }
         private set {}
      }

      public string SecurityMarking
      {
         get
         {
            return m_securityMarking;
         }
         set
         {
            // Once cleaned, the marking stays null and assignments are ignored. Blank values are
            // also ignored, so the marking cannot be cleared through this setter.
            if (!m_ImageSupportDataViewModelCleaned)
            {
               string lTmpStr = (null != value ? value.Trim() : "");
               if (lTmpStr.Length > 0)
               {
                  m_securityMarking = lTmpStr;
               }
            }
         }
      }

      /// <summary>
      /// A Universally Unique Identifier, UUID (e.g., 123e4567-e89b-12d3-a456-426655440000),
      /// of this ImageSupportDataViewModel object.
      /// </summary>
      public string UniqueIdentifier
      {
         get { return m_isdViewModelUniqueID.ToString(); }
         private set { }
      }

      public string XmlFormattedISDMetadataString
      {
         get
         {
            if( (!m_ImageSupportDataViewModelCleaned) &&
                 (null != m_ISDModel) )
            {
               // Any exception from serialisation is swallowed, so callers see null alike for a
               // failure, an empty result, a missing model or a cleaned object.
               try
               {
                  string lISDMetadata = m_ISDModel.Serialize();
                  if ( (null != lISDMetadata) && (lISDMetadata.Length > 0))
                  {
                     return lISDMetadata;
                  }
               }
               catch (Exception)
               {
               }
            }
            return null;
         }
         private set
         {
         }
      }
      #endregion // Public Attributes

      #region Public Abstract Attributes

      /// <summary>
      /// Derived classes supply the context menu of operations; SetAllowedOperations receives the
      /// commands keyed by string.
      /// </summary>
      public abstract ContextMenu AllowedOperations
      {
         get; 
         protected set;
      }
      #endregion

      #region Protected Abstract Methods

      protected abstract bool SetISDModel(ImageSupportDataModel aISDModel);

      protected abstract void DeleteISDModel();
      #endregion

      #region Public Abstract Methods

      public abstract void FireAllowedOperationsPropertyChangedEvent();

      public abstract bool SetAllowedOperations(Dictionary<string, ICommand> aAllowedOperations);
      #endregion

      #region Public Methods

      /// <summary>
      /// Use this method to fully cleanup an ImageSupportData (ISD) file.  
      /// The <c>ImageSupportDataViewModel</c> object will no longer hold useable data for the 
      /// corresponding Image Support Data (ISD) file after this method has been called.
      /// </summary>
      protected virtual void Cleanup()
      {
         // Fields are cleared before DeleteISDModel and the flag is set only after it returns, so
         // if DeleteISDModel throws, a later Dispose or the finalizer runs Cleanup again.
         if (!m_ImageSupportDataViewModelCleaned)
         {
            m_fqISDFileName = null;
            m_isdType = null;
            m_isValid = false;
            m_msCount = 0;
            m_securityMarking = null;
            DeleteISDModel();
            m_ImageSupportDataViewModelCleaned = true;
         }
      }

      /// <summary>
      /// Never goes below zero: starting from 1, two calls return 0 and then 0.
      /// </summary>
      public int DecreaseMSCount()
      {
         if (m_msCount > 0)
         {
            m_msCount--;
         }
         return m_msCount;
      }

      /// <summary>
      /// Use this method to fully cleanup an ImageSupportData (ISD) file.  
      /// The <c>ImageSupportDataViewModel</c> object will no longer hold useable data for the 
      /// corresponding Image Support Data (ISD) file after this method has been called.
      /// </summary>
      public virtual void Dispose()
      {
         if (!m_ImageSupportDataViewModelCleaned)
         {
            Cleanup();
         }
         // Called even when already cleaned, so a repeated Dispose still keeps the finalizer from
         // running.
         GC.SuppressFinalize(this);
      }

      public virtual string GetImageIdentifier(int aImageSegmentIdx)
      {
         if ((aImageSegmentIdx < 0) || (null == m_ISDModel))
         {
            return null;
         }
         return m_ISDModel.GetImageIdentifier(aImageSegmentIdx);
      }

      /// <summary>
      /// -1 when the ID is null or no model is set.
      /// </summary>
      public virtual int GetImageSegmentIndex(string aUniqueImageSegmentID)
      {
         if ((null == aUniqueImageSegmentID) || (null == m_ISDModel))
         {
            return -1;
         }
         return m_ISDModel.GetImageSegmentIndex(aUniqueImageSegmentID);
      }

      /// <summary>
      /// Queries the capabilities of a sensor model and strip with respect to error propagation and mensuration.
      /// </summary>
      /// <exception cref="System.ArgumentException">
      /// Thrown if input parameters are invalid.
      /// </exception>
      public virtual bool GetMensurationCapabilities(ref bool aErrorPropagationCapable,
                                                     ref bool aMonoscopicMensurationCapable,
                                                     ref bool aMultiscopicMensurationCapable,
                                                     ref bool aShadowMensurationCapable,
                                                     ref bool aStereoscopicMensurationCapable,
                                                     int aImageSegment,
                                                     string aSensorModel)
      {
         if (null != m_ISDModel)
         {
            return m_ISDModel.GetMensurationCapabilities(ref aErrorPropagationCapable,
                                                         ref aMonoscopicMensurationCapable,
                                                         ref aMultiscopicMensurationCapable,
                                                         ref aShadowMensurationCapable,
                                                         ref aStereoscopicMensurationCapable,
                                                         aImageSegment,
                                                         aSensorModel);
         }
         // Without a model every capability is reported false through the ref arguments, so
         // callers can read them without checking the return value.
         aErrorPropagationCapable = false;
         aMonoscopicMensurationCapable = false;
         aMultiscopicMensurationCapable = false;
         aShadowMensurationCapable = false;
         aStereoscopicMensurationCapable = false;
         return false;
      }

      /// <summary>
      /// Queries the capabilities of a sensor model and strip with respect to error propagation and mensuration.
      /// </summary>
      /// <exception cref="System.ArgumentException">
      /// Thrown if input parameters are invalid.
      /// </exception>
      public virtual bool GetMensurationCapabilities(ref bool aErrorPropagationCapable,
                                                     ref bool aMonoscopicMensurationCapable,
                                                     ref bool aMultiscopicMensurationCapable,
                                                     ref bool aShadowMensurationCapable,
                                                     ref bool aStereoscopicMensurationCapable,
                                                     string aImageSegmentID,
                                                     string aSensorModel)
      {
         if (null != m_ISDModel)
         {
            return m_ISDModel.GetMensurationCapabilities(ref aErrorPropagationCapable,
                                                         ref aMonoscopicMensurationCapable,
                                                         ref aMultiscopicMensurationCapable,
                                                         ref aShadowMensurationCapable,
                                                         ref aStereoscopicMensurationCapable,
                                                         aImageSegmentID, aSensorModel);
         }
         // Same defaults as the index-based overload, for callers that identify the segment by its
         // string ID.
         aErrorPropagationCapable = false;
         aMonoscopicMensurationCapable = false;
         aMultiscopicMensurationCapable = false;
         aShadowMensurationCapable = false;
         aStereoscopicMensurationCapable = false;
         return false;
      }

      public bool GetSensorModelsOfImageSegment(int aImageSegmentIdx, List<string> aPluginDLLNames, List<string> aSensorModels)
      {
         if (null != m_ISDModel && aImageSegmentIdx >= 0)
         {
            if (null == aPluginDLLNames)
            {
               aPluginDLLNames = new List<string>();
            }
            if (null == aSensorModels)
            {
               aSensorModels = new List<string>();
            }
            if ((null != aPluginDLLNames) && (null != aSensorModels))
            {
               // The caller's lists are emptied before the model fills them, so results never mix
               // with earlier contents; false is returned for a negative index or when no model is
               // set.
               aPluginDLLNames.Clear();
               aSensorModels.Clear();
               return m_ISDModel.GetSensorModelsOfImageSegment(aImageSegmentIdx, aPluginDLLNames, aSensorModels);
            }
         }
         return false;
      }

      /// <summary>
      /// Returns the unknown constant, not null, when the ID is null or no model is set.
      /// </summary>
      public virtual string GetSensorTypeOfImageSegment(string aImageUniqueID)
      {
         if (null == aImageUniqueID || null == m_ISDModel)
         {
            return ISDViewModelCnst.STR_UPPER_UNKNOWN;
         }
         return m_ISDModel.GetSensorType(aImageUniqueID);
      }

      public virtual string GetSensorType(int aImageSegmentIdx)
      {
         if ((aImageSegmentIdx < 0) || (null == m_ISDModel))
         {
            return ISDViewModelCnst.STR_UPPER_UNKNOWN;
         }
         return m_ISDModel.GetSensorType(aImageSegmentIdx);
      }

      public int IncreaseMSCount()
      {
         // Unlike DecreaseMSCount, no bound is applied here.
         m_msCount++;
         return m_msCount;
      }
      
      /// <summary>
      /// False for a negative index or when no model is set, the same answer as for a segment
      /// without cloud cover.
      /// </summary>
      public bool IsCloudCoverImageSegment(int aImgSegment)
      {
         if ((aImgSegment < 0) || (null == m_ISDModel))
         {
            return false;
         }
         return m_ISDModel.IsCloudCoverImageSegment(aImgSegment);
      }

      /// <summary>
      /// Encapsulates the raising of a PropertyChanged event so that it may be raised from deriving classes also.
      /// </summary>
      /// <param name="aPropName">The name of the property that has changed.</param>
      public void OnPropertyChanged(string aPropName)
      {
         try
         {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler lHandler = PropertyChanged;
            // The event is raised only for a non-blank name that matches a public property of the
            // runtime type, so a misspelt name is dropped silently; any exception, including one
            // thrown by a handler, is also swallowed.
            if (null != aPropName && aPropName.Length > 0 && null != GetType().GetProperty(aPropName) && null != lHandler)
            {
               lHandler(this, new PropertyChangedEventArgs(aPropName));
            }
         }
         catch (Exception)
         {
         }
      }
      #endregion // Public Methods
   }
}
