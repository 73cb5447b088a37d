using System.Data;
using System.Data.SqlClient;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// Help articles (NT_Help): SN is the article key (e.g. "point") or its section ("hl1".."hl4").
    /// </summary>
    public class Help : DbBase, IHelp
    {
        /// <summary>ID, SN, Title of the section ID, or of all articles when ID is empty.</summary>
        public DataTable getHelp(string ID)
        {
            return DbHelper.ExecuteTable(CommandType.Text, "select ID,SN,Title from NT_Help where SN=@SN or @SN='' order by ID",
                new SqlParameter("@SN", SqlDbType.NVarChar, 50) { Value = ID ?? "" });
        }

        /// <summary>The article whose key or number is ID: ID, SN, Title, Content.</summary>
        public DataTable getHelpInfo(string ID)
        {
            int n;
            int.TryParse(ID, out n);
            return DbHelper.ExecuteTable(CommandType.Text, "select ID,SN,Title,Content from NT_Help where SN=@SN or ID=@ID",
                new SqlParameter("@SN", SqlDbType.NVarChar, 50) { Value = ID ?? "" }, new SqlParameter("@ID", SqlDbType.Int) { Value = n });
        }

        /// <summary>flag 0 adds, 1 updates info.ID.</summary>
        public int UpdateAdd(helpInfo info, int flag)
        {
            SqlParameter[] parm = {
                new SqlParameter("@ID", SqlDbType.Int) { Value = info.ID },
                new SqlParameter("@SN", SqlDbType.NVarChar, 50) { Value = info.SN },
                new SqlParameter("@Title", SqlDbType.NVarChar, 100) { Value = info.Title },
                new SqlParameter("@Content", SqlDbType.NText) { Value = info.Content }
            };
            string sql = flag == 0 ? "insert into NT_Help (SN,Title,Content,CreatTime) values (@SN,@Title,@Content,getdate())"
                : "update NT_Help set SN=@SN,Title=@Title,Content=@Content where ID=@ID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, parm);
        }

        public int DeleteHelp(int ID)
        {
            return DbHelper.ExecuteNonQuery(CommandType.Text, "delete from NT_Help where ID=@ID", new SqlParameter("@ID", SqlDbType.Int) { Value = ID });
        }
    }
}
