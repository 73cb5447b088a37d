/*
 * Forwards question-and-answer operations to an IAsk data object that the constructor creates
 * through the factory: categories, question lists, answers, best-answer marking and view counts.
 * No method adds logic of its own. Each returns the data object's result unchanged, so row counts,
 * IDs and tables mean whatever IAsk defines.
 */
using System.Collections.Generic;
using System.Data;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.Config;

namespace SollaDor.Home
{
    public class Ask
    {
        /// <summary>
        /// Created in the constructor for each Ask instance and used by every method.
        /// </summary>
        private SollaDor.Factory.IAsk dal;

        public Ask()
        {
            dal = SollaDor.Factory.DataAccess.CreateAsk();
        }

        /// <summary>
        /// 取问题分类
        /// </summary>
        /// <param name="ParentID"></param>
        /// <param name="Num"></param>
        /// <returns></returns>
        public DataTable GetAskClass(int ParentID, int Num)
        {
            return dal.GetAskClass(ParentID,Num);
        }

      

        //取列表
        public DataTable GetXAskList(int Flag, int Num, int ClassID)
        {
            return dal.GetXAskList(Flag, Num, ClassID);
        }

        //增加
        public int Add(SollaDor.Model.AskInfo ask, int rJiFen, int flg)
        {
            // rJiFen and flg reach the data layer untouched; this layer does no check on them.
            return dal.Add(ask, rJiFen, flg);
        }



        /// <summary>
        /// 查询自己回复的数量
        /// </summary>
        /// <param name="ParentID"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public int askhfcount(int ParentID, int userid)
        {
            // Calls the same data method as GetChildCount with the user first and the parent
            // question second, so askhfcount(p, u) equals GetChildCount(u, p).
            return dal.GetChildCount(userid, ParentID);
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int Del(int UserID, int ID)
        {
            return dal.Del(UserID, ID);
        }

        

        /// <summary>
        /// 取问题详细信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public SollaDor.Model.AskInfo GetAskInfo(int ID)
        {
            return dal.GetAskInfo(ID);
        }


        /// <summary>
        /// 增加问题围观数
        /// </summary>
        /// <param name="ID"></param>
        public void UpdateAskClick(int ID)
        {
             dal.UpdateAskClick(ID);
        }

        /// <summary>
        /// 置最佳回复
        /// </summary>
        public void UpdateAskBest(int ID,int UserID)
        {
            // Returns nothing, so a caller cannot learn here whether a row was changed.
            dal.UpdateAskBest(ID, UserID);
        }

        public List<SollaDor.Model.AskInfo> GetChildAskList(int ID)
        {
            return dal.GetChildAskList(ID);
        }


        public int GetChildCount(int UserID, int ID)
        {
            return dal.GetChildCount(UserID, ID);
        }

        /// <summary>
        /// Takes the parent category ID, then the new name, and returns the data layer's result
        /// unchanged.
        /// </summary>
        public int askClassAdd(int ParentID, string className)
        {
            return dal.askClassAdd(ParentID, className);
        }

        public int DeleteAskClass(int ID)
        {
            return dal.DeleteAskClass(ID);
        }

        public int EditInfo(int UserID, int qID, string Content)
        {
            return dal.EditInfo(UserID, qID, Content);
        }
    }
}
