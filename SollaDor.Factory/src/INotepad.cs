using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
    /// <summary>
    /// Notepad contract.
    /// </summary>
    public interface INotepad
    {
        /// <summary>
        /// 获取用户的记事列表
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns>用户的记事列表</returns>
        IDataReader GetContent(int UserID, int NoteID);

        /// <summary>
        /// 保存记事信息
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="title"></param>
        /// <param name="Content"></param>
        /// <param name="txtime"></param>
        /// <param name="flg"></param>
        /// <param name="noteID"></param>
        /// <returns></returns>
        int SaveNote(int UserID, string title, string Content, DateTime txtime, int flg, int noteID);
        /// <summary>
        /// 记事记录信息
        /// </summary>
        /// <param name="NoteID"></param>
        /// <returns></returns>
        NotePadInfo GetNoteInfo(int NoteID);
        /// <summary>
        /// DelNote is scoped by UserID. Authority checks whether guest may view masterid's notes.
        /// </summary>
        int DelNote(int UserID,int NoteID);
        bool Authority(int guest, int masterid);
    }
}
