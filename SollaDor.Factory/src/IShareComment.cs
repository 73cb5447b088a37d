/*
 * Share comment contract on ShareCommentInfo: add, two Del overloads, and lookup by ID.
 */
using System.Data.SqlClient;
using SollaDor.Model;

namespace SollaDor.Factory
{
   public interface IShareComment
   {
       //添加评论
       int Add(ShareCommentInfo Info);
       //删除--没有权限验证的删除
       int Del(int ID);
       //删除---有权限验证的删除
       int Del(int ID,int UserID);
       //获取实体类
       ShareCommentInfo Info(int ID);
   }
}
