using System.Data;

using SollaDor.Factory;
using SollaDor.Common;
using SollaDor.Model;



namespace SollaDor.Home
{
    /// <summary>
    /// 帮助中心类
    /// </summary>
    public  class Help
    {
        private IHelp  dal;

        public Help()
        {
            dal = DataAccess.CreateHelp();
        }

        /// <summary>
        /// 分类模块查询
        /// </summary>
        /// <param name="ID">ID记录</param>
        /// <returns>记录集</returns>
        public DataTable getHelp(string ID)
        {
            return dal.getHelp(ID);

        }
       /// <summary>
       /// 获取帮助信息
       /// </summary>
       /// <param name="ID"></param>
       /// <returns></returns>
        public DataTable getHelpInfo(string ID)
        {
            return dal.getHelpInfo(ID);
        }


        /// <summary>
        /// 新增一条帮助分类
        /// </summary>
        /// <param name="info">需要添加的记录</param>
        /// <returns>返回是否成功，成功则为1</returns>
        public int UpdateAdd(helpInfo info,int flag)
        {
           return dal.UpdateAdd( info, flag);
            
        }

        /// <summary>
        /// 删除帮助
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int DeleteHelp(int ID)
        {
            return dal.DeleteHelp(ID);
            
        }


    }
}
