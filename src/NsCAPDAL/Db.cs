/*
 * Static helper for PostgreSQL access. Every Table, Set, Execute and Scalar call opens its own
 * connection, binds its arguments as @p0, @p1, ..., runs the statement and disposes everything.
 * Open is also public, for callers that need their own transaction. The connection string is built
 * once from the "CAP" entry in configuration, with the database name optionally replaced by the
 * CAP_DB environment variable.
 */
using System;
using System.Configuration;
using System.Data;
using Npgsql;

namespace NsCAPDAL
{
    // Connection and query helper for the data layer: PostgreSQL through Npgsql.
    // Arguments are bound in order as @p0, @p1, ...; null becomes DBNull.
    internal static class Db
    {
        /// <summary>
        /// Set on first use and kept for the life of the process, so later changes to the
        /// configuration or to CAP_DB are not seen.
        /// </summary>
        static string connectionString;

        static string ConnectionString
        {
            get
            {
                if (connectionString == null)
                {
                    ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings["CAP"];
                    if (cs == null)
                    {
                        // A missing entry fails the first database call of any method.
                        throw new ConfigurationErrorsException("Connection string \"CAP\" is missing from web.config.");
                    }
                    NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(cs.ConnectionString);
                    // When CAP_DB is set and non-empty, it replaces only the database name; host,
                    // user and the other settings still come from configuration.
                    string database = Environment.GetEnvironmentVariable("CAP_DB");
                    if (!string.IsNullOrEmpty(database))
                    {
                        builder.Database = database;
                    }
                    connectionString = builder.ConnectionString;
                }
                return connectionString;
            }
        }

        public static NpgsqlConnection Open()
        {
            // The caller owns the open connection and must dispose it.
            NpgsqlConnection con = new NpgsqlConnection(ConnectionString);
            con.Open();
            return con;
        }

        static NpgsqlCommand Command(NpgsqlConnection con, string sql, object[] args)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, con);
            if (args != null)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    // The name "p" + i matches @p0, @p1, ... by position in the array. C# null is
                    // sent as DBNull.
                    cmd.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
                }
            }
            return cmd;
        }

        public static DataTable Table(string sql, params object[] args)
        {
            DataTable dt = new DataTable();
            using (NpgsqlConnection con = Open())
            using (NpgsqlCommand cmd = Command(con, sql, args))
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(cmd))
            {
                // Fill reads every row, taking column names from the SQL aliases.
                da.Fill(dt);
            }
            return dt;
        }

        public static DataSet Set(string sql, params object[] args)
        {
            DataSet ds = new DataSet();
            using (NpgsqlConnection con = Open())
            using (NpgsqlCommand cmd = Command(con, sql, args))
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(cmd))
            {
                // Each result set of the command becomes its own table in the DataSet.
                da.Fill(ds);
            }
            return ds;
        }

        public static int Execute(string sql, params object[] args)
        {
            using (NpgsqlConnection con = Open())
            using (NpgsqlCommand cmd = Command(con, sql, args))
            {
                // Returns the number of rows the statement changed.
                return cmd.ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql, params object[] args)
        {
            using (NpgsqlConnection con = Open())
            using (NpgsqlCommand cmd = Command(con, sql, args))
            {
                // Returns the first column of the first row, or null when there are no rows.
                return cmd.ExecuteScalar();
            }
        }
    }
}
