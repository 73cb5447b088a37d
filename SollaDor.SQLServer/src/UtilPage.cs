/*
 * Paged list queries are built from fixed SQL pieces and handed to DbHelper.ExecutePage, which
 * also returns the record and page counts. GetPage looks up a page code in a static,
 * case-insensitive table of fields, from-and-where text, key column and order clause, then turns
 * the caller's conditions into SqlParameters, using Value to shape LIKE patterns. GetUserPage
 * builds its own where text from the member-search filters over the same search columns and
 * tables. GetMinPage forwards to one table entry. The SQL text comes only from the constants and
 * literals here; caller values reach the query only as parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// Paged lists of the list pages. A page code names one query (fields, from+where, pk, order); the
    /// caller's condition names (@UserID, @key…) are its SQL parameters.
    /// </summary>
    public class UtilPage : DbBase, IUtilPage
    {
        private const string Friends = "(select FriendID from NT_Friend where UserID=@UserID)";
        /// <summary>
        /// Correlated column: the newest unlocked mood (highest m.ID) of each row's user. It refers
        /// to the outer alias b, so it only fits queries that alias NT_User as b.
        /// </summary>
        private const string MoodCol = "(select top 1 Content from NT_Mood m where m.UserID=b.UserID and m.IsLock=0 order by m.ID desc) as Mood";
        private const string ShareCols = "a.ID,a.UserID,a.Title,a.Description,a.ShareType,a.URL,a.CaseID,a.PostTime,a.Comments,b.UserName";
        /// <summary>
        /// Already ends in a where clause, so each page that extends it appends text starting with
        /// " and".
        /// </summary>
        private const string ShareFrom = "NT_Share a inner join NT_User b on a.UserID=b.UserID where a.IsLock=0";
        /// <summary>
        /// ReplayCount counts the rows whose ParentID points at each message, so every listed
        /// message carries its number of replies.
        /// </summary>
        private const string GbookCols = "a.ID,a.SendID,a.RecID,a.ParentID,a.Content,a.PostTime,a.isPub,b.UserName,c.Name,(select count(*) from NT_Gbook r where r.ParentID=a.ID) as ReplayCount";
        /// <summary>
        /// Ends in "where ", so each Gbook page must append a bare condition. The left joins keep
        /// messages whose sender has no NT_User row or no area, with nulls in UserName and Name.
        /// </summary>
        private const string GbookFrom = "NT_Gbook a left join NT_User b on a.SendID=b.UserID left join NT_Dict_Area c on b.Province=c.ID where ";
        private const string TopicCols = "a.ID,a.GroupID,a.UserID,a.Topic,a.Replys,a.PostTime,a.LastPostTime,a.LastPoster,a.TopNum,a.State,b.UserName";
        private const string AskCols = "a.ID,a.Title,a.UserID,a.ClassID,a.isClose,a.IsJinji,a.jiFen,a.Click,a.CreatTime,c.ClassName";
        /// <summary>
        /// Limits the list to top-level (ParentID=0), unlocked questions and ends in a where
        /// clause; extensions start with " and".
        /// </summary>
        private const string AskFrom = "NT_ask a left join NT_askClass c on a.ClassID=c.ID where a.ParentID=0 and a.IsLock=0";
        private const string MovieCols = "a.MovieID,a.Title,a.Director,a.Billing,a.YearOnShow,a.Score,a.PosterFile,a.Hits,a.Comment,a.Comments,a.Seen,a.Wanna,a.Wonna,a.UserID,a.SortID,a.CreatTime";
        private const string MovieOfFriends = "NT_Movie a where a.MovieID in (select MovieID from NT_MovieComment where Score<>-3 and UserID in " + Friends + ")";
        private const string PosterCols = "ID,MovieID,UserID,FileName,PostTime,isLock";
        /// <summary>
        /// Style 120 of convert gives yyyy-mm-dd hh:mi:ss, so varchar(10) keeps only the yyyy-mm-dd
        /// date part of Birthday.
        /// </summary>
        private const string SearchCols = "a.UserID,a.UserName,a.Province,a.City,p.Name,c.Sex,convert(varchar(10),c.Birthday,120) as Birthday,c.BirthidayDisplay,c.Favourite,d.FilePath as Photo";
        /// <summary>
        /// Ends in "where ", so it needs a condition after it. GetUserPage starts its condition
        /// with "1=1" for that reason.
        /// </summary>
        private const string SearchFrom = "NT_User a left join NT_UserInfo c on a.UserID=c.UserID left join NT_Dict_Area p on a.Province=p.ID left join NT_Photo d on a.Portrait=d.PhotoID where ";
        private const string MemberCols = "a.UserID,a.UserName,a.Email,a.State,a.RegTime,a.RegIP,a.LastLoginTime,a.LastLoginIp,a.LoginTimes,a.integral,a.isRec,a.Province,a.City,p.Name as ProvinceName";
        /// <summary>
        /// Has no where clause, so pages that filter it append text starting with " where".
        /// </summary>
        private const string MemberFrom = "NT_User a left join NT_Dict_Area p on a.Province=p.ID";
        private const string GiftCols = "a.ID,a.GName,a.Picture,a.UseNumber,a.isLock,a.point,a.Content,a.ClassID,c.CName";
        private const string GiftFrom = "NT_Gift a left join NT_GiftClass c on a.ClassID=c.ID";
        private const string AppCols = "a.AppID,a.AppName,a.Description,a.CreationTime,a.UserID,a.IsLock,a.ToAdmin,a.Url,a.Icon,a.[Type],a.Hot,a.IsSys,b.UserName";
        private const string AppFrom = "App_App a left join NT_User b on a.UserID=b.UserID";
        private const string PhotoCols = "a.PhotoID,a.AlbumID,a.UploadUser,a.Description,a.Views,a.FileSize,a.IsCover,a.IsLock,a.Comments,a.PostTime,a.FilePath,a.PhotoType,b.UserName";
        private const string PhotoFrom = "NT_Photo a left join NT_User b on a.UploadUser=b.UserID";
        private const string PhotoOrder = "order by case when @order='Views' then a.Views end desc,case when @order='Comments' then a.Comments end desc,case when @order='FileSize' then a.FileSize end desc,a.PhotoID desc";
        private const string AlbumCols = "a.AlbumID,a.UserID,a.Title,a.Description,a.ImagesCount,a.CreateTime,a.Privacy,a.GroupID,b.UserName";
        private const string AlbumFrom = "NT_Album a left join NT_User b on a.UserID=b.UserID";
        private const string AlbumOrder = "order by case when @order='ImagesCount' then a.ImagesCount end desc,a.AlbumID desc";
        private const string GroupCols = "a.GroupID,a.GroupName,a.UserID,a.Members,a.Bulletin,a.Portrait,a.Publicity,a.State,a.PostTime,a.isRec,b.UserName";
        private const string GroupFrom = "NT_UserGroup a left join NT_User b on a.UserID=b.UserID";
        private const string AreaCols = "a.ID,a.ParentID,a.Name,a.IsLock,f.Name as ParentName";
        private const string AreaFrom = "NT_Dict_Area a left join NT_Dict_Area f on a.ParentID=f.ID";
        /// <summary>
        /// It must be static readonly, not const, because an int concatenated into a string is not
        /// a constant expression. It must also stay above Pages, since static initializers run in
        /// textual order and Pages reads it while being built.
        /// </summary>
        private static readonly string PublicOnly = " and a.Privacy=" + (int)EnumPrivacy.Public;

        /// <summary>page code → { fields, from [where], pk, order }</summary>
        private static readonly Dictionary<string, string[]> Pages = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "Album_View", new[] { "PhotoID,AlbumID,UploadUser,FilePath,Description,IsCover,PhotoType,Views,Comments,PostTime", "NT_Photo where AlbumID=@AlbumID and PhotoType=1 and IsLock=0", "PhotoID", "order by PhotoID desc" } },
            { "Album_Head_View", new[] { "PhotoID,AlbumID,UploadUser,FilePath,Description,IsCover,PhotoType,Views,Comments,PostTime", "NT_Photo where UploadUser=@UserID and PhotoType=0", "PhotoID", "order by PhotoID desc" } },
            { "PhotoCommentList", new[] { "a.ID,a.PhotoID,a.UserID,a.Content,a.PostTime,a.CommentID,b.UserName", "NT_PhotoComment a inner join NT_User b on a.UserID=b.UserID where a.PhotoID=@PhotoID and a.IsLock=0", "a.ID", "order by a.ID" } },
            { "FriendLasso_List", new[] { "a.ID,a.PhotoID,a.UserID,a.FriendID,a.PostTime", "NT_PhotoLasso a where a.IsLock=0 and a.FriendID in " + Friends, "a.ID", "order by a.PostTime desc" } },
            { "Group_Album_List", new[] { "AlbumID,UserID,Title,Description,ImagesCount,CreateTime,Privacy,GroupID", "NT_Album where GroupID=@GroupID", "AlbumID", "order by AlbumID desc" } },
            { "Friend_Album_List_All_Index", new[] { "a.AlbumID,a.UserID,a.Title,a.ImagesCount,a.CreateTime,b.UserName", "NT_Album a inner join NT_User b on a.UserID=b.UserID where 1=1" + PublicOnly, "a.AlbumID", "order by a.AlbumID desc" } },

            { "friend_invite", new[] { "a.ID,a.Invitee,a.Method,a.Reply,a.InviteeID,a.PostTime,a.ReplyTime,b.UserName", "NT_FriendInvite a left join NT_User b on a.InviteeID=b.UserID where a.UserID=@UserID and a.Reply=@Reply", "a.ID", "order by a.ID desc" } },
            { "Friend_Request", new[] { "a.ID,a.Sender as UserID,a.CorrespondInfo,a.PostTime,b.UserName", "NT_Request a inner join NT_User b on a.Sender=b.UserID where a.RequestType=1 and a.Receiver=@Receiver and a.isLock=0 and a.isDel=0 and a.ReplyResult=0", "a.ID", "order by a.ID desc" } },
            { "OnlineFriend_aspx", new[] { "b.UserID,b.UserName,(select max(LastTime) from NT_OnlineUser o where o.UserID=b.UserID) as LastTime," + MoodCol, "NT_User b where b.UserID in " + Friends + " and b.UserID in (select UserID from NT_OnlineUser)", "b.UserID", "order by b.UserID" } },
            { "GetVisitList_Out_aspx", new[] { "a.ID,b.UserID,b.UserName,a.LastVisitTime," + MoodCol, "NT_visit a inner join NT_User b on a.MasterID=b.UserID where a.VisitorID=@UserID", "a.ID", "order by a.LastVisitTime desc" } },
            { "GetSFriendList_aspx", new[] { "b.UserID,b.UserName," + MoodCol, "NT_User b where b.UserID in (select FriendID from NT_Friend where UserID in " + Friends + ") and b.UserID<>@UserID and b.UserID not in " + Friends, "b.UserID", "order by b.UserID desc" } },
            { "Friend_Index_Rec_aspx", new[] { "a.UserID,a.UserName", "NT_User a where a.isRec=1", "a.UserID", "order by a.UserID desc" } },
            { "Friend_Index_Hot_aspx", new[] { "a.UserID,a.UserName", "NT_User a", "a.UserID", "order by a.Click desc,a.UserID desc" } },
            { "Friend_Index_GG_aspx", new[] { "a.UserID,a.UserName", "NT_User a inner join NT_UserInfo c on a.UserID=c.UserID where c.Sex=1", "a.UserID", "order by a.UserID desc" } },
            { "Friend_Index_MM_aspx", new[] { "a.UserID,a.UserName", "NT_User a inner join NT_UserInfo c on a.UserID=c.UserID where c.Sex=0", "a.UserID", "order by a.UserID desc" } },
            { "Friend_Index_JF_aspx", new[] { "a.UserID,a.UserName", "NT_User a", "a.UserID", "order by a.integral desc,a.UserID desc" } },
            { "Friend_Index_HY_aspx", new[] { "a.UserID,a.UserName", "NT_User a", "a.UserID", "order by a.LoginTimes desc,a.UserID desc" } },
            { "Search_Name_User", new[] { SearchCols, SearchFrom + "a.UserName like @key", "a.UserID", "order by a.UserID desc" } },

            { "User_share_index_all", new[] { ShareCols, ShareFrom, "a.ID", "order by a.ID desc" } },
            { "User_share_index_Friend", new[] { ShareCols, ShareFrom + " and a.UserID in " + Friends, "a.ID", "order by a.ID desc" } },
            { "User_share_index_UserID", new[] { ShareCols, ShareFrom + " and a.UserID=@UserID", "a.ID", "order by a.ID desc" } },
            { "User_share_index_my", new[] { ShareCols, ShareFrom + " and a.UserID=@UserID", "a.ID", "order by a.ID desc" } },

            { "leaveword_aspx", new[] { GbookCols, GbookFrom + "a.RecID=@Receiver and a.ParentID=0", "a.ID", "order by a.ID desc" } },
            { "leaveword_manage_aspx", new[] { GbookCols, GbookFrom + "((a.SendID=@Receiver and a.RecID=-1) or (a.SendID=-1 and a.RecID=@Receiver))", "a.ID", "order by a.ID desc" } },
            { "manageGbook_aspx", new[] { GbookCols, GbookFrom + "a.RecID=-1", "a.ID", "order by a.ID desc" } },
            { "leaveword_record_aspx", new[] { GbookCols, GbookFrom + "((a.SendID=@SendID and a.RecID=@Receiver) or (a.SendID=@Receiver and a.RecID=@SendID))", "a.ID", "order by a.ID desc" } },
            { "Notice_aspx", new[] { "a.ID,a.Sender,a.Receiver,a.Content,a.Correspond,a.MsgType,a.IsRead,a.PostTime,b.UserName", "NT_Notice a left join NT_User b on a.Sender=b.UserID where a.Receiver=@Receiver and a.IsDel=0", "a.ID", "order by a.ID desc" } },
            { "Mailinfo_aspx", new[] { "a.ID,a.Sender,a.Receiver,a.Title,a.Content,a.PostTime,a.isRead,b.UserName", "NT_Mail a left join NT_User b on a.Sender=b.UserID where (a.ID=@TopicID or a.TopicID=@TopicID)", "a.ID", "order by a.ID" } },
            { "MailInbox_aspx", new[] { "a.ID,a.Title,a.PostTime,b.UserID,b.UserName", "NT_MailInbox x inner join NT_Mail a on x.LetterID=a.ID left join NT_User b on b.UserID=(case when a.Sender=@UserID then a.Receiver else a.Sender end) where x.UserID=@UserID", "x.ID", "order by x.ID desc" } },
            { "MailOutbox_aspx", new[] { "a.ID,a.Title,a.PostTime,b.UserID,b.UserName", "NT_MailOutbox x inner join NT_Mail a on x.LetterID=a.ID left join NT_User b on b.UserID=(case when a.Sender=@UserID then a.Receiver else a.Sender end) where x.UserID=@UserID", "x.ID", "order by x.ID desc" } },

            { "GroupDiscuss_aspx", new[] { TopicCols, "NT_GroupDiscuss a inner join NT_User b on a.UserID=b.UserID where a.GroupID=@GroupID and a.BelongTopic=0 and a.State<>3", "a.ID", "order by a.TopNum desc,a.ID desc" } },
            { "DyanGroup_aspx", new[] { TopicCols + ",g.GroupName", "NT_GroupDiscuss a inner join NT_User b on a.UserID=b.UserID inner join NT_UserGroup g on a.GroupID=g.GroupID where a.BelongTopic=0 and a.State<>3 and a.GroupID in (select GroupID from NT_GroupMember where UserID=@UserID and Grade<3)", "a.ID", "order by a.ID desc" } },
            { "GroupDiscussInfo_aspx", new[] { "a.ID,a.GroupID,a.UserID,a.UserID as UID,a.Topic,a.Content,a.PostTime,a.LastModifyTime,a.ReplyTack,a.SeriesNum,a.State,b.UserName,c.FilePath,d.Name", "NT_GroupDiscuss a inner join NT_User b on a.UserID=b.UserID left join NT_Photo c on b.Portrait=c.PhotoID left join NT_Dict_Area d on b.Province=d.ID where (a.ID=@ID or a.BelongTopic=@ID)", "a.ID", "order by a.ID" } },
            { "GroupMember_aspx", new[] { "a.ID,a.GroupID,a.UserID,a.UserID as UID,a.Grade,a.JoinTime,b.UserName,c.FilePath", "NT_GroupMember a inner join NT_User b on a.UserID=b.UserID left join NT_Photo c on b.Portrait=c.PhotoID where a.GroupID=@GroupID and a.Grade<3", "a.ID", "order by a.Grade,a.ID" } },
            { "Group_Index_Rec_aspx", new[] { "GroupID,GroupName,Portrait,Bulletin,Members,UserID", "NT_UserGroup where isRec=1", "GroupID", "order by GroupID desc" } },

            { "BlogList_Index_Rec_aspx", new[] { "a.ID,a.UserID,a.Title,a.PostTime,a.Comments,a.Reads,b.UserName", "NT_Blog a inner join NT_User b on a.UserID=b.UserID where a.isRec=1 and a.IsLock=0" + PublicOnly, "a.ID", "order by a.ID desc" } },
            { "BlogList_Index_Hot_aspx", new[] { "a.ID,a.UserID,a.Title,a.Content,a.PostTime,a.Comments,a.Reads,b.UserName", "NT_Blog a inner join NT_User b on a.UserID=b.UserID where a.IsLock=0" + PublicOnly, "a.ID", "order by a.Reads desc,a.ID desc" } },
            { "BlogList_Friend_aspx", new[] { "a.ID,a.UserID,a.Title,a.PostTime,a.Comments,a.Reads,b.UserName", "NT_Blog a inner join NT_User b on a.UserID=b.UserID where a.IsLock=0 and a.Privacy<>" + (int)EnumPrivacy.OnlyMySelf + " and a.UserID in " + Friends, "a.ID", "order by a.ID desc" } },
            { "mood_all_ram", new[] { "a.ID,a.UserID,a.Content,a.PostTime,b.UserName,(select count(*) from NT_MoodComment c where c.MiniBlogID=a.ID) as cc", "NT_Mood a inner join NT_User b on a.UserID=b.UserID where a.IsLock=0", "a.ID", "order by a.ID desc" } },
            { "News_ALL_aspx", new[] { "ID,Title,Content,Pic,ClassID,CreatTime,click", "NT_News where IsLock=0", "ID", "order by ID desc" } },

            { "ask_all_aspx", new[] { AskCols, AskFrom, "a.ID", "order by a.ID desc" } },
            { "ask_all_key_aspx", new[] { AskCols, AskFrom + " and a.Title like @key", "a.ID", "order by a.ID desc" } },
            { "ask_all_class_aspx", new[] { AskCols, AskFrom + " and (a.ClassID=@ClassID or a.ClassID in (select ID from NT_askClass where ParentID=@ClassID))", "a.ID", "order by a.ID desc" } },
            { "ask_my_aspx", new[] { AskCols, AskFrom + " and a.UserID=@UserID", "a.ID", "order by a.ID desc" } },
            { "ask_friend_aspx", new[] { AskCols, AskFrom + " and a.UserID in " + Friends, "a.ID", "order by a.ID desc" } },
            { "ask_unclose_aspx", new[] { AskCols, AskFrom + " and a.isClose=0", "a.ID", "order by a.ID desc" } },
            { "ask_isclose_aspx", new[] { AskCols, AskFrom + " and a.isClose=1", "a.ID", "order by a.ID desc" } },
            { "ask_ji_aspx", new[] { AskCols, AskFrom + " and a.IsJinji=1 and a.isClose=0", "a.ID", "order by a.ID desc" } },

            { "MovieList_my_aspx", new[] { MovieCols, "NT_Movie a where a.MovieID in (select MovieID from NT_MovieComment where Score<>-3 and UserID=@UserID)", "a.MovieID", "order by a.MovieID desc" } },
            { "MovieList_1_aspx", new[] { MovieCols, MovieOfFriends, "a.MovieID", "order by a.MovieID desc" } },
            { "MovieList_2_aspx", new[] { MovieCols, MovieOfFriends + " and a.MovieID in (select MovieID from NT_MovieSort where SortID=@s)", "a.MovieID", "order by a.MovieID desc" } },
            { "MovieList_all_aspx", new[] { MovieCols, "NT_Movie a", "a.MovieID", "order by a.MovieID desc" } },
            { "MovieList_all1_aspx", new[] { MovieCols, "NT_Movie a where a.MovieID in (select MovieID from NT_MovieSort where SortID=@s)", "a.MovieID", "order by a.MovieID desc" } },
            { "MovieList_Director_aspx", new[] { MovieCols, "NT_Movie a where a.Director like @Key", "a.MovieID", "order by a.MovieID desc" } },
            { "MovieList_Billing_aspx", new[] { MovieCols, "NT_Movie a where a.Billing like @Key", "a.MovieID", "order by a.MovieID desc" } },
            { "MovieList_YearOnShow_aspx", new[] { MovieCols, "NT_Movie a where cast(a.YearOnShow as varchar(10)) like @Key", "a.MovieID", "order by a.MovieID desc" } },
            { "MovieList_Key1_aspx", new[] { MovieCols, "NT_Movie a where a.Title like @Key", "a.MovieID", "order by a.MovieID desc" } },
            { "movieList_aspx", new[] { MovieCols, "NT_Movie a", "a.MovieID", "order by a.MovieID desc" } },
            { "MovieList_C_aspx", new[] { MovieCols, "NT_Movie a where a.MovieID in (select MovieID from NT_MovieSort where SortID=@C)", "a.MovieID", "order by a.MovieID desc" } },
            { "MovieList_Key_aspx", new[] { MovieCols, "NT_Movie a where a.Title like @Key", "a.MovieID", "order by a.MovieID desc" } },
            { "moviepiclist_aspx", new[] { PosterCols, "NT_MoviePoster where MovieID=@MovieID", "ID", "order by ID desc" } },
            { "moviepiclist_u_aspx", new[] { PosterCols, "NT_MoviePoster where MovieID=@MovieID and isLock=0", "ID", "order by ID desc" } },

            { "HelpList_aspx", new[] { "ID,SN,Title,CreatTime", "NT_Help", "ID", "order by SN,ID" } },
            { "Search_HelpList_aspx", new[] { "ID,SN,Title,CreatTime", "NT_Help where Title like @SN", "ID", "order by SN,ID" } },
            { "MyAppList_aspx", new[] { "a.AppID,a.AppName,a.Description,a.Icon,a.MidIcon,a.Url,a.[Type],a.Hot,a.IsSys,u.CreationTime", "App_UserApp u inner join App_App a on u.AppID=a.AppID where u.UserID=@UserID", "u.ID", "order by u.ID desc" } },

            { "UserList_u_aspx", new[] { MemberCols, MemberFrom, "a.UserID", "order by a.UserID desc" } },
            { "UserList_aspx", new[] { MemberCols, MemberFrom + " where a.State=@s", "a.UserID", "order by a.UserID desc" } },
            { "UserList_Name_aspx", new[] { MemberCols, MemberFrom + " where a.UserName like @Key and (@s=10 or a.State=@s)", "a.UserID", "order by a.UserID desc" } },
            { "Gift_m_aspx", new[] { GiftCols, GiftFrom, "a.ID", "order by a.ID desc" } },
            { "Gift_mc_aspx", new[] { GiftCols, GiftFrom + " where a.ClassID=@C", "a.ID", "order by a.ID desc" } },
            { "manageAppList_aspx", new[] { AppCols, AppFrom, "a.AppID", "order by a.AppID desc" } },
            { "manageTypeAppList_aspx", new[] { AppCols, AppFrom + " where a.[Type]=@ctype", "a.AppID", "order by a.AppID desc" } },
            { "manageSearchAppList_aspx", new[] { AppCols, AppFrom + " where a.AppName like '%'+@likekey+'%'", "a.AppID", "order by a.AppID desc" } },
            { "devRequest_aspx", new[] { "a.ID,a.UserID,a.CreationTime,a.Enabled,b.UserName,b.Email", "App_Developer a left join NT_User b on a.UserID=b.UserID", "a.ID", "order by a.ID desc" } },
            { "devAppList_aspx", new[] { "a.AppID,a.AppName,a.Description,a.Url,a.CreationTime", "App_App a where a.UserID=@UserID", "a.AppID", "order by a.AppID desc" } },
            { "managePhotoList_aspx", new[] { PhotoCols, PhotoFrom, "a.PhotoID", PhotoOrder } },
            { "managePhotoList_key_aspx", new[] { PhotoCols, PhotoFrom + " where a.Description like @key or b.UserName like @key", "a.PhotoID", PhotoOrder } },
            { "manageAlbumList_aspx", new[] { AlbumCols, AlbumFrom, "a.AlbumID", AlbumOrder } },
            { "manageAlbumlist_key_aspx", new[] { AlbumCols, AlbumFrom + " where a.Title like @key or b.UserName like @key", "a.AlbumID", AlbumOrder } },
            { "managegrouplist_aspx", new[] { GroupCols, GroupFrom, "a.GroupID", "order by a.GroupID desc" } },
            { "managegrouplist_Key_aspx", new[] { GroupCols, GroupFrom + " where a.GroupName like @Key", "a.GroupID", "order by a.GroupID desc" } },
            { "AreaList_aspx", new[] { AreaCols, AreaFrom, "a.ID", "order by a.ParentID,a.ID" } },
            { "Search_AreaList_aspx", new[] { AreaCols, AreaFrom + " where a.Name like @Name", "a.ID", "order by a.ParentID,a.ID" } },
            { "VocationList_aspx", new[] { "ID,Name,IsLock", "NT_Dict_Vocation", "ID", "order by ID" } },
            { "Search_VocationList_aspx", new[] { "ID,Name,IsLock", "NT_Dict_Vocation where Name like @Name", "ID", "order by ID" } },
        };

        public DataTable GetPage(string pageCode, int pageIndex, int pageSize, out int recordCount, out int pageCount, params SqlConditionInfo[] conditions)
        {
            // Throws KeyNotFoundException for an unknown code. Codes match ignoring case, and
            // entries in Pages must stay unique ignoring case, or building the table throws when
            // the type initializes.
            string[] q = Pages[pageCode];
            // Collected as DbParameter so the list can go straight into ExecutePage's parameter
            // array.
            List<DbParameter> parms = new List<DbParameter>();
            // An explicit null passed for the params array arrives here as a null array, not an
            // empty one.
            if (conditions != null)
            {
                // A caller may pass one condition variable that is null (system/app/index with no filter).
                foreach (SqlConditionInfo c in conditions)
                {
                    // Null entries are skipped. Every other entry becomes one parameter whose
                    // value passes through Value, so its LIKE wildcards are added here and not in
                    // the SQL text.
                    if (c != null) parms.Add(new SqlParameter(c.ParamName, Value(c)));
                }
            }
            // The table entry's four parts go in the fixed order fields, from-and-where, key
            // column, order clause, the same order GetUserPage uses.
            return DbHelper.ExecutePage(q[0], q[1], q[2], q[3], pageIndex, pageSize, out recordCount, out pageCount, parms.ToArray());
        }

        /// <summary>Blur 1/2/3 makes the LIKE pattern '%v', 'v%', '%v%' (as Util.GetStr), sent as the parameter value.</summary>
        private static object Value(SqlConditionInfo c)
        {
            // Wildcards are added to the value itself, which the SQL compares with LIKE.
            // "manageSearchAppList_aspx" already wraps @likekey in '%' in its SQL, so its
            // condition should use a Blur that leaves the value plain.
            switch (c.Blur)
            {
                // Ends-with match: "ab" becomes "%ab".
                case 1:
                    return "%" + c.ParamValue;
                // Starts-with match: "ab" becomes "ab%".
                case 2:
                    return c.ParamValue + "%";
                // Contains match: "ab" becomes "%ab%".
                case 3:
                    return "%" + c.ParamValue + "%";
            }
            // Any other Blur, 0 included, sends the value unchanged, as needed for equality
            // conditions such as @UserID.
            return c.ParamValue;
        }

        /// <summary>
        /// Member search: pr/city 0 = any, beginYear/endyear = birth years (0 = open), sex 2 = any, tx 1 = with a portrait.
        /// </summary>
        public DataTable GetUserPage(int pr, int city, int beginYear, int endyear, int sex, int tx, int PageIndex, int PageSize, out int RecordCount, out int PageCount, params SqlConditionInfo[] SqlCondition)
        {
            // Starts as "1=1" because SearchFrom ends in "where ". Each filter can then append "
            // and …", and with no filters the query is still valid.
            string where = "1=1";
            // Grows in step with where: each parameter is added together with the condition that
            // names it.
            List<DbParameter> parms = new List<DbParameter>();
            // Local helper that closes over where and parms, keeping each condition text and its
            // parameter together.
            void And(string sql, string name, object value)
            {
                where += " and " + sql;
                parms.Add(new SqlParameter(name, value));
            }
            // Zero or a negative value for pr or city adds no filter, so any province or city
            // matches.
            if (pr > 0) And("a.Province=@pr", "@pr", pr);
            if (city > 0) And("a.City=@city", "@city", city);
            // The lower bound is January 1 of beginYear, inclusive.
            if (beginYear > 0) And("c.Birthday>=@begin", "@begin", new DateTime(beginYear, 1, 1));
            // The upper bound is January 1 of the next year, exclusive. beginYear 1980 and endyear
            // 1985 give Birthday >= 1980-01-01 and < 1986-01-01, so all of 1985 is included. Years
            // that fall outside DateTime's 1–9999 range make the constructor throw.
            if (endyear > 0) And("c.Birthday<@end", "@end", new DateTime(endyear + 1, 1, 1));
            // Every sex value but 2 is matched literally against c.Sex.
            if (sex != 2) And("c.Sex=@sex", "@sex", sex);
            // Needs no parameter: a fixed test for a set Portrait. Any tx other than 1 leaves
            // portraits unfiltered.
            if (tx == 1) where += " and a.Portrait>0";
            // The key column and order are fixed, so results come newest member first, with the
            // same columns as "Search_Name_User".
            return DbHelper.ExecutePage(SearchCols, SearchFrom + where, "a.UserID", "order by a.UserID desc", PageIndex, PageSize, out RecordCount, out PageCount, parms.ToArray());
        }

        /// <summary>Moods (mini blog), newest first: the mood_all_ram list.</summary>
        public DataTable GetMinPage(int PageIndex, int PageSize, out int RecordCount, out int PageCount, params SqlConditionInfo[] SqlCondition)
        {
            // Passes the conditions through unchanged. The mood_all_ram entry names no parameters,
            // so the page runs the same with none.
            return GetPage("mood_all_ram", PageIndex, PageSize, out RecordCount, out PageCount, SqlCondition);
        }
    }
}
