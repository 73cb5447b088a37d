/*
 * Reads and writes member accounts in SQL Server: registration and e-mail confirmation, login,
 * password reset, profile, education and career rows, privacy settings, area and vocation-free
 * dictionary upkeep, points and invitations. Registration goes through Register, which checks the
 * email, then runs Insert inside one transaction that writes NT_User, NT_UserInfo and
 * NT_UserSetting together. Only after the commit does it send the check mail, so a mail failure
 * leaves the account stored. Passwords pass through Input.MD5(...,false) in Insert, Login and
 * ResetPwd, while CheckLogin, ChangePassword and UpdateUser work with the stored form as given.
 * Codes from Rand.Str(11) are saved with the account or reset row and matched later by
 * RegisterConfirm and ResetPwd.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// Member accounts. Passwords are stored as Input.MD5(password,false), the form the login cookie carries.
    /// </summary>
    public class User : DbBase, IUser
    {
        public bool IsExist(string UserEmail)
        {
            // Matches Email exactly. Register uses it to refuse with Exceed, and ChangeEmail to
            // refuse with 0.
            return Int(DbHelper.ExecuteScalar(CommandType.Text, "select count(UserID) from NT_User where Email=@Email", P("@Email", SqlDbType.NVarChar, UserEmail))) > 0;
        }

        /// <summary>Inserts NT_User, NT_UserInfo and NT_UserSetting rows in tran; returns the new UserID.</summary>
        private int Insert(SqlTransaction tran, Model.UserInfo ui, UserBasicInfo bi, int state, string code, int inviterId)
        {
            // Sex is taken from bi and is 0 when bi is null. The same value goes into NT_UserInfo
            // below. RegIP is the requesting client's address.
            SqlParameter[] parm = {
                P("@UserName", SqlDbType.NVarChar, ui.Username),
                P("@Email", SqlDbType.NVarChar, ui.Email),
                P("@Password", SqlDbType.VarChar, Input.MD5(ui.Password, false)),
                P("@State", SqlDbType.Int, state),
                P("@VerifyCode", SqlDbType.VarChar, code),
                P("@Province", SqlDbType.Int, ui.Province),
                P("@City", SqlDbType.Int, ui.City),
                P("@RegIP", SqlDbType.VarChar, Public.GetClientIP()),
                P("@Sex", SqlDbType.Int, bi == null ? 0 : bi.Sex),
                P("@InviterID", SqlDbType.Int, inviterId)
            };
            // Login, point and click counters start at 0, and RegTime comes from the server clock.
            // The trailing select @@IDENTITY in the same batch returns the new key, which
            // ExecuteScalar reads.
            string sql = "insert into NT_User (UserName,Email,Password,State,VerifyCode,LoginTimes,Province,City,RegTime,RegIP,integral,inteyb,Click,isRec,Sex,InviterID) values (@UserName,@Email,@Password,@State,@VerifyCode,0,@Province,@City,getdate(),@RegIP,0,0,0,0,@Sex,@InviterID);select @@IDENTITY";
            // All three inserts run on tran, so if any of them throws a SqlException, Register
            // rolls back the others.
            int userId = Convert.ToInt32(DbHelper.ExecuteScalar(tran, CommandType.Text, sql, parm));
            SqlParameter[] p2 = { P("@UserID", SqlDbType.Int, userId), P("@Sex", SqlDbType.Int, bi == null ? 0 : bi.Sex) };
            DbHelper.ExecuteNonQuery(tran, CommandType.Text, "insert into NT_UserInfo (UserID,Sex) values (@UserID,@Sex)", p2);
            // Every privacy column starts as EnumPrivacy.Public and every Act column as 1, which
            // GetPrivacy reads back as true. The enum values are written into the text as
            // integers, so only @UserID comes from p2.
            DbHelper.ExecuteNonQuery(tran, CommandType.Text, "insert into NT_UserSetting (UserID,PrivSpace,PrivFriends,PrivMiniBlog,PrivShare,PrivLasso,PrivLeaveWord,PrivEducate,PrivGroup,PrivFavourite,PrivMovies,ActSecede,ActShareComment,ActMovieComment,ActLogComment,ActLeaveWord,ActDeliver,ActPicComment,ActUpdateData,ActAddFriend,ActPhotoLasso,LastPostTime) values (@UserID,"
                + (int)EnumPrivacy.Public + "," + (int)EnumPrivacy.Public + "," + (int)EnumPrivacy.Public + "," + (int)EnumPrivacy.Public + "," + (int)EnumPrivacy.Public + ","
                + (int)EnumPrivacy.Public + "," + (int)EnumPrivacy.Public + "," + (int)EnumPrivacy.Public + "," + (int)EnumPrivacy.Public + "," + (int)EnumPrivacy.Public
                + ",1,1,1,1,1,1,1,1,1,1,getdate())", p2);
            return userId;
        }

        /// <summary>Sends the registration check mail with the link RegVerify.aspx?r=code&amp;e=email.</summary>
        private static void SendVerifyMail(string email, string userName, string code)
        {
            // UiConfig and EmailConfig supply the site name, root URL and sender. Send failures
            // propagate: Register turns them into NotRegVerify, and EmailActive lets them through.
            EMail mail = EMail.CreateInstance();
            mail.To = email;
            mail.From = UiConfig.SiteName + "<" + EmailConfig.from + ">";
            mail.Subject = userName + "，请验证你在" + UiConfig.SiteName + "的注册邮箱";
            // The email is URL-encoded so characters such as + or @ survive the query string. The
            // code is appended as generated.
            string url = UiConfig.RootUrl + "/RegVerify.aspx?r=" + code + "&e=" + System.Web.HttpUtility.UrlEncode(email);
            mail.Body = "<a href=\"" + url + "\">" + url + "</a>";
            mail.Send();
        }

        /// <summary>
        /// userId stays 0 unless the insert committed. InviterRegister relies on this to tell a
        /// failed registration from a stored one.
        /// </summary>
        private EnumRegister Register(Model.UserInfo ui, UserBasicInfo bi, int inviterId, bool verify, out int userId)
        {
            userId = 0;
            // An address already in use returns Exceed before any write.
            if (IsExist(ui.Email)) return EnumRegister.Exceed;
            string code = Rand.Str(11);
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            // The transaction covers only Insert. A SqlException is rolled back and rethrown, and
            // conn is closed in every case by finally.
            SqlTransaction tran = conn.BeginTransaction();
            try
            {
                // With verification the account starts UnActive and waits for RegisterConfirm.
                // Without it, the state is Review.
                userId = Insert(tran, ui, bi, (int)(verify ? EnumUserState.UnActive : EnumUserState.Review), code, inviterId);
                tran.Commit();
            }
            catch (SqlException)
            {
                tran.Rollback();
                throw;
            }
            finally
            {
                conn.Close();
            }
            // Without verification no mail is sent, and the stored account counts as a success.
            if (!verify) return EnumRegister.Success;
            try
            {
                SendVerifyMail(ui.Email, ui.Username, code);
            }
            catch (Exception)
            {
                // The account already exists here, so NotRegVerify reports only that the mail did
                // not go out. EmailActive can send a new code later.
                return EnumRegister.NotRegVerify;
            }
            return EnumRegister.Success;
        }

        public EnumRegister Register(Model.UserInfo ui, UserBasicInfo bi)
        {
            int userId;
            // Public registration has no inviter (0). Verification is on only when the RegVer
            // setting is exactly the string 1.
            return Register(ui, bi, 0, Public.GetXMLValue("RegVer") == "1", out userId);
        }

        /// <summary>0 confirmed, -1 no such code/email, -2 already confirmed, -3 update failed.</summary>
        public int RegisterConfirm(string code, string email, out int userId, out string userName, out string md5Password)
        {
            userId = 0; userName = ""; md5Password = "";
            // Email and code must match together, so once EmailActive stores a new code, an
            // earlier link stops matching.
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, "select UserID,UserName,Password,State from NT_User where Email=@Email and VerifyCode=@Code",
                P("@Email", SqlDbType.NVarChar, email), P("@Code", SqlDbType.VarChar, code));
            int state = -1;
            if (dr.Read())
            {
                userId = Convert.ToInt32(dr["UserID"]);
                userName = dr["UserName"].ToString();
                // md5Password is the stored form, the same one CheckLogin compares against.
                md5Password = dr["Password"].ToString().Trim();
                state = Convert.ToInt32(dr["State"]);
            }
            dr.Close();
            // state keeps its -1 marker when no row was read, which gives -1.
            if (state == -1) return -1;
            // A Normal account returns -2 without any write. Any other state, including Lock, is
            // set to 5.
            if (state == (int)EnumUserState.Normal) return -2;
            int n = DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_User set State=5 where UserID=@UserID", P("@UserID", SqlDbType.Int, userId));
            return n > 0 ? 0 : -3;
        }

        /// <summary>Resends the check mail: 0 sent, 2 already active, -1 unknown email.</summary>
        public int EmailActive(string email, Model.UserInfo ui)
        {
            // ui is filled in place with the user name, which the mail greets, and state stays -1
            // when the email is unknown.
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, "select UserName,State from NT_User where Email=@Email", P("@Email", SqlDbType.NVarChar, email));
            int state = -1;
            if (dr.Read())
            {
                ui.Username = dr["UserName"].ToString();
                state = Convert.ToInt32(dr["State"]);
            }
            dr.Close();
            if (state == -1) return -1;
            if (state == (int)EnumUserState.Normal) return 2;
            // The new code replaces the stored one, so earlier links stop matching in
            // RegisterConfirm.
            string code = Rand.Str(11);
            DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_User set VerifyCode=@Code where Email=@Email", P("@Code", SqlDbType.VarChar, code), P("@Email", SqlDbType.NVarChar, email));
            // A mail failure throws out of this method after the new code is already saved.
            SendVerifyMail(email, ui.Username, code);
            return 0;
        }

        /// <summary>Url mode: the code is the inviter's UserID; Email mode: NT_FriendInvite.Code. 0 when unknown.</summary>
        private int InviterOf(string code, EnumFriendInviteMode mode)
        {
            // In Url mode the code must parse as an int and name an existing user. For example
            // "42" gives 42 when user 42 exists, and "abc" gives 0.
            if (mode == EnumFriendInviteMode.Url)
            {
                int id;
                return int.TryParse(code, out id) && CheckUser(id) ? id : 0;
            }
            // In Email mode the inviter is the UserID stored with this code and mode.
            return Int(DbHelper.ExecuteScalar(CommandType.Text, "select UserID from NT_FriendInvite where Code=@Code and Method=@Mode",
                P("@Code", SqlDbType.VarChar, code), P("@Mode", SqlDbType.Int, (int)mode)));
        }

        /// <summary>Registers from an invitation (NT_FriendInvite.Code); the new member and the inviter become friends. A mailed invitation needs no check mail.</summary>
        public EnumRegister InviterRegister(Model.UserInfo ui, UserBasicInfo bi, EnumFriendInviteMode mode, string code, out int userId)
        {
            userId = 0;
            int inviterId = InviterOf(code, mode);
            if (inviterId == 0) return EnumRegister.InvitationInvalid;
            // The check mail applies only to Url invitations, and only when RegVer is 1. Email
            // invitations register without it.
            EnumRegister result = Register(ui, bi, inviterId, mode == EnumFriendInviteMode.Url && Public.GetXMLValue("RegVer") == "1", out userId);
            // userId 0 means nothing was inserted (for example Exceed), so the result is passed on
            // and no friendship is made.
            if (userId == 0) return result;
            SqlParameter[] parm = { P("@UserID", SqlDbType.Int, userId), P("@InviterID", SqlDbType.Int, inviterId), P("@Code", SqlDbType.VarChar, code) };
            // Writes the friendship in both directions and marks the invitation answered with the
            // new member. The NT_FriendInvite update targets Email-mode rows only.
            DbHelper.ExecuteNonQuery(CommandType.Text, "insert into NT_Friend (UserID,FriendID) values (@UserID,@InviterID);insert into NT_Friend (UserID,FriendID) values (@InviterID,@UserID);update NT_FriendInvite set Reply=1,InviteeID=@UserID where Code=@Code and Method=" + (int)EnumFriendInviteMode.Email, parm);
            // Once userId is set, Register can only have returned Success or NotRegVerify. The
            // first becomes Succeed and the second EmailEnable.
            if (result == EnumRegister.Success) return EnumRegister.Succeed;
            return EnumRegister.EmailEnable;
        }

        public int Exit(int userID)
        {
            // Any count of 0 or more gives 1, so a run that removes nothing still reports success.
            // Only a negative count gives -1.
            return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, "SollaDor_OnlineDeleteUser2", P("@userid", SqlDbType.Int, userID)) >= 0 ? 1 : -1;
        }

        public int ChangeEmail(int UserID, string Email)
        {
            // Returns 0 when any account holds the address, including this one. Otherwise it
            // returns 1 when the row changed and -1 when no user matched.
            if (IsExist(Email)) return 0;
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_User set Email=@Email where UserID=@UserID", P("@Email", SqlDbType.NVarChar, Email), P("@UserID", SqlDbType.Int, UserID)) > 0 ? 1 : -1;
        }

        public int ChangePassword(int UserID, string Password)
        {
            // Password is stored exactly as passed. Callers must pass Input.MD5(...,false) output
            // for Login to keep matching.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_User set Password=@Password where UserID=@UserID", P("@Password", SqlDbType.VarChar, Password), P("@UserID", SqlDbType.Int, UserID)) > 0 ? 1 : -1;
        }

        public int ChangeAddr(int UserID, int Province, int City)
        {
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_User set Province=@Province,City=@City where UserID=@UserID",
                P("@Province", SqlDbType.Int, Province), P("@City", SqlDbType.Int, City), P("@UserID", SqlDbType.Int, UserID)) > 0 ? 1 : -1;
        }

        /// <summary>
        /// column is joined into the statement text, so it must be one of the fixed names the three
        /// wrappers below pass. value goes in as a parameter.
        /// </summary>
        private int ChangeInfo(int UserID, string column, string value)
        {
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_UserInfo set " + column + "=@Value where UserID=@UserID", P("@Value", SqlDbType.NVarChar, value), P("@UserID", SqlDbType.Int, UserID)) > 0 ? 1 : -1;
        }

        public int ChangeMSN(int UserID, string MSN) { return ChangeInfo(UserID, "MSN", MSN); }
        public int ChangeGTalk(int UserID, string GTalk) { return ChangeInfo(UserID, "GTalk", GTalk); }
        public int ChangeMobile(int UserID, string Mobile) { return ChangeInfo(UserID, "Mobile", Mobile); }

        /// <summary>portrait = portrait file path, loginNum = login count before this one.</summary>
        public EnumLoginState Login(string email, string password, out int userId, out string userName, out string portrait, out int loginNum)
        {
            userId = 0; userName = ""; portrait = ""; loginNum = 0;
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, "select a.UserID,a.UserName,a.Password,a.State,a.LoginTimes,b.FilePath from NT_User a left join NT_Photo b on a.Portrait=b.PhotoID where a.Email=@Email",
                P("@Email", SqlDbType.NVarChar, email));
            string pwd = null;
            int state = 0;
            if (dr.Read())
            {
                userId = Convert.ToInt32(dr["UserID"]);
                userName = dr["UserName"].ToString();
                pwd = dr["Password"].ToString().Trim();
                state = Convert.ToInt32(dr["State"]);
                loginNum = Convert.ToInt32(dr["LoginTimes"]);
                portrait = dr["FilePath"].ToString();
            }
            dr.Close();
            // The stored value is compared case-insensitively with the MD5 of the typed password.
            // An unknown email and a wrong password both give 错误. The checks run in order:
            // password, then lock, then activation.
            if (pwd == null || !string.Equals(pwd, Input.MD5(password, false), StringComparison.OrdinalIgnoreCase)) return EnumLoginState.错误;
            if (state == (int)EnumUserState.Lock) return EnumLoginState.锁定;
            // UnActive blocks login only while RegVer is 1. With verification off, such accounts
            // log in.
            if (state == (int)EnumUserState.UnActive && Public.GetXMLValue("RegVer") == "1") return EnumLoginState.未激活;
            // Counters are updated after loginNum was read, so loginNum holds the count before
            // this login.
            DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_User set LoginTimes=LoginTimes+1,LastLoginTime=getdate(),LastLoginIp=@IP where UserID=@UserID",
                P("@IP", SqlDbType.VarChar, Public.GetClientIP()), P("@UserID", SqlDbType.Int, userId));
            return EnumLoginState.成功;
        }

        public EnumLoginState CheckLogin(int userId, string password, out int loginNum)
        {
            loginNum = 0;
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, "select Password,State,LoginTimes from NT_User where UserID=@UserID", P("@UserID", SqlDbType.Int, userId));
            string pwd = null;
            int state = 0;
            if (dr.Read())
            {
                pwd = dr["Password"].ToString().Trim();
                state = Convert.ToInt32(dr["State"]);
                loginNum = Convert.ToInt32(dr["LoginTimes"]);
            }
            dr.Close();
            // password here is already in stored form and is compared as is, case-insensitively.
            // Unlike Login, UnActive accounts pass, and no login counters change.
            if (pwd == null || !string.Equals(pwd, password, StringComparison.OrdinalIgnoreCase)) return EnumLoginState.NotLogin;
            if (state == (int)EnumUserState.Lock) return EnumLoginState.UIDIsLock;
            return EnumLoginState.LoginOK;
        }

        public Model.UserInfo GetUserInfo(int UserID)
        {
            // An unknown UserID returns an object with only UserID set, not null.
            Model.UserInfo info = new Model.UserInfo();
            info.UserID = UserID;
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, "select a.*,b.FilePath,c.Name as ProvinceName from NT_User a left join NT_Photo b on a.Portrait=b.PhotoID left join NT_Dict_Area c on a.Province=c.ID where a.UserID=@UserID",
                P("@UserID", SqlDbType.Int, UserID));
            if (dr.Read())
            {
                info.Email = dr["Email"].ToString();
                info.Password = dr["Password"].ToString().Trim();
                info.Username = dr["UserName"].ToString();
                info.State = (EnumUserState)Convert.ToInt32(dr["State"]);
                // LastLoginTime keeps its default when the column is null, such as for a member
                // who has never logged in.
                if (dr["LastLoginTime"] != DBNull.Value) info.LastLoginTime = Convert.ToDateTime(dr["LastLoginTime"]);
                info.LastLoginIp = dr["LastLoginIp"].ToString();
                info.LoginTimes = Int(dr["LoginTimes"]);
                info.Province = Int(dr["Province"]);
                info.ProvinceName = dr["ProvinceName"].ToString();
                info.City = Int(dr["City"]);
                info.RegTime = Convert.ToDateTime(dr["RegTime"]);
                info.RegIP = dr["RegIP"].ToString();
                info.Portrait = Int(dr["Portrait"]);
                info.PortraitDir = dr["FilePath"].ToString();
                info.integral = Int(dr["integral"]);
                info.inteyb = Int(dr["inteyb"]);
                info.Click = Int(dr["Click"]);
                info.InviterID = Int(dr["InviterID"]);
            }
            dr.Close();
            return info;
        }

        public UserBasicInfo GetUserBasic(int UserID)
        {
            // As in GetUserInfo, a missing row gives an object with only UserID set.
            UserBasicInfo bi = new UserBasicInfo();
            bi.UserID = UserID;
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, "select * from NT_UserInfo where UserID=@UserID", P("@UserID", SqlDbType.Int, UserID));
            if (dr.Read())
            {
                bi.Sex = Int(dr["Sex"]);
                if (dr["Birthday"] != DBNull.Value) bi.Birthday = Convert.ToDateTime(dr["Birthday"]);
                bi.BirthidayDisplay = Int(dr["BirthidayDisplay"]);
                bi.Constellation = Int(dr["Constellation"]);
                bi.HomeProv = Int(dr["HomeProv"]);
                bi.HomeCity = Int(dr["HomeCity"]);
                bi.Marriage = Int(dr["Marriage"]);
                bi.Vocation = Int(dr["Vocation"]);
                bi.Presetation = dr["Presetation"].ToString();
                bi.Favourite = dr["Favourite"].ToString();
                bi.FavMusics = dr["FavMusics"].ToString();
                bi.FavMovies = dr["FavMovies"].ToString();
                bi.FavBooks = dr["FavBooks"].ToString();
                bi.FavCartoons = dr["FavCartoons"].ToString();
                bi.FavGames = dr["FavGames"].ToString();
                bi.FavSports = dr["FavSports"].ToString();
                bi.FavAdages = dr["FavAdages"].ToString();
                bi.AppreciateMen = dr["AppreciateMen"].ToString();
                bi.QQ = dr["QQ"].ToString();
                bi.MSN = dr["MSN"].ToString();
                bi.GTalk = dr["GTalk"].ToString();
                bi.Skype = dr["Skype"].ToString();
                bi.Mobile = dr["Mobile"].ToString();
                bi.Tel = dr["Tel"].ToString();
                bi.WebSite = dr["WebSite"].ToString();
                bi.Addr = dr["Addr"].ToString();
                bi.QQPrivacy = Int(dr["QQPrivacy"]);
                bi.MSNPrivacy = Int(dr["MSNPrivacy"]);
                bi.GTalkPrivacy = Int(dr["GTalkPrivacy"]);
                bi.SkypePrivacy = Int(dr["SkypePrivacy"]);
                bi.MobilePrivacy = Int(dr["MobilePrivacy"]);
                bi.TelPrivacy = Int(dr["TelPrivacy"]);
                bi.WebSitePrivacy = Int(dr["WebSitePrivacy"]);
                bi.AddrPrivacy = Int(dr["AddrPrivacy"]);
                bi.EmailPrivacy = Int(dr["EmailPrivacy"]);
            }
            dr.Close();
            return bi;
        }

        public UserSettingInfo GetUSetInfo(int UserID)
        {
            object o = DbHelper.ExecuteScalar(CommandType.Text, "select UserID from NT_UserSetting where UserID=@UserID", P("@UserID", SqlDbType.Int, UserID));
            // Only tests whether a settings row exists. A missing row gives null; otherwise the
            // result is an empty UserSettingInfo with no columns copied.
            return o == null ? null : new UserSettingInfo();
        }

        /// <summary>Saves the personal page (sex, birthday, home town, marriage) and the home address.</summary>
        public int SaveBasic(UserBasicInfo ubi, int Province, int City)
        {
            SqlParameter[] parm = {
                P("@UserID", SqlDbType.Int, ubi.UserID), P("@Sex", SqlDbType.Int, ubi.Sex), P("@Birthday", SqlDbType.DateTime, ubi.Birthday),
                P("@BirthidayDisplay", SqlDbType.Int, ubi.BirthidayDisplay), P("@Constellation", SqlDbType.Int, ubi.Constellation),
                P("@HomeProv", SqlDbType.Int, ubi.HomeProv), P("@HomeCity", SqlDbType.Int, ubi.HomeCity), P("@Marriage", SqlDbType.Int, ubi.Marriage),
                P("@Province", SqlDbType.Int, Province), P("@City", SqlDbType.Int, City)
            };
            // Sex goes to both tables, as in Space.UpdateUserInfo, and the new address goes to
            // NT_User. The raw count of the batch is returned.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_UserInfo set Sex=@Sex,Birthday=@Birthday,BirthidayDisplay=@BirthidayDisplay,Constellation=@Constellation,HomeProv=@HomeProv,HomeCity=@HomeCity,Marriage=@Marriage where UserID=@UserID;update NT_User set Province=@Province,City=@City,Sex=@Sex where UserID=@UserID", parm);
        }

        public int SaveEducation(List<UserEducationInfo> listEdu)
        {
            int n = 0;
            // Inserts one row per item with no transaction, so an exception midway keeps the rows
            // already inserted. The sum of insert counts is returned, and an empty list gives 0.
            foreach (UserEducationInfo e in listEdu)
            {
                SqlParameter[] parm = {
                    P("@UserID", SqlDbType.Int, e.UserID), P("@SchoolID", SqlDbType.Int, e.SchoolID), P("@AcademyID", SqlDbType.Int, e.AcademyID),
                    P("@DegreeID", SqlDbType.Int, e.DegreeID), P("@MatriculationYear", SqlDbType.Int, e.MatriculationYear), P("@PostIP", SqlDbType.VarChar, e.PostIP)
                };
                n += DbHelper.ExecuteNonQuery(CommandType.Text, "insert into NT_UserEducation (UserID,SchoolID,AcademyID,DegreeID,MatriculationYear,PostTime,PostIP,IsLock) values (@UserID,@SchoolID,@AcademyID,@DegreeID,@MatriculationYear,getdate(),@PostIP,0)", parm);
            }
            return n;
        }

        public int DelEducation(int ID)
        {
            // Deletes by row ID alone and returns the raw count.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "delete from NT_UserEducation where ID=@ID", P("@ID", SqlDbType.Int, ID));
        }

        public int SaveCareer(List<UserCareerInfo> listCareer)
        {
            int n = 0;
            // When IsStill is 1, leave year and month are stored as NULL, as in
            // Space.AddCareerInfo. Otherwise the flow matches SaveEducation.
            foreach (UserCareerInfo c in listCareer)
            {
                SqlParameter[] parm = {
                    P("@UserID", SqlDbType.Int, c.UserID), P("@Company", SqlDbType.NVarChar, c.Company), P("@Description", SqlDbType.NVarChar, c.Description),
                    P("@JoinYear", SqlDbType.Int, c.JoinYear), P("@JoinMonth", SqlDbType.Int, c.JoinMonth),
                    P("@LeaveYear", SqlDbType.Int, c.IsStill == 1 ? (object)DBNull.Value : c.LeaveYear), P("@LeaveMonth", SqlDbType.Int, c.IsStill == 1 ? (object)DBNull.Value : c.LeaveMonth),
                    P("@IsStill", SqlDbType.Int, c.IsStill), P("@PostIP", SqlDbType.VarChar, c.PostIP)
                };
                n += DbHelper.ExecuteNonQuery(CommandType.Text, "insert into NT_UserCareer (UserID,Company,Description,JoinYear,JoinMonth,LeaveYear,LeaveMonth,IsStill,PostTime,PostIP) values (@UserID,@Company,@Description,@JoinYear,@JoinMonth,@LeaveYear,@LeaveMonth,@IsStill,getdate(),@PostIP)", parm);
            }
            return n;
        }

        public int DelCareer(int ID)
        {
            return DbHelper.ExecuteNonQuery(CommandType.Text, "delete from NT_UserCareer where ID=@ID", P("@ID", SqlDbType.Int, ID));
        }

        /// <summary>Education rows of userid (school and academy names joined); friendid is the viewer, not used for filtering.</summary>
        public DataTable GetEducation(int userid, int friendid)
        {
            // Rows come out with the latest matriculation first. AcademyName is null when the
            // academy id is not in the dictionary.
            return DbHelper.ExecuteTable(CommandType.Text, "select a.ID,a.UserID,a.SchoolID,a.AcademyID,a.DegreeID,a.MatriculationYear,b.SchoolName,c.Name as AcademyName from NT_UserEducation a left join NT_Dict_School b on a.SchoolID=b.ID left join NT_Dict_Academy c on a.AcademyID=c.ID where a.UserID=@UserID order by a.MatriculationYear desc",
                P("@UserID", SqlDbType.Int, userid));
        }

        public DataTable GetCareer(int userid, int friendid)
        {
            return DbHelper.ExecuteTable(CommandType.Text, "select ID,UserID,Company,Description,JoinYear,JoinMonth,LeaveYear,LeaveMonth,IsStill from NT_UserCareer where UserID=@UserID order by JoinYear desc,JoinMonth desc",
                P("@UserID", SqlDbType.Int, userid));
        }

        public UserEducationInfo LastEducInfo(int UserID)
        {
            UserEducationInfo e = new UserEducationInfo();
            e.UserID = UserID;
            // The latest row by MatriculationYear is read, with ties broken by the highest ID. A
            // user with no rows gets an object with only UserID set.
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, "select top 1 SchoolID,AcademyID,DegreeID,MatriculationYear,PostIP from NT_UserEducation where UserID=@UserID order by MatriculationYear desc,ID desc",
                P("@UserID", SqlDbType.Int, UserID));
            if (dr.Read())
            {
                e.SchoolID = Int(dr["SchoolID"]);
                e.AcademyID = Int(dr["AcademyID"]);
                e.DegreeID = Int(dr["DegreeID"]);
                e.MatriculationYear = Int(dr["MatriculationYear"]);
                e.PostIP = dr["PostIP"].ToString();
            }
            dr.Close();
            return e;
        }

        public DictSchoolInfo GetSchoolInfo(int SchoolID)
        {
            DictSchoolInfo s = new DictSchoolInfo();
            // Convert.ToString turns a null or DBNull scalar into an empty string, so an unknown
            // SchoolID gives an empty name rather than an exception.
            s.SchoolName = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, "select SchoolName from NT_Dict_School where ID=@ID", P("@ID", SqlDbType.Int, SchoolID)));
            return s;
        }

        public DictAcademyInfo GetAcademyInfo(int AcademyID)
        {
            DictAcademyInfo a = new DictAcademyInfo();
            a.Name = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, "select Name from NT_Dict_Academy where ID=@ID", P("@ID", SqlDbType.Int, AcademyID)));
            return a;
        }

        /// <summary>
        /// Up to topNum members of one area (f=0: province, f=1: city) other than userId, with portrait, latest mood,
        /// latest job and latest school: UserID,UserName,FilePath,content,time,Company,JoinYear,JoinMonth,LeaveYear,LeaveMonth,
        /// SchlDegreeID,SchlMatriculationYear,SchoolName,SchlAcdName.
        /// </summary>
        public DataTable GetUserByNetwork(int topNum, int networkId, int userId, int f)
        {
            // content and time come from two subqueries with the same ordering on the unique m.ID.
            // Both therefore describe the same latest mood, and both are null for a member without
            // moods.
            string fields = "a.UserID,a.UserName,p.FilePath,"
                + "(select top 1 Content from NT_Mood m where m.UserID=a.UserID order by m.ID desc) as content,"
                + "(select top 1 PostTime from NT_Mood m where m.UserID=a.UserID order by m.ID desc) as time,"
                + "c.Company,c.JoinYear,c.JoinMonth,c.LeaveYear,c.LeaveMonth,"
                + "e.DegreeID as SchlDegreeID,e.MatriculationYear as SchlMatriculationYear,s.SchoolName,ac.Name as SchlAcdName";
            // Each join picks a single career and education row through a top 1 subquery, so a
            // member appears once. Members with neither still appear with nulls.
            string tables = "NT_User a left join NT_Photo p on a.Portrait=p.PhotoID "
                + "left join NT_UserCareer c on c.ID=(select top 1 ID from NT_UserCareer where UserID=a.UserID order by JoinYear desc) "
                + "left join NT_UserEducation e on e.ID=(select top 1 ID from NT_UserEducation where UserID=a.UserID order by MatriculationYear desc) "
                + "left join NT_Dict_School s on e.SchoolID=s.ID left join NT_Dict_Academy ac on e.AcademyID=ac.ID "
                + "where a.UserID<>@UserID and a." + (f == 1 ? "City" : "Province") + "=@ID";
            int rc, pc;
            // Page 1 with page size topNum gives the topNum most recently logged-in members. The
            // record and page counts are discarded.
            return DbHelper.ExecutePage(fields, tables, "a.UserID", "order by a.LastLoginTime desc", 1, topNum, out rc, out pc,
                new SqlParameter[] { P("@UserID", SqlDbType.Int, userId), P("@ID", SqlDbType.Int, networkId) });
        }

        /// <summary>Mails a reset link (NT_RetrievePwd): -2 email not registered, -3 mail failed, else the UserID.</summary>
        public int Retrieve(string email)
        {
            int userId = Int(DbHelper.ExecuteScalar(CommandType.Text, "select UserID from NT_User where Email=@Email", P("@Email", SqlDbType.NVarChar, email)));
            // A missing row leaves userId at 0, which returns -2 before any write.
            if (userId == 0) return -2;
            string code = Rand.Str(11);
            // Each request adds a new row. Earlier unused codes for the same user stay usable in
            // ResetPwd.
            DbHelper.ExecuteNonQuery(CommandType.Text, "insert into NT_RetrievePwd (UserID,Email,Code,PostTime,IsUsed) values (@UserID,@Email,@Code,getdate(),0)",
                P("@UserID", SqlDbType.Int, userId), P("@Email", SqlDbType.NVarChar, email), P("@Code", SqlDbType.VarChar, code));
            try
            {
                EMail mail = EMail.CreateInstance();
                mail.To = email;
                mail.From = UiConfig.SiteName + "<" + EmailConfig.from + ">";
                mail.Subject = UiConfig.SiteName + "密码找回";
                string url = UiConfig.RootUrl + "/ResetPassword.aspx?r=" + code + "&e=" + System.Web.HttpUtility.UrlEncode(email);
                mail.Body = "<a href=\"" + url + "\">" + url + "</a>";
                mail.Send();
            }
            catch (Exception)
            {
                // The reset row is already stored when the mail fails, so its code stays valid.
                return -3;
            }
            return userId;
        }

        /// <summary>1 done, -1 unknown or used code.</summary>
        public int ResetPwd(string newPwd, string code, out int userId, out string userName, out string userPortrait)
        {
            userId = 0; userName = ""; userPortrait = "";
            // Only the code and its unused state are checked here. getRestPwdRecord also ties the
            // code to an email.
            userId = Int(DbHelper.ExecuteScalar(CommandType.Text, "select UserID from NT_RetrievePwd where Code=@Code and IsUsed=0", P("@Code", SqlDbType.VarChar, code)));
            if (userId == 0) return -1;
            // The new password and the used flag change in one batch, so a code works only once.
            // The password is hashed the same way Insert does.
            DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_User set Password=@Password where UserID=@UserID;update NT_RetrievePwd set IsUsed=1 where Code=@Code",
                P("@Password", SqlDbType.VarChar, Input.MD5(newPwd, false)), P("@UserID", SqlDbType.Int, userId), P("@Code", SqlDbType.VarChar, code));
            // Re-reads the account to return the name and portrait path for the caller.
            Model.UserInfo ui = GetUserInfo(userId);
            userName = ui.Username;
            userPortrait = ui.PortraitDir;
            return 1;
        }

        public bool getRestPwdRecord(string r, string email)
        {
            return Int(DbHelper.ExecuteScalar(CommandType.Text, "select count(ID) from NT_RetrievePwd where Code=@Code and Email=@Email and IsUsed=0",
                P("@Code", SqlDbType.VarChar, r), P("@Email", SqlDbType.NVarChar, email))) > 0;
        }

        public PrivacyInfo GetPrivacy(int UserID)
        {
            PrivacyInfo pi = new PrivacyInfo();
            // A user without a settings row gets a PrivacyInfo with its default values.
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, "select * from NT_UserSetting where UserID=@UserID", P("@UserID", SqlDbType.Int, UserID));
            if (dr.Read())
            {
                pi.PrivacySpace = (EnumPrivacy)Int(dr["PrivSpace"]);
                pi.PrivacyFriends = (EnumPrivacy)Int(dr["PrivFriends"]);
                pi.PrivacyMiniBlog = (EnumPrivacy)Int(dr["PrivMiniBlog"]);
                pi.PrivacyShare = (EnumPrivacy)Int(dr["PrivShare"]);
                pi.PrivacyLasso = (EnumPrivacy)Int(dr["PrivLasso"]);
                pi.PrivacyLeaveWord = (EnumPrivacy)Int(dr["PrivLeaveWord"]);
                pi.PrivacyEducate = (EnumPrivacy)Int(dr["PrivEducate"]);
                pi.PrivacyGroup = (EnumPrivacy)Int(dr["PrivGroup"]);
                pi.PrivacyFavourite = (EnumPrivacy)Int(dr["PrivFavourite"]);
                pi.PrivacyMovies = (EnumPrivacy)Int(dr["PrivMovies"]);
                // Each Act flag is true only when the column holds exactly 1.
                pi.ActSecede = Int(dr["ActSecede"]) == 1;
                pi.ActShareComment = Int(dr["ActShareComment"]) == 1;
                pi.ActMovieComment = Int(dr["ActMovieComment"]) == 1;
                pi.ActLogComment = Int(dr["ActLogComment"]) == 1;
                pi.ActLeaveWord = Int(dr["ActLeaveWord"]) == 1;
                pi.ActDeliver = Int(dr["ActDeliver"]) == 1;
                pi.ActPicComment = Int(dr["ActPicComment"]) == 1;
                pi.ActUpdateData = Int(dr["ActUpdateData"]) == 1;
                pi.ActAddFriend = Int(dr["ActAddFriend"]) == 1;
                pi.ActPhotoLasso = Int(dr["ActPhotoLasso"]) == 1;
                if (dr["LastPostTime"] != DBNull.Value) pi.LastPostTime = Convert.ToDateTime(dr["LastPostTime"]);
                pi.LastPostIP = dr["LastPostIP"].ToString();
            }
            dr.Close();
            return pi;
        }

        public int SetPrivacy(int UserID, PrivacyInfo p)
        {
            SqlParameter[] parm = {
                P("@UserID", SqlDbType.Int, UserID),
                P("@PrivSpace", SqlDbType.Int, (int)p.PrivacySpace), P("@PrivFriends", SqlDbType.Int, (int)p.PrivacyFriends),
                P("@PrivMiniBlog", SqlDbType.Int, (int)p.PrivacyMiniBlog), P("@PrivShare", SqlDbType.Int, (int)p.PrivacyShare),
                P("@PrivLasso", SqlDbType.Int, (int)p.PrivacyLasso), P("@PrivLeaveWord", SqlDbType.Int, (int)p.PrivacyLeaveWord),
                P("@PrivEducate", SqlDbType.Int, (int)p.PrivacyEducate), P("@PrivGroup", SqlDbType.Int, (int)p.PrivacyGroup),
                P("@PrivFavourite", SqlDbType.Int, (int)p.PrivacyFavourite), P("@PrivMovies", SqlDbType.Int, (int)p.PrivacyMovies),
                P("@ActSecede", SqlDbType.Int, p.ActSecede ? 1 : 0), P("@ActShareComment", SqlDbType.Int, p.ActShareComment ? 1 : 0),
                P("@ActMovieComment", SqlDbType.Int, p.ActMovieComment ? 1 : 0), P("@ActLogComment", SqlDbType.Int, p.ActLogComment ? 1 : 0),
                P("@ActLeaveWord", SqlDbType.Int, p.ActLeaveWord ? 1 : 0), P("@ActDeliver", SqlDbType.Int, p.ActDeliver ? 1 : 0),
                P("@ActPicComment", SqlDbType.Int, p.ActPicComment ? 1 : 0), P("@ActUpdateData", SqlDbType.Int, p.ActUpdateData ? 1 : 0),
                P("@ActAddFriend", SqlDbType.Int, p.ActAddFriend ? 1 : 0), P("@ActPhotoLasso", SqlDbType.Int, p.ActPhotoLasso ? 1 : 0),
                P("@LastPostIP", SqlDbType.VarChar, p.LastPostIP)
            };
            string set = "PrivSpace=@PrivSpace,PrivFriends=@PrivFriends,PrivMiniBlog=@PrivMiniBlog,PrivShare=@PrivShare,PrivLasso=@PrivLasso,PrivLeaveWord=@PrivLeaveWord,PrivEducate=@PrivEducate,PrivGroup=@PrivGroup,PrivFavourite=@PrivFavourite,PrivMovies=@PrivMovies,"
                + "ActSecede=@ActSecede,ActShareComment=@ActShareComment,ActMovieComment=@ActMovieComment,ActLogComment=@ActLogComment,ActLeaveWord=@ActLeaveWord,ActDeliver=@ActDeliver,ActPicComment=@ActPicComment,ActUpdateData=@ActUpdateData,ActAddFriend=@ActAddFriend,ActPhotoLasso=@ActPhotoLasso,LastPostTime=getdate(),LastPostIP=@LastPostIP";
            // This only updates, so a user without a settings row gets 0. Nothing here inserts
            // one. LastPostTime is set to the server clock.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_UserSetting set " + set + " where UserID=@UserID", parm) > 0 ? 1 : 0;
        }

        /// <summary>Admin edit: name, email, password (already MD5 as sent), state, province, city.</summary>
        public int UpdateUser(Model.UserInfo us, int UserID)
        {
            SqlParameter[] parm = {
                P("@UserName", SqlDbType.NVarChar, us.Username), P("@Email", SqlDbType.NVarChar, us.Email), P("@Password", SqlDbType.VarChar, us.Password),
                P("@State", SqlDbType.Int, (int)us.State), P("@Province", SqlDbType.Int, us.Province), P("@City", SqlDbType.Int, us.City), P("@UserID", SqlDbType.Int, UserID)
            };
            // The password is written as given, already in stored form, and State is stored as its
            // int value. The raw count is returned.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_User set UserName=@UserName,Email=@Email,Password=@Password,State=@State,Province=@Province,City=@City where UserID=@UserID", parm);
        }

        public int UpdateBer(int UserID, int integral, int inteyb, int Click)
        {
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_User set integral=@integral,inteyb=@inteyb,Click=@Click where UserID=@UserID",
                P("@integral", SqlDbType.Int, integral), P("@inteyb", SqlDbType.Int, inteyb), P("@Click", SqlDbType.Int, Click), P("@UserID", SqlDbType.Int, UserID));
        }

        /// <summary>flag 0: delete the account and its data (SollaDor_DelUserSelf); 1: recommend (isRec=1); 2: stop recommending. 1 on success.</summary>
        public int DelUser(int UserID, int flag)
        {
            SqlParameter p = P("@UserID", SqlDbType.Int, UserID);
            if (flag == 0)
            {
                // The procedure's row count is ignored, and 1 is returned whenever the call does
                // not throw.
                DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, "SollaDor_DelUserSelf", p);
                return 1;
            }
            // Flag 1 sets isRec to 1, and any other non-zero flag sets it to 0.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_User set isRec=" + (flag == 1 ? 1 : 0) + " where UserID=@UserID", p) > 0 ? 1 : 0;
        }

        /// <summary>Deletes accounts that never confirmed and never logged in.</summary>
        public int DelUserAll()
        {
            // Settings and info rows are deleted first, then NT_User, all chosen by State 0 with
            // LoginTimes 0. For example, a State 0 member who logged in once is kept. The combined
            // count of the batch is returned.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "delete from NT_UserSetting where UserID in (select UserID from NT_User where State=0 and LoginTimes=0);delete from NT_UserInfo where UserID in (select UserID from NT_User where State=0 and LoginTimes=0);delete from NT_User where State=0 and LoginTimes=0");
        }

        /// <summary>Admin profile edit (system/user/userBase): sex, birthday, zodiac, vocation, home town and contacts in NT_UserInfo.</summary>
        public int UpdateUserBase(UserBasicInfo info)
        {
            SqlParameter[] parm = {
                P("@UserID", SqlDbType.Int, info.UserID), P("@Sex", SqlDbType.Int, info.Sex), P("@Birthday", SqlDbType.DateTime, info.Birthday),
                P("@BirthidayDisplay", SqlDbType.Int, info.BirthidayDisplay), P("@Constellation", SqlDbType.Int, info.Constellation), P("@Vocation", SqlDbType.Int, info.Vocation),
                P("@HomeProv", SqlDbType.Int, info.HomeProv), P("@HomeCity", SqlDbType.Int, info.HomeCity),
                P("@QQ", SqlDbType.NVarChar, info.QQ), P("@MSN", SqlDbType.NVarChar, info.MSN), P("@GTalk", SqlDbType.NVarChar, info.GTalk), P("@Skype", SqlDbType.NVarChar, info.Skype),
                P("@Mobile", SqlDbType.NVarChar, info.Mobile), P("@Tel", SqlDbType.NVarChar, info.Tel), P("@WebSite", SqlDbType.NVarChar, info.WebSite), P("@Addr", SqlDbType.NVarChar, info.Addr)
            };
            // The interests and presentation columns are not part of this statement and keep their
            // values.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_UserInfo set Sex=@Sex,Birthday=@Birthday,BirthidayDisplay=@BirthidayDisplay,Constellation=@Constellation,Vocation=@Vocation,HomeProv=@HomeProv,HomeCity=@HomeCity,QQ=@QQ,MSN=@MSN,GTalk=@GTalk,Skype=@Skype,Mobile=@Mobile,Tel=@Tel,WebSite=@WebSite,Addr=@Addr where UserID=@UserID", parm);
        }

        public int UpdateUserPrivacy(UserBasicInfo ub)
        {
            SqlParameter[] parm = {
                P("@UserID", SqlDbType.Int, ub.UserID), P("@QQPrivacy", SqlDbType.Int, ub.QQPrivacy), P("@MSNPrivacy", SqlDbType.Int, ub.MSNPrivacy),
                P("@GTalkPrivacy", SqlDbType.Int, ub.GTalkPrivacy), P("@SkypePrivacy", SqlDbType.Int, ub.SkypePrivacy), P("@MobilePrivacy", SqlDbType.Int, ub.MobilePrivacy),
                P("@TelPrivacy", SqlDbType.Int, ub.TelPrivacy), P("@WebSitePrivacy", SqlDbType.Int, ub.WebSitePrivacy), P("@AddrPrivacy", SqlDbType.Int, ub.AddrPrivacy),
                P("@EmailPrivacy", SqlDbType.Int, ub.EmailPrivacy)
            };
            // Writes all nine contact-privacy columns at once, so the caller must fill each one.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_UserInfo set QQPrivacy=@QQPrivacy,MSNPrivacy=@MSNPrivacy,GTalkPrivacy=@GTalkPrivacy,SkypePrivacy=@SkypePrivacy,MobilePrivacy=@MobilePrivacy,TelPrivacy=@TelPrivacy,WebSitePrivacy=@WebSitePrivacy,AddrPrivacy=@AddrPrivacy,EmailPrivacy=@EmailPrivacy where UserID=@UserID", parm);
        }

        public DataTable getCareerByID(int id)
        {
            return DbHelper.ExecuteTable(CommandType.Text, "select * from NT_UserCareer where ID=@ID", P("@ID", SqlDbType.Int, id));
        }

        public DataTable getEducationByID(int id)
        {
            return DbHelper.ExecuteTable(CommandType.Text, "select a.*,b.SchoolName,c.Name as AcademyName from NT_UserEducation a left join NT_Dict_School b on a.SchoolID=b.ID left join NT_Dict_Academy c on a.AcademyID=c.ID where a.ID=@ID", P("@ID", SqlDbType.Int, id));
        }

        public int LockEducation(int ID, int value)
        {
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_UserEducation set IsLock=@Value where ID=@ID", P("@Value", SqlDbType.Int, value), P("@ID", SqlDbType.Int, ID));
        }

        /// <summary>flag 1: set IsLock (value 0 lock, 1 unlock); else delete (3 when members use it). 1 when done.</summary>
        public int LockDelArea(int ID, int value, int flag)
        {
            if (flag == 1)
            {
                // value 0 stores IsLock true, and any other value stores false. The Bit parameter
                // carries the bool. Locking always reports 1, even when no row matched.
                DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_Dict_Area set IsLock=@IsLock where ID=@ID", P("@IsLock", SqlDbType.Bit, value == 0), P("@ID", SqlDbType.Int, ID));
                return 1;
            }
            // Deleting is refused with 3 while any member's Province or City is this area.
            if (Int(DbHelper.ExecuteScalar(CommandType.Text, "select count(*) from NT_User where Province=@ID or City=@ID", P("@ID", SqlDbType.Int, ID))) > 0) return 3;
            // Removes the area and its direct children. Deeper levels are not touched.
            DbHelper.ExecuteNonQuery(CommandType.Text, "delete from NT_Dict_Area where ID=@ID or ParentID=@ID", P("@ID", SqlDbType.Int, ID));
            return 1;
        }

        /// <summary>flag 0: add an area under ParentID; else rename area ID. 1 done, 2 the name exists under ParentID, 0 failed.</summary>
        public int UpdateAddArea(int ID, int ParentID, string name, int flag)
        {
            SqlParameter[] parm = { P("@ID", SqlDbType.Int, ID), P("@ParentID", SqlDbType.Int, ParentID), P("@Name", SqlDbType.NVarChar, name) };
            // Names must be unique among the children of ParentID. Excluding ID lets a rename keep
            // its own name, and a clash returns 2 before any write.
            if (Int(DbHelper.ExecuteScalar(CommandType.Text, "select count(*) from NT_Dict_Area where ParentID=@ParentID and Name=@Name and ID<>@ID", parm)) > 0) return 2;
            string sql = flag == 0 ? "insert into NT_Dict_Area (ParentID,Name,IsLock) values (@ParentID,@Name,0)" : "update NT_Dict_Area set Name=@Name where ID=@ID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, parm) > 0 ? 1 : 0;
        }

        /// <summary>Number of areas under ParentID.</summary>
        public int getArea(int ParentID)
        {
            return Int(DbHelper.ExecuteScalar(CommandType.Text, "select count(ID) from NT_Dict_Area where ParentID=@ParentID", P("@ParentID", SqlDbType.Int, ParentID)));
        }

        /// <summary>Invitation by code and mode (NT_FriendInvite); friends = the inviter (UserID → UserName).</summary>
        public InviteInfo GetInviteInfo(string code, EnumFriendInviteMode mode, out Dictionary<string, string> friends)
        {
            friends = new Dictionary<string, string>();
            InviteInfo info = new InviteInfo();
            int inviterId = InviterOf(code, mode);
            // An unknown code throws instead of returning an empty result.
            if (inviterId == 0) throw new Exception("邀请码无效");
            // friends holds one entry mapping the inviter's id, as a string, to their name. In Url
            // mode, info comes back empty.
            friends.Add(inviterId.ToString(), GetUserName(inviterId));
            if (mode == EnumFriendInviteMode.Email)
            {
                IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, "select Invitee,Postscript from NT_FriendInvite where Code=@Code and Method=@Mode",
                    P("@Code", SqlDbType.VarChar, code), P("@Mode", SqlDbType.Int, (int)mode));
                if (dr.Read())
                {
                    info.Invitee = dr["Invitee"].ToString();
                    info.Postscript = dr["Postscript"].ToString();
                }
                dr.Close();
            }
            return info;
        }

        public bool CheckUser(int UserId)
        {
            return Int(DbHelper.ExecuteScalar(CommandType.Text, "select count(UserID) from NT_User where UserID=@UserID", P("@UserID", SqlDbType.Int, UserId))) > 0;
        }

        public int GetUserCity(int UserID)
        {
            return Int(DbHelper.ExecuteScalar(CommandType.Text, "select City from NT_User where UserID=@UserID", P("@UserID", SqlDbType.Int, UserID)));
        }

        public int GetMaxUserID()
        {
            return Int(DbHelper.ExecuteScalar(CommandType.Text, "select max(UserID) from NT_User"));
        }

        /// <summary>After a confirmed registration: gives the inviter the invite points.</summary>
        public void GetInvReg(int UserID)
        {
            int inviter = Int(DbHelper.ExecuteScalar(CommandType.Text, "select InviterID from NT_User where UserID=@UserID", P("@UserID", SqlDbType.Int, UserID)));
            // Credits 100 integral points to the inviter, logged with a fixed text. Nothing
            // happens when InviterID is 0 or missing.
            if (inviter > 0) updateinte(inviter, 100, 0, 0, "邀请好友注册");
        }

        /// <summary>Flag 0: points (integral), 1: inteyb; ifoat 0: add, 1: subtract. Logged in NT_PointHistory.</summary>
        public void updateinte(int UserID, int Point, int Flag, int ifoat, string Content)
        {
            // Flag 1 selects inteyb, and any other flag selects integral. The column name comes
            // from code, and the amount goes in as a parameter.
            string col = Flag == 1 ? "inteyb" : "integral";
            // The history row splits the amount by column. Flag 1 logs GPoint as Point and Point
            // as 0; any other flag logs Point and GPoint 0. For example, Flag 0 with Point 100
            // adds 100 to integral and logs Point 100 and GPoint 0.
            SqlParameter[] parm = {
                P("@UserID", SqlDbType.Int, UserID), P("@Point", SqlDbType.Int, Point), P("@Content", SqlDbType.NVarChar, Content),
                P("@IPoint", SqlDbType.Int, Flag == 1 ? 0 : Point), P("@GPoint", SqlDbType.Int, Flag == 1 ? Point : 0), P("@UTF", SqlDbType.Int, ifoat)
            };
            // ifoat 1 subtracts and any other value adds. The history stores ifoat as UTF with the
            // amount unsigned, and both statements run in one batch.
            DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_User set " + col + "=" + col + (ifoat == 1 ? "-" : "+") + "@Point where UserID=@UserID;"
                + "insert into NT_PointHistory (UserID,Point,GPoint,UTF,Content,CreatTime) values (@UserID,@IPoint,@GPoint,@UTF,@Content,getdate())", parm);
        }

        public IDataReader GetUserPoint(int UserID)
        {
            // Returns an open reader that the caller must close.
            return DbHelper.ExecuteReader(CommandType.Text, "select integral,inteyb from NT_User where UserID=@UserID", P("@UserID", SqlDbType.Int, UserID));
        }

        /// <summary>Point history between sTime and eTime (either may be empty): UTF,Content,Point,GPoint,CreatTime.</summary>
        public DataTable SearchPointHistoryPage(int UserID, string sTime, string eTime, int PageIndex, int PageSize, out int RecordCount, out int PageCount)
        {
            List<SqlParameter> parm = new List<SqlParameter>();
            parm.Add(P("@UserID", SqlDbType.Int, UserID));
            string where = " NT_PointHistory where UserID=@UserID";
            DateTime t;
            // A bound that DateTime.TryParse cannot read, empty included, is left out of the
            // filter.
            if (DateTime.TryParse(sTime, out t)) { where += " and CreatTime>=@sTime"; parm.Add(P("@sTime", SqlDbType.DateTime, t)); }
            // The end bound is eTime plus one day with <, so a date without a time includes that
            // whole day.
            if (DateTime.TryParse(eTime, out t)) { where += " and CreatTime<@eTime"; parm.Add(P("@eTime", SqlDbType.DateTime, t.AddDays(1))); }
            return DbHelper.ExecutePage("ID,UTF,Content,Point,GPoint,CreatTime", where, "ID", "order by ID desc", PageIndex, PageSize, out RecordCount, out PageCount, parm.ToArray());
        }

        public string GetUserName(int userid)
        {
            // A missing user gives an empty string, since Convert.ToString maps null and DBNull to
            // "".
            return Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, "select UserName from NT_User where UserID=@UserID", P("@UserID", SqlDbType.Int, userid)));
        }

        public int GetUserSex(int userid)
        {
            return Int(DbHelper.ExecuteScalar(CommandType.Text, "select Sex from NT_User where UserID=@UserID", P("@UserID", SqlDbType.Int, userid)));
        }

        public string GetUserHeadPic(int userid)
        {
            // The inner join gives no row, and so an empty string, when the member has no portrait
            // photo.
            return Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, "select b.FilePath from NT_User a inner join NT_Photo b on a.Portrait=b.PhotoID where a.UserID=@UserID", P("@UserID", SqlDbType.Int, userid)));
        }

        /// <summary>Removes one member's "ad closed" record of this type (NT_UserAdv, IsComm 0).</summary>
        public int DelUserAdv(int UserID, string Type)
        {
            // Only IsComm 0 rows are removed. DelUserCommAdv removes IsComm 1 rows, and DelAllAdv
            // removes both kinds for every member.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "delete from NT_UserAdv where UserID=@UserID and AdvType=@Type and IsComm=0", P("@UserID", SqlDbType.Int, UserID), P("@Type", SqlDbType.NVarChar, Type));
        }

        public int DelAllAdv(string Type)
        {
            return DbHelper.ExecuteNonQuery(CommandType.Text, "delete from NT_UserAdv where AdvType=@Type", P("@Type", SqlDbType.NVarChar, Type));
        }

        public int DelUserCommAdv(int UserID, string Type)
        {
            return DbHelper.ExecuteNonQuery(CommandType.Text, "delete from NT_UserAdv where UserID=@UserID and AdvType=@Type and IsComm=1", P("@UserID", SqlDbType.Int, UserID), P("@Type", SqlDbType.NVarChar, Type));
        }

        /// <summary>Makes the new member and the member who invited them (InviterID) friends: 1 done, -1 no inviter or already friends.</summary>
        public int InserDefaultFriend(int UserID)
        {
            SqlParameter[] parm = { P("@UserID", SqlDbType.Int, UserID) };
            // Returns InviterID only when the inviter is not already in this user's friend list. A
            // null InviterID makes the not in test fail, so no row comes back.
            int friend = Int(DbHelper.ExecuteScalar(CommandType.Text, "select InviterID from NT_User where UserID=@UserID and InviterID not in (select FriendID from NT_Friend where UserID=@UserID)", parm));
            if (friend <= 0) return -1;
            SqlParameter[] p2 = { P("@UserID", SqlDbType.Int, UserID), P("@FriendID", SqlDbType.Int, friend) };
            // Both directions are inserted in one batch, as InviterRegister does. Only this user's
            // direction was checked above.
            DbHelper.ExecuteNonQuery(CommandType.Text, "insert into NT_Friend (UserID,FriendID) values (@UserID,@FriendID);insert into NT_Friend (UserID,FriendID) values (@FriendID,@UserID)", p2);
            return 1;
        }
    }
}
