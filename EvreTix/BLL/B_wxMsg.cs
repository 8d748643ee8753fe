/*
 * Reads and writes auto-reply rows of the wxMsg table through SqlHelper, opening a new connection
 * for each call. Sel puts its where and order text straight into the SQL. SelByField and
 * SelReturnModel read rows by a column value, and SelReturnModel copies a row into an M_wxMsg.
 * insert, UpdateByID and Del write with bound parameters, and the first two share one array built
 * by Parameters.
 */
using System;
using System.Data;
using EvreTix.Model;
using EvreTix.SQLDAL;
using Mono.Data.Sqlite;

namespace EvreTix.BLL
{
    /// <summary>
    /// The auto-reply records (table wxMsg).
    /// </summary>
    public class B_wxMsg
    {
        const string Table = "wxMsg";

        public DataTable Sel()
        {
            return SqlHelper.Select(Table, "", "");
        }

        public DataTable Sel(string where, string order)
        {
            return SqlHelper.Select(Table, where, order);
        }

        /// <summary>
        /// The rows whose field (a column name given by the code) equals value.
        /// </summary>
        public DataTable SelByField(string field, string value)
        {
            // The field name is pasted into the SQL text inside brackets, so it must be a column
            // name taken from code. Only value is bound as a parameter.
            return SqlHelper.ExecuteTable("SELECT * FROM " + Table + " WHERE [" + field + "] = @value", new SqliteParameter("@value", value));
        }

        /// <summary>
        /// The record with that ID, or a new empty model when none has it.
        /// </summary>
        public M_wxMsg SelReturnModel(int id)
        {
            // The ID goes in as text so the same lookup can serve every column.
            DataTable dt = SelByField("ID", id.ToString());
            M_wxMsg model = new M_wxMsg();
            // When no row matches, the caller gets a model with ID 0 and default values rather
            // than null.
            if (dt.Rows.Count == 0)
                return model;
            DataRow row = dt.Rows[0];
            // Convert.ToInt32 accepts the boxed integer the reader returns, but a DBNull in ID or
            // Type would throw.
            model.ID = Convert.ToInt32(row["ID"]);
            model.Type = Convert.ToInt32(row["Type"]);
            // The `as string` casts turn a DBNull column into null instead of throwing.
            model.GetType = row["GetType"] as string;
            model.MsgType = row["MsgType"] as string;
            model.Keys = row["Keys"] as string;
            model.Content = row["Content"] as string;
            model.Title = row["Title"] as string;
            model.ObjUrl = row["ObjUrl"] as string;
            model.LinkUrl = row["LinkUrl"] as string;
            // CreateTime is set only when the reader returns a DateTime. A null or text value
            // leaves DateTime.MinValue.
            if (row["CreateTime"] is DateTime)
                model.CreateTime = (DateTime)row["CreateTime"];
            return model;
        }

        /// <summary>
        /// Adds the record; returns 1 when the row went in.
        /// </summary>
        public int insert(M_wxMsg model)
        {
            // ID is left out so the database assigns it. The result is the affected-row count from
            // ExecuteNonQuery.
            return SqlHelper.ExecuteSql("INSERT INTO " + Table + " (Type, GetType, MsgType, Keys, Content, Title, ObjUrl, LinkUrl, CreateTime) VALUES (@Type, @GetType, @MsgType, @Keys, @Content, @Title, @ObjUrl, @LinkUrl, @CreateTime)", Parameters(model));
        }

        public bool UpdateByID(M_wxMsg model)
        {
            // Every column, CreateTime included, is overwritten from the model. Load the whole
            // record first, for example with SelReturnModel, or any fields left unset will blank
            // the stored ones.
            return SqlHelper.ExecuteSql("UPDATE " + Table + " SET Type = @Type, GetType = @GetType, MsgType = @MsgType, Keys = @Keys, Content = @Content, Title = @Title, ObjUrl = @ObjUrl, LinkUrl = @LinkUrl, CreateTime = @CreateTime WHERE ID = @ID", Parameters(model)) > 0;
        }

        public bool Del(int id)
        {
            return SqlHelper.ExecuteSql("DELETE FROM " + Table + " WHERE ID = @ID", new SqliteParameter("@ID", id)) > 0;
        }

        static SqliteParameter[] Parameters(M_wxMsg model)
        {
            return new SqliteParameter[] {
                new SqliteParameter("@ID", model.ID),
                new SqliteParameter("@Type", model.Type),
                new SqliteParameter("@GetType", model.GetType),
                new SqliteParameter("@MsgType", model.MsgType),
                new SqliteParameter("@Keys", model.Keys),
                new SqliteParameter("@Content", model.Content),
                new SqliteParameter("@Title", model.Title),
                new SqliteParameter("@ObjUrl", model.ObjUrl),
                new SqliteParameter("@LinkUrl", model.LinkUrl),
                new SqliteParameter("@CreateTime", model.CreateTime)
            };
        }
    }
}
