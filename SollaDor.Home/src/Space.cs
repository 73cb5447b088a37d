/*
 * Exposes a user's space through an ISpace data object from the factory. This covers profile,
 * education and career records, privacy settings, guestbook messages, visits, skill categories,
 * space skins, and the friend and same-network checks. Every method forwards its arguments in the
 * order received and returns the data object's result unchanged, so the meaning of each flag, type
 * and count comes from ISpace. HomeIndex.AddVisit writes visits through a separate ISpace object
 * rather than through this class.
 */
using System;
using System.Web;
using System.Data;
using SollaDor.Model;

namespace SollaDor.Home
{
    public class Space
    {
        /// <summary>
        /// Created per Space instance in the constructor; HomeIndex.AddVisit gets its own object
        /// from the same factory method.
        /// </summary>
        private SollaDor.Factory.ISpace dal;

        public Space()
        {
            dal = Factory.DataAccess.CreateSpace();
        }

        /// <summary>
        /// 取用户信息表的数据
        /// </summary>
        /// <returns></returns>
        public DataTable getUserInfo(int Id,int flag)
        {
            // flag is forwarded unchanged, as in UpdateUserInfo and DelInfo, which take the same
            // ID and flag pair.
            return dal.getUserInfo(Id,flag);

        }

        public System.Data.DataTable getConstellation(int flag)
        {
            return dal.getConstellation(flag);
        }


        //更新个人信息
        public int UpdateUserInfo(UserBasicInfo Info, int ID, int flag)
        {
            // ID and flag follow Info in that order; the data layer interprets flag.
            return dal.UpdateUserInfo(Info, ID,flag);
        }


        /// <summary>
        /// 更新隐私信息字段
        /// </summary>
        /// <returns></returns>
        public int UpdatePrivacy(string StrName, int k, int UserID)
        {
            // No check is made here on StrName or k.
            return dal.UpdatePrivacy(StrName, k, UserID);
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public int DelInfo(int ID,int flag)
        {
            return dal.DelInfo(ID, flag);

        }

        //得到大学(按地区，学历)
        public DataTable getShool(int AreaId, int DegreeID)
        {
            return dal.getShool(AreaId, DegreeID);
        }

        //搜索大学
        public DataTable searchShool(string shoolName, int AreaId, int DegreeID)
        {
            return dal.searchShool(shoolName, AreaId, DegreeID);
        }

        //保存教育信息
        public int AddEducationInfo(SollaDor.Model.UserEducationInfo Info, int ID)
        {
            return dal.AddEducationInfo(Info, ID);

        }

        /// <summary>
        /// 添加工作经历
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public int AddCareerInfo(SollaDor.Model.UserCareerInfo Info, int ID)
        {
            return dal.AddCareerInfo(Info, ID);
        }

        /// <summary>
        /// 留言
        /// </summary>
        /// <returns></returns>
        public int LeaveWords(int myid,int userId,string content,string IP)
        {
            // content and IP are forwarded as plain strings; neither is validated or trimmed here.
            return dal.LeaveWords(myid, userId, content, IP);
        }

        //检验访问
        public bool CheckPar(int privacy, int guest, int host)
        {
            // privacy comes first, then the guest and then the host; swapping guest and host
            // passes the wrong roles to the data layer.
            return dal.CheckPar(privacy, guest, host);
        }

        public int InserVisit(int MasterID, int VisitorID)
        {
            return dal.InserVisit(MasterID, VisitorID);
        }



        /// <summary>
        /// 验证是否可发送纸条、消息
        /// </summary>
        /// <param name="myId"></param>
        /// <param name="Friend"></param>
        /// <returns></returns>
        public bool CheckSameNet(int myId,int Friend )
        {
            // The answer comes from the data layer alone, with no same-user shortcut.
            return dal.CheckSameNet(myId, Friend);
            
        }

        /// <summary>
        /// 添加擅长类别
        /// </summary>
        /// <returns></returns>
        public int UpdateAddVocation(int ID, string VocationName, int flag)
        {
            return dal.UpdateAddVocation(ID, VocationName, flag);
        }

        /// <summary>
        /// 置、取消擅长类别
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="value"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public int LockDelVocation(int ID, int value, int flag)
        {
            return dal.LockDelVocation(ID, value, flag);
        }

        public DataTable getPhoto(int type,int userID,DateTime time)
        {
            return dal.getPhoto(type, userID, time);
        }

        public int DelUserInfo(int ID,string time,int type,int userid)
        {
            // time is a string here, unlike getPhoto's DateTime, and is forwarded without parsing.
            return dal.DelUserInfo(ID, time, type, userid);
        }

        /// <summary>
        /// 取得空间皮肤
        /// </summary>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="RecordCount"></param>
        /// <param name="PageCount"></param>
        /// <param name="SqlCondition"></param>
        /// <returns></returns>
        public DataTable GetSpaceTemplateList(int PageIndex, int PageSize, out int RecordCount, out int PageCount, params SqlConditionInfo[] SqlCondition)
        {
            // RecordCount and PageCount are assigned by the data layer through the out parameters.
            // SqlCondition may be empty, given as separate arguments or passed as an array, and it
            // reaches the data layer as one array.
            return dal.GetSpaceTemplateList(PageIndex, PageSize, out RecordCount, out PageCount, SqlCondition);
        }

        /// <summary>
        /// 取得空间皮肤 
        /// </summary>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="RecordCount"></param>
        /// <param name="PageCount"></param>
        /// <param name="SqlCondition"></param>
        /// <returns></returns>
        public DataTable GetSpaceTemplateList1(int PageIndex, int PageSize, out int RecordCount, out int PageCount, params SqlConditionInfo[] SqlCondition)
        {
            // Same signature as GetSpaceTemplateList, but it calls the separate
            // GetSpaceTemplateList1 data method.
            return dal.GetSpaceTemplateList1(PageIndex, PageSize, out RecordCount, out PageCount, SqlCondition);
        }

        /// <summary>
        /// 获取空间皮肤信息
        /// </summary>
        /// <param name="TID"></param>
        /// <returns></returns>
        public IDataReader GetSpaceTemplate(int TID)
        {
            // This class keeps no reference to the returned reader, so closing it is the caller's
            // task.
            return dal.GetSpaceTemplate(TID);
        }


        /// <summary>
        /// 更新皮肤锁定状态
        /// </summary>
        /// <param name="ID">ID</param>
        /// <param name="num">更新状态值 大于0表示锁定，小于0表示解除</param>
        public void UpdateSpaceTemplateLockStatc(int ID, int num)
        {
            dal.UpdateSpaceTemplateLockStatc(ID, num);
        }

        public int InsertClick(int UserID, int times)
        {
            return dal.InsertClick(UserID, times);
        }

        public IDataReader getSpaceTemplateInfo(int ID)
        {
            // getSpaceTemplateInfo and GetSpaceTemplate both take an ID and return a reader, but
            // through different data methods.
            return dal.getSpaceTemplateInfo(ID);
        }


        public void USpaceTemplate(int ID, // 主键ID  
                                  string TName, // 皮肤名字
                                  string TPath, // 皮肤路径
                                  string TPicture, // 皮肤图像
                                  System.DateTime CreatTime, // 空间皮肤创建时间
                                  int IsLock, // 皮肤是否锁定 1表示锁定不允许被工具选, 0表示非锁定
                                  int IPoint, // 积分扣除数
                                  int GPoint, //Gmoney 扣除数
                                  int isBG, // 是否设为背景 1表示背影
                                  int UserID, // 用户 ID
                                  int UserNumber
            )
        {
            // Forwards all eleven values in the order declared; UserNumber, the only parameter
            // without a comment, goes last.
            dal.USpaceTemplate(ID, TName, TPath, TPicture, CreatTime, IsLock, IPoint, GPoint, isBG, UserID,UserNumber);
        
        }



        /// <summary>
        /// 检测是否是好友关系
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="uID"></param>
        /// <returns></returns>
        public bool GetIsFriend(int UserID, int uID)
        {
            // The result comes straight from the data layer; this layer does not treat UserID
            // equal to uID as a special case.
            return dal.GetIsFriend(UserID, uID);
        }






    }
}
