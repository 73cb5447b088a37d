/*
 * Forwards notepad entries, covering reading, saving and deleting, to an INotepad data object from
 * the factory. It also forwards the access check between a guest and the notepad owner.
 */
using System;
using System.Data;
using SollaDor.Model;

namespace SollaDor.Home
{
    public class Notepad
    {
        private SollaDor.Factory.INotepad dal;
        public Notepad()
        {
            dal = SollaDor.Factory.DataAccess.CreateNotepad();
        }

        public IDataReader GetContent(int UserID, int NoteID)
        {
            return dal.GetContent(UserID,NoteID);
        }

        public int SaveNote(int UserID, string title, string Content, DateTime txtime, int flg, int noteID)
        {
            // All six values are forwarded unchanged in the order given.
            return dal.SaveNote(UserID, title, Content, txtime, flg, noteID);
 
        }

        public NotePadInfo GetNoteInfo(int NoteID)
        {
            return dal.GetNoteInfo(NoteID);
        }

        public int DelNote(int UserID, int NoteID)
        {
            return dal.DelNote(UserID, NoteID);
        }

        public bool Authority(int guest, int masterid)
        {
            // Returns the data layer's answer; there is no same-user shortcut like the one in
            // Mood.CheckAuthority.
            return dal.Authority(guest, masterid);

        }


    }
}
