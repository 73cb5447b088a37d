using System.Data.SqlClient;
using System.Collections.Generic;
using SollaDor.Model;

namespace SollaDor.Factory
{
    /// <summary>
    /// Area dictionary. Provinces are the top level and cities sit beneath them.
    /// </summary>
    public interface IDict
    {
        /// <summary>
        /// 获取地区的顶级节点列表
        /// </summary>
        /// <returns></returns>
        List<DictAreaInfo> GetArea();
        /// <summary>
        /// 获得某个省下所有的市级列表
        /// </summary>
        /// <param name="ParertID">省ID</param>
        /// <returns></returns>
        List<DictAreaInfo> CityList(int ParertID);
        /// <param name="Cid">市ID</param>
        /// <returns></returns>
        int GetParentCity(int Cid);
        /// <summary>
        /// 根据AreaID获得地区实体类
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        DictAreaInfo Info(int ID);
        /// <summary>
        /// GetAreaName and GetAreaID convert between an area's id and its name.
        /// </summary>
        string GetAreaName(int areaId);
        int GetAreaID(string areaname);
    }
}
