/*
 * Area dictionary lookups: the province and city list, children of a parent area, a parent city, a
 * single area, and name-to-ID and ID-to-name. Each is forwarded to an IDict that the constructor
 * gets from DataAccess.CreateDict, and the result is returned unchanged.
 */
using System.Collections.Generic;

using SollaDor.Factory;
using SollaDor.Common;
using SollaDor.Model;

namespace SollaDor.Home
{
    /// <summary>
    /// 基础数据字典类
    /// </summary>
    public class Dict
    {
        private IDict dal;
        public Dict()
        {
            dal = DataAccess.CreateDict();
        }

        /// <summary>
        /// 获取省/市列表
        /// </summary>
        /// <returns></returns>
        public List<DictAreaInfo> GetArea()
        {
            return dal.GetArea();
        }

        /// <summary>
        /// 根据父类ID获取城市列表
        /// </summary>
        /// <param name="ParertID">父类ID</param>
        /// <returns></returns>
        public List<DictAreaInfo> CityList(int ParertID)
        {
            // GetParentCity works the other way, going from a child ID up to its parent.
            return dal.CityList(ParertID);
        }

        public int GetParentCity(int Cid)
        {
            return dal.GetParentCity(Cid);
        }

        public DictAreaInfo Info(int ID)
        {
            return dal.Info(ID);
        }
        public string GetAreaName(int areaId)
        {
            return dal.GetAreaName(areaId);
        }
        /// <summary>
        /// The reverse of GetAreaName: it takes a name and returns the ID the data layer finds for
        /// it.
        /// </summary>
        public int GetAreaID(string areaname)
        {
            return dal.GetAreaID(areaname);
        }
    }
}
