/*
 * Runs parameterised SQL Server commands. Each command kind comes in up to three forms: one opens
 * its own connection from DBConfig.CnString, one uses a caller's open connection, and one uses a
 * caller's transaction through trans.Connection. Every form builds its command in PrepareCommand,
 * which turns null values and DateTime values too early for SQL Server into DBNull. ExecutePage
 * runs a count and a numbered ExecuteTable on one connection, and Pagination.ProcPage calls it
 * with no parameters.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using SollaDor.Config;

namespace SollaDor.Profile
{
    /// <summary>
    /// SQL Server helper used by every data class. Parameters are cleared after each command so callers may reuse them.
    /// </summary>
    public static class DbHelper
    {
        /// <summary>
        /// A date as SQL text that SQL Server reads the same whatever the server's culture.
        /// </summary>
        public static string DateText(DateTime value)
        {
            // The invariant culture fixes the digits and separators, so the server's language
            // settings do not change the result.
            return value.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        private static SqlCommand PrepareCommand(DbConnection conn, DbTransaction trans, CommandType cmdType, string cmdText, DbParameter[] parms)
        {
            // The casts require a SqlConnection and a SqlTransaction; objects from other providers
            // throw InvalidCastException.
            SqlCommand cmd = new SqlCommand(cmdText, (SqlConnection)conn);
            cmd.Transaction = (SqlTransaction)trans;
            cmd.CommandType = cmdType;
            if (parms != null)
            {
                foreach (DbParameter p in parms)
                {
                    // Null entries in the array are skipped rather than added.
                    if (p == null) continue;
                    // The SQL DateTime type rejects values before its minimum, such as
                    // DateTime.MinValue, so they are sent as NULL. The caller's parameter object
                    // is changed in place.
                    if (p.Value == null || (p.Value is DateTime && (DateTime)p.Value < new DateTime(1753, 1, 1)))
                        p.Value = DBNull.Value;
                    cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }

        public static int ExecuteNonQuery(CommandType cmdType, string cmdText, params DbParameter[] parms)
        {
            // The using block closes the connection after the inner call returns or throws.
            using (SqlConnection conn = new SqlConnection(DBConfig.CnString))
            {
                conn.Open();
                return ExecuteNonQuery(conn, cmdType, cmdText, parms);
            }
        }

        public static int ExecuteNonQuery(DbConnection conn, CommandType cmdType, string cmdText, params DbParameter[] parms)
        {
            SqlCommand cmd = PrepareCommand(conn, null, cmdType, cmdText, parms);
            int val = cmd.ExecuteNonQuery();
            // A SqlParameter can belong to only one command's collection at a time. Clearing lets
            // the same objects be added to the next command without an ArgumentException.
            cmd.Parameters.Clear();
            return val;
        }

        public static int ExecuteNonQuery(DbTransaction trans, CommandType cmdType, string cmdText, params DbParameter[] parms)
        {
            // Only the transaction's connection is used. The caller commits or rolls back and
            // closes it.
            SqlCommand cmd = PrepareCommand(trans.Connection, trans, cmdType, cmdText, parms);
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }

        public static object ExecuteScalar(CommandType cmdType, string cmdText, params DbParameter[] parms)
        {
            using (SqlConnection conn = new SqlConnection(DBConfig.CnString))
            {
                conn.Open();
                return ExecuteScalar(conn, cmdType, cmdText, parms);
            }
        }

        public static object ExecuteScalar(DbConnection conn, CommandType cmdType, string cmdText, params DbParameter[] parms)
        {
            SqlCommand cmd = PrepareCommand(conn, null, cmdType, cmdText, parms);
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }

        public static object ExecuteScalar(DbTransaction trans, CommandType cmdType, string cmdText, params DbParameter[] parms)
        {
            SqlCommand cmd = PrepareCommand(trans.Connection, trans, cmdType, cmdText, parms);
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>Reader on its own connection, closed when the reader is closed.</summary>
        public static IDataReader ExecuteReader(CommandType cmdType, string cmdText, params DbParameter[] parms)
        {
            // Not wrapped in using, because the reader needs the connection open after return.
            // CommandBehavior.CloseConnection closes it when the reader closes, and the catch
            // closes it if opening or executing fails.
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            try
            {
                conn.Open();
                SqlCommand cmd = PrepareCommand(conn, null, cmdType, cmdText, parms);
                SqlDataReader rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return rdr;
            }
            catch
            {
                conn.Close();
                throw;
            }
        }

        /// <summary>
        /// The caller's connection stays open after the reader is closed.
        /// </summary>
        public static IDataReader ExecuteReader(DbConnection conn, CommandType cmdType, string cmdText, params DbParameter[] parms)
        {
            SqlCommand cmd = PrepareCommand(conn, null, cmdType, cmdText, parms);
            SqlDataReader rdr = cmd.ExecuteReader();
            cmd.Parameters.Clear();
            return rdr;
        }

        public static DataTable ExecuteTable(CommandType cmdType, string cmdText, params DbParameter[] parms)
        {
            using (SqlConnection conn = new SqlConnection(DBConfig.CnString))
            {
                conn.Open();
                return ExecuteTable(conn, cmdType, cmdText, parms);
            }
        }

        public static DataTable ExecuteTable(DbConnection conn, CommandType cmdType, string cmdText, params DbParameter[] parms)
        {
            SqlCommand cmd = PrepareCommand(conn, null, cmdType, cmdText, parms);
            DataTable dt = new DataTable();
            // Fill is given an open connection and leaves it open for the caller.
            new SqlDataAdapter(cmd).Fill(dt);
            cmd.Parameters.Clear();
            return dt;
        }

        /// <summary>
        /// One page (1-based) of "select fields from table order" numbered by ROW_NUMBER() OVER(order).
        /// table may hold joins and a where clause; order holds "order by ...".
        /// </summary>
        public static DataTable ExecutePage(string fields, string table, string pk, string order, int pageIndex, int pageSize, out int recordCount, out int pageCount, DbParameter[] parms)
        {
            using (SqlConnection conn = new SqlConnection(DBConfig.CnString))
            {
                conn.Open();
                // The count uses the same table text, including any joins and where clause, and
                // the same parameters. They can be reused in the page query because the count
                // command clears them.
                recordCount = Convert.ToInt32(ExecuteScalar(conn, CommandType.Text, "select count(*) from " + table, parms));
                // Rounds up: 23 records with pageSize 10 give (23+9)/10 = 3 pages. A pageSize of 0
                // or less gives 0 pages.
                pageCount = pageSize > 0 ? (recordCount + pageSize - 1) / pageSize : 0;
                // Pages below 1 are clamped to 1. A page past the end yields an empty table.
                if (pageIndex < 1) pageIndex = 1;
                // The caller's parameters are copied first and the two bounds are appended last.
                DbParameter[] all = new DbParameter[(parms == null ? 0 : parms.Length) + 2];
                if (parms != null) parms.CopyTo(all, 0);
                // Rows are numbered from 1, so page 3 of size 10 covers rows 21 through 30.
                all[all.Length - 2] = new SqlParameter("@__PageFirst", SqlDbType.Int) { Value = (pageIndex - 1) * pageSize + 1 };
                all[all.Length - 1] = new SqlParameter("@__PageLast", SqlDbType.Int) { Value = pageIndex * pageSize };
                string sql = "select * from (select " + fields + ",ROW_NUMBER() OVER(" + order + ") as __rn from " + table
                    + ") __t where __rn between @__PageFirst and @__PageLast order by __rn";
                DataTable dt = ExecuteTable(conn, CommandType.Text, sql, all);
                // Drops the numbering column so the result holds only the requested fields.
                dt.Columns.Remove("__rn");
                return dt;
            }
        }
    }

    public static class Pagination
    {
        public static DataTable ProcPage(string fields, string table, string pk, string order, int pageIndex, int pageSize, out int recordCount, out int pageCount)
        {
            // Passes null parameters, so table and order must not refer to any parameter.
            return DbHelper.ExecutePage(fields, table, pk, order, pageIndex, pageSize, out recordCount, out pageCount, null);
        }
    }
}
