/*
 * Group discussion contract on GroupDiscussInfo, created by DataAccess.CreateGroup. It covers
 * posting, replying, editing, deleting, locking and pinning. Edit takes the new content plus the
 * acting UserID and the post ID.
 */
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
    public interface IGroup
    {
        //添加
        int Add(GroupDiscussInfo Info);
        //编辑
        int Edit(string Content,int UserID,int ID);
        //删除---没有权限验证的删除
        int Del(int ID);
        //删除---有权限验证的删除
        int Del(int ID,int UserID);
        //回复
        int Replay(GroupDiscussInfo Info);
        //锁定---没有权限验证--版块版主用的
        int Lock(int ID);
        //解除锁定---没有权限验证--版块版主用的
        int UnLock(int ID);
        //置顶---没有权限验证--版块版主用的
        int Top(int ID);
        //解除置顶---没有权限验证--版块版主用的
        int UnTop(int ID);
        //信息
        GroupDiscussInfo Info(int ID);
    }
}
