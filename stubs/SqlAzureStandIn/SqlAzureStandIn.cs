// Stand-in for SQL Azure, which can't be had here. An ADO.NET provider, registered in Web.config,
// that hands LINQ to SQL's T-SQL commands to a SQLite file through Mono.Data.Sqlite and rewrites
// only what SQLite doesn't accept: SCOPE_IDENTITY() after an insert, and SELECT TOP (n).
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace SqlAzureStandIn
{
    /// <summary>
    /// Only CreateConnection is overridden here. DbProviderFactory's other Create methods, such as
    /// CreateCommand, therefore return null, unlike SqlClientFactory, which returns SqlClient
    /// objects.
    /// </summary>
    public sealed class SqlAzureFactory : DbProviderFactory
    {
        public static readonly SqlAzureFactory Instance = new SqlAzureFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlAzureConnection(DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateConnection());
        }
    }

    public sealed class SqlAzureConnection : DbConnection
    {
        internal readonly DbConnection Inner;

        public SqlAzureConnection(DbConnection inner) { Inner = inner; }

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
            // The isolationLevel argument is dropped here, and the inner connection's default
            // level is used. SqlConnection instead begins the transaction at the requested level.
            return new SqlAzureTransaction(this, Inner.BeginTransaction());
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlAzureCommand(this, Inner.CreateCommand());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlAzureTransaction : DbTransaction
    {
        private readonly SqlAzureConnection connection;
        internal readonly DbTransaction Inner;

        public SqlAzureTransaction(SqlAzureConnection connection, DbTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlAzureCommand : DbCommand
    {
        private static readonly Regex Identity = new Regex(@"SELECT CONVERT\(Int,SCOPE_IDENTITY\(\)\) AS \[value\]");
        private static readonly Regex Top = new Regex(@"^SELECT TOP \((\d+)\) (.*)$", RegexOptions.Singleline);

        private SqlAzureConnection connection;
        private SqlAzureTransaction transaction;
        private readonly DbCommand inner;

        public SqlAzureCommand(SqlAzureConnection connection, DbCommand inner)
        {
            this.connection = connection;
            this.inner = inner;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                connection = (SqlAzureConnection)value;
                inner.Connection = connection == null ? null : connection.Inner;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set
            {
                transaction = (SqlAzureTransaction)value;
                inner.Transaction = transaction == null ? null : transaction.Inner;
            }
        }

        public override void Cancel() { inner.Cancel(); }
        public override void Prepare() { inner.Prepare(); }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }

        private DbCommand Rewritten()
        {
            string text = Identity.Replace(CommandText.Trim(), ";SELECT last_insert_rowid() AS [value]");
            inner.CommandText = Top.Replace(text, "SELECT $2 LIMIT $1");
            return inner;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Rewritten().ExecuteReader(behavior); }
        public override int ExecuteNonQuery() { return Rewritten().ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Rewritten().ExecuteScalar(); }
    }
}
