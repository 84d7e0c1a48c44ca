// Stand-in for Bigdesk8.Data's database operators (DBOperator, SqlServerDbOperator, OracleOperator, DataBaseType):
// the given SQL runs on PostgreSQL through Npgsql; SQL Server's functions are defined there by stubs/sqlserver-functions.sql.
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;

namespace Bigdesk8.Data
{
    public enum DataBaseType
    {
        SQLSERVER,
        ORACLE
    }

    public abstract class DBOperator
    {
        private readonly string _connectionString;
        private NpgsqlConnection _connection;
        private NpgsqlTransaction _transaction;

        protected DBOperator(string connectionString, DataBaseType dataBaseType)
        {
            _connectionString = connectionString;
        }

        public SqlParameterCollection CreateSqlParameterCollection()
        {
            return new SqlParameterCollection();
        }

        public DataTable ExeSqlForDataTable(string sql, SqlParameterCollection parameters, string tableName)
        {
            DataTable table = new DataTable(tableName);
            Run(sql, parameters, command =>
            {
                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(command)) adapter.Fill(table);
                return 0;
            });
            return table;
        }

        /// <summary>
        /// One page (pageIndex from 0) of the rows of sql sorted by orderBy, and the count of all its rows.
        /// </summary>
        public DataTable ExeSqlForDataTable(string sql, SqlParameterCollection parameters, string tableName, string orderBy, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = Convert.ToInt32(ExeSqlForObject("select count(*) from (" + sql + ") as count_t", parameters));
            return ExeSqlForDataTable(sql, parameters, tableName, orderBy, pageSize, pageIndex);
        }

        public DataTable ExeSqlForDataTable(string sql, SqlParameterCollection parameters, string tableName, string orderBy, int pageSize, int pageIndex)
        {
            string paged = "select * from (" + sql + ") as page_t";
            if (!string.IsNullOrWhiteSpace(orderBy)) paged += " order by " + NullsAsSqlServer(orderBy);
            paged += " limit " + pageSize + " offset " + (pageSize * Math.Max(pageIndex, 0));
            return ExeSqlForDataTable(paged, parameters, tableName);
        }

        /// <summary>SQL Server sorts nulls first when ascending and last when descending; PostgreSQL the other way round.</summary>
        private static string NullsAsSqlServer(string orderBy)
        {
            if (orderBy.Contains("(")) return orderBy;
            return string.Join(",", orderBy.Split(',').Select(item =>
                item + (Regex.IsMatch(item, @"\bdesc\s*$", RegexOptions.IgnoreCase) ? " nulls last" : " nulls first")));
        }

        public string ExeSqlForString(string sql)
        {
            return ExeSqlForString(sql, null);
        }

        /// <summary>The first cell as text; null when there is no row, "" when the cell is null.</summary>
        public string ExeSqlForString(string sql, SqlParameterCollection parameters)
        {
            object value = Run(sql, parameters, command => command.ExecuteScalar());
            return value == null ? null : value.ToString2();
        }

        public object ExeSqlForObject(string sql)
        {
            return ExeSqlForObject(sql, null);
        }

        /// <summary>The first cell; null when there is no row or the cell is null.</summary>
        public object ExeSqlForObject(string sql, SqlParameterCollection parameters)
        {
            object value = Run(sql, parameters, command => command.ExecuteScalar());
            return value is DBNull ? null : value;
        }

        public int ExecuteNonQuerySql(string sql, SqlParameterCollection parameters)
        {
            return Run(sql, parameters, command => command.ExecuteNonQuery());
        }

        public int ExecuteNonQuerySql2(string sql, SqlParameterCollection parameters)
        {
            return ExecuteNonQuerySql(sql, parameters);
        }

        /// <summary>
        /// Writes the added, changed and deleted rows of the table to the table that selectSql reads
        /// (which must have a primary key); unchanged rows are left alone.
        /// </summary>
        public bool Update(string selectSql, SqlParameterCollection parameters, DataTable dataTable)
        {
            return Run(selectSql, parameters, command =>
            {
                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(command))
                using (NpgsqlCommandBuilder builder = new NpgsqlCommandBuilder(adapter))
                {
                    builder.ConflictOption = ConflictOption.OverwriteChanges;
                    adapter.Update(dataTable);
                }
                return true;
            });
        }

        public void BeginTransaction()
        {
            if (_transaction != null) return;
            _connection = Open();
            _transaction = _connection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            if (_transaction == null) return;
            try { _transaction.Commit(); }
            finally { EndTransaction(); }
        }

        /// <summary>Rolls back the open transaction; with none open it does nothing.</summary>
        public void RollbackTransaction()
        {
            if (_transaction == null) return;
            try { _transaction.Rollback(); }
            finally { EndTransaction(); }
        }

        private void EndTransaction()
        {
            _transaction.Dispose();
            _transaction = null;
            _connection.Dispose();
            _connection = null;
        }

        /// <summary>A new open connection; it joins the ambient TransactionScope when there is one.</summary>
        private NpgsqlConnection Open()
        {
            NpgsqlConnection connection = new NpgsqlConnection(_connectionString);
            connection.Open();
            return connection;
        }

        /// <summary>Runs one command on the open transaction's connection, or on a connection of its own.</summary>
        private T Run<T>(string sql, SqlParameterCollection parameters, Func<NpgsqlCommand, T> action)
        {
            NpgsqlConnection connection = _connection ?? Open();
            try
            {
                Blanks blanks = new Blanks();
                using (NpgsqlCommand command = new NpgsqlCommand(SqlServerSyntax.Translate(sql, blanks), connection, _transaction))
                {
                    if (parameters != null) parameters.CopyTo(command.Parameters, command.CommandText);
                    SqlServerSyntax.Resolve(command, blanks);
                    return action(command);
                }
            }
            finally
            {
                if (connection != _connection) connection.Dispose();
            }
        }
    }

    public class SqlServerDbOperator : DBOperator
    {
        public SqlServerDbOperator(string connectionString, DataBaseType dataBaseType)
            : base(connectionString, dataBaseType)
        {
        }
    }

    public class OracleOperator : DBOperator
    {
        public OracleOperator(string connectionString, DataBaseType dataBaseType)
            : base(connectionString, dataBaseType)
        {
        }
    }
}
