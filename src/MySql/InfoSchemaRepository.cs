/*
 * Queries MySQL's information_schema for the column names of one table and for every schema that
 * contains a table of a given name. The constructor points the injected accessor at the mysql
 * database before any query runs.
 */
using System.Collections.Generic;
using cspRefInterface.Interfaces;

namespace cspRepositories.MySql
{
    public class InfoSchemaRepository : IInfoSchemaRepository
    {
        private readonly IDapperAccessor _accessor;


        public InfoSchemaRepository(IDapperAccessor accessor)
        {
            _accessor = accessor;
            _accessor.SetDbName("mysql");
        }


        public IEnumerable<string> GetColumns(string schema, string tableName)
        {
            var sql = @"SELECT COLUMN_NAME FROM information_schema.COLUMNS WHERE `TABLE_SCHEMA` = @schema AND `TABLE_NAME` = @tableName";
            return _accessor.DpQuery<string>(sql, new
            {
                schema,
                tableName
            });
        }


        public IEnumerable<string> GetDatabasesByTable(string tableName)
        {
            // Several schemas can hold a table of the same name, so this can return more than one
            // value.
            var sql = @"SELECT TABLE_SCHEMA FROM information_schema.TABLES WHERE `TABLE_NAME` = @tableName";
            return _accessor.DpQuery<string>(sql, new
            {
                tableName
            });
        }
    }
}
