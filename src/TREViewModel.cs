/*
 * Holds one TRE. Its parsed fields sit in the base collection, while the constructor stores
 * trimmed descriptive strings, the raw data stream and a tag. Blank descriptive arguments keep the
 * field defaults, so the getters return placeholder text instead of empty strings. A generic TRE
 * must have a raw data stream and gets a placeholder tag when none is given; a non-generic TRE
 * must have a non-blank tag, or construction throws. Callers set TreIndex and IsMatch later, and
 * Cleanup nulls every string field once.
 */
using System.Collections.Generic;
using System;

namespace ESRI.SensorModel.CSM.ViewModel
{
    /// <summary>
    /// A view-model class that to stores information of a data field.
    /// <para>This data-field view-model class stores runtime model and view-model information and is inherited from the DataFieldViewModelCollection class, which introduces sub data fields for complex data fields.</para>
    /// </summary>
    public sealed class TREViewModel : DataFieldViewModelCollection, IDataFieldViewModel, ITREViewModel
    {
        #region Constructors

        private TREViewModel() : base() { }
        internal TREViewModel(bool aIsGenericTRE, string aCERETag, string aCollectionHeader, string aDataGroupID, string aTREDescription, string aTREName, string aTRERawDataStream, string aTRERawDataStreamDesc, string aTRERegistrationGroup, string aTRESecurityClassification, string aTREType)
         : base(aCollectionHeader, aDataGroupID)
        {
            bool resCheck = true;
            this.m_isGenericTRE = aIsGenericTRE;

            // The tag is trimmed here but not yet defaulted. What happens to an empty tag depends
            // on aIsGenericTRE below.
            this.m_treCERETag = aCERETag != null ? aCERETag.Trim() : ISDViewModelCnst.STR_EMPTY;

            string treDesc = aTREDescription != null ? aTREDescription.Trim() : ISDViewModelCnst.STR_EMPTY;
            if (treDesc.Length > ISDViewModelCnst.INT_ZERO)
            {
                this.m_treDescription = treDesc;
            }

            string treName = aTREName != null ? aTREName.Trim() : ISDViewModelCnst.STR_EMPTY;
            if (treName.Length > ISDViewModelCnst.INT_ZERO)
            {
                this.m_treName = treName;
            }

            string dataStreamDesc = aTRERawDataStreamDesc != null ? aTRERawDataStreamDesc.Trim() : ISDViewModelCnst.STR_EMPTY;
            if (dataStreamDesc.Length > ISDViewModelCnst.INT_ZERO)
            {
                this.m_treRawDataStreamDesc = dataStreamDesc;
            }

            string regGroup = aTRERegistrationGroup != null ? aTRERegistrationGroup.Trim() : ISDViewModelCnst.STR_EMPTY;
            if (regGroup.Length > ISDViewModelCnst.INT_ZERO)
            {
                this.m_treRegistrationGroup = regGroup;
            }

            string secClassification = aTRESecurityClassification != null ? aTRESecurityClassification.Trim() : ISDViewModelCnst.STR_EMPTY;
            if (secClassification.Length > ISDViewModelCnst.INT_ZERO)
            {
                this.m_treSecurityClassification = secClassification;
            }

            string treTypeTemp = aTREType != null ? aTREType.Trim() : ISDViewModelCnst.STR_EMPTY;
            if (treTypeTemp.Length > ISDViewModelCnst.INT_ZERO)
            {
                this.m_treType = treTypeTemp;
            }

            // The raw stream is stored without trimming, so the length shown in BasicTooltip
            // counts every character as given.
            this.m_treRawDataStream = aTRERawDataStream;

            // For a generic TRE, an empty tag is replaced by the unknown placeholder, so only a
            // null stream can fail it. For example, a generic TRE with tag "" and stream "abc" is
            // accepted and gets the placeholder tag.
            if (aIsGenericTRE == true)
            {
                if (this.m_treCERETag.Length == ISDViewModelCnst.INT_ZERO)
                {
                    this.m_treCERETag = ISDViewModelCnst.STR_UPPER_UNKNOWN;
                }
                resCheck = this.m_treRawDataStream != null;
            }

            if (resCheck == true && this.m_treCERETag.Length > ISDViewModelCnst.INT_ZERO)
            {
                return;
            }

            // Thrown for a generic TRE with a null stream, or for a non-generic TRE whose tag is
            // null or trims to empty.
            throw new System.ArgumentException("ERROR: Invalid/null input CETAG/RETAG.");
        }

        #endregion
        #region DataFields

        private bool m_isGenericTRE;
        /// <summary>
        /// A plain flag set through IsMatch by callers; no member of this class reads it.
        /// </summary>
        private bool m_isMatch;
        private bool m_TREViewModelCleaned = false;

        /// <summary>
        /// Defaults to 0. TreIndex ignores negative values, so it never goes below zero.
        /// </summary>
        private int m_treIndex;

        private string m_treCERETag;
        private string m_treDescription = ISDViewModelCnst.STR_NO_DESC_AVAIL;
        private string m_treName = ISDViewModelCnst.STR_UPPER_UNKNOWN;
        private string m_treRawDataStream;
        private string m_treRawDataStreamDesc = ISDViewModelCnst.STR_NO_DESC_AVAIL;
        private string m_treRegistrationGroup = ISDViewModelCnst.STR_UPPER_UNKNOWN;
        private string m_treSecurityClassification = ISDViewModelCnst.STR_UPPER_UNKNOWN;
        private string m_treType = ISDViewModelCnst.STR_UPPER_UNKNOWN;

        #endregion
        #region Properties

        /// <summary>
        /// Joins index, type, raw stream length ("?" when the stream is null), field count and
        /// classification with " | ", then adds the description after a blank line when it is
        /// non-empty. For example, index 3 with a 120-character stream gives "index: 3 | type: ...
        /// | length: 120 | ...".
        /// </summary>
        public string BasicTooltip
        {
            get
            {
                string toolTip = "index: " + this.m_treIndex.ToString();

                toolTip += " | type: " + this.m_treType;

                toolTip += " | length: " + (this.m_treRawDataStream != null ? this.m_treRawDataStream.Length.ToString() : "?");

                toolTip += " | number of fields: " + this.m_dataFieldVMCollection.Count.ToString();

                toolTip += " | security classification: " + this.m_treSecurityClassification;

                if (this.m_treDescription != null && this.m_treDescription.Length > ISDViewModelCnst.INT_ZERO)
                {
                    toolTip += "\n\n" + this.m_treDescription;
                }

                return toolTip;
            }
			private set { }
        }
        public string DataFieldName
        {
            get { return this.Name; }
			private set { }
        }
        public List<IDataFieldViewModel> DataFieldViewModelSubdataset
        {
            // Always null for a TRE.
            get { return null; }
            private set { }
        }
        public bool GenericTRE
        {
            get { return m_isGenericTRE; }
            private set { }
        }
        public bool IsMatch
        {
            get { return this.m_isMatch; }
            set { this.m_isMatch = value; }
        }
        public string Name
        {
            get { return this.CollectionHeader; }
			private set { }
        }
        public string TreCERETAG
        {
            get { return this.m_treCERETag; }
			private set { }
        }
        public string TreDescription
        {
            get { return this.m_treDescription; }
			private set { }
        }
        public int TreIndex
        {
            get { return this.m_treIndex; }
            // Negative values are ignored and the previous index is kept.
            set
            {
                if (value >= ISDViewModelCnst.INT_ZERO)
                {
                    this.m_treIndex = value;
                }
            }
        }
        public string TreName
        {
            get { return this.m_treName; }
			private set { }
        }
        public string TreRawDataStream
        {
            get { return this.m_treRawDataStream; }
			private set { }
        }
        public string TreRawDataStreamDescription
        {
            get { return this.m_treRawDataStreamDesc; }
			private set { }
        }
        public string TreRegistrationGroup
        {
            get { return this.m_treRegistrationGroup; }
			private set { }
        }
        public string TreSecurityClassification
        {
            get { return this.m_treSecurityClassification; }
			private set { }
        }

        #endregion
        #region Helper Functions

        /// <summary>
        /// Runs only once: the base cleanup first, then every string field is set to null. After
        /// that the string getters return null.
        /// </summary>
        public override void Cleanup()
        {
            if (this.m_TREViewModelCleaned == false)
            {
                base.Cleanup();

                this.m_treCERETag = null;
                this.m_treDescription = null;
                this.m_treName = null;
                this.m_treRawDataStream = null;
                this.m_treRawDataStreamDesc = null;
                this.m_treRegistrationGroup = null;
                this.m_treSecurityClassification = null;
                this.m_treType = null;

                this.m_TREViewModelCleaned = true;
            }
        }

        #endregion
    }
}
