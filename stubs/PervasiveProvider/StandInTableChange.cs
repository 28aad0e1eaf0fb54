// Stands in for the Pervasive database server's table changes that SQLite's ALTER TABLE lacks:
// ADD CONSTRAINT, DROP CONSTRAINT and ALTER COLUMN. As SQLite documents for such changes, the
// table's CREATE TABLE text is rewritten, the new table is created under a temporary name, the
// rows are copied, the old table is dropped and the new one renamed, in one transaction with
// foreign keys off.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace PervasiveProvider
{
    /// <summary>
    /// Recognizes the three changes with one regular expression over the whole statement, then
    /// finds the table's name and CREATE TABLE text without regard to case and splits the body into
    /// column and constraint parts. ADD appends the constraint text. DROP CONSTRAINT and ALTER
    /// COLUMN find the part whose leading name matches, with or without the CONSTRAINT keyword, and
    /// remove or replace it, throwing SqliteException when no part matches. The rebuilt table's
    /// temporary name is the old name with _rebuilt appended, and legacy_alter_table is switched
    /// back off even when the rebuild fails.
    /// </summary>
    internal static class StandInTableChange
    {
        static readonly Regex Change = new Regex(
            "^\\s*ALTER\\s+TABLE\\s+(?<table>" + StandInSchema.Identifier + ")\\s+(?:" +
            "ADD\\s+(?<add>CONSTRAINT\\s.*?)|" +
            "DROP\\s+CONSTRAINT\\s+(?<drop>" + StandInSchema.Identifier + ")|" +
            "ALTER\\s+COLUMN\\s+(?<column>" + StandInSchema.Identifier + ")\\s+(?<definition>.*?))\\s*;?\\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex Leading = new Regex("^(?<constraint>CONSTRAINT\\s+)?(?<name>" + StandInSchema.Identifier + ")", RegexOptions.IgnoreCase);

        // Carries out sql when it is one of the three changes and returns true; any other
        // statement is left to SQLite (false).
        internal static bool Run(StandInConnection standIn, string sql)
        {
            Match match = Change.Match(sql ?? string.Empty);
            if (!match.Success)
            {
                return false;
            }

            string table = StandInSchema.Unquote(match.Groups["table"].Value);
            List<object[]> rows = new StandInSchema(standIn).Query(
                "SELECT name, sql FROM sqlite_master WHERE type = 'table' AND name = @table COLLATE NOCASE", "@table", table);
            if (rows.Count == 0)
            {
                throw new SqliteException("no such table: " + table);
            }
            string name = (string)rows[0][0];
            string create = (string)rows[0][1];

            int open = create.IndexOf('(');
            List<string> parts = Split(create.Substring(open + 1, create.LastIndexOf(')') - open - 1));
            if (match.Groups["add"].Success)
            {
                parts.Add(match.Groups["add"].Value);
            }
            else
            {
                bool constraint = match.Groups["drop"].Success;
                string wanted = StandInSchema.Unquote(constraint ? match.Groups["drop"].Value : match.Groups["column"].Value);
                int index = parts.FindIndex(part =>
                {
                    Match leading = Leading.Match(part);
                    return leading.Groups["constraint"].Success == constraint
                        && StandInSchema.Unquote(leading.Groups["name"].Value).Equals(wanted, StringComparison.OrdinalIgnoreCase);
                });
                if (index < 0)
                {
                    throw new SqliteException("no such " + (constraint ? "constraint" : "column") + ": " + wanted);
                }
                if (constraint)
                {
                    parts.RemoveAt(index);
                }
                else
                {
                    parts[index] = match.Groups["column"].Value + " " + match.Groups["definition"].Value;
                }
            }

            SqliteConnection connection = standIn.Inner;
            string temporary = Quote(name + "_rebuilt");
            Execute(connection, "PRAGMA foreign_keys = OFF; PRAGMA legacy_alter_table = ON");
            try
            {
                using (SqliteTransaction transaction = connection.BeginTransaction())
                {
                    Execute(connection, "CREATE TABLE " + temporary + " (" + string.Join(", ", parts) + ")");
                    Execute(connection, "INSERT INTO " + temporary + " SELECT * FROM " + Quote(name));
                    Execute(connection, "DROP TABLE " + Quote(name));
                    Execute(connection, "ALTER TABLE " + temporary + " RENAME TO " + Quote(name));
                    transaction.Commit();
                }
            }
            finally
            {
                Execute(connection, "PRAGMA legacy_alter_table = OFF");
            }
            return true;
        }

        static void Execute(SqliteConnection connection, string sql)
        {
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        // The column definitions and table constraints of a CREATE TABLE body: its commas outside
        // parentheses and quotes.
        static List<string> Split(string body)
        {
            List<string> parts = new List<string>();
            StringBuilder part = new StringBuilder();
            int depth = 0;
            char quote = '\0';
            foreach (char c in body)
            {
                if (quote != '\0')
                {
                    quote = c == quote ? '\0' : quote;
                }
                else if (c == '\'' || c == '"' || c == '`')
                {
                    quote = c;
                }
                else if (c == '[')
                {
                    quote = ']';
                }
                else if (c == ',' && depth == 0)
                {
                    parts.Add(part.ToString().Trim());
                    part.Length = 0;
                    continue;
                }
                else
                {
                    depth += c == '(' ? 1 : c == ')' ? -1 : 0;
                }
                part.Append(c);
            }
            parts.Add(part.ToString().Trim());
            return parts;
        }
    }
}
