/*
 * Reads area dictionary rows from the NT_Dict_Area table through the DbHelper inherited from
 * DbBase, turning each row into a DictAreaInfo or a single scalar value. Areas form a tree through
 * ParentID: CityList walks one level down from a parent, and GetParentCity asks a stored procedure
 * to go upward. Each reader-based method reads its rows and then closes the reader before
 * returning. A lookup that finds nothing returns an empty list, 0, an empty string or a
 * placeholder object, never null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
	/// <summary>
	/// 字典
	/// </summary>
	public class Dict:DbBase , IDict
    {
        #region 依赖注入
        /// <summary>
        /// 取得地区
        /// </summary>
        /// <returns></returns>
        List<DictAreaInfo> IDict.GetArea(){
            // Only unlocked areas (IsLock=0) are returned. Columns are read by ordinal, so the
            // select order ID, ParentID, Name must keep matching the DictAreaInfo constructor
            // arguments.
            List<DictAreaInfo> list = new List<DictAreaInfo>();
            string strSQL = "select ID,ParentID,Name from NT_Dict_Area where IsLock=0";
            
            IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, strSQL);

            while (reader.Read())
            {
                DictAreaInfo Info = new DictAreaInfo(reader.GetInt32(0), reader.GetInt32(1), reader.GetString(2));
                list.Add(Info);
            }
            reader.Close();
            return list;
        }


        /// <summary>
        /// 按照ID查找城市地区列表
        /// </summary>
        /// <returns></returns>
        public List<DictAreaInfo> CityList(int ParertID)
        {
            List<DictAreaInfo> list = new List<DictAreaInfo>();
            // Same shape as GetArea, but limited to the direct children of ParertID. A parent with
            // no unlocked children yields an empty list.
            string strSQL = "select ID,ParentID,Name from NT_Dict_Area where IsLock=0 And ParentID=" + ParertID;

            IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, strSQL);

            while (reader.Read())
            {
                DictAreaInfo Info = new DictAreaInfo(reader.GetInt32(0), reader.GetInt32(1), reader.GetString(2));
                list.Add(Info);
            }
            reader.Close();
            return list;
        }
        /// <summary>
        /// 获取对应的城市
        /// </summary>
        /// <param name="Cid"></param>
        /// <returns></returns>
        public int GetParentCity(int Cid)
        {
            System.Data.SqlClient.SqlParameter cid = new System.Data.SqlClient.SqlParameter("@cid", Cid);
            // Convert.ToInt32 turns a null scalar into 0, so callers receive 0 when the procedure
            // returns nothing.
            return Convert.ToInt32(DbHelper.ExecuteScalar(System.Data.CommandType.StoredProcedure, "SollaDor_GetParentCity", new System.Data.SqlClient.SqlParameter[] { cid }));
        }
        /// <summary>
        /// 按ID得到地区详细信息
        /// </summary>
        /// <returns></returns>
        public DictAreaInfo Info(int ID)
        {
            // This placeholder is returned unchanged when no row matches, so an ID of 0 marks a
            // missing area. A NULL Name also leaves it as the empty string.
            DictAreaInfo Info = new DictAreaInfo(0, 0, "");
            string strSQL = "select ID,ParentID,Name,IsLock from NT_Dict_Area where ID=" + ID;

            IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, strSQL);

            while (reader.Read())
            {
                Info.ID = Convert.ToInt32(reader["ID"].ToString());
                Info.ParentID = Convert.ToInt32(reader["ParentID"].ToString());
                if (reader["Name"]!= System.DBNull.Value) Info.Name = reader["Name"].ToString();
                // IsLock is read through its string form, which Convert.ToBoolean accepts as
                // "True" or "False".
                Info.IsLock = Convert.ToBoolean(reader["IsLock"].ToString());
            }
            reader.Close();
            return Info;
        }

        string IDict.GetAreaName(int areaId)
        {
            string strSQL = "select Name from NT_Dict_Area where ID=" + areaId;

            // Convert.ToString gives an empty string for both a null scalar and DBNull, so an
            // unknown ID yields "".
            return Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, strSQL));
        }
        /// <summary>
        /// 根据地区名称获取地区ID（市级）
        /// </summary>
        /// <returns></returns>
        public int GetAreaID(string areaname)
        {
            System.Data.SqlClient.SqlParameter pname = new System.Data.SqlClient.SqlParameter("areaname",System.Data.SqlDbType.NVarChar);
            pname.Value = areaname;
            // Unlike GetArea, locked areas also match here. There is no ORDER BY, so when two
            // areas share a name, the first row the server returns decides the ID.
            string strSql = "select ID from NT_Dict_area where [name]=@areaname";
            IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, strSql, pname);
            // The reader is closed on both branches before returning. A result of 0 signals that
            // no area has this name.
            if (reader.Read())
            {
                int areaId = Convert.ToInt32(reader[0]);
                reader.Close();
                return areaId;
            }
            else
            { 
                reader.Close(); 
                return 0;
            }
        }
        #endregion
        
		
    }
}
