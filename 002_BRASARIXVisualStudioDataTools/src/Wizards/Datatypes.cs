/*
 * Builds, for a given database provider name, the list of DataType entries that a wizard shows in
 * its data type combo. It also turns a chosen entry, plus a length or a precision and scale, into
 * the type text for the SQL that creates a table. GetDataTypes switches on the provider name and
 * constructs a new DataType for each supported type. It sets each entry's description from
 * Resources, along with any per-type flags or default precision and scale, and then appends an
 * Unknown entry unless the wizard state is Add. Each DataType constructor picks a SqlFormat
 * composite-format template with zero, one or two placeholders, which GetSqlString later fills.
 * Equals compares only DataTypeName, and List.Contains uses it when deciding whether to append
 * Unknown.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data;
using System.Globalization;
using System.Collections;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    /// <summary>
    /// class that holds the datatype related information 
    /// </summary>
    class DataType
    {
        #region Data Members

        /// <summary>
        /// name to be displayed in the data type combo
        /// </summary>
        internal string DisplayName;
        /// <summary>
        /// description of the data type, to be displayed in tooltip of data type combo
        /// </summary>
        internal string Description;
        /// <summary>
        /// format string to be used for generating the data type string used in the SQL Query to create the table
        /// </summary>
        internal string SqlFormat;
        /// <summary>
        /// data type name as identified by the data provider
        /// </summary>
        internal string DataTypeName;
        /// <summary>
        /// Length related information
        /// </summary>
        /// 
        internal bool IsLengthFieldPresent;
        /// <summary>
        /// Precision related info
        /// </summary>
        internal bool IsPrecisionFieldPresent;
        /// <summary>
        /// True only for entries built with the four-argument constructor and a true scale flag;
        /// every such call in GetDataTypes passes it together with a true precision flag and a
        /// false length flag.
        /// </summary>
        internal bool IsScaleFieldPresent;
        /// <summary>
        /// Default length for the entry; GetDataTypes sets it only for DB2 Char (254), so every
        /// other entry keeps 0. GetSqlString does not read this field; the length arrives as a
        /// parameter.
        /// </summary>
        internal int Length;
        /// <summary>
        /// Default precision; GetDataTypes gives the numeric types 5 (Pervasive Money gets 10), and
        /// it stays 0 on all other entries. GetSqlString takes precision as a parameter instead.
        /// </summary>
        internal int Precision;
        /// <summary>
        /// Default scale paired with Precision: 0 for most numeric entries and 2 for Pervasive
        /// Money.
        /// </summary>
        internal int Scale ;
        /// <summary>
        /// Set only on DB2 VarChar, DB2 "VarChar () For Bit Data", Oracle Raw and Oracle VarChar2;
        /// false on every other entry.
        /// </summary>
        internal bool LengthMandatoryField;
        /// <summary>
        /// Set only on SQL Server Binary and on the DB2 entries BigInt, Decimal, Double, Integer,
        /// Real and SmallInt.
        /// </summary>
        internal bool QuotesNotRequired;
        /// <summary>
        /// Set only on the SQL Server TimeStamp entry.
        /// </summary>
        internal bool DefaultNotRequired;
        /// <summary>
        /// Set only on Sybase "timestamp" and on the Pervasive Identity and SmallIdentity entries.
        /// </summary>
        internal bool NotNullNotAllowed;

        #endregion

        #region Constructors

        /// <summary>
        /// if the given data type can have a length attribute (say char(12))
        /// </summary>
        internal DataType(string name, bool lengthFieldPresent)
        {
            DataTypeName = name;
            // The label starts out equal to the provider's type name; GetDataTypes overwrites it
            // where the combo should show a different text, such as DB2 "Long Varchar" shown as
            // "LongVarChar".
            DisplayName = DataTypeName;
            IsLengthFieldPresent = lengthFieldPresent;

            // With a length, one placeholder is appended right after the name, so GetSqlString
            // turns "VarChar{0}" and length 50 into "VarChar(50)". Without a length, the template
            // is the bare name, and any arguments passed to string.Format are ignored.
            if (lengthFieldPresent)
                SqlFormat = DataTypeName+"{0}";
            else
                SqlFormat = DataTypeName;
        }

        /// <summary>
        /// if the given data type can have a precision, scale values (say number(2,3))
        /// </summary>
        internal DataType(string name, bool lengthFieldPresent, bool precisionFieldPresent, bool scaleFieldPresent)
        {
            DataTypeName = name;
            DisplayName = DataTypeName;
            // The template starts as the bare name and is replaced below only when precision
            // applies.
            SqlFormat = DataTypeName;
            // The length and scale flags are stored as given, but in this constructor they do not
            // change SqlFormat.
            IsLengthFieldPresent = lengthFieldPresent;
            IsPrecisionFieldPresent = precisionFieldPresent;
            IsScaleFieldPresent = scaleFieldPresent;
            
            // Two placeholders, for precision and scale: "Decimal({0},{1})" filled with 10 and 2
            // becomes "Decimal(10,2)" in GetSqlString.
            if (precisionFieldPresent)
                SqlFormat = DataTypeName + "({0},{1})";
        }

        /// <summary>
        /// if the given data type does not have any additional attributes
        /// </summary>
        /// 
        internal DataType(string name)
        {
            // Every flag keeps its false default and Length, Precision and Scale stay 0. Unless
            // SqlFormat is reassigned afterwards, GetSqlString yields just the name on every path.
            DataTypeName = name;
            DisplayName = DataTypeName; 
            SqlFormat = DataTypeName;
        }

        #endregion

        #region DB Specific information

        /// <summary>
        /// gets a string to be used in the data type column for a table
        /// </summary>
        /// <returns>a string to be used in the data type column for a table</returns>
        internal string GetSqlString(bool isLength, bool isPrecision, uint length, uint precision, uint scale)
        {
            // The caller's flags, not IsLengthFieldPresent or IsPrecisionFieldPresent, choose the
            // branch. The length branch is tested first, so if both flags are true only the length
            // is used.
            if (isLength)
            {
                // The parentheses are added here rather than stored in the template. That lets a
                // template put the length mid-phrase: DB2 "Char {0} For Bit Data" with length 16
                // gives "Char (16) For Bit Data". InvariantCulture keeps the digits free of
                // culture-specific formatting.
                string brackets = "(" + length.ToString(CultureInfo.InvariantCulture) + ")";
                // A template with no placeholder ignores the argument and comes back unchanged, so
                // a name-only entry returns its plain name even when a length is passed.
                return string.Format(CultureInfo.InvariantCulture, SqlFormat, brackets);
            }

            if (isPrecision)
            {
                // Fills both placeholders of a precision template, e.g. "Numeric({0},{1})" with 8
                // and 3 gives "Numeric(8,3)". A template without placeholders, such as Sybase
                // "Decimal", returns just its name.
                return string.Format(CultureInfo.InvariantCulture, SqlFormat, precision.ToString(CultureInfo.InvariantCulture), scale.ToString(CultureInfo.InvariantCulture));
            }

            // Reached only when no explicit length or precision was requested. A precision entry
            // then falls back to its label, which for every such entry in GetDataTypes equals the
            // type name, e.g. "Decimal".
            if (IsPrecisionFieldPresent)
            {
                return DisplayName;
            }

            // Empty arguments erase the placeholder: "Char{0}" becomes "Char", and a name-only
            // template comes back unchanged.
            return string.Format(CultureInfo.InvariantCulture, SqlFormat, string.Empty, string.Empty);
        }

        /// <summary>
        /// The combo text comes from here, so the DB2 entry named "Char () For Bit Data" appears as
        /// "Binary".
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        #endregion

        #region Object Overridden methods

        /// <summary>
        /// Equality rests only on DataTypeName, using an ordinal, case-sensitive string comparison.
        /// Two entries with different descriptions, labels or flags are therefore equal when their
        /// names match, while Sybase "timestamp" does not equal an entry named "TimeStamp".
        /// </summary>
        public override bool Equals(object obj)
        {
            // Any object that is not a DataType, null included, compares unequal.
            if (obj == null || !(obj is DataType))
            {
                return false;
            }
            // Calls Equals on the other entry's DataTypeName, which each constructor assigns from
            // its name argument.
            return ((DataType)obj).DataTypeName.Equals(DataTypeName);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }

    /// <summary>
    /// static class that generates the list of data types for the given data provider
    /// </summary>
    class DataTypes
    {
        #region Private Members

        // ensures that this class can never be instantiated
        private DataTypes() { }

        #endregion

        #region Public Members

        /// <summary>
        /// cache, that hashes a provider name to the corresponding list of data types
        /// </summary>
        private static Hashtable dataTypeListCache = new Hashtable();

        /// <summary>
        /// gets the list of data types supported by the given data provider
        /// </summary>
        /// <param name="providerName">name of the data provider</param>
        /// <param name="state">wizard state</param>
        /// <returns>list of data types supported by the given data provider</returns>
        internal static List<DataType> GetDataTypes(string providerName, WizardState state)
        {
            // Passes null for the connection; the three-argument overload's body does not read it,
            // so both overloads return the same kind of list for the same provider and state.
            return GetDataTypes(providerName, state, null);
        }

        /// <summary>
        /// gets the list of data types supported by the given data provider
        /// </summary>
        /// <param name="providerName">name of the data provider</param>
        /// <param name="state">wizard state</param>
        /// <param name="dataConnection">DataConnection</param>
        /// <returns>list of data types supported by the given data provider</returns>
        internal static List<DataType> GetDataTypes(string providerName, WizardState state, DataConnection dataConnection)
        {
            // Stays null for any provider name that no case below matches. The null then passes
            // through to the return, so an unsupported provider yields null rather than an empty
            // list.
            List<DataType> retVal = null;
            DataType dataType;
            // Matching is exact and case-sensitive. Each case builds a new list of new entries on
            // every call, so a caller may change the list or its entries without affecting later
            // calls.
            switch (providerName)
            {
                case "Microsoft SQL Server":
                    // Entries keep the order in which they are added here in the returned list.
                    retVal = new List<DataType>();

                    dataType = new DataType("BigInt");
                    dataType.Description = Resources.SQL_Bigint;
                    retVal.Add(dataType);

                    // A length-capable entry: length 8 yields "Binary(8)". QuotesNotRequired is
                    // set on this entry alone among the SQL Server types.
                    dataType = new DataType("Binary", true);
                    dataType.Description = Resources.SQL_Binary;
                    dataType.QuotesNotRequired = true;
                    retVal.Add(dataType);

                    dataType = new DataType("Bit");
                    dataType.Description = Resources.SQL_Bit;
                    retVal.Add(dataType);

                    dataType = new DataType("Char", true);
                    dataType.Description = Resources.SQL_Char;
                    retVal.Add(dataType);

                    dataType = new DataType("DateTime");
                    dataType.Description = Resources.SQL_Datetime;
                    retVal.Add(dataType);

                    // Decimal and Numeric default to precision 5 and scale 0; passing those with
                    // isPrecision true yields "Decimal(5,0)", and an unsized call yields
                    // "Decimal".
                    dataType = new DataType("Decimal", false, true, true);
                    dataType.Precision = 5;
                    dataType.Scale = 0;
                    dataType.Description = Resources.SQL_Decimal;
                    retVal.Add(dataType);

                    dataType = new DataType("Float");
                    dataType.Description = Resources.SQL_Float;
                    retVal.Add(dataType);

                    dataType = new DataType("Image");
                    dataType.Description = Resources.SQL_Image;
                    retVal.Add(dataType);

                    dataType = new DataType("Int");
                    dataType.Description = Resources.SQL_Int;
                    retVal.Add(dataType);

                    dataType = new DataType("Money");
                    dataType.Description = Resources.SQL_Money;
                    retVal.Add(dataType);

                    dataType = new DataType("NChar", true);
                    dataType.Description = Resources.SQL_Nchar;
                    retVal.Add(dataType);

                    dataType = new DataType("NText");
                    dataType.Description = Resources.SQL_Ntext;
                    retVal.Add(dataType);

                    dataType = new DataType("Numeric", false, true, true);
                    dataType.Precision = 5;
                    dataType.Scale = 0;
                    dataType.Description = Resources.SQL_Numeric;
                    retVal.Add(dataType);

                    dataType = new DataType("NVarChar", true);
                    dataType.Description = Resources.SQL_Nvarchar;
                    retVal.Add(dataType);

                    dataType = new DataType("Real");
                    dataType.Description = Resources.SQL_Real;
                    retVal.Add(dataType);

                    dataType = new DataType("SmallDateTime");
                    dataType.Description = Resources.SQL_Smalldatetime;
                    retVal.Add(dataType);

                    dataType = new DataType("SmallInt");
                    dataType.Description = Resources.SQL_Smallint;
                    retVal.Add(dataType);

                    dataType = new DataType("SmallMoney");
                    dataType.Description = Resources.SQL_Smallmoney;
                    retVal.Add(dataType);

                    dataType = new DataType("Text");
                    dataType.Description = Resources.SQL_Text;
                    retVal.Add(dataType);

                    // TimeStamp is the only SQL Server entry with DefaultNotRequired set.
                    dataType = new DataType("TimeStamp");
                    dataType.DefaultNotRequired = true;
                    dataType.Description = Resources.SQL_Timestamp;
                    retVal.Add(dataType);

                    dataType = new DataType("TinyInt");
                    dataType.Description = Resources.SQL_Tinyint;
                    retVal.Add(dataType);

                    dataType = new DataType("VarBinary", true);
                    dataType.Description = Resources.SQL_Varbinary;
                    retVal.Add(dataType);

                    dataType = new DataType("VarChar", true);
                    dataType.Description = Resources.SQL_Varchar;
                    retVal.Add(dataType);

                    break;

                case "DB2":
                    retVal = new List<DataType>();

                    // Unlike SQL Server, DB2 sets QuotesNotRequired on its BigInt and on the other
                    // DB2 numeric entries below.
                    dataType = new DataType("BigInt");
                    dataType.QuotesNotRequired = true;
                    dataType.Description = Resources.DB2_Bigint;
                    retVal.Add(dataType);

                    // DataTypeName keeps the provider's form with empty parentheses, and that is
                    // the text Equals compares. DisplayName and the replaced SqlFormat control
                    // what the user sees and what the SQL contains.
                    dataType = new DataType("Char () For Bit Data", true);
                    dataType.DisplayName = "Binary";
                    // Replaces the "Char () For Bit Data{0}" template the constructor built, so
                    // the length lands inside the phrase: length 10 gives "Char (10) For Bit
                    // Data".
                    dataType.SqlFormat = "Char {0} For Bit Data";
                    dataType.Description = Resources.DB2_CharForBitData;
                    retVal.Add(dataType);

                    dataType = new DataType("Blob", true);
                    dataType.Description = Resources.DB2_Blob;
                    retVal.Add(dataType);

                    dataType = new DataType("Char", true);
                    // 254 is the only default Length assigned anywhere in this method.
                    dataType.Length = 254;
                    dataType.Description = Resources.DB2_Char;
                    retVal.Add(dataType);

                    dataType = new DataType("Clob", true);
                    dataType.Description = Resources.DB2_Clob;
                    retVal.Add(dataType);

                    dataType = new DataType("Date");
                    dataType.Description = Resources.DB2_Date;
                    retVal.Add(dataType);

                    dataType = new DataType("DbClob", true);
                    dataType.Description = Resources.DB2_Dbclob;
                    retVal.Add(dataType);

                    dataType = new DataType("Decimal", false, true, true);                    
                    dataType.QuotesNotRequired = true;
                    dataType.Precision = 5;
                    dataType.Scale = 0;
                    dataType.Description = Resources.DB2_Decimal;
                    retVal.Add(dataType);

                    dataType = new DataType("Double");
                    dataType.QuotesNotRequired = true;
                    dataType.Description = Resources.DB2_Double;
                    retVal.Add(dataType);                    

                    dataType = new DataType("Graphic", true);
                    dataType.Description = Resources.DB2_Graphic;
                    retVal.Add(dataType);

                    dataType = new DataType("Integer");
                    dataType.QuotesNotRequired = true;
                    dataType.Description = Resources.DB2_Integer;
                    retVal.Add(dataType);

                    // Built without a length flag, so the multi-word provider name is the SQL text
                    // as it stands; only the combo label is changed.
                    dataType = new DataType("Long Varchar For Bit Data");
                    dataType.DisplayName = "LongVarBinary";
                    dataType.Description = Resources.DB2_Longvarbinary;
                    retVal.Add(dataType);

                    dataType = new DataType("Long Varchar");
                    dataType.DisplayName = "LongVarChar";
                    dataType.Description = Resources.DB2_Longvarchar;
                    retVal.Add(dataType);

                    dataType = new DataType("Long VarGraphic");
                    dataType.DisplayName = "LongVarGraphic";
                    dataType.Description = Resources.DB2_Longvargraphic;
                    retVal.Add(dataType);

                    dataType = new DataType("Real");
                    dataType.QuotesNotRequired = true;
                    dataType.Description = Resources.DB2_Real;
                    retVal.Add(dataType);

                    dataType = new DataType("SmallInt");
                    dataType.QuotesNotRequired = true;
                    dataType.Description = Resources.DB2_Smalint;
                    retVal.Add(dataType);

                    dataType = new DataType("Time");
                    dataType.Description = Resources.DB2_Time;
                    retVal.Add(dataType);

                    dataType = new DataType("Timestamp");
                    dataType.Description = Resources.DB2_Timestamp;
                    retVal.Add(dataType);

                    // Follows the same pattern as the DB2 Binary entry, with the length also
                    // marked mandatory: length 100 gives "VarChar (100) For Bit Data".
                    dataType = new DataType("VarChar () For Bit Data", true);
                    dataType.DisplayName = "VarBinary";
                    dataType.LengthMandatoryField = true;
                    dataType.SqlFormat = "VarChar {0} For Bit Data";
                    dataType.Description = Resources.DB2_Varbinary;
                    retVal.Add(dataType);

                    dataType = new DataType("VarChar", true);
                    dataType.LengthMandatoryField = true;
                    dataType.Description = Resources.DB2_Varchar;
                    retVal.Add(dataType);

                    dataType = new DataType("VarGraphic", true);
                    dataType.Description = Resources.DB2_Vargraphic;
                    retVal.Add(dataType);

                    break;

                case "Oracle":
                    retVal = new List<DataType>();

                    dataType = new DataType("Bfile");
                    dataType.Description = Resources.Oracle_Bfile;
                    retVal.Add(dataType);

                    // Oracle Blob and Clob are name-only here, unlike the DB2 entries of the same
                    // names, which accept a length.
                    dataType = new DataType("Blob");
                    dataType.Description = Resources.Oracle_Blob;
                    retVal.Add(dataType);

                    dataType = new DataType("Char", true);
                    dataType.Description = Resources.Oracle_Char;
                    retVal.Add(dataType);

                    dataType = new DataType("Clob");
                    dataType.Description = Resources.Oracle_Clob;
                    retVal.Add(dataType);

                    dataType = new DataType("Date");
                    dataType.Description = Resources.Oracle_Date;
                    retVal.Add(dataType);

                    dataType = new DataType("Float");
                    dataType.Description = Resources.Oracle_Float;
                    retVal.Add(dataType);

                    dataType = new DataType("Long");
                    dataType.Description = Resources.Oracle_Long;
                    retVal.Add(dataType);

                    dataType = new DataType("Long Raw");
                    dataType.Description = Resources.Oracle_Longraw;
                    retVal.Add(dataType);

                    dataType = new DataType("NChar", true);
                    dataType.Description = Resources.Oracle_Nchar;
                    retVal.Add(dataType);

                    dataType = new DataType("NClob");
                    dataType.Description = Resources.Oracle_Nclob;
                    retVal.Add(dataType);

                    // Number is the only Oracle precision entry, defaulting to 5 and 0. An unsized
                    // GetSqlString call returns "Number", and isPrecision with 12 and 2 gives
                    // "Number(12,2)".
                    dataType = new DataType("Number", false, true, true);
                    dataType.Description = Resources.Oracle_Number;
                    dataType.Precision = 5;
                    dataType.Scale = 0;
                    retVal.Add(dataType);

                    //Raw can't be stored without a length
                    dataType = new DataType("Raw", true);
                    dataType.LengthMandatoryField = true;
                    dataType.Description = Resources.Oracle_Raw;
                    retVal.Add(dataType);

                    dataType = new DataType("RowID");
                    dataType.Description = Resources.Oracle_Rowid;
                    retVal.Add(dataType);

                    // The timestamp variants are name-only, so their full multi-word names become
                    // the SQL text unchanged.
                    dataType = new DataType("Timestamp");
                    dataType.Description = Resources.Oracle_Timestamp;
                    retVal.Add(dataType);

                    dataType = new DataType("Timestamp With Local Time Zone");
                    dataType.Description = Resources.Oracle_TimestampLocalZone;
                    retVal.Add(dataType);

                    dataType = new DataType("Timestamp With Time Zone");
                    dataType.Description = Resources.Oracle_TimestampTimeZone;
                    retVal.Add(dataType);

                    //Length is needed for VarChar2 other wise it would be a Long type
                    dataType = new DataType("VarChar2", true);
                    dataType.LengthMandatoryField = true;
                    dataType.Description = Resources.Oracle_Varchar2;
                    retVal.Add(dataType);

                    break;

                case "Sybase SQL Server":
                    retVal = new List<DataType>();
                    // Sybase entries set no QuotesNotRequired or LengthMandatoryField flags.
                    dataType = new DataType("Binary", true);
                    dataType.Description = Resources.Sybase_Binary;
                    retVal.Add(dataType);

                    dataType = new DataType("Bit");
                    dataType.Description = Resources.Sybase_Bit;
                    retVal.Add(dataType);

                    dataType = new DataType("Char", true);
                    dataType.Description = Resources.Sybase_Char;
                    retVal.Add(dataType);

                    dataType = new DataType("Date");
                    dataType.Description = Resources.Sybase_Date;
                    retVal.Add(dataType);

                    dataType = new DataType("DateTime");
                    dataType.Description = Resources.Sybase_Datetime;
                    retVal.Add(dataType);

                    // Built with the one-argument constructor, so unlike Sybase Numeric it has no
                    // precision template, and GetSqlString returns "Decimal" whatever values are
                    // passed.
                    dataType = new DataType("Decimal");
                    dataType.Description = Resources.Sybase_Decimal;
                    retVal.Add(dataType);

                    dataType = new DataType("Image");
                    dataType.Description = Resources.Sybase_Image;
                    retVal.Add(dataType);

                    dataType = new DataType("Int");
                    dataType.Description = Resources.Sybase_Int;
                    retVal.Add(dataType);

                    dataType = new DataType("Money");
                    dataType.Description = Resources.Sybase_Money;
                    retVal.Add(dataType);

                    dataType = new DataType("NChar", true);
                    dataType.Description = Resources.Sybase_Nchar;
                    retVal.Add(dataType);

                    dataType = new DataType("Numeric", false, true, true);
                    dataType.Description = Resources.Sybase_Numeric;
                    dataType.Precision = 5;
                    dataType.Scale = 0;
                    retVal.Add(dataType);

                    dataType = new DataType("Real");
                    dataType.Description = Resources.Sybase_Real;
                    retVal.Add(dataType);

                    dataType = new DataType("SmallDateTime");
                    dataType.Description = Resources.Sybase_SmallDateTime;
                    retVal.Add(dataType);

                    dataType = new DataType("SmallInt");
                    dataType.Description = Resources.Sybase_Smallint;
                    retVal.Add(dataType);

                    dataType = new DataType("SmallMoney");
                    dataType.Description = Resources.Sybase_Smallmoney;
                    retVal.Add(dataType);

                    // SysName accepts a length: 30 gives "SysName(30)".
                    dataType = new DataType("SysName", true);
                    dataType.Description = Resources.Sybase_Sysname;
                    retVal.Add(dataType);

                    dataType = new DataType("Text");
                    dataType.Description = Resources.Sybase_Text;
                    retVal.Add(dataType);

                    dataType = new DataType("Time");
                    dataType.Description = Resources.Sybase_Time;
                    retVal.Add(dataType);

                    // The lowercase DataTypeName is the exact text Equals matches, while
                    // DisplayName supplies the capitalised combo label.
                    dataType = new DataType("timestamp");
                    dataType.DisplayName = "TimeStamp";
                    dataType.NotNullNotAllowed = true;
                    dataType.Description = Resources.Sybase_Timestamp;
                    retVal.Add(dataType);

                    dataType = new DataType("TinyInt");
                    dataType.Description = Resources.Sybase_Tinyint;
                    retVal.Add(dataType);

                    dataType = new DataType("VarBinary", true);
                    dataType.Description = Resources.Sybase_Varbinary;
                    retVal.Add(dataType);

                    dataType = new DataType("VarChar", true);
                    dataType.Description = Resources.Sybase_Varchar;
                    retVal.Add(dataType);

                    break;

                case "Pervasive":
                    retVal = new List<DataType>();
                    // Pervasive entries pass false explicitly for the length flag, which leaves
                    // the same state as the one-argument constructor.
                    dataType = new DataType("BFloat4", false);
                    dataType.Description = Resources.Pervasive_BFloat4;
                    retVal.Add(dataType);

                    dataType = new DataType("BFloat8", false);
                    dataType.Description = Resources.Pervasive_BFloat8;
                    retVal.Add(dataType);

                    dataType = new DataType("BigInt", false);
                    dataType.Description = Resources.Pervasive_Bigint;
                    retVal.Add(dataType);

                    dataType = new DataType("Binary", true);
                    dataType.Description = Resources.Pervasive_Binary;
                    retVal.Add(dataType);

                    dataType = new DataType("Bit", false);
                    dataType.Description = Resources.Pervasive_Bit;
                    retVal.Add(dataType);

                    dataType = new DataType("Char", true);
                    dataType.Description = Resources.Pervasive_Char;
                    retVal.Add(dataType);

                    // Currency is given precision and scale values but is built without the
                    // precision flag. Its template is therefore just "Currency", and GetSqlString
                    // returns that name whatever precision is passed.
                    dataType = new DataType("Currency", false);
                    dataType.Description = Resources.Pervasive_Currency;
                    dataType.Precision = 5;
                    dataType.Scale = 0;
                    retVal.Add(dataType);

                    dataType = new DataType("Date", false);
                    dataType.Description = Resources.Pervasive_Date;
                    retVal.Add(dataType);

                    dataType = new DataType("DateTime", false);
                    dataType.Description = Resources.Pervasive_DateTime;
                    retVal.Add(dataType);

                    dataType = new DataType("Decimal", false, true, true);
                    dataType.Description = Resources.Pervasive_Decimal;
                    dataType.Precision = 5;
                    dataType.Scale = 0;
                    retVal.Add(dataType);

                    dataType = new DataType("Double", false);
                    dataType.Description = Resources.Pervasive_Double;
                    retVal.Add(dataType);

                    dataType = new DataType("Float", false);
                    dataType.Description = Resources.Pervasive_Float;
                    retVal.Add(dataType);

                    // Identity and SmallIdentity are the Pervasive entries with NotNullNotAllowed
                    // set.
                    dataType = new DataType("Identity", false);
                    dataType.Description = Resources.Pervasive_Identity;
                    dataType.NotNullNotAllowed = true;
                    retVal.Add(dataType);

                    dataType = new DataType("Integer", false);
                    dataType.Description = Resources.Pervasive_Integer;
                    retVal.Add(dataType);

                    dataType = new DataType("LongVarBinary", false);
                    dataType.Description = Resources.Pervasive_LongVarBinary;
                    retVal.Add(dataType);

                    dataType = new DataType("LongVarChar", false);
                    dataType.Description = Resources.Pervasive_LongVarChar;
                    retVal.Add(dataType);

                    // Money is the one entry defaulting to precision 10 and scale 2; passing those
                    // with isPrecision true yields "Money(10,2)".
                    dataType = new DataType("Money", false, true, true);
                    dataType.Description = Resources.Pervasive_Money;
                    dataType.Precision = 10;
                    dataType.Scale = 2;
                    retVal.Add(dataType);

                    dataType = new DataType("NChar", true);
                    dataType.Description = Resources.Pervasive_NChar;
                    retVal.Add(dataType);

                    dataType = new DataType("NLongVarChar", false);
                    dataType.Description = Resources.Pervasive_NLongVarChar;
                    retVal.Add(dataType);

                    dataType = new DataType("Numeric", false, true, true);
                    dataType.Description = Resources.Pervasive_Numeric;
                    dataType.Precision = 5;
                    dataType.Scale = 0;
                    retVal.Add(dataType);

                    dataType = new DataType("NumericSA", false, true, true);
                    dataType.Description = Resources.Pervasive_NumericSA;
                    dataType.Precision = 5;
                    dataType.Scale = 0;
                    retVal.Add(dataType);

                    dataType = new DataType("NumericSTS", false, true, true);
                    dataType.Description = Resources.Pervasive_NumericSTS;
                    dataType.Precision = 5;
                    dataType.Scale = 0;
                    retVal.Add(dataType);

                    dataType = new DataType("NVarChar", true);
                    dataType.Description = Resources.Pervasive_NVarChar;
                    retVal.Add(dataType);

                    dataType = new DataType("Real", false);
                    dataType.Description = Resources.Pervasive_Real;
                    retVal.Add(dataType);

                    dataType = new DataType("SmallIdentity", false);
                    dataType.Description = Resources.Pervasive_SmallIdentity;
                    dataType.NotNullNotAllowed = true;
                    retVal.Add(dataType);

                    dataType = new DataType("SmallInt", false);
                    dataType.Description = Resources.Pervasive_SmallInt;
                    retVal.Add(dataType);

                    dataType = new DataType("Time", false);
                    dataType.Description = Resources.Pervasive_Time;
                    retVal.Add(dataType);

                    dataType = new DataType("Timestamp", false);
                    dataType.Description = Resources.Pervasive_Timestamp;
                    retVal.Add(dataType);

                    dataType = new DataType("TinyInt", false);
                    dataType.Description = Resources.Pervasive_TinyInt;
                    retVal.Add(dataType);

                    dataType = new DataType("UBigInt", false);
                    dataType.Description = Resources.Pervasive_UBigInt;
                    retVal.Add(dataType);

                    // The combo label and SQL text are "UniqueIdentifier", while the description
                    // comes from the GUID resource.
                    dataType = new DataType("UniqueIdentifier", false);
                    dataType.Description = Resources.Pervasive_GUID;
                    retVal.Add(dataType);

                    dataType = new DataType("UInteger", false);
                    dataType.Description = Resources.Pervasive_UInteger;
                    retVal.Add(dataType);

                    dataType = new DataType("USmallInt", false);
                    dataType.Description = Resources.Pervasive_USmallInt;
                    retVal.Add(dataType);

                    dataType = new DataType("UTinyInt", false);
                    dataType.Description = Resources.Pervasive_UTinyInt;
                    retVal.Add(dataType);

                    dataType = new DataType("VarChar", true);
                    dataType.Description = Resources.Pervasive_VarChar;
                    retVal.Add(dataType);

                    break;
            }

            // Built on every call, but kept only if the check below appends it.
            dataType = new DataType("Unknown");
            dataType.Description = Resources.Unknown_Datatype;
            // Skipped in the Add state and when no provider case matched (null list). Contains
            // goes through Equals, so the entry is not added when the list already holds one named
            // exactly "Unknown". No list built above contains such an entry, so in any other state
            // Unknown ends up as the last item.
            if (state != WizardState.Add && retVal != null && !retVal.Contains(dataType))
            {
                retVal.Add(dataType);
            }
            // Returns the new list, or null for an unmatched provider.
            return retVal;
        }

        #endregion
    }
}
