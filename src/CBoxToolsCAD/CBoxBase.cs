#nullable disable
using System;
using System.Globalization;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using TORTERIO.TORTERIOLicensing;

namespace CBoxToolsCAD
{
    /// <summary>
    /// Base of every entry that the framework lists: its texts, its switch and the licence check.
    /// </summary>
    [Serializable]
    public abstract class CBoxBase
    {
        private bool _UserDef_FunctionEnabled;

        public CBoxBase()
        {
            this._UserDef_FunctionEnabled = true;
        }

        public abstract string AcScriptItemName { get; }

        public abstract string AcScriptItemDescription { get; }

        public abstract string AcScriptItemGroupName { get; }

        public abstract bool AcScriptItemEnabled { get; }

        public abstract string AcScriptItemName_DISPLAY { get; }

        public abstract string DateFunctionIntroduction { get; }

        public abstract string DateFunctionLastUpdate { get; }

        public abstract string TORTERIORegAppName { get; }

        public abstract string TORTERIORegAppID { get; }

        public abstract string AcScriptItemDescriptionsLong();

        public abstract bool initAssembly(string Path);

        public abstract bool executeFunction(Document AcadDoc);

        /// <summary>
        /// The user's language: the two-letter name of the current UI culture ("de", "en", …).
        /// </summary>
        public static string LanguageCodeShort
        {
            get
            {
                return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            }
        }

        /// <summary>
        /// The language's index into CBoxConstants' tables: 1 (German) for a code that starts with
        /// "DE" in any case, 0 (English) for every other.
        /// </summary>
        public static int LanguageCodeAsInt
        {
            get
            {
                return CBoxBase.LanguageCodeShort.ToUpper().StartsWith("DE") ? 1 : 0;
            }
        }

        /// <summary>
        /// The entry's on/off switch.
        /// </summary>
        public bool UserDef_FunctionEnabled
        {
            get
            {
                return this._UserDef_FunctionEnabled;
            }
            set
            {
                this._UserDef_FunctionEnabled = value;
            }
        }

        /// <summary>
        /// The module's licence check: asks the maker's licence service whether this module is
        /// activated.
        /// </summary>
        public bool IsActivated(ref Assembly CallingAssembly)
        {
            return TORTERIOLicenseService.IsActivated(this.TORTERIORegAppName, this.TORTERIORegAppID, CallingAssembly.GetName().Name);
        }
    }
}
