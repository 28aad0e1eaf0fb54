/*
 * Connection properties shared by the provider's connection dialogs: an ADO.NET connection
 * string for the given provider, with the comparisons BrasarixConnectionProperties builds on. An
 * unset string option counts as empty and an unset integer option as zero.
 */
using System;
using System.Globalization;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;

namespace BRASARIX.VisualStudio.DataTools.Common
{
    internal class CommonConnectionProperties : AdoDotNetConnectionProperties
    {
        public CommonConnectionProperties(string providerName)
            : base(providerName)
        {
        }

        public CommonConnectionProperties(string providerName, string connectionString)
            : base(providerName)
        {
            Parse(connectionString);
        }

        protected bool IsStringValueSet(string propertyName)
        {
            return !string.IsNullOrEmpty(this[propertyName] as string);
        }

        protected bool IsStringOptionEqual(string propertyName, DataConnectionProperties connectionProperties)
        {
            return string.Equals(StringOption(this, propertyName), StringOption(connectionProperties, propertyName), StringComparison.Ordinal);
        }

        protected bool IsIntegerOptionEqual(string propertyName, DataConnectionProperties connectionProperties)
        {
            return IntegerOption(this, propertyName) == IntegerOption(connectionProperties, propertyName);
        }

        private static string StringOption(DataConnectionProperties properties, string propertyName)
        {
            return Convert.ToString(properties[propertyName], CultureInfo.InvariantCulture) ?? string.Empty;
        }

        private static int IntegerOption(DataConnectionProperties properties, string propertyName)
        {
            string value = StringOption(properties, propertyName);
            return value.Length == 0 ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
