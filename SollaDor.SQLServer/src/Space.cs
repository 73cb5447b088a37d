/*
 * Serves the personal-space pages against SQL Server: each public method builds one parameterised
 * statement, or picks one by a flag argument, and hands it to DbHelper, which returns a DataTable,
 * an IDataReader, a scalar or an affected-row count. The class keeps no fields, so calls can come
 * in any order and share nothing but the database. Reads cover profile sections, dictionary lists
 * (areas, academies, schools, vocations, constellations), photos and space templates. Writes cover
 * profile edits, education and career rows, guestbook messages, visits, vocations and template
 * locking. Insert-or-update methods choose the path by an ID of 0, and many methods fold the row
 * count into 1 or 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Config;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// Personal space: profile tables read by user/index and the edit pages, dictionaries, visits and space templates.
    /// </summary>
    public class Space : DbBase, ISpace
    {
        /// <summary>
        /// One table per flag (Id is a user unless noted): 0 profile, 1 friends, 2 moods, 3 shares, 4 groups, 5 movies, 6 albums,
        /// 8 blogs, 9 jobs, 10 schools, 11 contact and interests, 12 guestbook, 13 notepad, 14 areas under Id, 15 academies of school Id,
        /// 23 photos Id is marked in, 29 votes.
        /// </summary>
        public DataTable getUserInfo(int Id, int flag)
        {
            // Every case except 0 only assigns sql and breaks to the shared execute at the end,
            // where @ID is bound as an Int. Each of those queries must therefore name its only key
            // @ID. Case 0 returns early because it adds a computed column after the fill.
            string sql;
            switch (flag)
            {
                // Area, constellation and vocation names come from left joins, so a missing
                // dictionary row gives a null name instead of dropping the user. NT_Dict_Area is
                // joined four times under different aliases: current province and city, then home
                // province and city. The raw province id is kept as Pro next to the name.
                case 0:
                    sql = "select a.UserID,a.UserName,a.Click,a.integral,a.inteyb,a.Province as Pro,pa.Name as Province,a.City as citys,ca.Name as City,"
                        + "i.Sex as SexID,i.Birthday,i.BirthidayDisplay,i.Marriage,c.Name as Constellation,hp.Name as HomeProv,hc.Name as HomeCity,v.Name as VocName "
                        + "from NT_User a left join NT_UserInfo i on a.UserID=i.UserID left join NT_Dict_Area pa on a.Province=pa.ID left join NT_Dict_Area ca on a.City=ca.ID "
                        + "left join NT_Dict_Constellation c on i.Constellation=c.ID left join NT_Dict_Area hp on i.HomeProv=hp.ID left join NT_Dict_Area hc on i.HomeCity=hc.ID "
                        + "left join NT_Dict_Vocation v on i.Vocation=v.ID where a.UserID=@ID";
                    DataTable dt = DbHelper.ExecuteTable(CommandType.Text, sql, P("@ID", SqlDbType.Int, Id));
                    // Sex is a display column filled after the query: a null SexID gives an empty
                    // string, 1 gives 男, and any other value gives 女. For example SexID 2 gives 女,
                    // and SexID 0 also gives 女.
                    dt.Columns.Add("Sex", typeof(string));
                    foreach (DataRow r in dt.Rows)
                        r["Sex"] = r["SexID"] == DBNull.Value ? "" : (Convert.ToInt32(r["SexID"]) == 1 ? "男" : "女");
                    return dt;
                // Friends are ordered by the friend's last login, newest first. The left join to
                // NT_Photo keeps friends who have no portrait, with FilePath null.
                case 1:
                    sql = "select a.FriendID as UserID,b.UserName,c.FilePath from NT_Friend a inner join NT_User b on a.FriendID=b.UserID left join NT_Photo c on b.Portrait=c.PhotoID where a.UserID=@ID order by b.LastLoginTime desc";
                    break;
                // Locked moods are left out, and MCount counts only the unlocked comments of each
                // mood. It is computed per row by a correlated subquery.
                case 2:
                    sql = "select a.ID,a.Content,a.PostTime,(select count(*) from NT_MoodComment b where b.MiniBlogID=a.ID and b.isLock=0) as MCount from NT_Mood a where a.UserID=@ID and a.IsLock=0 order by a.ID desc";
                    break;
                // Num repeats the user's total share count on every row. It uses the same UserID
                // filter as the outer query, so it equals the number of rows returned, and a
                // caller can read it from any row.
                case 3:
                    sql = "select ID,Title,Description,URL,ShareType,Privacy,PostTime,(select count(*) from NT_Share where UserID=@ID) as Num from NT_Share where UserID=@ID order by ID desc";
                    break;
                // Memberships with Grade 3 are left out, and the most recently joined groups come
                // first.
                case 4:
                    sql = "select a.GroupID,a.GroupName from NT_UserGroup a inner join NT_GroupMember b on a.GroupID=b.GroupID where b.UserID=@ID and b.Grade<>3 order by b.JoinTime desc";
                    break;
                // Each row is a movie joined through one of the user's comments, skipping comments
                // whose Score is -3, with the newest comment first.
                case 5:
                    sql = "select a.MovieID,a.Title,a.PosterFile,a.Gut from NT_Movie a inner join NT_MovieComment b on a.MovieID=b.MovieID where b.UserID=@ID and b.Score<>-3 order by b.PostTime desc";
                    break;
                // LastUploadTime is the PostTime of the album's highest PhotoID. It is null for an
                // album with no photos.
                case 6:
                    sql = "select a.AlbumID,a.Title,a.ImagesCount,a.Privacy,(select top 1 PostTime from NT_Photo p where p.AlbumID=a.AlbumID order by p.PhotoID desc) as LastUploadTime from NT_Album a where a.UserID=@ID order by a.AlbumID desc";
                    break;
                case 8:
                    sql = "select ID,Title,Content,PicPath,Privacy,PostTime,LastModTime,Comments from NT_Blog where UserID=@ID and IsLock=0 order by ID desc";
                    break;
                case 9:
                    sql = "select ID,UserID,Company,Description,IsStill,JoinYear,JoinMonth,LeaveYear,LeaveMonth from NT_UserCareer where UserID=@ID order by JoinYear desc,JoinMonth desc";
                    break;
                // Rows are ordered by DegreeID ascending. School and academy names are null when
                // the ids are not found in the dictionaries.
                case 10:
                    sql = "select a.ID,a.SchoolID,a.AcademyID,a.DegreeID,a.MatriculationYear,b.SchoolName,c.Name from NT_UserEducation a left join NT_Dict_School b on a.SchoolID=b.ID left join NT_Dict_Academy c on a.AcademyID=c.ID where a.UserID=@ID order by a.DegreeID";
                    break;
                // Email comes from NT_User and the other contact and interest columns from
                // NT_UserInfo. The inner join returns no row unless both tables hold the user. The
                // Presetation column is returned under the name Presentation.
                case 11:
                    sql = "select b.Email,a.MSN,a.GTalk,a.QQ,a.Skype,a.Mobile,a.Tel,a.Addr,a.WebSite,a.Favourite,a.FavMusics,a.FavMovies,a.FavBooks,a.FavCartoons,a.FavGames,a.FavSports,a.FavAdages,a.AppreciateMen,a.Presetation as Presentation "
                        + "from NT_UserInfo a inner join NT_User b on a.UserID=b.UserID where a.UserID=@ID";
                    break;
                // Only top-level messages (ParentID 0) that are not locked are returned. Replies
                // are excluded, and no order is imposed.
                case 12:
                    sql = "select ID,SendID,Content,PostTime from NT_Gbook where RecID=@ID and ParentID=0 and IsLock=0";
                    break;
                case 13:
                    sql = "select ID,Title,LastPostTime from NT_NotePad where UserID=@ID";
                    break;
                // Here Id is a parent area, not a user, so Id 0 lists the top level, as
                // getConstellation flag 1 does.
                case 14:
                    sql = "select ID,Name from NT_Dict_Area where ParentID=@ID and IsLock=0 order by ID";
                    break;
                case 15:
                    sql = "select ID,Name from NT_Dict_Academy where SchoolID=@ID order by ID";
                    break;
                // The result is a one-row table holding a count named number, not photo rows. It
                // counts the unlocked tags that name Id.
                case 23:
                    sql = "select count(*) as number from NT_PhotoLasso where FriendID=@ID and IsLock=0";
                    break;
                case 29:
                    sql = "select a.ID,a.Title,a.AddTime,(select count(*) from NT_VoteComm b where b.VoteID=a.ID) as Comments from NT_Vote a where a.UserID=@ID order by a.ID desc";
                    break;
                // Any flag without a case returns null instead of a table, including 7 and the
                // gaps up to 29, so callers must check for null before reading rows.
                default:
                    return null;
            }
            return DbHelper.ExecuteTable(CommandType.Text, sql, P("@ID", SqlDbType.Int, Id));
        }

        /// <summary>ID, Name of flag 0: constellations, 1: provinces, 2: vocations.</summary>
        public DataTable getConstellation(int flag)
        {
            // Flag 0 lists constellations, including locked ones since no IsLock filter applies.
            // Flag 1 lists the unlocked top of the area tree (ParentID 0). Every other flag falls
            // to the unlocked vocations.
            string sql = flag == 0 ? "select ID,Name from NT_Dict_Constellation order by ID"
                : flag == 1 ? "select ID,Name from NT_Dict_Area where ParentID=0 and IsLock=0 order by ID"
                : "select ID,Name from NT_Dict_Vocation where IsLock=0 order by ID";
            return DbHelper.ExecuteTable(CommandType.Text, sql);
        }

        /// <summary>flag 0: sex, birthday, home town, marriage, vocation; 3: interests. 1 when saved.</summary>
        public int UpdateUserInfo(UserBasicInfo Info, int ID, int flag)
        {
            // Only flag 0 takes this branch. Any other flag, not only 3, runs the interests update
            // below.
            if (flag == 0)
            {
                SqlParameter[] parm = {
                    P("@UserID", SqlDbType.Int, ID), P("@Sex", SqlDbType.Int, Info.Sex), P("@Birthday", SqlDbType.DateTime, Info.Birthday),
                    P("@BirthidayDisplay", SqlDbType.Int, Info.BirthidayDisplay), P("@Constellation", SqlDbType.Int, Info.Constellation),
                    P("@HomeProv", SqlDbType.Int, Info.HomeProv), P("@HomeCity", SqlDbType.Int, Info.HomeCity),
                    P("@Vocation", SqlDbType.Int, Info.Vocation), P("@Marriage", SqlDbType.Int, Info.Marriage)
                };
                // Both updates run in one batch, so Sex is written to NT_User as well as
                // NT_UserInfo and stays in step for readers of NT_User.Sex. Any positive count
                // maps to 1.
                return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_UserInfo set Sex=@Sex,Birthday=@Birthday,BirthidayDisplay=@BirthidayDisplay,Constellation=@Constellation,HomeProv=@HomeProv,HomeCity=@HomeCity,Vocation=@Vocation,Marriage=@Marriage where UserID=@UserID;update NT_User set Sex=@Sex where UserID=@UserID", parm) > 0 ? 1 : 0;
            }
            // Unlike flag 0, this branch returns the raw affected count rather than 1 or 0.
            SqlParameter[] p3 = {
                P("@UserID", SqlDbType.Int, ID), P("@Favourite", SqlDbType.NVarChar, Info.Favourite), P("@FavMovies", SqlDbType.NVarChar, Info.FavMovies),
                P("@FavMusics", SqlDbType.NVarChar, Info.FavMusics), P("@FavCartoons", SqlDbType.NVarChar, Info.FavCartoons), P("@FavGames", SqlDbType.NVarChar, Info.FavGames),
                P("@FavSports", SqlDbType.NVarChar, Info.FavSports), P("@FavBooks", SqlDbType.NVarChar, Info.FavBooks), P("@FavAdages", SqlDbType.NVarChar, Info.FavAdages),
                P("@AppreciateMen", SqlDbType.NVarChar, Info.AppreciateMen), P("@Presetation", SqlDbType.NVarChar, Info.Presetation)
            };
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_UserInfo set Favourite=@Favourite,FavMovies=@FavMovies,FavMusics=@FavMusics,FavCartoons=@FavCartoons,FavGames=@FavGames,FavSports=@FavSports,FavBooks=@FavBooks,FavAdages=@FavAdages,AppreciateMen=@AppreciateMen,Presetation=@Presetation where UserID=@UserID", p3);
        }

        /// <summary>Sets the privacy column StrName of NT_UserInfo (e.g. QQPrivacy) to k.</summary>
        public int UpdatePrivacy(string StrName, int k, int UserID)
        {
            // A column name cannot be a parameter, so StrName is put inside brackets with every ]
            // doubled. This keeps a value like a]b as the single identifier [a]]b]. The new value
            // and the user id still go in as parameters.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_UserInfo set [" + StrName.Replace("]", "]]") + "]=@Value where UserID=@UserID", P("@Value", SqlDbType.Int, k), P("@UserID", SqlDbType.Int, UserID));
        }

        /// <summary>flag 0: education row, 1: job row, 2: guestbook message. 1 when deleted.</summary>
        public int DelInfo(int ID, int flag)
        {
            // Flag 0 selects education, flag 1 career, and any other flag the guestbook. The row
            // is matched by ID alone.
            string table = flag == 0 ? "NT_UserEducation" : flag == 1 ? "NT_UserCareer" : "NT_Gbook";
            return DbHelper.ExecuteNonQuery(CommandType.Text, "delete from " + table + " where ID=@ID", P("@ID", SqlDbType.Int, ID)) > 0 ? 1 : 0;
        }

        /// <summary>
        /// Lists the schools of one area and one degree level, ordered by name.
        /// </summary>
        public DataTable getShool(int AreaId, int DegreeID)
        {
            return DbHelper.ExecuteTable(CommandType.Text, "select ID,SchoolName from NT_Dict_School where AreaID=@AreaID and DegreeID=@DegreeID order by SchoolName",
                P("@AreaID", SqlDbType.Int, AreaId), P("@DegreeID", SqlDbType.Int, DegreeID));
        }

        public DataTable searchShool(string shoolName, int AreaId, int DegreeID)
        {
            // shoolName is wrapped in % on both sides for a contains match. A % or _ inside the
            // name keeps its LIKE meaning, and an empty name matches every school of the area and
            // degree.
            return DbHelper.ExecuteTable(CommandType.Text, "select ID,SchoolName from NT_Dict_School where AreaID=@AreaID and DegreeID=@DegreeID and SchoolName like @Name order by SchoolName",
                P("@AreaID", SqlDbType.Int, AreaId), P("@DegreeID", SqlDbType.Int, DegreeID), P("@Name", SqlDbType.NVarChar, "%" + shoolName + "%"));
        }

        /// <summary>ID 0 inserts, else updates row ID of the user.</summary>
        public int AddEducationInfo(UserEducationInfo Info, int ID)
        {
            // @ID is bound for both paths, and the insert text simply does not use it.
            SqlParameter[] parm = {
                P("@ID", SqlDbType.Int, ID), P("@UserID", SqlDbType.Int, Info.UserID), P("@SchoolID", SqlDbType.Int, Info.SchoolID), P("@AcademyID", SqlDbType.Int, Info.AcademyID),
                P("@DegreeID", SqlDbType.Int, Info.DegreeID), P("@MatriculationYear", SqlDbType.Int, Info.MatriculationYear), P("@PostIP", SqlDbType.VarChar, Info.PostIP)
            };
            // The update also requires UserID to match, so a row ID that belongs to another user
            // changes nothing and the method returns 0. PostTime and PostIP are reset on every
            // update.
            string sql = ID == 0
                ? "insert into NT_UserEducation (UserID,SchoolID,AcademyID,DegreeID,MatriculationYear,PostTime,PostIP,IsLock) values (@UserID,@SchoolID,@AcademyID,@DegreeID,@MatriculationYear,getdate(),@PostIP,0)"
                : "update NT_UserEducation set SchoolID=@SchoolID,AcademyID=@AcademyID,DegreeID=@DegreeID,MatriculationYear=@MatriculationYear,PostTime=getdate(),PostIP=@PostIP where ID=@ID and UserID=@UserID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, parm);
        }

        /// <summary>ID 0 inserts, else updates row ID of the user. IsStill 1 leaves the end date empty.</summary>
        public int AddCareerInfo(UserCareerInfo Info, int ID)
        {
            // When IsStill is 1, LeaveYear and LeaveMonth are sent as NULL whatever Info holds.
            // Any other IsStill value stores the given leave date.
            SqlParameter[] parm = {
                P("@ID", SqlDbType.Int, ID), P("@UserID", SqlDbType.Int, Info.UserID), P("@Company", SqlDbType.NVarChar, Info.Company), P("@Description", SqlDbType.NVarChar, Info.Description),
                P("@IsStill", SqlDbType.Int, Info.IsStill), P("@JoinYear", SqlDbType.Int, Info.JoinYear), P("@JoinMonth", SqlDbType.Int, Info.JoinMonth),
                P("@LeaveYear", SqlDbType.Int, Info.IsStill == 1 ? (object)DBNull.Value : Info.LeaveYear), P("@LeaveMonth", SqlDbType.Int, Info.IsStill == 1 ? (object)DBNull.Value : Info.LeaveMonth),
                P("@PostIP", SqlDbType.VarChar, Info.PostIP)
            };
            // The update matches on both ID and UserID, in the same way as AddEducationInfo, and
            // returns the raw row count.
            string sql = ID == 0
                ? "insert into NT_UserCareer (UserID,Company,Description,IsStill,JoinYear,JoinMonth,LeaveYear,LeaveMonth,PostTime,PostIP) values (@UserID,@Company,@Description,@IsStill,@JoinYear,@JoinMonth,@LeaveYear,@LeaveMonth,getdate(),@PostIP)"
                : "update NT_UserCareer set Company=@Company,Description=@Description,IsStill=@IsStill,JoinYear=@JoinYear,JoinMonth=@JoinMonth,LeaveYear=@LeaveYear,LeaveMonth=@LeaveMonth,PostTime=getdate(),PostIP=@PostIP where ID=@ID and UserID=@UserID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, parm);
        }

        /// <summary>myid writes on userId's guestbook; 1 when saved.</summary>
        public int LeaveWords(int myid, int userId, string content, string IP)
        {
            SqlParameter[] parm = { P("@SendID", SqlDbType.Int, myid), P("@RecID", SqlDbType.Int, userId), P("@Content", SqlDbType.NVarChar, content), P("@PostIP", SqlDbType.VarChar, IP) };
            // New messages are top-level (ParentID 0), unlocked and have isPub 1, so getUserInfo
            // flag 12 lists them at once. The raw insert count is returned.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "insert into NT_Gbook (SendID,RecID,ParentID,Content,PostTime,PostIP,IsLock,isPub) values (@SendID,@RecID,0,@Content,getdate(),@PostIP,0,1)", parm);
        }

        /// <summary>
        /// Opens its own connection because CheckPrivacy works on an open SqlConnection. The
        /// finally closes it whether the check returns or throws. privacy is cast to EnumPrivacy
        /// without a range check.
        /// </summary>
        public bool CheckPar(int privacy, int guest, int host)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            try
            {
                return CheckPrivacy(conn, (EnumPrivacy)privacy, guest, host);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>Records VisitorID's visit to MasterID's space (one row per pair, time refreshed).</summary>
        public int InserVisit(int MasterID, int VisitorID)
        {
            // A member's visit to their own space is not recorded, and 0 is returned.
            if (MasterID == VisitorID) return 0;
            SqlParameter[] parm = { P("@MasterID", SqlDbType.Int, MasterID), P("@VisitorID", SqlDbType.Int, VisitorID) };
            // The update runs first, so a pair that already has a row only gets a new time. Only
            // when no row matched is a row inserted, which keeps one row per pair through this
            // method. The result is the count of whichever statement ran last.
            int n = DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_visit set LastVisitTime=getdate() where MasterID=@MasterID and VisitorID=@VisitorID", parm);
            if (n == 0) n = DbHelper.ExecuteNonQuery(CommandType.Text, "insert into NT_visit (MasterID,VisitorID,LastVisitTime) values (@MasterID,@VisitorID,getdate())", parm);
            return n;
        }

        /// <summary>Same network = same province.</summary>
        public bool CheckSameNet(int myId, int Friend)
        {
            // This is a self-join on Province: the count is above 0 only when both users exist and
            // share the same non-null province. Two users whose province is null never match.
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, "select count(*) from NT_User a inner join NT_User b on a.Province=b.Province where a.UserID=@A and b.UserID=@B",
                P("@A", SqlDbType.Int, myId), P("@B", SqlDbType.Int, Friend))) > 0;
        }

        /// <summary>flag 0 adds, else renames ID: 1 done, 2 the name exists, 0 failed.</summary>
        public int UpdateAddVocation(int ID, string VocationName, int flag)
        {
            SqlParameter[] parm = { P("@ID", SqlDbType.Int, ID), P("@Name", SqlDbType.NVarChar, VocationName) };
            // The duplicate check skips row ID, so a rename may keep a vocation's current name.
            // When adding, an ID that names no row excludes nothing. A clash returns 2 before any
            // write.
            if (Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, "select count(*) from NT_Dict_Vocation where Name=@Name and ID<>@ID", parm)) > 0) return 2;
            // Only flag 0 inserts; any other flag renames row ID.
            string sql = flag == 0 ? "insert into NT_Dict_Vocation (Name,IsLock) values (@Name,0)" : "update NT_Dict_Vocation set Name=@Name where ID=@ID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, parm) > 0 ? 1 : 0;
        }

        /// <summary>flag 1 sets IsLock to value, flag 0 deletes (2 when members use it). 1 when done.</summary>
        public int LockDelVocation(int ID, int value, int flag)
        {
            // The usage check runs only for flag 0 and refuses with 2 while any NT_UserInfo row
            // points at the vocation. Locking skips the check.
            if (flag == 0 && Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, "select count(*) from NT_UserInfo where Vocation=@ID", P("@ID", SqlDbType.Int, ID))) > 0) return 2;
            // Flag 1 locks or unlocks. Every other flag deletes, including flags other than 0,
            // which skip the usage check above.
            string sql = flag == 1 ? "update NT_Dict_Vocation set IsLock=@Value where ID=@ID" : "delete from NT_Dict_Vocation where ID=@ID";
            // @Value is bound for the delete as well, where the statement ignores it.
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, P("@Value", SqlDbType.Int, value), P("@ID", SqlDbType.Int, ID)) > 0 ? 1 : 0;
        }

        /// <summary>Unlocked photos of type (0 portrait, 1 album) uploaded by userID since time.</summary>
        public DataTable getPhoto(int type, int userID, DateTime time)
        {
            // time is an inclusive lower bound on PostTime, and the newest PhotoID comes first.
            return DbHelper.ExecuteTable(CommandType.Text, "select PhotoID,AlbumID,FilePath,Description,PostTime from NT_Photo where UploadUser=@UserID and PhotoType=@Type and PostTime>=@Time and IsLock=0 order by PhotoID desc",
                P("@UserID", SqlDbType.Int, userID), P("@Type", SqlDbType.Int, type), P("@Time", SqlDbType.DateTime, time));
        }

        /// <summary>type 0: removes visitor ID from userid's visits before time; else the guestbook message ID sent to userid before time.</summary>
        public int DelUserInfo(int ID, string time, int type, int userid)
        {
            // Both deletes require the row to belong to userid and to be no later than time. A
            // visit or message whose time is later than time is kept.
            string sql = type == 0 ? "delete from NT_visit where MasterID=@UserID and VisitorID=@ID and LastVisitTime<=@Time"
                : "delete from NT_Gbook where RecID=@UserID and ID=@ID and PostTime<=@Time";
            // time is parsed by Convert.ToDateTime with the current culture, so a string it cannot
            // read throws FormatException before any delete runs.
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, P("@UserID", SqlDbType.Int, userid), P("@ID", SqlDbType.Int, ID), P("@Time", SqlDbType.DateTime, Convert.ToDateTime(time)));
        }

        /// <summary>
        /// One column list is shared by both template lists and GetSpaceTemplate, so all three
        /// return the same shape.
        /// </summary>
        private const string TemplateFields = "ID,TName,TPath,TPicture,CreatTime,IsLock,IPoint,GPoint,isBG,UserID,UserNumber";

        /// <summary>Unlocked templates for members.</summary>
        public DataTable GetSpaceTemplateList(int PageIndex, int PageSize, out int RecordCount, out int PageCount, params SqlConditionInfo[] SqlCondition)
        {
            // The SqlCondition argument is not used, and no parameters are passed. Paging is keyed
            // on ID with the newest first, and only unlocked templates are shown.
            return DbHelper.ExecutePage(TemplateFields, " NT_SpaceTemplate where IsLock=0", "ID", "order by ID desc", PageIndex, PageSize, out RecordCount, out PageCount, null);
        }

        /// <summary>All templates, for the admin list.</summary>
        public DataTable GetSpaceTemplateList1(int PageIndex, int PageSize, out int RecordCount, out int PageCount, params SqlConditionInfo[] SqlCondition)
        {
            // This matches GetSpaceTemplateList without the IsLock filter, so locked templates are
            // listed too.
            return DbHelper.ExecutePage(TemplateFields, " NT_SpaceTemplate", "ID", "order by ID desc", PageIndex, PageSize, out RecordCount, out PageCount, null);
        }

        /// <summary>
        /// Returns an open reader that the caller must close.
        /// </summary>
        public IDataReader GetSpaceTemplate(int TID)
        {
            return DbHelper.ExecuteReader(CommandType.Text, "select " + TemplateFields + " from NT_SpaceTemplate where ID=@ID", P("@ID", SqlDbType.Int, TID));
        }

        /// <summary>num 0 unlocks, 1 locks, 2 deletes.</summary>
        public void UpdateSpaceTemplateLockStatc(int ID, int num)
        {
            // num 2 deletes. Any other num is written straight into IsLock, so values other than 0
            // and 1 are stored as given.
            string sql = num == 2 ? "delete from NT_SpaceTemplate where ID=@ID" : "update NT_SpaceTemplate set IsLock=@Num where ID=@ID";
            // @Num is bound for the delete too, where the statement ignores it.
            DbHelper.ExecuteNonQuery(CommandType.Text, sql, P("@ID", SqlDbType.Int, ID), P("@Num", SqlDbType.Int, num));
        }

        /// <summary>
        /// Click is overwritten with times rather than increased, so callers pass the new total.
        /// The row count is returned.
        /// </summary>
        public int InsertClick(int UserID, int times)
        {
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_User set Click=@Click where UserID=@UserID", P("@Click", SqlDbType.Int, times), P("@UserID", SqlDbType.Int, UserID));
        }

        /// <summary>
        /// Another name for GetSpaceTemplate, with the same open reader to close.
        /// </summary>
        public IDataReader getSpaceTemplateInfo(int ID)
        {
            return GetSpaceTemplate(ID);
        }

        /// <summary>ID 0 inserts a template, else updates it.</summary>
        public void USpaceTemplate(int ID, string TName, string TPath, string TPicture, DateTime CreatTime, int IsLock,
                            int IPoint, int GPoint, int isBG, int UserID, int UserNumber)
        {
            // Every column is written on update, including CreatTime, IsLock and UserID. A caller
            // must pass the current values of any it means to keep.
            SqlParameter[] parm = {
                P("@ID", SqlDbType.Int, ID), P("@TName", SqlDbType.NVarChar, TName), P("@TPath", SqlDbType.NVarChar, TPath), P("@TPicture", SqlDbType.NVarChar, TPicture),
                P("@CreatTime", SqlDbType.DateTime, CreatTime), P("@IsLock", SqlDbType.Int, IsLock), P("@IPoint", SqlDbType.Int, IPoint), P("@GPoint", SqlDbType.Int, GPoint),
                P("@isBG", SqlDbType.Int, isBG), P("@UserID", SqlDbType.Int, UserID), P("@UserNumber", SqlDbType.Int, UserNumber)
            };
            // ID 0 inserts and ignores the @ID parameter. Any other ID updates that row, and
            // nothing reports whether a row matched.
            string sql = ID == 0
                ? "insert into NT_SpaceTemplate (TName,TPath,TPicture,CreatTime,IsLock,IPoint,GPoint,isBG,UserID,UserNumber) values (@TName,@TPath,@TPicture,@CreatTime,@IsLock,@IPoint,@GPoint,@isBG,@UserID,@UserNumber)"
                : "update NT_SpaceTemplate set TName=@TName,TPath=@TPath,TPicture=@TPicture,CreatTime=@CreatTime,IsLock=@IsLock,IPoint=@IPoint,GPoint=@GPoint,isBG=@isBG,UserID=@UserID,UserNumber=@UserNumber where ID=@ID";
            DbHelper.ExecuteNonQuery(CommandType.Text, sql, parm);
        }

        public bool GetIsFriend(int UserID, int uID)
        {
            // Checks one direction only: a row with UserID as the owner and uID as the friend.
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, "select count(*) from NT_Friend where UserID=@UserID and FriendID=@FriendID",
                P("@UserID", SqlDbType.Int, UserID), P("@FriendID", SqlDbType.Int, uID))) > 0;
        }
    }
}
