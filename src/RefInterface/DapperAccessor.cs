/*
 * Runs SQL through Dapper against MySQL, opening a new connection for each call from a connection
 * string builder kept for the accessor's lifetime. SetDbName changes that builder's database in
 * place, so it affects every later call on the same accessor.
 */
using System.Collections.Generic;
using cspRefInterface.Interfaces;
using Dapper;
using MySqlConnector;

namespace cspRefInterface
{
    public class DapperAccessor : IDapperAccessor
    {
        private readonly MySqlConnectionStringBuilder _builder;


        static DapperAccessor()
        {
            // Lets snake_case columns such as user_id fill PascalCase properties such as UserId.
            DefaultTypeMap.MatchNamesWithUnderscores = true;
        }


        public DapperAccessor(string connectionString)
        {
            _builder = new MySqlConnectionStringBuilder(connectionString);
        }


        public void SetDbName(string dbName)
        {
            _builder.Database = dbName;
        }


        public int DpExecute(string sql, object param)
        {
            using (var connection = new MySqlConnection(_builder.ConnectionString))
            {
                return connection.Execute(sql, param);
            }
        }


        public IEnumerable<T> DpQuery<T>(string sql, object param)
        {
            using (var connection = new MySqlConnection(_builder.ConnectionString))
            {
                // Dapper's Query buffers rows by default, so the results are already read before
                // the connection is disposed.
                return connection.Query<T>(sql, param);
            }
        }


        public T DpQueryFirst<T>(string sql, object param)
        {
            using (var connection = new MySqlConnection(_builder.ConnectionString))
            {
                // Returns default(T), which is null for classes, when no row matches; further rows
                // are ignored.
                return connection.QueryFirstOrDefault<T>(sql, param);
            }
        }
    }
}
