using System;

namespace BRASARIX.VisualStudio.DataTools.Common
{
	/// <summary>
	/// This is the class which contains all the constants which are needed for Connection Information Dialog
	/// </summary>
	internal sealed class Constants
	{
        private const string footprint = "$Revision:   1.15  $";
		#region Constants for drag and drop connection information

		/// <summary>
		/// This constants is for strings "Connection Reset", which is used inside Connection String 
		/// This is one of the connection string paramters.
		/// </summary>
		internal const string ConnectionReset = "Connection Reset";

		/// <summary>
		/// This constants is for strings "Cursor Description Cache", which is used inside Connection String 
		/// This is one of the connection string paramters.
		/// </summary>
		internal const string CursorDescriptionCache = "Cursor Description Cache";

		/// <summary>
		/// This constants is for strings "Cursors With Hold", which is used inside Connection String 
		/// This is one of the connection string paramters.
		/// </summary>
		internal const string CursorsWithHold = "Cursors With Hold";

		/// <summary>
		/// This constants is for strings "Defer Prepare", which is used inside Connection String 
		/// This is one of the connection string paramters.
		/// </summary>
		internal const string DeferPrepare = "Defer Prepare";

		/// <summary>
		/// This constants is for strings "Enlist", which is used inside Connection String 
		/// This is one of the connection string paramters.
		/// </summary>
		internal const string Enlist = "Enlist";

		/// <summary>
		/// This constants is for strings "Load Balance Timeout", which is used inside Connection String 
		/// This is one of the connection string paramters.
		/// </summary>
		internal const string LoadBalanceTimeout = "Load Balance Timeout";

		/// <summary>
		/// This constants is for strings "Max Pool Size", which is used inside Connection String 
		/// This is one of the connection string paramters.
		/// </summary>
		internal const string MaxPoolSize = "Max Pool Size";

		/// <summary>
		/// This constants is for strings "Min Pool Size", which is used inside Connection String 
		/// This is one of the connection string paramters.
		/// </summary>
		internal const string MinPoolSize = "Min Pool Size";

		/// <summary>
		/// This constants is for strings "Max Statement Cache Size", which is used inside Connection String 
		/// This is one of the connection string paramters.
		/// </summary>
		internal const string MaxStatementCacheSize = "Max Statement Cache Size";

		/// <summary>
		/// This constants is for strings "Statement Cache Mode", which is used inside Connection String 
		/// This is one of the connection string paramters.
		/// </summary>
		internal const string StatementCacheMode = "Statement Cache Mode";

		/// <summary>
		/// This constants is for strings "Persist Security Info", which is used inside Connection String 
		/// This is one of the connection string paramters.
		/// </summary>
		internal const string PersistSecurityInfo = "Persist Security Info";

		/// <summary>
		/// This constants is for strings "Packet Size", which is used inside Connection String 
		/// This is one of the connection string paramters.
		/// </summary>
		internal const string PacketSize = "Packet Size";

		/// <summary>
		/// This constants is for strings "Pooling", which is used inside Connection String 
		/// This is one of the connection string paramters.
		/// </summary>
		internal const string Pooling = "Pooling";

		/// <summary>
		/// This constants is for strings "Cache Column Info", which is used inside Connection String 
		/// </summary>
		internal const string CacheColumnInfo = "Cache Column Info";

		/// <summary>
		/// This constants is for strings "Encryption", which is used inside Connection String 
		/// </summary>
		internal const string Encryption = "Encryption";

		/// <summary>
		/// This constants is for strings "UpdateBatchSize", which is used inside Connection String 
		/// </summary>
		internal const string UpdateBatchSize = "UpdateBatchSize";

		/// <summary>
		/// This constants is for strings "Text Size", which is used inside Connection String 
		/// </summary>
		internal const string TextSize = "Text Size";

		/// <summary>
		/// This constants is for strings "Clone Connection If Needed", which is used inside Connection String 
		/// </summary>
		internal const string CloneConnectionIfNeeded = "Clone Connection If Needed";

		/// <summary>
		/// This constants is for strings "Select Method", which is used inside Connection String 
		/// </summary>
		internal const string SelectMethod = "Select Method";

		/// <summary>
		/// This constants is for strings "Fetch Buffer Size", which is used inside Connection String 
		/// </summary>
		internal const string FetchBufferSize = "Fetch Buffer Size";

		/// <summary>
		/// This constants is for strings "Fetch Array Size", which is used inside Connection String 
		/// </summary>
		internal const string FetchArraySize = "Fetch Array Size";

		/// <summary>
		/// This constants is for strings "Server Type", which is used inside Connection String 
		/// </summary>
		internal const string ServerType = "Server Type";

		/// <summary>
		/// This constants is for strings "Enable Server Result Cache", which is used inside Connection String 
		/// </summary>
		internal const string ServerSideResultSetCache = "Enable Server Result Cache";

		/// <summary>
		/// This constants is for strings "Batch Update Behavior", which is used inside Connection String 
		/// </summary>
		internal const string BatchUpdateBehavior = "Batch Update Behavior";

		/// <summary>
		/// This constants is for strings "Wire Protocol Mode", which is used inside Connection String 
		/// </summary>
		internal const string WireProtocolMode = "Wire Protocol Mode";

		/// <summary>
		/// This constants is for strings "Schema Options", which is used inside Connection String 
		/// </summary>
		internal const string SchemaOptions = "Schema Options";
		#endregion

		#region New Parameters for Drag and Drop Connections
		/// <summary>
		/// This constants is for strings "Session Data Unit", which is used inside Connection String 
		/// </summary>
		internal const string SessionDataUnit = "Session Data Unit";

		/// <summary>
		/// This constants is for strings "No Optimizations", which is used inside Connection String 
		/// </summary>
		internal const string NoOptimizations = "NoOptimizations";

		/// <summary>
		/// This constants is for strings "ArrayBindWhenPossible", which is used inside Connection String 
		/// </summary>
		internal const string ArrayBindWhenPossible = "ArrayBindWhenPossible";

		#endregion

		#region Constants for Schema Collection
		/// <summary>
		/// This constant is for strings "ArrayBindOnlyInserts, which is used inside Connection string
		/// </summary>
		internal const string ArrayBindOnlyInserts = "ArrayBindOnlyInserts";

		/// <summary>
		/// This constants is for strings "Dedicated", which is one of the value of Schema Collection Wire Protocol
		/// </summary>
		internal const string Dedicated = "Dedicated";

		/// <summary>
		/// This constants is for strings "Cursor", which is one of the value of Schema Collection Wire Protocol
		/// </summary>
		internal const string Cursor = "Cursor";

		/// <summary>
		/// This constants is for strings "Direct", which is one of the value of Schema Collection Wire Protocol
		/// </summary>
		internal const string Direct = "Direct";
		
		#endregion

		/// <summary>
		/// This constants is for strings "20", which is the Pervasive Provider Identifier name used inside 020 dialog box "% of data length"
		/// </summary>
		internal const int Pervasive_Max_IdentifierNameSize = 20;

		/// <summary>
		/// This constants is for strings "128", which is the TalraRa DB2 Provider Identifier name used inside 020 dialog box "% of data length"
		/// </summary>
		internal const int DB2_Max_IdentifierNameSize = 128;

		/// <summary>
		/// This constants is for strings "128", which is the TalraRa SQL Server Provider Identifier name used inside 020 dialog box "% of data length"
		/// </summary>
		internal const int MSS_Max_IdentifierNameSize = 128;

		/// <summary>
		/// This constants is for strings "128", which is the TalraRa Sybase Provider Identifier name used inside 020 dialog box "% of data length"
		/// </summary>
		internal const int Sybase_Max_IdentifierNameSize = 128;

		/// <summary>
		/// This constants is for strings "128", which is the TalraRa Oracle Provider Identifier name used inside 020 dialog box "% of data length"
		/// </summary>
		internal const int Ora_Max_IdentifierNameSize = 128;

		/// <summary>
		/// This constants is for strings "32", which is the Shadow Provider Identifier name used inside 020 dialog box "% of data length"
		/// </summary>
		internal const int Shadow_Max_IdentifierNameSize = 32;


		/// <summary>
		/// This constants is for strings "Pervasive BRASARIX Project.zip"
		/// as a template used in project file for new project
		/// </summary>
		internal static readonly string[] TalraRaProjectTemplateName = new string[] { 
		                                                                                "Pervasive BRASARIX Project.zip" 
		                                                                                };

        internal const string TalraRaGenericProviderProject = "TalraRa Generic Provider Project.zip";
        internal const string PervasiveGenericProviderProject = "Pervasive Generic Provider Project.zip";
		/// <summary>
		/// This constants is for the project names of project types to be used to create new project
		/// as a template used in project file for new project
		/// </summary>
        internal const string PervasiveProviderProject = "Pervasive BRASARIX Project";
        internal const string TalraRaDB2ProjectName = "TalraRa DB2 Project";
        internal const string TalraRaOracleProjectName = "TalraRa Oracle Project";
        internal const string TalraRaSqlServerProjectName = "TalraRa SQL Server Project";
        internal const string TalraRaSybaseProjectName = "TalraRa Sybase Project";
        internal const string TalraRaGenericProviderProjectName = "TalraRa Generic Provider Project";
        internal const string TalraRaShadowProjectName = "TalraRa Shadow Project";

		/// <summary>
		/// This constants is for the different languages supported by Visual Studio.
		/// </summary>
		internal const string Csharp = "CSharp";
		internal const string VisualBasic = "VisualBasic";

		/// <summary>
		/// This constants is for assembly names "JalroNia.DB2","JalroNia.Oracle","JalroNia.SqLServer"
		/// used to identify provider selected
		/// </summary>
		internal const string DB2ProviderAssembly = "JalroNia.DB2";
		internal const string OracleProviderAssembly = "JalroNia.Oracle";
		internal const string SqlServerProviderAssembly = "JalroNia.SQLServer";
		internal const string SybaseProviderAssembly = "JalroNia.Sybase";
		internal const string ShadowProviderAssembly = "JalroNia.Shadow";
		internal const string PervasiveProviderAssembly = "Pervasive.Data.SqlClient";

		/// <summary>
		/// This constants is for the string "4.2.0.0",which represents the asembly version
		/// </summary>
		internal const string ToolBoxAssemblyVersion = "4.2.0.0";

		/// <summary>
		/// This constants is for the string "Neutral",which represents the assembly culture
		/// </summary>
		internal const string ToolBoxAssemblyCulture = "Neutral";

		/// <summary>
		/// This constants is for the string "c84cd5c63851e072",which represents the assembly public key token
		/// </summary>
		internal const string ToolBoxAssemblyPublicKeyToken = "c84cd5c63851e072";

		/// <summary>
		/// This constants is for the string ",Version={0},Culture={1},PublicKeyToken={2}",which represents the format of putting together the
		/// above three strings
		/// </summary>
		internal const string StringFormatForFullName = ",Version={0},Culture={1},PublicKeyToken={2}";

		/// <summary>
		/// This constants is for the strings to identify the tabs in the dialog box, which is used to identify which tab object user is
		/// interacting with
		/// </summary>
		internal const string DB2TabName = "Connect for ADO.NET DB2 Provider";

		internal const string OracleTabName = "Connect for ADO.NET Oracle Provider";
		internal const string SqlServerTabName = "Connect for ADO.NET SQL Provider";
		internal const string SybaseTabName = "Connect for ADO.NET Sybase Provider";
		internal const string ShadowTabName = "Shadow ADO.NET Provider";
		internal const string PervasiveTabName = "Pervasive ADO.NET Provider";

		/// <summary>
		/// This constants is for the strings to identify the command id's for different objects in the toolkit which we are using here
		/// Like for example - this id_command is for ProjectItem window, which runs just above the object explorer for a project in 
		/// solution explorer to use some of the id's avaliable
		/// </summary>
		internal const string GuidDataCmdId = "{501822E1-B5AF-11d0-B4DC-00A0C91506EF}";
		internal const uint CmdIdModifyConnection = 0x3025;

		/// <summary>
		/// This constants is for the strings "My Connection" which is the default connection name to be used
		/// </summary>
		internal const string ConnectionName = "My Connection";

		/// <summary>
		/// This constants is for the servers to be used for SQL data sets - TalraRa SQLServer Provider
		/// </summary>
		internal const string MicrosoftSqlServer = "Microsoft SQL Server";
		internal const string SybaseSqlServer    = "Sybase SQL Server";
		internal const string Db2Server          = "DB2";
		internal const string OracleServer       = "Oracle";
		internal const string ShadowServer       = "Shadow Server";
		internal const string PervasiveServer    = "Pervasive";

		/// <summary>
		/// This string is the path to find the resource dll file for file
		/// </summary>
		internal const string DatatoolResource = "BRASARIX.VisualStudio.DataTools.Resources";
        internal const string EqualsSign = "=";
        internal const string PlusSign = "+";
		internal const string Space              = " ";
		internal const string Semicolon          = ";";
		internal const string EmptyQuotes        = "\"\"";
		internal const string DoubleQuotes       = "\"";
		internal const string DotSeparator       = ".";
		internal const string Tab                = "    ";
		internal const string CarriageReturnLineFeed = "\r\n";
		internal const string OpeningSquareBracket = "[";
		internal const string ClosingSquareBracket = "]";
		internal const string OpeningAngleBracket  = "(";
		internal const string ClosingAngleBracket  = ")";
		internal const string Comma                = ",";

		internal const string GeneratedPerfWizardOptionsDeclarationCSharp = "String GeneratedPerfWizardOptions;";
		internal const string GeneratedPerfWizardOptionsDeclarationVB = "Dim GeneratedPerfWizardOptions As String";

		internal const string GeneratedPerfWizardOptions = "GeneratedPerfWizardOptions";
	    internal const string ColumnSuffix               = "Column";
		
		/// <summary>
		///Used to identify the table wizard
		/// </summary>
		internal const string Welcome = "Welcome";
		internal const string PerformaceTuningWizardFramework = "PerformaceTuningWizardFramework";
		internal const string ShowResult = "ShowResult";
		internal const string TableWizardName = "TableWizard";

		internal const string WelcomeStep = "WelcomeStep";
		internal const string TableNameStep = "TableName";
		internal const string ColumnDetailStep = "AddColumn";
		internal const string PrimaryKeyStep = "AddPrimaryKey";
		internal const string UniqueKeyStep = "AddUniqueKey";
		internal const string ForeignKeyStep = "AddForeignKey";
		internal const string ReviewSqlStep = "ReviewSql";
		internal const string ReviewSqlEditStep = "ReviewSqlEdit";
		internal const string Finished = "FINISHED";

		internal const string LogoFileName = "PVSWlogodd2.jpg";
		internal const string BackgroundImageFileName = "PVSWwizardSideA.bmp";
		internal const string LogoFullPath = "BRASARIX.VisualStudio.DataTools.WizardFramework.PVSWlogodd2.jpg";
		internal const string BackgroundImageFullPath = "BRASARIX.VisualStudio.DataTools.WizardFramework.PVSWwizardSideA.bmp";

		internal const string UnknownDataType ="Unknown";

		/// <summary>
		///Used to identify the view wizard
		/// </summary>
		internal const string ViewWizardName = "ViewWizard";

		internal const string WelcomeStepView = "WelcomeStepView";
		internal const string ViewNameStep = "ViewName";
		internal const string SelectTablesStep = "SelectTables";
		internal const string ReviewSqlViewStep = "ReviewSqlView";

		/// <summary>
		/// This string is the name of the dialog used to open the table designer.
		/// </summary>
		internal const string OpenTableDefinitionName = "OpenTableDefinition";

		/// <summary>
		///Used to identify the ViewDefinitionWizard steps
		/// </summary>
		internal const string ShowTableInformationStep = "ShowTableInformation";

		internal const string DevCenterWebpageUrl =	"http://www.devcenter.example/developer/net/index.asp";

		/// <summary>
		/// This constants are used to identify strings in resource file
		/// </summary>
		internal const string DropColumn = "DROP COLUMN";
		internal const string DropColumnSybase = "DROP";
		internal const string AlterColumn = "ALTER COLUMN";
		internal const string AlterColumnSybase = "MODIFY";
		internal const string DefaultValue = "DEFAULT";
		internal const string DefaultValueDb2 = "WITH DEFAULT";

		internal const string ShowDescription = "cbxShowDescription";
		internal const string IncludeSynonyms = "cbxIncludeSynonyms";
		internal const string ColumnDefaults =	"cbxColumnDefaults";
		internal const string ParameterDefaults = "cbxParameterDefaults";
		internal const string ParameterDirections = "cbxParameterDirections";
		internal const string ProcedureDefinition = "cbxProcedureDefinition";
		internal const string ViewDefinition = "cbxShowViewDefinition";
		internal const string IgnorePermissions = "cbxIgnorePermissions";
		internal const string ShowAll = "cbxShowAll";
		internal const string ShowNone = "cbxShowNone";
		/// <summary>
		/// This Array constant is used to determine "SqlServerDataAdapter","DB2DataAdapter","OracleDataAdapter","SybaseDataAdapter,
		///"ShadowDataAdapter"
		/// </summary>
		internal static readonly string[] DataAdapterName = new string[] { 
		                                                                 "SQLServerDataAdapter",
		                                                                 "DB2DataAdapter","OracleDataAdapter",
		                                                                 "SybaseDataAdapter",
		                                                                 "ShadowDataAdapter",
		                                                                 "BrasarixDataAdapter"};


		/// <summary>
		/// This Array constant is used to determine the provider GUID
		/// </summary>
		internal static readonly string[] ProviderGuid = new string[] { 
		                                                             "{CFFDE449-2534-4c5c-828F-D7539645255D}", 
		                                                             "{4C265A67-0C8E-48d1-A97F-462FC80AF696}",
		                                                             "{8A881BD0-083F-4d7d-8FA1-5BB701321245}",
		                                                             "{026A99CB-39F4-4454-9A19-702F000E8333}",
		                                                             "{367588FA-E58E-4E8C-B68D-B819D5E3FC67}",
		                                                             "{7E5434A6-1D48-4ad0-9AA8-B006316EB3B3}"};
		/// <summary>
		/// This table is used to determine the catitals to be used based on the assembly selected
		/// </summary>
		internal static readonly string[,] InfoTable = new string[,] { 
		                                                             {
		                                                               "\"",
		                                                               "\"",
		                                                               DropColumn,
		                                                               AlterColumn,
		                                                               String.Empty,
		                                                               String.Empty, 
		                                                               DefaultValue,
		                                                               SqlServerProviderAssembly
		                                                             }, 
		                                                             {
		                                                               "\"",
		                                                               "\"",
		                                                               DropColumn,
		                                                               AlterColumn,
		                                                               "SET DATA TYPE ", 
		                                                               String.Empty, 
		                                                               DefaultValueDb2,
		                                                               DB2ProviderAssembly 
		                                                             },
		                                                             {
		                                                               "\"",
		                                                               "\"",
		                                                               DropColumn,
		                                                               AlterColumnSybase,
		                                                               String.Empty, 
		                                                               "NULL",
		                                                               DefaultValue,
		                                                               OracleProviderAssembly 
		                                                             },
		                                                             {
		                                                               "[",
		                                                               "]",
		                                                               DropColumnSybase,
		                                                               AlterColumnSybase,
		                                                               String.Empty, 
		                                                               "NULL",
		                                                               DefaultValue,
		                                                               SybaseProviderAssembly 
		                                                             },
		                                                             {
		                                                               "\"",
		                                                               "\"",
		                                                               DropColumn,
		                                                               AlterColumn,
		                                                               "SET DATA TYPE ", 
		                                                               String.Empty, 
		                                                               DefaultValueDb2,
		                                                               ShadowProviderAssembly 
		                                                             },
		                                                             {
		                                                               String.Empty,
		                                                               String.Empty,
		                                                               DropColumn,
		                                                               AlterColumn,
		                                                               String.Empty, 
		                                                               "NULL",
		                                                               DefaultValue,
		                                                               PervasiveProviderAssembly
		                                                             }
		                                                           };

		private Constants()
		{
		}
	}

	/// <summary>
	/// This class is used  resource strings to be used in different places
	/// Returns the requested resource/error string.
	/// NOTE: this is used to get the strings by the object itself when not defining culture.
	/// </summary>
	internal static class ResourceForDataTools
	{
		#region Resource Manager & culture specific Methods
		/// <summary>
		/// Returns the requested resource/error string.
		/// NOTE: this is used to get the strings by the object itself when not defining culture.
		/// </summary>
		internal static String GetString(String name)
		{
			return ResManager.GetString(name);
		}

		/// <summary>
		/// Returns the requested resource/error string.
		/// NOTE: this is used to get the strings for the given culture.
		/// </summary>
		internal static String GetString(String name, System.Globalization.CultureInfo culture)
		{
			return ResManager.GetString(name, culture);
		}

		/// <summary>
		/// This line of code is used to get the resource manager which is used to find resource files to get into
		/// current assembly and get the required resouce string
		/// </summary>
		private static System.Resources.ResourceManager ResManager =
			new System.Resources.ResourceManager(Constants.DatatoolResource ,
			System.Reflection.Assembly.GetExecutingAssembly());
		#endregion
	}
}
