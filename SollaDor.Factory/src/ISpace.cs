using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
    /// <summary>
    /// Personal-space contract. It covers profile, privacy, education, career, visitors and
    /// templates.
    /// </summary>
    public interface ISpace
    {
        /// <summary>
        /// 查看我的基本资料
        /// </summary>
        /// <param name="Id">用户ID</param>
        /// <param name="flag"></param>
        /// <returns>教育背景</returns>
        DataTable getUserInfo(int Id, int flag);
        /// <summary>
        /// 列出星座
        /// </summary>
        /// <param name="flag">0:星座,1:省份,2:行业</param>
        /// <returns></returns>
        DataTable getConstellation(int flag);
        /// <summary>
        /// 更新我的基本资料
        /// </summary>
        /// <param name="Info"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        int UpdateUserInfo(UserBasicInfo Info, int ID, int flag);
        /// <summary>
        /// 更新隐私权限:UName为列名,k为值
        /// </summary>
        /// <param name="StrName"></param>
        /// <param name="k"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        int UpdatePrivacy(string StrName, int k, int UserID);
      /// <summary>
      /// 删除个人信息,ID为教育或者工作列表的ID值,flag标志为哪个表中的ID.
      /// </summary>
      /// <param name="ID"></param>
      /// <param name="flag"></param>
      /// <returns></returns>
        int DelInfo(int ID, int flag);
        /// <summary>
        /// 高校类型
        /// </summary>
        /// <param name="AreaId"></param>
        /// <param name="DegreeID"></param>
        /// <returns></returns>
        DataTable getShool(int AreaId, int DegreeID);
        /// <summary>
        /// 查找学校,shoolName为需要查找的学校名
        /// </summary>
        /// <param name="shoolName"></param>
        /// <param name="AreaId"></param>
        /// <param name="DegreeID"></param>
        /// <returns></returns>
        DataTable searchShool(string shoolName, int AreaId, int DegreeID);
        /// <summary>
        /// 增加教委信息
        /// </summary>
        /// <param name="Info"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        int AddEducationInfo(UserEducationInfo Info, int ID);
        /// <summary>
        /// 增加工作信息
        /// </summary>
        /// <param name="Info"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        int AddCareerInfo(UserCareerInfo Info, int ID);
        /// <summary>
        /// 留言
        /// </summary>
        /// <param name="userId">留言者</param>
        /// <param name="friendid">被留言者</param>
        /// <param name="content">留言内容</param>
        /// <returns></returns>
        int LeaveWords(int myid, int userId, string content, string IP);
        /// <summary>
        /// 留言与增加访问足迹权限的添加
        /// </summary>
        /// <param name="privacy"></param>
        /// <param name="guest"></param>
        /// <param name="host"></param>
        /// <returns></returns>
        bool CheckPar(int privacy, int guest, int host);
        /// <summary>
        /// 添加访客
        /// </summary>
        /// <param name="userId">足迹拥有者</param>
        /// <param name="friendid"></param>
        /// <returns></returns>
        int InserVisit(int MasterID, int VisitorID);
        /// <summary>
        ///  检查用户是否在同一域内
        /// </summary>
        /// <param name="myId"></param>
        /// <param name="Friend"></param>
        /// <returns></returns>
        bool CheckSameNet(int myId, int Friend);
        /// <summary>
        /// flag picks the operation on the vocation entry.
        /// </summary>
        int UpdateAddVocation(int ID, string VocationName, int flag);
        int LockDelVocation(int ID, int value, int flag);
        #region"相册"
        /// <summary>
        /// type, userID and time filter the photo rows.
        /// </summary>
        DataTable getPhoto(int type, int userID, DateTime time);
       
        #endregion
        /// <summary>
        /// type picks what is deleted. time is passed as a string.
        /// </summary>
        int DelUserInfo(int ID, string time, int type, int userid);

        #region 应用中心V2.5 模块
        #region 创建通用前台显示列表
        /// <summary>
        /// 创建列表表
        /// </summary>
        /// <param name="PageIndex">当前页码</param>
        /// <param name="PageSize">每页显示的记录</param>
        /// <param name="RecordCount">记录总数</param>
        /// <param name="PageCount">总页数</param>
        /// <param name="Sqlstrs">参数类型:参数名,参数类型,最小值,最大值,传值</param>
        /// <returns></returns>
        DataTable GetSpaceTemplateList(int PageIndex, int PageSize, out int RecordCount, out int PageCount, params SqlConditionInfo[] SqlCondition);
        /// <summary>
        /// Takes the same parameters as GetSpaceTemplateList. Each SqlConditionInfo carries a name,
        /// a type, a min, a max and a value.
        /// </summary>
        DataTable GetSpaceTemplateList1(int PageIndex, int PageSize, out int RecordCount, out int PageCount, params SqlConditionInfo[] SqlCondition);
        #endregion
        #region 模板管理
        /// <summary>
        /// 根据模板编号查找模板信息
        /// </summary>
        /// <param name="TID"></param>
        /// <returns></returns>
        IDataReader GetSpaceTemplate(int TID);
        /// <summary>
        /// 模板加锁操作和解锁,1为锁定,0解锁,2删除
        /// </summary>
        /// <param name="ID">实例ID</param>
        /// <param name="num">加锁解锁表示</param>
        void UpdateSpaceTemplateLockStatc(int ID, int num);
        //点击率
        int InsertClick(int UserID, int times);
        //根据编号查找模板
        IDataReader getSpaceTemplateInfo(int ID);

        /// <summary>
        /// Writes every template field in one call, so callers must supply all values, including
        /// those that are unchanged.
        /// </summary>
        void USpaceTemplate(int ID, string TName, string TPath, string TPicture, DateTime CreatTime, int IsLock,
                            int IPoint, int GPoint, int isBG, int UserID, int UserNumber);

        #endregion
        bool GetIsFriend(int UserID, int uID);
        #endregion
    }
}
