/*
 * Forwards private-message operations to an IMail data object from the factory: sending, replying,
 * deleting, marking read, counting and reading threads. Each method returns the data object's
 * result unchanged, and no state is kept besides that object.
 */
using System.Collections.Generic;
using SollaDor.Model;

namespace SollaDor.Home
{
    public class Mail
    {
        private SollaDor.Factory.IMail dal;
        public Mail()
        {
            dal = SollaDor.Factory.DataAccess.CreateMail();
        }

        public List<SollaDor.Model.Mailinfo> getAllByID(int ID)
        {
            return dal.getAllByID(ID);
        }

        public int Add(SollaDor.Model.Mailinfo Info)
        {
            return dal.Add(Info);
        }

        //删除  类别：发件箱 垃圾 收件箱
        public int Del(int dType,int LetterID,int UserID)
        {
          // dType picks which box the letter is removed from, as the comment above lists; its
          // values are interpreted by the data layer, not here.
          return dal.Del(dType, LetterID, UserID);
        }

        public int Reply(SollaDor.Model.Mailinfo Info)
        {
            return dal.Reply(Info);
        }

        public void UpdateNoticeMode(int UserID)
        {
             // Returns nothing, so callers cannot see whether the mode changed.
             dal.UpdateNoticeMode(UserID);
        }


        /// <summary>
        /// 置已读状态
        /// </summary>
        /// <returns></returns>
        public int Read(int LetterID, int UserID)
        {
            return dal.Read(LetterID, UserID);
        }


        /// <summary>
        /// 取最新回复内容，没有则返回主题
        /// </summary>
        /// <param name="LetterID"></param>
        /// <returns></returns>
        public string getNewReContent(int LetterID, bool isMy, int UserID)
        {
            // isMy and UserID are forwarded as given; the choice between the latest reply and the
            // subject is made in the data layer.
            return dal.getNewReContent(LetterID, isMy, UserID);
        }

        /// <summary>
        /// 取回复数
        /// </summary>
        /// <param name="LetterID"></param>
        /// <returns></returns>
        public int getNewReCNT(int LetterID, int UserID)
        {
            return dal.getNewReCNT(LetterID, UserID);
        }

        public int InBoxCount(int UserID)
        {
            return dal.InBoxCount(UserID);

        }
        public SollaDor.Model.Mailinfo Info(int ID)
        {
            return dal.Info(ID);
        }
    }
}
