using SollaDor.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace SollaDor.Factory
{
    /// <summary>
    /// Contract for member accounts: registration, activation, login, profile, education, career,
    /// privacy, points, ads and areas.
    /// </summary>
    public interface IUser
    {
        /// <summary>
        /// Reports whether an account already uses this email, so callers can check before
        /// registering.
        /// </summary>
        bool IsExist(string UserEmail);
        
        /// <summary>
        /// 用户注册
        /// </summary>
        /// <param name="ui">用户信息</param>
        /// <param name="bi">基本信息</param>
        /// <returns>注册结果</returns>
        EnumRegister Register(UserInfo ui,UserBasicInfo bi);
        
        /// <summary>
        /// 激活邮箱
        /// </summary>
        /// <param name="code">激活码</param>
        /// <param name="email">邮箱</param>
        /// <param name="userId">用户编号</param>
        /// <param name="userName">用户名</param>
        /// <param name="md5Password">MD5密码</param>
        /// <returns>1激活成功,0:已激活;-1not find; -100error</returns>
        int RegisterConfirm(string code, string email, out int userId, out string userName, out string md5Password);

        /// <summary>
        /// Works on the account found by email and fills the given UserInfo; the meaning of the int
        /// result is not documented here.
        /// </summary>
        int EmailActive(string email, UserInfo ui);

        /// <summary>
        /// 成员推广注册(任何人都可以注册账号)
        /// </summary>
        /// <param name="ui">用户信息</param>
        /// <param name="bi">用户基本信息</param>
        /// <param name="mode">用户推广注册模式</param>
        /// <param name="code">推广码</param>
        /// <param name="userId">新好友编号</param>
        /// <returns></returns>
        EnumRegister InviterRegister(UserInfo ui, UserBasicInfo bi, EnumFriendInviteMode mode, string code, out int userId);
        
        #region public int Exit(int userId);
		/// <summary>
		/// 用户退出
		/// </summary>
		/// <param name="userID">用户编号</param>
		/// <returns>1:success;-1:error</returns>
        int Exit(int userID);
		#endregion

		#region public int ChangeEmail(int userId, string email);
		/// <summary>
		/// 修改邮箱
		/// </summary>
		/// <param name="Email">用户输入的email</param>
		/// <returns>1:success;0:email exist;-1:fail;less0:error</returns>
        int ChangeEmail(int UserID, string Email);		
		#endregion

		#region public int ChangePassword(int userId,string pswd);
		/// <summary>
		/// 修改密码
		/// </summary>
		/// <param name="UserID">用户编号</param>
		/// <param name="Password">加密后的pswd</param>
		/// <returns>1:success;-1:fail;less0:error</returns>
        int ChangePassword(int UserID, string Password);
		#endregion
		
		#region public int ChangeAddr(int userId,int provinceId,int cityId);
		/// <summary>
		/// 用于修改城市
		/// </summary>
		/// <param name="UserID">用户编号</param>
		/// <param name="Province">省份(地区)编号</param>
		/// <param name="City">城市编号</param>
		/// <returns>1:success;-1:fail;less0:error</returns>
        int ChangeAddr(int UserID,int Province,int City);
		#endregion

		/// <summary>
		/// These three update one contact field of the given user and return an int status.
		/// </summary>
		int ChangeMSN(int UserID, string MSN);
		int ChangeGTalk(int UserID, string GTalk);
		int ChangeMobile(int UserID, string Mobile);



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
        EnumLoginState Login(string email, string password, out int userId, out string userName, out string portrait, out int loginNum);
		/// <summary>
		/// 用户自动重登
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="password"></param>
		/// <param name="loginNum"></param>
		/// <returns></returns>
		EnumLoginState CheckLogin(int userId, string password, out int loginNum);

		/// <summary>
		/// 获取用户个人信息
		/// </summary>
		/// <param name="UserID">用户编号</param>
		/// <returns></returns>
		UserInfo GetUserInfo(int UserID);
		/// <summary>
		/// 获取详细信息
		/// </summary>
		/// <param name="UserID">用户编号</param>
		/// <returns></returns>
		UserBasicInfo GetUserBasic(int UserID);
		/// <summary>
		/// 获取设置信息
		/// </summary>
		/// <param name="UserID">用户编号</param>
		/// <returns></returns>
		UserSettingInfo GetUSetInfo(int UserID);
		/// <summary>
		/// 更新个人详细信息
		/// </summary>
		/// <param name="ubi"></param>
		/// <returns></returns>
		int SaveBasic(UserBasicInfo ubi,int Province,int City);
		/// <summary>
		///批量插入教育信息
		/// </summary>
		/// <param name="listEdu"></param>
		/// <returns></returns>
		int SaveEducation(List<UserEducationInfo> listEdu);
		/// <summary>
		/// 删除教育信息
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		int DelEducation(int ID);
		/// <summary>
		///批量插入职业信息
		/// </summary>
		/// <param name="listCareer"></param>
		/// <returns></returns>
		int SaveCareer(List<UserCareerInfo> listCareer);
		/// <summary>
		/// 删除职业信息
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		int DelCareer(int ID);

		/// <summary>
		/// 获取用户的教育信息列表
		/// </summary>
		/// <param name="userid">用户编号</param>
		/// <returns>用户的教育信息列表</returns>
		DataTable GetEducation(int userid, int friendid);
		/// <summary>
		/// 获取用户的职业信息列表
		/// </summary>
		/// <param name="userid">用户编号</param>
		/// <returns>用户的职业信息列表</returns>
		DataTable GetCareer(int userid, int friendid);

        /// <param name="UserID"></param>
        UserEducationInfo LastEducInfo(int UserID);
		
        /// <param name="SchoolID"></param>
        DictSchoolInfo GetSchoolInfo(int SchoolID);
		
        /// <param name="AcademyID"></param>
        DictAcademyInfo GetAcademyInfo(int AcademyID);
        
        /// <summary>
        /// The caller passes topNum to cap the number of rows returned for the given network.
        /// </summary>
        DataTable GetUserByNetwork(int topNum, int networkId, int userId, int f);

        /// <summary>
        /// Starts password retrieval for the account registered under this email.
        /// </summary>
        int Retrieve(string email);

        /// <summary>
        /// Sets a new password for the reset identified by code and returns the user's id, name and
        /// portrait through out parameters.
        /// </summary>
        int ResetPwd(string newPwd, string code, out int userId, out string userName, out string userPortrait);

        /// <summary>
        /// Checks whether a reset record exists that matches both values passed.
        /// </summary>
        bool getRestPwdRecord(string r, string email);
		
		/// <summary>
		/// 获取用户的隐私信息
		/// </summary>
		/// <param name="UserID">用户编号</param>
		/// <returns>用户的隐私信息</returns>
		PrivacyInfo GetPrivacy(int UserID);
		/// <summary>
		/// 用户的隐私设置
		/// </summary>
		/// <param name="UserID">用户编号</param>
		/// <param name="privacyinfo">隐私实体</param>
		/// <returns>1:success;0:false;less0:error</returns>
		int SetPrivacy(int UserID,PrivacyInfo privacyinfo);

		#region public int UpdateUser(UserInfo us);
		/// <summary>
		/// 修改用户信息
		/// </summary>
		/// <param name="us"></param>
		/// <returns></returns>
        int UpdateUser(UserInfo us,int UserID);
		#endregion

		/// <summary>
		/// Updates the point-related counters of one user in a single call.
		/// </summary>
		int UpdateBer(int UserID, int integral, int inteyb, int Click);
		#region public int DelUser(int UserID, Flag);
		/// <summary>
		/// 删除用户
		/// </summary>
		/// <param name="UserID"></param>
		/// <param name="flag">0删除用户的所有信息,1设为推荐,2取消推荐</param>
		/// <returns></returns>
		int DelUser(int UserID, int flag);
		#endregion

		#region public int DelUser();
		/// <summary>
		/// 删除注册空用户
		/// </summary>
		/// <returns></returns>
		int DelUserAll();
		#endregion

		#region public int UpdateUserBase(UserBasicInfo info);
		/// <summary>
		/// 修改
		/// </summary>
		/// <returns></returns>
		int UpdateUserBase(UserBasicInfo info);
		#endregion
        
        #region public int UpdateUserBase(UserBasicInfo ub);
		/// <summary>
		/// 修改
		/// </summary>
		/// <returns></returns>
		int UpdateUserPrivacy(UserBasicInfo ub);
		#endregion

		#region public DataTable getCareerByID(int id);
		/// <summary>
		/// 获取职业信息
		/// </summary>
		/// <param name="id">用户职业ID</param>
		/// <returns></returns>
		DataTable getCareerByID(int id);
		#endregion

		#region public DataTable getEducationByID(int id);
		/// <summary>
		/// 获取教育信息
		/// </summary>
		/// <param name="id">用户教育ID</param>
		/// <returns></returns>
		DataTable getEducationByID(int id);
		#endregion

		#region public int LockEducation(int ID, int value);
		/// <summary>
		/// 审核
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		int LockEducation(int ID,int value);
		#endregion

		#region public int LockDelArea(int ID, int value, int flag);
		/// <summary>
		/// 锁定,解锁,删除
		/// </summary>
		/// <param name="ID">ID</param>
		/// <param name="value">0:锁定1:解锁</param>
		/// <param name="flag">1:锁定解锁or2:删除</param>
		/// <returns>1:锁定解锁成功or2:删除成功</returns>
		int LockDelArea(int ID, int value, int flag);
		/// <summary>
		/// Writes an area under ParentID; flag selects the kind of write.
		/// </summary>
		int UpdateAddArea(int ID, int ParentID, string name, int flag);
		#endregion

		#region public DataTable getArea(int ParentID);
		/// <summary>
		/// Takes a parent area id but returns an int, not a table as the region title says.
		/// </summary>
		int getArea(int ParentID);
		#endregion

		/// <summary>
		/// Looks up an invitation by code and mode and also returns the invited friends as a
		/// dictionary.
		/// </summary>
		InviteInfo GetInviteInfo(string code, EnumFriendInviteMode mode, out Dictionary<string, string> friends);
        /// <summary>
        /// Checks the user by id only, unlike IUserInfo.CheckUser, which takes a name and password.
        /// </summary>
        bool CheckUser(int UserId);
		/// <summary>
		/// Returns the user's city id as an int.
		/// </summary>
		int GetUserCity(int UserID);
		/// <summary>
		/// Returns the highest user id currently stored.
		/// </summary>
		int GetMaxUserID();
		/// <summary>
		/// Returns nothing, so callers cannot tell from the result whether it succeeded.
		/// </summary>
		void GetInvReg(int UserID);
		/// <summary>
		/// Changes a user's points; Flag and ifoat pick the kind of change and Content describes
		/// it.
		/// </summary>
		void updateinte(int UserID, int Point, int Flag,int ifoat,string Content);

		#region public IDataReader GetUserPoint(int UserID);
		/// <summary>
		/// 取得用户可用积分,经验值
		/// </summary>
		/// <param name="UserID"></param>
		/// <returns></returns>
		IDataReader GetUserPoint(int UserID);
		#endregion

		/// <summary>   
		/// 查询用户信息
		/// </summary>   
		DataTable SearchPointHistoryPage(int UserID, string sTime, string eTime, int PageIndex, int PageSize, out int RecordCount, out int PageCount);

		
		//< summary>
		///取用户名称
		/// </summary>
		/// <param name="userid">用户编号</param>
		/// <returns>用户名称</returns>
		string GetUserName(int userid);

		
		//< summary>
		///取用户性别
		/// </summary>
		/// <param name="userid">用户编号</param>
		/// <returns>用户性别</returns>
		int GetUserSex(int userid);

		
		//< summary>
		///取用户头像
		/// </summary>
		/// <param name="userid">用户编号</param>
		/// <returns>用户头像</returns>
		string GetUserHeadPic(int userid);

		
		#region 广告
		/// <summary>
		/// 检测指定用户是否关闭指定类型的广告
		/// </summary>
		/// <param name="UserID">平台用户编号</param>
		/// <param name="Type">广告类型</param>
		/// <returns></returns>
		int DelUserAdv(int UserID, string Type);
		
		/// <summary>
		/// 删除列表中的用户关闭的广告 替换为合作ID
		/// </summary>
		/// <param name="Type"></param>
		/// <returns></returns>
		int DelAllAdv(string Type);

		/// <summary>
		/// 检测指定用户是否关闭指定类型的通用广告
		/// </summary>
		/// <param name="UserID"></param>
		/// <param name="Type"></param>
		/// <returns></returns>
		int DelUserCommAdv(int UserID, string Type);
		#endregion

		
		//< summary>
		///插入新好友
		/// </summary>
		/// <param name="UserID">用户编号</param>
		/// <returns>1：成功 ；-1：失败</returns>
		int InserDefaultFriend(int UserID);
	}
}
