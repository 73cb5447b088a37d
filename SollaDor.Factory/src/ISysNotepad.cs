/*
 * System notepad contract on SysNotepadInfo: add, reply, delete, and fetch by ID.
 */
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
   public interface ISysNotepad
    {
       //添加系统记事
       int Add(SysNotepadInfo Info);
       //回复系统记事
       int Reply(SysNotepadInfo Info);
       //删除系统记事
       int Del(int ID);
       //详细系统记事
       SysNotepadInfo Info(int ID);
    }
}
