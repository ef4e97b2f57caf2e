/*
 * Declares lookups in the MySQL information schema for column names and for databases that hold a
 * table.
 */
using System.Collections.Generic;

namespace cspRepositories.MySql
{
    public interface IInfoSchemaRepository
    {
        IEnumerable<string> GetColumns(string schema, string tableName);
        IEnumerable<string> GetDatabasesByTable(string tableName);
    }
}
