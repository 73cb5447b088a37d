/*
 * Help-entry contract. The lookups return DataTable and take string IDs, while DeleteHelp takes an
 * int, and UpdateAdd both inserts and updates.
 */
using System.Data;
using System.Data.SqlClient;
using SollaDor.Model;
using System.Runtime.Remoting.Lifetime;
using System.Transactions;
using SollaDor.Config;
namespace SollaDor.Factory
{
    public interface IHelp
    {
        DataTable getHelp(string ID);//获取帮助信息,ID获胜"" ,ID <"hl1","hl2","hl3","hl4"
        DataTable getHelpInfo(string ID);//获取所有帮助信息
        int UpdateAdd(helpInfo info, int flag);//增加/修改帮助信息,flag为0增加,flag为1修改
        int DeleteHelp(int ID);//删除帮助
    }
}
