/*
 * Connection settings for the Pervasive data provider: the provider name constant goes to the base
 * class, and the members here pick the basic properties, decide when a connection is complete and
 * compare two sets of settings.
 */
using System;
using Microsoft.VisualStudio.Data;

namespace BRASARIX.VisualStudio.DataTools.Brasarix
{
    class BrasarixConnectionProperties : Common.CommonConnectionProperties
    {
        const string c_providerName = "Pervasive.Data.SqlClient";
        public BrasarixConnectionProperties()
            : base(c_providerName)
        { }

        public BrasarixConnectionProperties(string connectionString)
            : base(c_providerName, connectionString)
        { }

        public override string[] GetBasicProperties()
        {
            string[] properties = new string[2];
            properties[0] = "Host";
            properties[1] = "Port";

            return properties;
        }
        internal string ServerName
        {
            get { return (string)this["Server Name"]; }
            // The value is trimmed before storing, so assigning null throws.
            set { this["Server Name"] = value.Trim(); }
        }
        public override bool IsComplete
        {
            get
            {
                // Complete once any one of Host, Server Name or Database Name is set; false only
                // when all three are unset.
                if ((!base.IsStringValueSet("Host")) &&
                    (!base.IsStringValueSet("Server Name")) && (!base.IsStringValueSet("Database Name")))
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Equal only for another BrasarixConnectionProperties whose User ID, Host, Database Name and
        /// Server Name strings and Port integer all match; the first difference returns false.
        /// </summary>
        public override bool EquivalentTo(DataConnectionProperties connectionProperties)
        {
            if ((connectionProperties == null) ||
                (!(connectionProperties is BrasarixConnectionProperties)))
            {
                return false;
            }
            if (!base.IsStringOptionEqual("User ID", connectionProperties))
                return false;
            if (!base.IsStringOptionEqual("Host", connectionProperties))
                return false;
            if (!base.IsStringOptionEqual("Database Name", connectionProperties))
                return false;
            if (!base.IsStringOptionEqual("Server Name", connectionProperties))
                return false;
            if (!base.IsIntegerOptionEqual("Port", connectionProperties)) return false;
            return true;
        }
    }
}
