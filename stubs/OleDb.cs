// Stand-in for the Jet OLE DB provider (System.Data.OleDb), which Mono doesn't implement and Access
// files, which can't be had here. The types sit in the global namespace, so the site's files find them
// before their "using System.Data.OleDb;". They hand the work on to SQLite (Mono.Data.Sqlite): the
// "Data Source" of the connection string is an SQLite file. Kept from OLE DB and Jet: parameters are
// bound by position, in the order they were added, whatever their names, for ? and @name alike; Now() works.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

/// <summary>
/// Cancel and Prepare do nothing here, and CommandTimeout is only stored and never handed to
/// SQLite; the OleDbCommand of System.Data cancels and prepares through the provider and starts
/// with a 30-second timeout.
/// </summary>
public enum OleDbType { LongVarChar = 203 }

public class OleDbFactory : DbProviderFactory
{
    public static readonly OleDbFactory Instance = new OleDbFactory();
    public override DbConnection CreateConnection() { return new OleDbConnection(); }
    public override DbCommand CreateCommand() { return new OleDbCommand(); }
    public override DbParameter CreateParameter() { return new OleDbParameter(); }
    public override DbDataAdapter CreateDataAdapter() { return new OleDbDataAdapter(); }
}

public class OleDbConnection : DbConnection
{
    internal readonly SqliteConnection sqlite = new SqliteConnection();
    string connectionString;

    public OleDbConnection() { }
    public OleDbConnection(string connectionString) { ConnectionString = connectionString; }

    //Provider=...;Data Source=<file>: the provider is dropped, the file opened by SQLite
    public override string ConnectionString
    {
        get { return connectionString; }
        set
        {
            connectionString = value;
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = value;
            builder.Remove("Provider");
            sqlite.ConnectionString = builder.ConnectionString;
        }
    }
    public override string Database { get { return sqlite.Database; } }
    public override string DataSource { get { return sqlite.DataSource; } }
    public override string ServerVersion { get { return sqlite.ServerVersion; } }
    public override ConnectionState State { get { return sqlite.State; } }
    public override void Open() { sqlite.Open(); }
    public override void Close() { sqlite.Close(); }
    public override void ChangeDatabase(string databaseName) { sqlite.ChangeDatabase(databaseName); }
    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return sqlite.BeginTransaction(isolationLevel); }
    protected override DbCommand CreateDbCommand() { return new OleDbCommand(null, this); }
}

public class OleDbCommand : DbCommand
{
    static readonly Regex placeholders = new Regex(@"'[^']*'|\?|@\w+|\bNow\(\)", RegexOptions.IgnoreCase);
    readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

    public OleDbCommand() { }
    public OleDbCommand(string commandText, OleDbConnection connection)
    {
        CommandText = commandText;
        Connection = connection;
    }

    public override string CommandText { get; set; }
    public override int CommandTimeout { get; set; }
    public override CommandType CommandType { get; set; }
    public override bool DesignTimeVisible { get; set; }
    public override UpdateRowSource UpdatedRowSource { get; set; }
    protected override DbConnection DbConnection { get; set; }
    protected override DbTransaction DbTransaction { get; set; }
    protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
    protected override DbParameter CreateDbParameter() { return new OleDbParameter(); }
    /// <summary>
    /// Cancel and Prepare have empty bodies in this stub, while System.Data.OleDb's OleDbCommand
    /// asks the provider to cancel or prepare the command.
    /// </summary>
    public override void Cancel() { }
    public override void Prepare() { }

    //Jet's SQL as SQLite takes it: each placeholder becomes ? and takes the next parameter in order
    SqliteCommand ToSqlite()
    {
        SqliteCommand command = new SqliteCommand(((OleDbConnection)Connection).sqlite);
        int count = 0;
        command.CommandText = placeholders.Replace(CommandText, delegate(Match m)
        {
            if (m.Value.StartsWith("'")) return m.Value;
            if (m.Value.EndsWith(")")) return "datetime('now','localtime')";
            if (count < parameters.Count)
            {
                command.Parameters.Add(new SqliteParameter { Value = parameters[count].Value });
            }
            count++;
            return "?";
        });
        return command;
    }
    public new OleDbDataReader ExecuteReader() { return new OleDbDataReader(ToSqlite().ExecuteReader()); }
    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return ToSqlite().ExecuteReader(behavior); }
    public override int ExecuteNonQuery() { return ToSqlite().ExecuteNonQuery(); }
    public override object ExecuteScalar() { return ToSqlite().ExecuteScalar(); }
}

/// <summary>
/// Unlike System.Data.OleDb's OleDbDataReader, which derives from DbDataReader, this wrapper offers
/// only Read and lookup by column name; only the public ExecuteReader yields it, and the DbCommand
/// overloads that take a CommandBehavior give SQLite's own reader.
/// </summary>
public class OleDbDataReader
{
    readonly DbDataReader reader;
    internal OleDbDataReader(DbDataReader reader) { this.reader = reader; }
    public bool Read() { return reader.Read(); }
    public object this[string name] { get { return reader[name]; } }
}

public class OleDbDataAdapter : DbDataAdapter
{
    public OleDbDataAdapter() { }
    public OleDbDataAdapter(OleDbCommand selectCommand) { SelectCommand = selectCommand; }
}

public class OleDbParameter : DbParameter
{
    public OleDbParameter() { }
    /// <summary>
    /// The OleDbType argument is dropped and DbType keeps its default, whereas System.Data.OleDb's
    /// constructor sets the parameter's OleDbType.
    /// </summary>
    public OleDbParameter(string name, OleDbType type, int size)
    {
        ParameterName = name;
        Size = size;
    }
    public override DbType DbType { get; set; }
    public override ParameterDirection Direction { get; set; }
    public override bool IsNullable { get; set; }
    public override string ParameterName { get; set; }
    public override int Size { get; set; }
    public override string SourceColumn { get; set; }
    public override bool SourceColumnNullMapping { get; set; }
    public override object Value { get; set; }
    public override void ResetDbType() { DbType = DbType.Object; }
}

public class OleDbParameterCollection : DbParameterCollection
{
    readonly List<DbParameter> list = new List<DbParameter>();

    public override int Count { get { return list.Count; } }
    public override object SyncRoot { get { return list; } }
    public override int Add(object value) { list.Add((DbParameter)value); return list.Count - 1; }
    public override void AddRange(Array values) { foreach (object value in values) Add(value); }
    public override void Clear() { list.Clear(); }
    public override bool Contains(object value) { return list.Contains((DbParameter)value); }
    public override bool Contains(string name) { return IndexOf(name) != -1; }
    public override void CopyTo(Array array, int index) { ((ICollection)list).CopyTo(array, index); }
    public override IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    public override int IndexOf(object value) { return list.IndexOf((DbParameter)value); }
    public override int IndexOf(string name) { return list.FindIndex(delegate(DbParameter p) { return p.ParameterName == name; }); }
    public override void Insert(int index, object value) { list.Insert(index, (DbParameter)value); }
    public override void Remove(object value) { list.Remove((DbParameter)value); }
    public override void RemoveAt(int index) { list.RemoveAt(index); }
    public override void RemoveAt(string name) { list.RemoveAt(IndexOf(name)); }
    protected override DbParameter GetParameter(int index) { return list[index]; }
    protected override DbParameter GetParameter(string name) { return list[IndexOf(name)]; }
    protected override void SetParameter(int index, DbParameter value) { list[index] = value; }
    protected override void SetParameter(string name, DbParameter value) { list[IndexOf(name)] = value; }
}
