/*
 * Business-layer wrapper for a user's bills. It pages through bills, adds, reads and deletes
 * single bills, manages the user's bill categories and families, and returns a stat total. The
 * constructor gets an IBill from DataAccess.CreateBill. Each method passes its arguments, in the
 * same order, to the IBill method of the same name and returns that value untouched, so any
 * validation or ownership rule lives behind that interface.
 */
using System;
using System.Data;

using SollaDor.Factory;
using SollaDor.Common;

namespace SollaDor.Home
{
    /// <summary>
    /// 用户账单类
    /// </summary>
    public class Bill
    {
        /// <summary>
        /// Created by the constructor; no method here replaces or checks it.
        /// </summary>
        private IBill dal;

        public Bill()
        {
            dal = DataAccess.CreateBill();
        }
        /// <summary>
        /// 分页代码
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="t"></param>
        /// <param name="r"></param>
        /// <param name="f"></param>
        /// <param name="classID"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="RecordCount"></param>
        /// <param name="PageCount"></param>
        /// <returns></returns>
        public DataTable BillPage(int UserID, int t, string r, string f, int classID, int PageIndex, int PageSize, out int RecordCount, out int PageCount)
        {
            // RecordCount and PageCount are out parameters written by the data layer, so callers
            // read the totals from them after getting the returned page table.
            return dal.BillPage(UserID, t, r, f, classID, PageIndex, PageSize, out  RecordCount, out PageCount);
        }

        /// <summary>
        /// 根据分类id获取分类名称
        /// </summary>
        /// <param name="ClassID"></param>
        /// <returns></returns>
        public string GetClassName(int ClassID, int UserID)
        {
            return dal.GetClassName(ClassID, UserID);
        }

        /// <summary>
        /// All ten arguments go through unchanged and in the same order; the returned int is
        /// whatever the data layer reports.
        /// </summary>
        public int addBill(int bID, int UserID, string bName, int bType, double bmoney, DateTime billTime, int ClassID, int fID, string Content, int isPub)
        {
            return dal.addBill(bID, UserID, bName, bType, bmoney, billTime, ClassID, fID, Content, isPub);
        }
        /// <summary>
        /// 根据id获取账单分类名称
        /// </summary>
        public string GetFamily(int fID, int UserID)
        {
            return dal.GetFamily(fID, UserID);
        }

        /// <summary>
        /// The IDataReader comes straight from the data layer, and nothing here reads or closes it,
        /// so closing it is left to the caller.
        /// </summary>
        public IDataReader GetFamilyList(int UserID)
        {
            return dal.GetFamilyList(UserID);
        }
        public IDataReader GetClassList(int UserID)
        {
            return dal.GetClassList(UserID);
        }
        public IDataReader GetBillInfo(int UserID, int ID)
        {
            return dal.GetBillInfo(UserID, ID);
        }
        public int DelBillInfo(int UserID, int ID)
        {
            return dal.DelBillInfo(UserID, ID);
        }


        #region 账单分类账单模块
        public int addbillClass(int UserID,string cName)
        {
            return dal.addbillClass(UserID,cName);
        }
        public int addbillfamily(int UserID,string cName)
        {
            return dal.addbillfamily(UserID,cName);

        }
        public int EditbillClass(int UserID, string cName, int id)
        {
            return dal.EditbillClass(UserID,cName,id);
        }
        public int EditbillFamily(int UserID, string cName, int id)
        {
            return dal.EditbillFamily(UserID, cName, id);
        }
        /// <summary>
        /// Both delete calls in this region take UserID along with the record ID and pass both
        /// through.
        /// </summary>
        public int DelClassInfo(int UserID, int ID)
        {
            return dal.DelClassInfo(UserID, ID);
        }
        public int DelFamilyInfo(int UserID, int ID)
        {
            return dal.DelFamilyInfo(UserID, ID);
        }
        #endregion
        /// <summary>
        /// Num is passed through as is; how it shapes the returned total is decided by the data
        /// layer.
        /// </summary>
        public double GetBillStat(int UserID, int Num)
        {
            return dal.GetBillStat(UserID, Num);
        }
    }
}
