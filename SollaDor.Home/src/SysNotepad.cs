/*
 * Forwards add, reply, delete and single-item fetch for notepad entries to an ISysNotepad built by
 * DataAccess.CreateSysNotepad in the constructor.
 */
using SollaDor.Factory;
using SollaDor.Common;
using SollaDor.Model;

namespace SollaDor.Home
{
    /// <summary>
    /// 休闲留言类
    /// </summary>
    public class SysNotepad
    {
        private ISysNotepad dal;

        public SysNotepad()
        {
            dal = DataAccess.CreateSysNotepad();
        }

        public int Add(SysNotepadInfo Info)
        {
            return dal.Add(Info);
        }
        public int Reply(SysNotepadInfo info)
        {
            return dal.Reply(info);
        }

        /// <summary>
        /// Only the ID is passed; no user ID goes to the data layer for this delete.
        /// </summary>
        public int Del(int ID)
        {
            return dal.Del(ID);
        }

        public SysNotepadInfo Info(int ID)
        {
            return dal.Info(ID);
        }
    }
}
