using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Runtime.Remoting.Lifetime;
using System.Transactions;
using SollaDor.Config;
using SollaDor.Model;
using System.Collections.Generic;
namespace SollaDor.Factory
{
   /// <summary>
   /// Question-and-answer contract. Flag and Num act as filters or limits on the lists.
   /// </summary>
   public interface IAsk
    {
       /// <summary>
       /// 获得问答的分类列表
       /// </summary>
       /// <param name="ParentID">父编号,0则表示第一级分类</param>
       /// <param name="Num">显示个数</param>
       /// <returns></returns>
       DataTable GetAskClass(int ParentID, int Num);
       /// <summary>
       /// 获得问答信息
       /// </summary>
       /// <param name="Flag">0:最新;1:高分;2:解决</param>
       /// <returns>数据表</returns>
       DataTable GetXAskList(int Flag,int Num, int ClassID);
       /// <summary>
       /// 添加问答
       /// </summary>
       /// <param name="ask"></param>
       /// <returns></returns>
       int Add(AskInfo ask, int rJiFen, int flg);
       /// <summary>
       /// 删除问答
       /// </summary>
       /// <param name="userID">用户ID</param>
       /// <param name="ID">问答ID</param>
       /// <returns></returns>
       int Del(int UserID,int ID);
       /// <summary>
       /// 问答信息
       /// </summary>
       /// <param name="ID">问答ID</param>
       /// <returns></returns>
       AskInfo GetAskInfo(int ID);
       /// <summary>
      /// 更新问答信息
      /// </summary>
      /// <param name="ID">问答ID</param>
      /// <param name="UserID">用户ID</param>
      /// <returns></returns>
       void UpdateAskBest(int ID, int UserID);
       /// <summary>
       /// 增加问答点击数
       /// </summary>
       /// <param name="ID">问答ID</param>
       /// <returns></returns>
       void UpdateAskClick(int ID);
       /// <summary>
       /// 获得问答的回复列表
       /// </summary>
       /// <param name="AskID"></param>
       /// <returns></returns>
       List<AskInfo> GetChildAskList(int ID);
       /// <summary>
      /// 获得某个用户最后提问问答还未解决的数量
      /// </summary>
      /// <param name="UserID"></param>
      /// <param name="ID"></param>
      /// <returns></returns>
       int GetChildCount(int UserID,int ID);
       /// <summary>
       /// 添加问答分类
       /// </summary>
       /// <param name="ParentID">父编号</param>
       /// <param name="className">问答分类名</param>
       /// <returns></returns>
       int askClassAdd(int ParentID, string className);
       /// <summary>
       /// 删除问答分类
       /// </summary>
       /// <param name="ID">问答分类编号</param>
       /// <returns></returns>
       int DeleteAskClass(int ID);
       /// <summary>
       /// 编辑问答信息
       /// </summary>
       /// <param name="UserID"></param>
       /// <param name="qID"></param>
       /// <param name="Content"></param>
       /// <returns></returns>
       int EditInfo(int UserID, int qID, string Content);
    }
}
