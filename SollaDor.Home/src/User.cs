using System;
using System.Data;
using System.Collections.Generic;
using SollaDor.Factory;
using SollaDor.Common;
using SollaDor.Model;

namespace SollaDor.Home
{
    /// <summary>
    /// 用户访问类
    /// </summary>
    public class User
    {

        #region 引用
        IUser dal;
        #endregion

        #region 构造
        /// <summary>
        /// 构造函数
        /// </summary>
        public User()
        {
            dal = DataAccess.CreateUser();
        }
        #endregion

        #region 方法

        /// <summary>
        /// 是否存在某Email
        /// </summary>
        /// <param name="UserEmail">email</param>
        /// <returns>否是存在,成功返回True，已存在返回False</returns>
        public bool IsExist(string UserEmail)
        {
            return dal.IsExist(UserEmail);
        }

        /// <summary>
        /// 用户注册
        /// </summary>
        /// <param name="ui">用户类UserInfo</param>
        /// <param name="bi">基础类UserBasicInfo</param>
        /// <returns>查看EnumRegister枚举</returns>
        public EnumRegister Register(UserInfo ui, UserBasicInfo bi)
        {
            return dal.Register(ui, bi);
        }

        /// <summary>
        /// 验证编码
        /// </summary>
        /// <param name="code"></param>
        /// <param name="email"></param>
        /// <returns></returns>
        public int RegisterConfirm(string code, string email, out int userId, out string userName, out string md5Password)
        {
            return dal.RegisterConfirm(code, email, out userId, out userName, out md5Password);
        }

        /// <summary>
        /// 邮箱解绑
        /// </summary>
        /// <param name="email"></param>
        /// <param name="ui"></param>
        /// <returns></returns>
        public int EmailActive(string email, UserInfo ui)
        {
            return dal.EmailActive(email, ui);
        }

        /// <summary>
        /// 邀请好友
        /// </summary>
        /// <param name="ui"></param>
        /// <param name="bi"></param>
        /// <param name="code"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public EnumRegister InviterRegister(UserInfo ui, UserBasicInfo bi, EnumFriendInviteMode mode, string code, out int userId)
        {
            return dal.InviterRegister(ui, bi, mode, code, out userId);
        }

        /// <summary>
        /// 退出方法
        /// </summary>
        /// <param name="userID">用户编号</param>
        /// <returns>成功：1；失败:-1</returns>
        public int Exit(int userID)
        {
            return dal.Exit(userID);
        }

        /// <summary>
        /// 修改邮箱
        /// </summary>
        /// <param name="UserID">编号UserID</param>
        /// <param name="Email">Email</param>
        /// <returns>成功则返回1，失败则-1</returns>
        public int ChangeEmail(int UserID, string Email)
        {
            return dal.ChangeEmail(UserID, Email);
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="UserID">编号UserID</param>
        /// <param name="Password">密码Password</param>
        /// <returns>成功则返回1，失败则-1</returns>
        public int ChangePassword(int UserID, string Password)
        {
            return dal.ChangePassword(UserID, Password);
        }

        /// <summary>
        /// 修改地区
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="Province"></param>
        /// <param name="City"></param>
        /// <returns></returns>
        public int ChangeAddr(int UserID, int Province, int City)
        {
            return dal.ChangeAddr(UserID, Province, City);
        }

        /// <summary>
        /// 修改MSN
        /// </summary>
        /// <param name="UserID">编号UserID</param>
        /// <param name="MSN">MSN信息为MSN</param>
        /// <returns>成功则返回1，失败则-1</returns>
        public int ChangeMSN(int UserID, string MSN)
        {
            return dal.ChangeMSN(UserID, MSN);
        }
        public int ChangeGTalk(int UserID, string GTalk)
        {
            return dal.ChangeGTalk(UserID, GTalk);
        }
        public int ChangeMobile(int UserID, string Mobile)
        {
            return dal.ChangeMobile(UserID, Mobile);
        }

        /// <summary>
        /// 用户登陆
        /// </summary>
        /// <param name="email"></param>
        /// <param name="password"></param>
        /// <param name="userId"></param>
        /// <param name="userName"></param>
        /// <param name="portrait"></param>
        /// <param name="loginNum"></param>
        /// <returns></returns>
        public EnumLoginState Login(string email, string password, out int userId, out string userName, out string portrait, out int loginNum)
        {
            return dal.Login(email, password, out userId, out userName, out portrait, out loginNum);
        }

        /// <summary>
        /// 验证用户
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public EnumLoginState CheckLogin(int userId, string password)
        {
            int tempLoginNum = 0;
            return CheckLogin(userId, password, out tempLoginNum);
        }

        /// <summary>
        /// 验证用户
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <param name="loginNum"></param>
        /// <returns></returns>
        public EnumLoginState CheckLogin(int userId, string password, out int loginNum)
        {
            return dal.CheckLogin(userId, password, out loginNum);
        }

        /// <summary>
        /// 找回密码
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public int Retrieve(string email)
        {
            return dal.Retrieve(email);
        }

        /// <summary>
        /// 重置密码
        /// </summary>
        /// <param name="newPwd"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public int ResetPwd(string email, string newPwd, string code, out int userId, out string userName, out string userPortrait)
        {
            return dal.ResetPwd(newPwd, code, out userId, out userName, out userPortrait);

        }



        /// <summary>
        /// Checks that reset code r is on record for email.
        /// </summary>
        public bool getRestPwdRecord(string r, string email)
        {
            return dal.getRestPwdRecord(r, email);
        }

        /// <summary>
        /// 返回UserInfo对象
        /// </summary>
        /// <param name="UserID">UserID</param>
        /// <returns>返回UserInfo对象</returns>
        public UserInfo GetUserInfo(int UserID)
        {
            return dal.GetUserInfo(UserID);
        }

        /// <summary>
        /// 返回得到用户基础信息
        /// </summary>
        /// <param name="UserID">UserID</param>
        /// <returns>返回得到用户基础信息</returns>
        public UserBasicInfo GetUserBasic(int UserID)
        {
            return dal.GetUserBasic(UserID);
        }

        /// <summary>
        /// 保存基础资料
        /// </summary>
        /// <param name="ubi">信息类</param>
        /// <param name="Province">省份</param>
        /// <param name="City">城市</param>
        /// <returns>成功则返回1，失败则-1</returns>
        public int SaveBasic(UserBasicInfo ubi, int Province, int City)
        {
            return dal.SaveBasic(ubi, Province, City);
        }

        /// <summary>
        /// 增加修改教育情况
        /// </summary>
        /// <param name="listEdu"></param>
        /// <returns></returns>
        public int SaveEducation(List<UserEducationInfo> listEdu)
        {
            return dal.SaveEducation(listEdu);
        }

        /// <summary>
        /// 增加修改职业信息
        /// </summary>
        /// <param name="listCareer"></param>
        /// <returns></returns>
        public int SaveCareer(List<UserCareerInfo> listCareer)
        {
            return dal.SaveCareer(listCareer);
        }

        public int DelCareer(int ID)
        {
            return dal.DelCareer(ID);
        }
        /// <summary>
        /// UserSettingInfo类返回(用户个性化设置)
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <returns>UserSettingInfo类</returns>
        public UserSettingInfo GetUSetInfo(int UserID)
        {
            return dal.GetUSetInfo(UserID);
        }

        /// <summary>
        /// The viewer friendid goes along with the owner userid, so privacy can limit what is
        /// returned.
        /// </summary>
        public DataTable GetEducation(int userid,int friendid)
        {
            return dal.GetEducation(userid,friendid);
        }
        public DataTable GetCareer(int userid, int friendid)
        {
            return dal.GetCareer(userid,friendid);
        }
        public UserEducationInfo LastEducInfo(int UserID)
        {
            return dal.LastEducInfo(UserID);
        }

        public DictSchoolInfo GetSchoolInfo(int SchoolID)
        {
            return dal.GetSchoolInfo(SchoolID);
        }

        public DictAcademyInfo GetAcademyInfo(int AcademyID)
        {
            return dal.GetAcademyInfo(AcademyID);
        }

        /// <summary>
        /// f is passed as given; topNum caps the number of rows.
        /// </summary>
        public DataTable GetUserByNetwork(int topNum, int networkId, int userId, int f)
        {
            return dal.GetUserByNetwork(topNum, networkId, userId, f);
        }

        /// <summary>
        /// 返回用户隐私设置类
        /// </summary>
        /// <param name="UserID">编号</param>
        /// <returns>用户隐私设置类</returns>
        public PrivacyInfo GetPrivacy(int UserID)
        {
            return dal.GetPrivacy(UserID);
        }

        /// <summary>
        /// 设置隐私
        /// </summary>
        /// <param name="UserID">编号</param>
        /// <param name="privacyinfo">PrivacyInfo类</param>
        /// <returns>成功 1;失败 ：-1</returns>
        public int SetPrivacy(int UserID, PrivacyInfo privacyinfo)
        {
            return dal.SetPrivacy(UserID, privacyinfo);
        }

        /// <summary>
        /// 修改用户
        /// </summary>
        /// <param name="us">用户类</param>
        /// <param name="UserID">用户编号</param>
        /// <returns>成功返回1，失败则-1</returns>
        public int UpdateUser(UserInfo us, int UserID)
        {
            return dal.UpdateUser(us, UserID);
        }

        /// <summary>
        /// 提交积分
        /// </summary>
        /// <param name="UserID">编号</param>
        /// <param name="integral">积分dev</param>
        /// <param name="inteyb">yb</param>
        /// <returns>1成功</returns>
        public int UpdateBer(int UserID, int integral, int inteyb, int Click)
        {
            return dal.UpdateBer(UserID, integral, inteyb, Click);
        }

        /// <summary>
        /// 删除/恢复用户用户
        /// </summary>
        /// <param name="UserID">编号</param>
        /// <param name="flag">1：删除；0：恢复</param>
        /// <returns></returns>
        public int DelUser(int UserID, int flag)
        {
            return dal.DelUser(UserID, flag);
        }

        /// <summary>
        /// Takes no filter, so it applies to every matching user row in the data layer.
        /// </summary>
        public int DelUserAll()
        {
            return dal.DelUserAll();
        }

        /// <summary>
        /// 修改用户基本信息
        /// </summary> 
        /// <returns></returns>
        public int UpdateUserBase(UserBasicInfo info)
        {
            return dal.UpdateUserBase(info);
        }

        /// <summary>
        /// 修改用户PRIVACY
        /// </summary>
        /// <returns></returns>
        public int UpdateUserPrivacy(UserBasicInfo ub)
        {
            return dal.UpdateUserPrivacy(ub);
        }

        /// <summary>
        /// 删除教育背景
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int DelEducation(int ID)
        {
            return dal.DelEducation(ID);
        }

        public DataTable getEducationByID(int id)
        {
            return dal.getEducationByID(id);
        }

        public DataTable getCareerByID(int id)
        {
            return dal.getCareerByID(id);
        }


        /// <summary>
        /// 锁定（解锁）教育背景
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public int LockEducation(int ID, int value)
        {
            return dal.LockEducation(ID, value);
        }

        /// <summary>
        /// 管理后台锁定，删除城市信息
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="value"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public int LockDelArea(int ID, int value, int flag)
        {
            return dal.LockDelArea(ID, value, flag);
        }

        /// <summary>
        /// 管理后台添加，修改城市信息
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="ParentID"></param>
        /// <param name="name"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public int UpdateAddArea(int ID, int ParentID, string name, int flag)
        {
            return dal.UpdateAddArea(ID, ParentID, name, flag);
        }

        public int getArea(int ParentID)
        {
            return dal.getArea(ParentID);
        }

        /// <summary>
        /// The invite's friend list comes back through friends, keyed by string.
        /// </summary>
        public InviteInfo GetInviteInfo(string code, EnumFriendInviteMode mode, out Dictionary<string, string> friends)
        {
            return dal.GetInviteInfo(code, mode, out friends);
        }
        public bool CheckUser(int UserId)
        {
            return dal.CheckUser(UserId);
        }
        public int GetUserCity(int UserID)
        {
            return dal.GetUserCity(UserID);
        }
      
        /// <summary>
        /// 得到最大UserID
        /// </summary>
        /// <returns></returns>
        public int GetMaxUserID()
        {
            return dal.GetMaxUserID();
        }
        public void GetInvReg(int UserID)
        {
            dal.GetInvReg(UserID);
        }
        /// <summary>
        /// 修改积分记录
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="Point"></param>
        /// <param name="Flag"></param>
        /// <param name="ifoat"></param>
        /// <param name="Content"></param>
        public void updateinte(int UserID, int Point, int Flag, int ifoat, string Content)
        {
            dal.updateinte(UserID, Point, Flag, ifoat, Content);
        }
        /// <summary>
        /// 获得装数据
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public IDataReader GetUserPoint(int UserID)
        {
            return dal.GetUserPoint(UserID);
        }


        /// <summary>
        /// 个人积分历史纪录查看
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="sTime"></param>
        /// <param name="eTime"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="RecordCount"></param>
        /// <param name="PageCount"></param>
        /// <returns></returns>
        public DataTable SearchPointHistoryPage(int UserID, string sTime, string eTime, int PageIndex, int PageSize, out int RecordCount, out int PageCount)
        {

            return dal.SearchPointHistoryPage(UserID, sTime, eTime, PageIndex, PageSize, out  RecordCount, out  PageCount);

        }
        /// <summary>
        /// 获取用户姓名
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public string GetUserName(int userid)
        {
            return dal.GetUserName(userid);

        }
        /// <summary>
        /// 获取用户性别
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public int GetUserSex(int userid)
        {
            return dal.GetUserSex(userid);
        }

        /// <summary>
        /// 获取用户头像
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public string GetUserHeadPic(int userid)
        {
            return dal.GetUserHeadPic(userid);
        }


        /// <summary>
        /// 删除个人广告(1、 2(意见建议))
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="Type"></param>
        /// <returns></returns>
        public int DelUserAdv(int UserID, string Type)
        {
            return dal.DelUserAdv(UserID, Type);
        }

        /// <summary>
        /// 管理后台全部删除
        /// </summary>
        /// <param name="Type"></param>
        /// <returns></returns>
        public int DelAllAdv(string Type)
        {
            return dal.DelAllAdv(Type);
        }

        /// <summary>
        /// 广场意见删除
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="Type"></param>
        /// <returns></returns>
        public int DelUserCommAdv(int UserID, string Type)
        {
            return dal.DelUserCommAdv(UserID, Type);
        }

        /// <summary>
        /// 插入默认朋友
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public int InserDefaultFriend(int UserID)
        {
            return dal.InserDefaultFriend(UserID);
        }
        #endregion
    }
}
