/*
 * Business layer for user groups: most methods forward to an IUserGroup data-access object from
 * the factory. The group delete and portrait edit paths also remove the group's old portrait file
 * from disk once the database change succeeds. Those paths call Info first, so the stored portrait
 * path is known before the row changes. CheckPublicity combines a group's privacy setting with
 * GroupMember membership checks to decide whether a user may see it.
 */
using System;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Common;
using System.Data;
using System.Collections.Generic;
namespace SollaDor.Home
{
    /// <summary>
    /// 用户群
    /// </summary>
    public class UserGroup
    {
        private IUserGroup dal;

        /// <summary>
        /// 用户群
        /// </summary>
        public UserGroup()
        {
            // Data-access implementation comes from the factory; every forwarding method below
            // relies on it.
            dal = SollaDor.Factory.DataAccess.CreateUserGroup();
        }
        /// <summary>
        /// 建群
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public int Add(UserGroupInfo Info)
        {
            int i = dal.Add(Info);
            return i;
        }
        /// <summary>
        /// 删群
        /// </summary>
        /// <param name="GroupID">群ID</param>
        /// <returns></returns>
        public int Del(int GroupID)
        {
            UserGroupInfo grpinfo = new UserGroupInfo();
            // Fetched before the delete so the portrait path is still available once the group row
            // is gone.
            grpinfo = this.Info(GroupID);
            int i = dal.Del(GroupID);
            // Files are touched only when the data layer reports exactly 1; any other result is
            // returned without removing anything.
            if (i == 1)
            {
                string rootdir = ServerInfo.GetRootPath();
                // Root path plus the stored relative portrait path gives the file to delete. The
                // file is kept only when "grouppic.jpg" appears after the first character, so
                // "/upload/g/grouppic.jpg" is kept while a custom "/upload/g/12.jpg" is deleted.
                if (grpinfo.Portrait.IndexOf("grouppic.jpg") <= 0)
                    Public.DelFile(rootdir + grpinfo.Portrait);
            }
            return i;
        }
        /// <summary>
        /// 判断是否首页和我 的群分享
        /// </summary>
        /// <param name="GroupId"></param>
        /// <param name="st"></param>
        /// <returns></returns>
        public int isRec(int GroupId, int st)
        {
            return dal.isRec(GroupId,st);
        }
        /// <summary>
        /// 移出群成员
        /// </summary>
        /// <param name="GroupID">群ID</param>
        /// <param name="UserID">用户ID</param>
        /// <returns></returns>
        public int Del(int GroupID, int UserID)
        {
            UserGroupInfo grpinfo = new UserGroupInfo();
            grpinfo = this.Info(GroupID);
            int i = dal.Del(GroupID, UserID);
            if (i == 1)
            {
                string rootdir = ServerInfo.GetRootPath();
                if (grpinfo.Portrait.IndexOf("grouppic.jpg") <= 0)
                    Public.DelFile(rootdir + grpinfo.Portrait);
            }
            return i;
        }
        /// <summary>
        /// 修改信息
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public int EditInfo(UserGroupInfo Info)
        {
            int i = dal.EditInfo(Info);
            return i;
        }
        /// <summary>
        /// 修改头像
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public int EditHead(UserGroupInfo Info)
        {
            UserGroupInfo grpinfo = new UserGroupInfo();
            // The current record is read before EditHead stores the new portrait, so the old file
            // path can still be removed afterwards.
            grpinfo = this.Info(Info.GroupID);
            int i = dal.EditHead(Info);
            if (i == 1)
            {
                string rootdir = ServerInfo.GetRootPath();
                if (grpinfo.Portrait.IndexOf("grouppic.jpg") <= 0)
                    Public.DelFile(rootdir + grpinfo.Portrait);
            }
            return i;
        }
        /// <summary>
        /// 群总数
        /// </summary>
        /// <returns></returns>
        public int Count(int UserID, string a)
        {
            return dal.Count(UserID, a);
        }
        /// <summary>
        /// 是否群主
        /// </summary>
        /// <param name="GroupID">群ID</param>
        /// <param name="UserID">用户ID</param>
        /// <returns></returns>
        public bool IsMyGroup(int GroupID, int UserID)
        {
            return dal.IsMyGroup(GroupID, UserID);
        }
        /// <summary>
        /// 取得信息详细
        /// </summary>
        /// <param name="GroupID">群ID</param>
        /// <returns></returns>
        public UserGroupInfo Info(int GroupID)
        {
            return dal.Info(GroupID);
        }
        /// <summary>
        /// 检查群讨论的公开带度
        /// </summary>
        /// <returns></returns>
        public bool CheckPublicity(int GroupID,int UserID,bool IsDis)
        {
            bool Flag = false;
            // The privacy setting is read from the data layer on each call, so the check follows
            // the currently stored value.
            UserGroupInfo UserGroup = Info(GroupID);
            GroupMember GroupMember = new GroupMember() ;
            // Public always allows access. HalfPublic allows anyone when IsDis is false but
            // requires membership when it is true. Private requires membership. Any other value
            // leaves Flag false. Example: a half-public group, IsDis true and a non-member user
            // give false.
            switch(UserGroup.Publicity)
            {
                case EnumGroupPrivacy.Public://公开
                    Flag = true;
                        break;
                case EnumGroupPrivacy.HalfPublic://半公开
                    if(IsDis){
                        if(GroupMember.IsGroupMember(UserID,GroupID)){
                            Flag = true;
                        }
                    }else{
                        Flag = true;
                    }
                    

                    break;
                case EnumGroupPrivacy.Private://私密
                    if(GroupMember.IsGroupMember(UserID,GroupID)){
                        Flag = true;
                    }
                    break;
            }
            return Flag;
        }
        /// <summary>
        /// 公开代度名称
        /// </summary>
        /// <param name="EnumPrivacy"></param>
        /// <returns></returns>
        public static string getPublicityName(EnumGroupPrivacy EnumPrivacy)
        {
            string Name = "";
            // Values with no case here return an empty name.
            switch (EnumPrivacy)
            {
                case EnumGroupPrivacy.Public:
                    Name = "公开";
                    break;
                case EnumGroupPrivacy.Private:
                    Name = "私密";
                    break;
                case EnumGroupPrivacy.HalfPublic:
                    Name = "半公开";
                    break;
            }
            return Name;
        }
        /// <summary>
        /// 用户群列表插件
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public List<UserGroupInfo> GetUserGroup(int UserID)
        {
            return dal.GetUserGroup(UserID);
        }
        /// <summary>
        /// 用户加入群讨论
        /// </summary>
        /// <param name="GroupID"></param>
        /// <param name="TopNum"></param>
        /// <returns></returns>
        public DataTable GetUserGroupDis(int GroupID ,int TopNum)
        {
            return dal.GetUserGroupDis(GroupID, TopNum);
        }
    }
}
