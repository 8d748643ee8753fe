using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;

namespace EvreTix.SQLDAL
{
    /// <summary>
    /// Data access over the SQLite database named by the "Connection" connection string of Web.config.
    /// </summary>
    public static class SqlHelper
    {
        static SqliteConnection Open()
        {
            SqliteConnection conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["Connection"].ConnectionString);
            conn.Open();
            return conn;
        }

        public static DataTable ExecuteTable(string sql, params SqliteParameter[] parameters)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                DataTable dt = new DataTable();
                using (SqliteDataReader reader = cmd.ExecuteReader())
                    dt.Load(reader);
                return dt;
            }
        }

        /// <summary>
        /// The rows of the table; the where and order text go in as the caller gives them, either may be empty.
        /// </summary>
        public static DataTable Select(string table, string where, string order)
        {
            string sql = "SELECT * FROM " + table;
            if (!string.IsNullOrEmpty(where))
                sql += " WHERE " + where;
            if (!string.IsNullOrEmpty(order))
                sql += " ORDER BY " + order;
            return ExecuteTable(sql);
        }

        public static int ExecuteSql(string sql, params SqliteParameter[] parameters)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
