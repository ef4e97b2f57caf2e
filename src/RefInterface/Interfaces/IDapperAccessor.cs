/*
 * Contract for running parameterised SQL (execute, query all, query first) and for switching the
 * target database.
 */
using System.Collections.Generic;

namespace cspRefInterface.Interfaces
{
    public interface IDapperAccessor
    {
        void SetDbName(string dbName);

        int DpExecute(string sql, object param);

        IEnumerable<T> DpQuery<T>(string sql, object param);

        T DpQueryFirst<T>(string sql, object param);
    }
}
