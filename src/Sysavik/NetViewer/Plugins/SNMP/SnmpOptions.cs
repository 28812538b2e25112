/*
 * Holds the SNMP settings of a scanner: the target OID, protocol version, credentials, security
 * protocols, inactive and warning value ranges, the MIB browser and the PDU type. The constructor
 * reads each stored setting through the loader, falling back to a default. Save writes them back
 * after the base class and skips values that equal the loader defaults, so a reload restores them.
 * Four private converters map the authentication and privacy enums to and from their stored names.
 * MibBrowser and PduType are not read by the constructor or written by Save.
 */
using System;
using System.Collections.Generic;
using Sysavik.NetViewer.Plugins.API;
using Sysavik.NetViewer.Plugins.SNMP.Security;

namespace Sysavik.NetViewer.Plugins.SNMP
{
    public class SnmpOptions : ScannerOptions
    {
        #region Private fields
        private SnmpVersion version;
        private string community;
        private string userName;
        private AuthenticationMethod authentication;
        private string authPassword;
        private PrivacyProtocol privacy;
        private string privacyPassword;
        private bool inactiveByValue;
        private long inactiveMinValue;
        private long inactiveMaxValue;
        private bool warningByValue;
        private long warningMinValue;
        private long warningMaxValue;
        private IMibBrowser mibBrowser;
        private PduType pduType;
        #endregion // Private fields

        #region Public fields
        /// <summary>
        /// The list reference cannot be replaced, but its contents can change. The constructor adds
        /// exactly one entry, and Save stores only index 0, so any further OIDs are lost on reload.
        /// The list must be non-empty when Save runs.
        /// </summary>
        public readonly List<string> OidList = new List<string>();
        #endregion // Public fields

        /// <summary>
        /// base(loader) runs first, so the fallback below overrides whatever MeasureUnit the base
        /// class loaded.
        /// </summary>
        public SnmpOptions(IOptionsLoader loader)
            : base(loader)
        {
            // Временная совместимость
            string sOid = loader.GetStringDef("OID", string.Empty);
            // A missing or empty "OID" falls back to "Process.Count" and forces the measure unit
            // to Pieces, so a device saved without an OID still gets a usable target.
            if (string.IsNullOrEmpty(sOid))
            {
                sOid = "Process.Count";
                MeasureUnit = MeasureUnit.Pieces;
            }

            this.OidList.Add(sOid);

            // The stored integer is cast without a range check, so any number becomes an
            // SnmpVersion value. A missing key gives 1.
            this.Version = (SnmpVersion)loader.GetIntDef("Version", 1);
            this.Community = loader.GetStringDef("Community", "public");

            this.UserName = loader.GetStringDef("UserName", string.Empty);
            // Matching is exact and case-sensitive. For example, "md5" or a missing key yields
            // AuthenticationMethod.None.
            this.Authentication = ConvertAuthenticationFromString(loader.GetStringDef("AuthenticationMethod", string.Empty));
            this.Privacy = ConvertPrivacyFromString(loader.GetStringDef("PrivacyProtocol", string.Empty));

            this.InactiveByValue = loader.GetBoolDef("InactiveByValue", false);
            this.InactiveMinValue = loader.GetLongDef("InactiveMinValue", 0);
            this.InactiveMaxValue = loader.GetLongDef("InactiveMaxValue", 0);

            this.WarningByValue = loader.GetBoolDef("WarningByValue", false);
            this.WarningMinValue = loader.GetLongDef("WarningMinValue", 0);
            this.WarningMaxValue = loader.GetLongDef("WarningMaxValue", 0);

            // Both passwords are read even when their protocol is None. Save writes them only when
            // the protocol is set.
            this.AuthPassword = loader.GetPassword("SnmpAuthPassword");
            this.PrivacyPassword = loader.GetPassword("SnmpPrivacyPassword");

            // PduType is not persisted, so every load resets it to Get.
            this.PduType = PduType.Get;
        }

        public override void Save(IOptionsWriter writer)
        {
            base.Save(writer);

            writer.SetString("OID", this.OidList[0]);
            writer.SetInt("Version", (int)this.Version);

            // Only one credential is written for each version. A v3 device drops Community, which
            // reloads as "public". Any other version drops UserName, which reloads as empty.
            if (this.Version != SnmpVersion.SNMPv3)
                writer.SetString("Community", this.Community);
            else
                writer.SetString("UserName", this.UserName);

            // None writes no key. The constructor then reads an empty string, which converts back
            // to None.
            if (this.Authentication != AuthenticationMethod.None)
                writer.SetString("AuthenticationMethod", ConvertAuthenticationToString(this.Authentication));

            if (this.Privacy != PrivacyProtocol.None)
                writer.SetString("PrivacyProtocol", ConvertPrivacyToString(this.Privacy));

            // A false flag or a zero bound leaves its key absent, and the loader defaults of false
            // and 0 recreate the same value. A range saved as 0..0 therefore round-trips
            // unchanged.
            if (this.InactiveByValue)
                writer.SetBool("InactiveByValue", this.InactiveByValue);

            if (this.InactiveMinValue != 0)
                writer.SetLong("InactiveMinValue", this.InactiveMinValue);

            if (this.InactiveMaxValue != 0)
                writer.SetLong("InactiveMaxValue", this.InactiveMaxValue);

            if (this.WarningByValue)
                writer.SetBool("WarningByValue", this.WarningByValue);

            if (this.WarningMinValue != 0)
                writer.SetLong("WarningMinValue", this.WarningMinValue);

            if (this.WarningMaxValue != 0)
                writer.SetLong("WarningMaxValue", this.WarningMaxValue);


            // The authentication password is written only when an authentication method is set,
            // and the privacy password only when a privacy protocol is set. A password kept with
            // protocol None is not saved.
            if (this.Authentication != AuthenticationMethod.None)
                writer.SetPassword("SnmpAuthPassword", this.AuthPassword);

            if (this.Privacy != PrivacyProtocol.None)
                writer.SetPassword("SnmpPrivacyPassword", this.PrivacyPassword);
        }

        /// <summary>
        /// Returns the exact name that ConvertAuthenticationFromString accepts. None and any
        /// unlisted value give an empty string.
        /// </summary>
        private static string ConvertAuthenticationToString(AuthenticationMethod method)
        {
            switch (method)
            {
                case AuthenticationMethod.MD5: return "MD5";
                case AuthenticationMethod.SHA1: return "SHA1";
            }
            return string.Empty;
        }

        /// <summary>
        /// This is the inverse of ConvertAuthenticationToString. Any string not listed, including
        /// an empty one, gives None.
        /// </summary>
        private static AuthenticationMethod ConvertAuthenticationFromString(string method)
        {
            switch (method)
            {
                case "MD5": return AuthenticationMethod.MD5;
                case "SHA1": return AuthenticationMethod.SHA1;
            }
            return AuthenticationMethod.None;
        }

        /// <summary>
        /// Each name here matches a case in ConvertPrivacyFromString, so a saved protocol reloads
        /// as the same value. None gives an empty string.
        /// </summary>
        private static string ConvertPrivacyToString(PrivacyProtocol privacy)
        {
            switch (privacy)
            {
                case PrivacyProtocol.DES: return "DES";
                case PrivacyProtocol.AES128: return "AES128";
                case PrivacyProtocol.AES192: return "AES192";
                case PrivacyProtocol.AES256: return "AES256";
                case PrivacyProtocol.TripleDES: return "TripleDES";
            }
            return string.Empty;
        }

        /// <summary>
        /// An unknown, misspelled or differently cased name falls back to PrivacyProtocol.None.
        /// </summary>
        private static PrivacyProtocol ConvertPrivacyFromString(string method)
        {
            switch (method)
            {
                case "DES": return PrivacyProtocol.DES;
                case "AES128": return PrivacyProtocol.AES128;
                case "AES192": return PrivacyProtocol.AES192;
                case "AES256": return PrivacyProtocol.AES256;
                case "TripleDES": return PrivacyProtocol.TripleDES;
            }
            return PrivacyProtocol.None;
        }

        #region Public properties
        public SnmpVersion Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        public string Community
        {
            get { return this.community; }
            set { this.community = value; }
        }

        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; }
        }

        public AuthenticationMethod Authentication
        {
            get { return this.authentication; }
            set { this.authentication = value; }
        }

        public string AuthPassword
        {
            get { return this.authPassword; }
            set { this.authPassword = value; }
        }

        public PrivacyProtocol Privacy
        {
            get { return this.privacy; }
            set { this.privacy = value; }
        }

        public string PrivacyPassword
        {
            get { return this.privacyPassword; }
            set { this.privacyPassword = value; }
        }

        public bool InactiveByValue
        {
            get { return this.inactiveByValue; }
            set { this.inactiveByValue = value; }
        }

        public long InactiveMinValue
        {
            get { return this.inactiveMinValue; }
            set { this.inactiveMinValue = value; }
        }

        public long InactiveMaxValue
        {
            get { return this.inactiveMaxValue; }
            set { this.inactiveMaxValue = value; }
        }

        public bool WarningByValue
        {
            get { return this.warningByValue; }
            set { this.warningByValue = value; }
        }

        public long WarningMinValue
        {
            get { return this.warningMinValue; }
            set { this.warningMinValue = value; }
        }

        public long WarningMaxValue
        {
            get { return this.warningMaxValue; }
            set { this.warningMaxValue = value; }
        }

        public IMibBrowser MibBrowser
        {
            get { return this.mibBrowser; }
            set { this.mibBrowser = value; }
        }

        public PduType PduType
        {
            get { return this.pduType; }
            set { this.pduType = value; }
        }
        #endregion // Public properties
    }
}
