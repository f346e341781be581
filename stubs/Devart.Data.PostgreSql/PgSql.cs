// Stand-in for Devart dotConnect for PostgreSQL (Devart.Data.PostgreSql), which no registry here
// serves. It holds only the members RackStock_DLL calls and hands each of them on to Npgsql.
using System;
using System.Data;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    /// <summary>A connection; Devart-style connection strings are translated for Npgsql.</summary>
    public class PgSqlConnection : IDisposable
    {
        internal readonly NpgsqlConnection Inner;

        public PgSqlConnection(string ConnectionString)
        {
            Inner = new NpgsqlConnection(Translate(ConnectionString));
        }

        /// <summary>Keeps the keys Npgsql knows (Host, Port, User Id, Password, Database ...)
        /// and drops Devart-only ones such as Unicode.</summary>
        static string Translate(string ConnectionString)
        {
            var Source = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = ConnectionString };
            var Target = new NpgsqlConnectionStringBuilder();
            foreach (string Key in Source.Keys)
            {
                try { Target[Key] = Source[Key]; }
                catch (ArgumentException) { }
            }
            return Target.ConnectionString;
        }

        public ConnectionState State { get { return Inner.State; } }

        public void Open() { Inner.Open(); }

        public void Close() { Inner.Close(); }

        public void Dispose() { Inner.Dispose(); }

        public PgSqlTransaction BeginTransaction()
        {
            return new PgSqlTransaction(Inner.BeginTransaction());
        }
    }

    public class PgSqlTransaction : IDisposable
    {
        readonly NpgsqlTransaction Inner;

        internal PgSqlTransaction(NpgsqlTransaction Transaction) { Inner = Transaction; }

        public void Commit() { Inner.Commit(); }

        public void Rollback() { Inner.Rollback(); }

        public void Dispose() { Inner.Dispose(); }
    }

    /// <summary>A command; on a connection with an open transaction it runs inside it.</summary>
    public class PgSqlCommand
    {
        readonly NpgsqlCommand Inner;

        public PgSqlCommand(string CommandText, PgSqlConnection Connection)
        {
            Inner = new NpgsqlCommand(CommandText, Connection.Inner);
        }

        public int CommandTimeout { get { return Inner.CommandTimeout; } set { Inner.CommandTimeout = value; } }

        public int ExecuteNonQuery() { return Inner.ExecuteNonQuery(); }

        public object ExecuteScalar() { return Inner.ExecuteScalar(); }
    }

    public class PgSqlDataAdapter
    {
        readonly NpgsqlDataAdapter Inner;

        public PgSqlDataAdapter(string SelectCommandText, PgSqlConnection Connection)
        {
            Inner = new NpgsqlDataAdapter(SelectCommandText, Connection.Inner);
        }

        public int Fill(DataTable Table) { return Inner.Fill(Table); }
    }

    /// <summary>Runs a script of several statements, separated by semicolons, in one round trip.</summary>
    public class PgSqlScript
    {
        readonly PgSqlCommand Inner;

        public PgSqlScript(string ScriptText, PgSqlConnection Connection)
        {
            Inner = new PgSqlCommand(ScriptText, Connection);
        }

        public int CommandTimeout { get { return Inner.CommandTimeout; } set { Inner.CommandTimeout = value; } }

        public void Execute() { Inner.ExecuteNonQuery(); }
    }
}
