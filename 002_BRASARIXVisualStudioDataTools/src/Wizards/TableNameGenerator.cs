namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    internal class TableNameGenerator
    {
        string baseName;
        uint suffix;
        uint maxNameLength;

        internal TableNameGenerator(string baseName)
            : this(baseName, 128)
        {
        }

        internal TableNameGenerator(string baseName, uint maxNameLength)
        {
            this.baseName = baseName;
            this.maxNameLength = maxNameLength;
        }

        internal bool GetTableName(out string tableName)
        {
            bool success = true;

            tableName = this.baseName + (this.suffix++);

            if (tableName.Length > this.maxNameLength)
            {
                // If no more suffixes then truncate baseName:
                if (this.baseName.Length <= 1)
                {
                    success = false;
                    this.suffix = 0;
                    tableName = this.baseName + this.suffix;
                }
                else
                {
                    // Truncate the base name after each pass that results in too 
                    // long a table name:
                    this.baseName =
                        this.baseName.Substring(0, this.baseName.Length - 1);

                    // Start suffixes over with truncated base name:
                    this.suffix = 0;
                    success = GetTableName(out tableName);
                }
            }

            return success;
        }
    }
}
