// Stands in for the Pervasive ADO.NET provider and its database server, doing the work on SQLite:
// the schema collections of GetSchema, read from SQLite's catalog (sqlite_master and the
// table_info, index_list, index_info and foreign_key_list pragmas). SQLite keeps the names of
// CONSTRAINT clauses only in the table's SQL text, so key names are parsed out of that text.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace PervasiveProvider
{
    internal class StandInSchema
    {
        class Key
        {
            internal readonly string Name;
            internal readonly bool IsPrimary;
            internal readonly List<string> Columns;

            internal Key(string name, bool isPrimary, List<string> columns)
            {
                Name = name;
                IsPrimary = isPrimary;
                Columns = columns;
            }
        }

        internal const string Identifier = "(?:\"(?:[^\"]|\"\")*\"|[A-Za-z_][\\w$]*)";
        static readonly Regex ConstraintClause = new Regex(
            "CONSTRAINT\\s+(?<name>" + Identifier + ")\\s+(?<kind>PRIMARY\\s+KEY|UNIQUE|FOREIGN\\s+KEY)\\s*\\((?<columns>[^)]*)\\)" +
            "(?:\\s*REFERENCES\\s+(?<table>" + Identifier + "))?",
            RegexOptions.IgnoreCase);
        static readonly Regex IdentifierPart = new Regex(Identifier);

        readonly StandInConnection connection;

        internal StandInSchema(StandInConnection connection)
        {
            this.connection = connection;
        }

        internal DataTable Get(string collectionName, string[] restrictions)
        {
            switch ((collectionName ?? string.Empty).ToUpperInvariant())
            {
                case "METADATACOLLECTIONS": return MetaDataCollections();
                case "DATASOURCEINFORMATION": return DataSourceInformation();
                case "TABLES": return Tables(restrictions, Restriction(restrictions, 2));
                case "VIEWS": return Tables(restrictions, "VIEW");
                case "VS.COLUMNS": return Columns(restrictions);
                case "PRIMARYKEYS": return Keys(restrictions, "PK_NAME", "COLUMN_NAME", true, false);
                case "INDEXES": return Keys(restrictions, "INDEX_NAME", "COLUMN_NAME", false, true);
                case "VS.UNIQUEKEYS": return UniqueKeys(restrictions);
                case "VS.FOREIGNKEYS": return ForeignKeys(restrictions, true);
                case "FOREIGNKEYS": return ForeignKeys(restrictions, false);
                default:
                    throw new ArgumentException("The requested collection (" + collectionName + ") is not defined.");
            }
        }

        static DataTable NewTable(string name, params object[] columns)
        {
            DataTable table = new DataTable(name);
            table.Locale = CultureInfo.InvariantCulture;
            for (int i = 0; i < columns.Length; i += 2)
            {
                table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            }
            return table;
        }

        static DataTable MetaDataCollections()
        {
            DataTable table = NewTable("MetaDataCollections", "CollectionName", typeof(string),
                "NumberOfRestrictions", typeof(int), "NumberOfIdentifierParts", typeof(int));
            table.Rows.Add("MetaDataCollections", 0, 0);
            table.Rows.Add("DataSourceInformation", 0, 0);
            table.Rows.Add("Tables", 3, 2);
            table.Rows.Add("Views", 2, 2);
            table.Rows.Add("VS.Columns", 2, 3);
            table.Rows.Add("PrimaryKeys", 2, 3);
            table.Rows.Add("VS.UniqueKeys", 2, 3);
            table.Rows.Add("Indexes", 2, 3);
            table.Rows.Add("VS.ForeignKeys", 2, 3);
            table.Rows.Add("ForeignKeys", 2, 3);
            return table;
        }

        DataTable DataSourceInformation()
        {
            DataTable table = NewTable("DataSourceInformation", "DataSourceProductName", typeof(string),
                "DataSourceProductVersion", typeof(string), "Host", typeof(string));
            table.Rows.Add("Pervasive", connection.ServerVersion, connection.Setting("Host"));
            return table;
        }

        // Restriction values by position; a missing or empty value restricts nothing.
        static string Restriction(string[] restrictions, int index)
        {
            return index < restrictions.Length && !string.IsNullOrEmpty(restrictions[index]) ? restrictions[index] : null;
        }

        // The only catalog is "main": any other catalog restriction matches nothing.
        static bool OtherCatalog(string[] restrictions)
        {
            string catalog = Restriction(restrictions, 0);
            return catalog != null && !catalog.Equals("main", StringComparison.OrdinalIgnoreCase);
        }

        internal List<object[]> Query(string sql, params object[] parameters)
        {
            List<object[]> rows = new List<object[]>();
            using (SqliteCommand command = connection.Inner.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < parameters.Length; i += 2)
                {
                    command.Parameters.Add(new SqliteParameter((string)parameters[i], parameters[i + 1] ?? DBNull.Value));
                }
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        List<object[]> TableRows(string tableName, string tableType)
        {
            return Query(
                "SELECT name, upper(type) FROM sqlite_master WHERE type IN ('table', 'view') " +
                "AND name NOT LIKE 'sqlite!_%' ESCAPE '!' " +
                "AND (@name IS NULL OR name = @name COLLATE NOCASE) " +
                "AND (@type IS NULL OR upper(type) = upper(@type)) ORDER BY name",
                "@name", tableName, "@type", tableType);
        }

        List<string> TableNames(string[] restrictions, string tableType)
        {
            List<string> names = new List<string>();
            if (!OtherCatalog(restrictions))
            {
                foreach (object[] row in TableRows(Restriction(restrictions, 1), tableType))
                {
                    names.Add((string)row[0]);
                }
            }
            return names;
        }

        DataTable Tables(string[] restrictions, string tableType)
        {
            DataTable table = NewTable("Tables", "TABLE_NAME", typeof(string), "TABLE_TYPE", typeof(string));
            if (!OtherCatalog(restrictions))
            {
                foreach (object[] row in TableRows(Restriction(restrictions, 1), tableType))
                {
                    table.Rows.Add(row);
                }
            }
            return table;
        }

        DataTable Columns(string[] restrictions)
        {
            DataTable table = NewTable("VS.Columns", "Name", typeof(string), "UserDataType", typeof(string),
                "Nullable", typeof(bool), "Length", typeof(int), "Precision", typeof(int), "Scale", typeof(int));
            foreach (string tableName in TableNames(restrictions, null))
            {
                foreach (object[] column in Query(
                    "SELECT name, type, \"notnull\" FROM pragma_table_info(@table) ORDER BY cid", "@table", tableName))
                {
                    // The declared type as written, e.g. Char(10) or Decimal(10,2): one number is a
                    // length, two are precision and scale.
                    string type = Convert.ToString(column[1]);
                    int open = type.IndexOf('(');
                    string[] sizes = open < 0 ? new string[0] : type.Substring(open + 1).TrimEnd(')', ' ').Split(',');
                    table.Rows.Add(
                        column[0],
                        (open < 0 ? type : type.Substring(0, open)).Trim(),
                        Convert.ToInt64(column[2]) == 0,
                        sizes.Length == 1 ? Size(sizes[0]) : DBNull.Value,
                        sizes.Length == 2 ? Size(sizes[0]) : DBNull.Value,
                        sizes.Length == 2 ? Size(sizes[1]) : DBNull.Value);
                }
            }
            return table;
        }

        static object Size(string text)
        {
            int size;
            return int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out size) ? (object)size : DBNull.Value;
        }

        internal static string Unquote(string identifier)
        {
            return identifier.StartsWith("\"", StringComparison.Ordinal)
                ? identifier.Substring(1, identifier.Length - 2).Replace("\"\"", "\"")
                : identifier;
        }

        // The CONSTRAINT clauses of a table's SQL text: kind (P, U or F), name,
        // columns joined by commas, referenced table.
        List<string[]> Constraints(string tableName)
        {
            List<string[]> constraints = new List<string[]>();
            foreach (object[] row in Query("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @table", "@table", tableName))
            {
                foreach (Match match in ConstraintClause.Matches(Convert.ToString(row[0])))
                {
                    List<string> columns = new List<string>();
                    foreach (string part in match.Groups["columns"].Value.Split(','))
                    {
                        columns.Add(Unquote(IdentifierPart.Match(part).Value));
                    }
                    constraints.Add(new string[] {
                        match.Groups["kind"].Value.Substring(0, 1).ToUpperInvariant(),
                        Unquote(match.Groups["name"].Value),
                        string.Join(",", columns),
                        match.Groups["table"].Success ? Unquote(match.Groups["table"].Value) : string.Empty });
                }
            }
            return constraints;
        }

        static string ConstraintName(List<string[]> constraints, string kind, List<string> columns, string referencedTable)
        {
            foreach (string[] constraint in constraints)
            {
                if (constraint[0] == kind
                    && constraint[2].Equals(string.Join(",", columns), StringComparison.OrdinalIgnoreCase)
                    && constraint[3].Equals(referencedTable, StringComparison.OrdinalIgnoreCase))
                {
                    return constraint[1];
                }
            }
            return null;
        }

        List<string> Strings(string sql, string parameterValue)
        {
            List<string> values = new List<string>();
            foreach (object[] row in Query(sql, "@value", parameterValue))
            {
                values.Add(Convert.ToString(row[0]));
            }
            return values;
        }

        // The primary key (IsPrimary true; unnamed in the DDL gives "") and the unique keys of a
        // table, each with its columns; an unnamed unique key keeps the name of SQLite's index.
        List<Key> KeysOf(string tableName, bool primary, bool unique)
        {
            List<Key> keys = new List<Key>();
            List<string[]> constraints = Constraints(tableName);
            List<string> primaryColumns = Strings("SELECT name FROM pragma_table_info(@value) WHERE pk > 0 ORDER BY pk", tableName);
            if (primary && primaryColumns.Count > 0)
            {
                keys.Add(new Key(ConstraintName(constraints, "P", primaryColumns, string.Empty) ?? string.Empty, true, primaryColumns));
            }
            if (unique)
            {
                foreach (string index in Strings(
                    "SELECT name FROM pragma_index_list(@value) WHERE \"unique\" = 1 AND origin <> 'pk' ORDER BY seq DESC", tableName))
                {
                    List<string> columns = Strings("SELECT name FROM pragma_index_info(@value) ORDER BY seqno", index);
                    keys.Add(new Key(ConstraintName(constraints, "U", columns, string.Empty) ?? index, false, columns));
                }
            }
            return keys;
        }

        DataTable Keys(string[] restrictions, string nameColumn, string columnColumn, bool primary, bool unique)
        {
            DataTable table = NewTable(primary ? "PrimaryKeys" : "Indexes", nameColumn, typeof(string), columnColumn, typeof(string));
            foreach (string tableName in TableNames(restrictions, "TABLE"))
            {
                foreach (Key key in KeysOf(tableName, primary, unique))
                {
                    foreach (string column in key.Columns)
                    {
                        table.Rows.Add(key.Name, column);
                    }
                }
            }
            return table;
        }

        DataTable UniqueKeys(string[] restrictions)
        {
            DataTable table = NewTable("VS.UniqueKeys", "Name", typeof(string), "IsPrimary", typeof(bool));
            foreach (string tableName in TableNames(restrictions, "TABLE"))
            {
                foreach (Key key in KeysOf(tableName, true, true))
                {
                    table.Rows.Add(key.Name, key.IsPrimary);
                }
            }
            return table;
        }

        // One Name row per foreign key (VS.ForeignKeys), or one row per column pair (ForeignKeys):
        // FK_TABLE_NAME and FK_COLUMN_NAME are the referenced table and column, PK_COLUMN_NAME the
        // column of the table itself. A foreign key unnamed in the DDL has the name "".
        DataTable ForeignKeys(string[] restrictions, bool namesOnly)
        {
            DataTable table = namesOnly
                ? NewTable("VS.ForeignKeys", "Name", typeof(string))
                : NewTable("ForeignKeys", "FK_NAME", typeof(string), "FK_TABLE_NAME", typeof(string),
                    "FK_COLUMN_NAME", typeof(string), "PK_COLUMN_NAME", typeof(string));
            foreach (string tableName in TableNames(restrictions, "TABLE"))
            {
                List<string[]> constraints = Constraints(tableName);
                List<object[]> pairs = Query(
                    "SELECT id, \"table\", \"from\", \"to\" FROM pragma_foreign_key_list(@table) ORDER BY id, seq", "@table", tableName);
                for (int first = 0; first < pairs.Count; )
                {
                    int next = first;
                    List<string> columns = new List<string>();
                    while (next < pairs.Count && Convert.ToInt64(pairs[next][0]) == Convert.ToInt64(pairs[first][0]))
                    {
                        columns.Add(Convert.ToString(pairs[next++][2]));
                    }
                    string referencedTable = Convert.ToString(pairs[first][1]);
                    string name = ConstraintName(constraints, "F", columns, referencedTable) ?? string.Empty;
                    if (namesOnly)
                    {
                        table.Rows.Add(name);
                    }
                    for (int i = first; i < next && !namesOnly; i++)
                    {
                        table.Rows.Add(name, referencedTable, pairs[i][3], pairs[i][2]);
                    }
                    first = next;
                }
            }
            return table;
        }
    }
}
