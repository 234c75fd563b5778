// Stand-in for SQL Server: LINQ to SQL only speaks T-SQL to SQL Server, which cannot be had here.
// This ADO.NET provider (registered in Web.config under system.data/DbProviderFactories) wraps
// Mono.Data.Sqlite and rewrites the only T-SQL that SQLite rejects: TOP (n) and SCOPE_IDENTITY().
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Dalrovio.Stubs
{
    public sealed class SqliteFactory : DbProviderFactory
    {
        public static readonly SqliteFactory Instance = new SqliteFactory();
        public override DbConnection CreateConnection() { return new SqliteStandInConnection(); }
    }

    public class SqliteStandInConnection : DbConnection
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();
        public override string ConnectionString { get { return Inner.ConnectionString; } set { Inner.ConnectionString = value; } }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqliteStandInTransaction(this, Inner.BeginTransaction());
        }
        protected override DbCommand CreateDbCommand() { return new SqliteStandInCommand(this, Inner.CreateCommand()); }
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    public class SqliteStandInTransaction : DbTransaction
    {
        private readonly SqliteStandInConnection connection;
        internal readonly DbTransaction Inner;
        public SqliteStandInTransaction(SqliteStandInConnection connection, DbTransaction inner) { this.connection = connection; Inner = inner; }
        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }
    }

    public class SqliteStandInCommand : DbCommand
    {
        private static readonly Regex Top = new Regex(@"\bSELECT\s+TOP\s*\(([^)]+)\)\s*", RegexOptions.IgnoreCase);
        private static readonly Regex Identity = new Regex(@"\s*SELECT CONVERT\(Int,SCOPE_IDENTITY\(\)\) AS \[value\]", RegexOptions.IgnoreCase);
        private SqliteStandInConnection connection;
        private SqliteStandInTransaction transaction;
        private readonly SqliteCommand inner;

        public SqliteStandInCommand(SqliteStandInConnection connection, SqliteCommand inner) { this.connection = connection; this.inner = inner; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (SqliteStandInConnection)value; inner.Connection = connection == null ? null : connection.Inner; }
        }
        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = (SqliteStandInTransaction)value; inner.Transaction = transaction == null ? null : (SqliteTransaction)transaction.Inner; }
        }
        public override void Cancel() { inner.Cancel(); }
        /// <summary>
        /// Does nothing here, whereas SqlCommand.Prepare asks the server to prepare the command.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }

        public override int ExecuteNonQuery() { Rewrite(); return inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { Rewrite(); return inner.ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { Rewrite(); return inner.ExecuteReader(behavior); }

        /// <summary>
        /// Unlike SqlClient, which sends CommandText as written, the text is translated at each
        /// execution and only the inner command gets the result, so CommandText still reads as
        /// T-SQL. For example, "SELECT TOP (1) [t0].[Title] FROM [Articles] AS [t0]" becomes
        /// "SELECT [t0].[Title] FROM [Articles] AS [t0] LIMIT 1".
        /// </summary>
        private void Rewrite()
        {
            string sql = Identity.Replace(CommandText, ";SELECT last_insert_rowid()");
            for (Match m = Top.Match(sql); m.Success; m = Top.Match(sql))
            {
                // LIMIT goes at the end of this SELECT: before the parenthesis that closes its level.
                int depth = 0, end = m.Index + m.Length;
                for (; end < sql.Length; end++)
                {
                    if (sql[end] == '(') depth++;
                    else if (sql[end] == ')' && depth-- == 0) break;
                }
                sql = sql.Substring(0, m.Index) + "SELECT " + sql.Substring(m.Index + m.Length, end - m.Index - m.Length)
                    + " LIMIT " + m.Groups[1].Value + sql.Substring(end);
            }
            inner.CommandText = sql;
        }
    }
}
