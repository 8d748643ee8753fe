using System.Data;
using EvreTix.SQLDAL;
using Mono.Data.Sqlite;

namespace EvreTix.BLL
{
    /// <summary>
    /// The QR code records (table QrCode: Type 0 text, 1 business card); the larger program creates them.
    /// </summary>
    public class B_QrCode
    {
        public DataTable Sel(string where, string order)
        {
            return SqlHelper.Select("QrCode", where, order);
        }

        public bool Del(int id)
        {
            return SqlHelper.ExecuteSql("DELETE FROM QrCode WHERE ID = @ID", new SqliteParameter("@ID", id)) > 0;
        }
    }
}
