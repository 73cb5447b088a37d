-- SollaDor schema (SQL Server). Needs a case-insensitive collation. Batches separated by GO.
-- Load order into an empty database: schema.sql, procs.sql, seed.sql.

CREATE TABLE NT_AdminLog (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Action int NULL DEFAULT 0,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL
)
GO
CREATE TABLE NT_Admin (
    AdminID int IDENTITY(1,1) PRIMARY KEY,
    LoginName nvarchar(50) NOT NULL,
    TrueName nvarchar(50) NOT NULL DEFAULT '',
    Password nvarchar(32) NOT NULL DEFAULT '',
    State int NOT NULL DEFAULT 5,
    LastLoginTime datetime NULL,
    LastLoginIP varchar(15) NULL,
    LoginTimes int NULL DEFAULT 0
)
GO
CREATE TABLE NT_User (
    UserID int IDENTITY(1,1) PRIMARY KEY,
    UserName nvarchar(50) NOT NULL DEFAULT '',
    Email nvarchar(100) NULL DEFAULT '',
    Password nvarchar(32) NULL DEFAULT '',
    State int NOT NULL DEFAULT 0,
    VerifyCode varchar(50) NULL,
    LastLoginTime datetime NULL,
    LastLoginIp varchar(15) NULL,
    LoginTimes int NOT NULL DEFAULT 0,
    Province int NOT NULL DEFAULT 0,
    City int NULL DEFAULT 0,
    RegTime datetime NOT NULL DEFAULT getdate(),
    RegIP varchar(15) NULL,
    Portrait int NULL,
    integral int NULL DEFAULT 0,
    inteyb int NULL DEFAULT 0,
    Click int NULL DEFAULT 0,
    InviterID int NULL DEFAULT 0,
    isRec int NULL DEFAULT 0,
    Sex int NULL DEFAULT 0
)
GO
CREATE TABLE NT_UserInfo (
    UserID int NOT NULL PRIMARY KEY,
    Sex int NULL DEFAULT 0,
    Birthday datetime NULL,
    BirthidayDisplay int NULL DEFAULT 0,
    Constellation int NULL DEFAULT 0,
    HomeProv int NULL DEFAULT 0,
    HomeCity int NULL DEFAULT 0,
    Vocation int NULL DEFAULT 0,
    Marriage int NULL DEFAULT 0,
    Addr nvarchar(200) NULL,
    AddrPrivacy int NULL DEFAULT 0,
    QQ nvarchar(50) NULL,
    QQPrivacy int NULL DEFAULT 0,
    MSN nvarchar(50) NULL,
    MSNPrivacy int NULL DEFAULT 0,
    GTalk nvarchar(50) NULL,
    GTalkPrivacy int NULL DEFAULT 0,
    Mobile nvarchar(50) NULL,
    MobilePrivacy int NULL DEFAULT 0,
    Tel nvarchar(50) NULL,
    TelPrivacy int NULL DEFAULT 0,
    Skype nvarchar(50) NULL,
    SkypePrivacy int NULL DEFAULT 0,
    WebSite nvarchar(200) NULL,
    WebSitePrivacy int NULL DEFAULT 0,
    EmailPrivacy int NULL DEFAULT 0,
    Favourite nvarchar(500) NULL,
    FavMovies nvarchar(500) NULL,
    FavMusics nvarchar(500) NULL,
    FavBooks nvarchar(500) NULL,
    FavGames nvarchar(500) NULL,
    FavCartoons nvarchar(500) NULL,
    FavSports nvarchar(500) NULL,
    FavAdages nvarchar(500) NULL,
    AppreciateMen nvarchar(500) NULL,
    Presetation nvarchar(1000) NULL
)
GO
CREATE TABLE NT_UserSetting (
    UserID int NOT NULL PRIMARY KEY,
    PrivSpace int NULL DEFAULT 0,
    PrivFriends int NULL DEFAULT 0,
    PrivLeaveWord int NULL DEFAULT 0,
    PrivMiniBlog int NOT NULL DEFAULT 0,
    PrivEducate int NULL DEFAULT 0,
    PrivFavourite int NULL DEFAULT 0,
    PrivGroup int NULL DEFAULT 0,
    PrivLasso int NULL DEFAULT 0,
    PrivMovies int NULL DEFAULT 0,
    PrivShare int NULL DEFAULT 0,
    ActAddFriend int NULL DEFAULT 1,
    ActDeliver int NULL DEFAULT 1,
    ActLeaveWord int NULL DEFAULT 1,
    ActLogComment int NULL DEFAULT 1,
    ActMovieComment int NULL DEFAULT 1,
    ActPhotoLasso int NULL DEFAULT 1,
    ActPicComment int NULL DEFAULT 1,
    ActSecede int NULL DEFAULT 1,
    ActShareComment int NULL DEFAULT 1,
    ActUpdateData int NULL DEFAULT 1,
    LastPostTime datetime NULL DEFAULT getdate(),
    LastPostIP varchar(15) NULL
)
GO
CREATE TABLE NT_UserEducation (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    DegreeID int NULL DEFAULT 0,
    SchoolID int NULL DEFAULT 0,
    AcademyID int NULL DEFAULT 0,
    MatriculationYear int NULL DEFAULT 0,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL,
    IsLock int NULL DEFAULT 0
)
GO
CREATE TABLE NT_UserCareer (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    Company nvarchar(100) NULL,
    Description nvarchar(500) NULL,
    IsStill bit NOT NULL DEFAULT 0,
    JoinYear int NULL DEFAULT 0,
    JoinMonth int NULL DEFAULT 0,
    LeaveYear int NULL DEFAULT 0,
    LeaveMonth int NULL DEFAULT 0,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL,
    IsLock int NULL DEFAULT 0
)
GO
CREATE TABLE NT_PointHistory (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    Point int NULL DEFAULT 0,
    GPoint int NULL DEFAULT 0,
    UTF int NULL DEFAULT 0,
    Content nvarchar(200) NULL,
    CreatTime datetime NULL DEFAULT getdate()
)
GO
CREATE TABLE NT_RetrievePwd (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    Email nvarchar(100) NULL,
    Code varchar(50) NOT NULL,
    PostTime datetime NULL DEFAULT getdate(),
    IsUsed int NULL DEFAULT 0
)
GO
CREATE TABLE NT_UserAdv (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    AdvType nvarchar(50) NOT NULL,
    IsComm int NULL DEFAULT 0,
    PostTime datetime NULL DEFAULT getdate()
)
GO
CREATE TABLE NT_SpareEmail (
    Id int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    Email nvarchar(100) NULL,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP char(15) NULL
)
GO
CREATE TABLE NT_EmailNotify (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    ItemID int NULL DEFAULT 0,
    Announce bit NOT NULL DEFAULT 0,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP char(15) NULL
)
GO
CREATE TABLE NT_visit (
    ID int IDENTITY(1,1) PRIMARY KEY,
    MasterID int NOT NULL,
    VisitorID int NOT NULL,
    LastVisitTime datetime NOT NULL DEFAULT getdate()
)
GO
CREATE TABLE NT_OnlineUser (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    UserName nvarchar(50) NULL,
    LastIP nvarchar(18) NULL,
    LastURL nvarchar(256) NULL,
    LastTime datetime NULL DEFAULT getdate()
)
GO

-- dictionaries
CREATE TABLE NT_Dict_Area (
    ID int IDENTITY(1,1) PRIMARY KEY,
    ParentID int NOT NULL DEFAULT 0,
    Name nvarchar(50) NOT NULL,
    IsLock bit NOT NULL DEFAULT 0
)
GO
CREATE TABLE NT_Dict_Vocation (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Name nvarchar(50) NOT NULL,
    IsLock bit NOT NULL DEFAULT 0
)
GO
CREATE TABLE NT_Dict_Constellation (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Name nvarchar(20) NOT NULL
)
GO
CREATE TABLE NT_Dict_Degree (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Name nvarchar(20) NOT NULL
)
GO
CREATE TABLE NT_Dict_School (
    ID int IDENTITY(1,1) PRIMARY KEY,
    SchoolName nvarchar(100) NOT NULL,
    AreaID int NULL DEFAULT 0,
    DegreeID int NULL DEFAULT 0,
    IsLock bit NOT NULL DEFAULT 0
)
GO
CREATE TABLE NT_Dict_Academy (
    ID int IDENTITY(1,1) PRIMARY KEY,
    SchoolID int NOT NULL,
    Name nvarchar(100) NOT NULL,
    IsLock bit NOT NULL DEFAULT 0
)
GO

-- friends, requests, invitations, notices
CREATE TABLE NT_Friend (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    FriendID int NULL,
    ClassID int NULL DEFAULT 0,
    PostTime datetime NULL DEFAULT getdate()
)
GO
CREATE TABLE NT_FriendClass (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    CName nvarchar(50) NULL,
    PostTime datetime NULL DEFAULT getdate()
)
GO
CREATE TABLE NT_Request (
    ID int IDENTITY(1,1) PRIMARY KEY,
    RequestType int NULL DEFAULT 1,
    Sender int NULL DEFAULT 0,
    Receiver int NULL,
    isLock int NULL DEFAULT 0,
    isDel int NULL DEFAULT 0,
    ReplyResult int NULL DEFAULT 0,
    ReplyDetail nvarchar(200) NULL,
    ReplyTime datetime NULL,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL,
    CorrespondInfo int NULL DEFAULT 0
)
GO
CREATE TABLE NT_FriendInvite (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    Invitee nvarchar(100) NULL,
    Code varchar(50) NULL,
    Postscript nvarchar(500) NULL,
    Method int NULL DEFAULT 1,
    Reply int NULL DEFAULT 0,
    InviteeID int NULL DEFAULT 0,
    PostTime datetime NULL DEFAULT getdate(),
    ReplyTime datetime NULL
)
GO
CREATE TABLE NT_Notice (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Sender int NOT NULL DEFAULT 0,
    Receiver int NOT NULL DEFAULT 0,
    Content nvarchar(200) NOT NULL DEFAULT '',
    Correspond int NULL,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP nvarchar(18) NULL,
    MsgType int NULL DEFAULT 0,
    IsLock int NULL DEFAULT 0,
    IsDel int NULL DEFAULT 0,
    IsRead int NULL DEFAULT 0
)
GO
CREATE TABLE NT_Dyn (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    bUserID int NULL DEFAULT 0,
    cID int NULL DEFAULT 0,
    dynType varchar(50) NULL,
    CreatTime datetime NULL DEFAULT getdate(),
    Descript nvarchar(500) NULL,
    infoarr nvarchar(100) NULL,
    AppID int NULL DEFAULT 0
)
GO
CREATE TABLE NT_Greet (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    FriendID int NULL,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP char(15) NULL,
    IsRead tinyint NULL DEFAULT 0,
    gType int NULL DEFAULT 0,
    IsPub tinyint NULL DEFAULT 0,
    poketo nvarchar(50) NULL DEFAULT '',
    pokefrom nvarchar(50) NULL DEFAULT ''
)
GO

-- mail
CREATE TABLE NT_Mail (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Sender int NULL,
    Receiver int NULL,
    Title nvarchar(50) NULL,
    Content nvarchar(1000) NULL,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL,
    TopicID int NULL DEFAULT 0,
    IsReply int NULL DEFAULT 0,
    LtType int NULL DEFAULT 0,
    RelativeID int NULL DEFAULT 0,
    isRead int NULL DEFAULT 0
)
GO
CREATE TABLE NT_MailInbox (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    LetterID int NULL,
    IsRead int NULL DEFAULT 0
)
GO
CREATE TABLE NT_MailOutbox (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    LetterID int NULL
)
GO

-- guestbook, notepad
CREATE TABLE NT_Gbook (
    ID int IDENTITY(1,1) PRIMARY KEY,
    SendID int NULL,
    RecID int NULL,
    ParentID int NULL DEFAULT 0,
    Content nvarchar(200) NULL,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL,
    IsLock int NULL DEFAULT 0,
    isPub int NULL DEFAULT 0
)
GO
CREATE TABLE NT_NotePad (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    Content nvarchar(2000) NULL,
    LastPostTime datetime NULL,
    LastPostIP nvarchar(15) NULL,
    IsLock bit NOT NULL DEFAULT 0,
    Title nvarchar(50) NULL,
    TXTime datetime NULL
)
GO
CREATE TABLE NT_SysNotepad (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    Content nvarchar(200) NULL,
    PostTime datetime NULL,
    PostIP varchar(15) NULL,
    ReplyContent nvarchar(200) NULL,
    Replier int NULL DEFAULT 0,
    ReplyTime datetime NULL,
    ReplyIP varchar(15) NULL
)
GO

-- blog, mood
CREATE TABLE NT_Blog (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NOT NULL,
    Title nvarchar(40) NULL,
    Content nvarchar(max) NULL,
    PicPath nvarchar(255) NULL,
    PostTime datetime NOT NULL DEFAULT getdate(),
    PostIP nvarchar(50) NULL,
    Privacy int NOT NULL DEFAULT 0,
    IsLock tinyint NULL DEFAULT 0,
    Comments int NOT NULL DEFAULT 0,
    LastModTime datetime NULL,
    Reads int NOT NULL DEFAULT 0,
    isRec int NULL DEFAULT 0
)
GO
CREATE TABLE NT_BlogDraft (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NOT NULL,
    Title nvarchar(40) NULL,
    Content nvarchar(max) NULL,
    PicPath nvarchar(255) NULL,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP nvarchar(50) NULL,
    Privacy int NOT NULL DEFAULT 0,
    IsLock tinyint NULL DEFAULT 0,
    LastModTime datetime NULL
)
GO
CREATE TABLE NT_BlogComment (
    ID int IDENTITY(1,1) PRIMARY KEY,
    BlogID int NOT NULL,
    UserID int NOT NULL,
    Content nvarchar(300) NULL,
    PostTime datetime NOT NULL DEFAULT getdate(),
    PostIP nvarchar(50) NULL,
    IsLock tinyint NULL DEFAULT 0,
    CommentID int NULL DEFAULT 0
)
GO
CREATE TABLE NT_BlogFoot (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    BlogID int NULL,
    Date datetime NULL DEFAULT getdate()
)
GO
CREATE TABLE NT_Mood (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    Content nvarchar(1000) NOT NULL DEFAULT '',
    PostTime datetime NOT NULL DEFAULT getdate(),
    PostIP nvarchar(15) NULL,
    IsLock bit NOT NULL DEFAULT 0,
    mType nvarchar(20) NULL,
    isRec int NULL DEFAULT 0,
    Comments int NULL DEFAULT 0
)
GO
CREATE TABLE NT_MoodComment (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Commentator int NOT NULL,
    MiniBlogID int NOT NULL,
    Content nvarchar(100) NULL,
    CommentID int NULL DEFAULT 0,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP nvarchar(15) NULL,
    isLock bit NOT NULL DEFAULT 0
)
GO

-- album, photo
CREATE TABLE NT_Album (
    AlbumID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    Title nvarchar(50) NULL,
    Description nvarchar(255) NULL,
    ImagesCount int NULL DEFAULT 0,
    CreateTime datetime NULL DEFAULT getdate(),
    Privacy int NULL DEFAULT 0,
    GroupID int NULL DEFAULT 0
)
GO
CREATE TABLE NT_Photo (
    PhotoID int IDENTITY(1,1) PRIMARY KEY,
    AlbumID int NULL DEFAULT 0,
    UploadUser int NULL,
    Description nvarchar(1000) NULL,
    Views int NULL DEFAULT 0,
    FileSize int NULL DEFAULT 0,
    State int NULL DEFAULT 0,
    IsCover bit NOT NULL DEFAULT 0,
    Comments int NULL DEFAULT 0,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL,
    IsLock bit NOT NULL DEFAULT 0,
    PhotoType int NULL DEFAULT 1,
    Width int NULL DEFAULT 0,
    Height int NULL DEFAULT 0,
    FilePath nvarchar(255) NOT NULL DEFAULT ''
)
GO
CREATE TABLE NT_PhotoComment (
    ID int IDENTITY(1,1) PRIMARY KEY,
    PhotoID int NULL,
    UserID int NULL,
    Content nvarchar(1000) NULL,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP nvarchar(15) NULL,
    IsLock bit NOT NULL DEFAULT 0,
    CommentID int NULL DEFAULT 0
)
GO
CREATE TABLE NT_PhotoLasso (
    ID int IDENTITY(1,1) PRIMARY KEY,
    PhotoID int NULL,
    UserID int NULL,
    FriendID int NULL,
    PosX int NULL DEFAULT 0,
    PosY int NULL DEFAULT 0,
    PosW int NULL DEFAULT 0,
    PosH int NULL DEFAULT 0,
    IsLock int NULL DEFAULT 0,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL
)
GO

-- share
CREATE TABLE NT_Share (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    Title nvarchar(50) NOT NULL DEFAULT '',
    Description nvarchar(1000) NOT NULL DEFAULT '',
    ShareType int NULL DEFAULT 0,
    URL nvarchar(200) NOT NULL DEFAULT '',
    CaseID int NULL DEFAULT 0,
    IsLock bit NOT NULL DEFAULT 0,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL,
    Comments int NULL DEFAULT 0,
    Privacy int NULL DEFAULT 0,
    FriendIDGroup nvarchar(500) NULL
)
GO
CREATE TABLE NT_ShareComment (
    ID int IDENTITY(1,1) PRIMARY KEY,
    ShareID int NULL,
    UserID int NULL,
    Content nvarchar(255) NULL,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL,
    IsLock tinyint NULL DEFAULT 0
)
GO

-- vote
CREATE TABLE NT_Vote (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Title nvarchar(100) NULL,
    Intro nvarchar(200) NULL,
    UserID int NULL,
    AddTime datetime NULL DEFAULT getdate(),
    Mode int NULL DEFAULT 0,
    EndTime datetime NULL,
    JCnt int NULL DEFAULT 0,
    VCnt int NULL DEFAULT 0,
    IsFriend int NULL DEFAULT 0
)
GO
CREATE TABLE NT_VoteOption (
    ID int IDENTITY(1,1) PRIMARY KEY,
    VoteID int NULL,
    OptionName nvarchar(100) NULL,
    Cnt int NULL DEFAULT 0
)
GO
CREATE TABLE NT_ToVote (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    VoteID int NULL,
    OptionID nvarchar(3000) NULL,
    Content nvarchar(200) NULL
)
GO
CREATE TABLE NT_DisVote (
    ID int IDENTITY(1,1) PRIMARY KEY,
    VoteID int NULL,
    UserID int NULL
)
GO
CREATE TABLE NT_VoteComm (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    VoteID int NULL,
    Content nvarchar(200) NULL,
    PID int NULL DEFAULT 0,
    AddTime datetime NULL DEFAULT getdate()
)
GO

-- gift
CREATE TABLE NT_GiftClass (
    ID int IDENTITY(1,1) PRIMARY KEY,
    CName nvarchar(50) NULL
)
GO
CREATE TABLE NT_Gift (
    ID int IDENTITY(1,1) PRIMARY KEY,
    GName nvarchar(20) NULL,
    Picture nvarchar(30) NULL,
    UseNumber int NULL DEFAULT 0,
    isLock tinyint NULL DEFAULT 0,
    point int NULL DEFAULT 0,
    Content nvarchar(200) NULL,
    ClassID int NULL DEFAULT 0
)
GO
CREATE TABLE NT_GiftUser (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    SendUserID int NULL,
    gID int NULL,
    pType tinyint NULL DEFAULT 0,
    Content nvarchar(200) NULL,
    CreatTime datetime NULL DEFAULT getdate(),
    isDel int NULL DEFAULT 0
)
GO

-- movie
CREATE TABLE NT_Movie (
    MovieID int IDENTITY(1,1) PRIMARY KEY,
    Title nvarchar(50) NULL,
    Director nvarchar(255) NULL,
    Billing nvarchar(255) NULL,
    YearOnShow int NULL DEFAULT 0,
    Gut nvarchar(4000) NULL,
    Comments int NULL DEFAULT 0,
    Seen int NULL DEFAULT 0,
    Wanna int NULL DEFAULT 0,
    Wonna int NULL DEFAULT 0,
    Score int NULL DEFAULT 0,
    PosterFile nvarchar(255) NULL,
    zt_dy nvarchar(50) NULL,
    zt_dy1 nvarchar(50) NULL,
    zt_url nvarchar(max) NULL,
    zt_url1 nvarchar(max) NULL,
    Hits int NULL DEFAULT 0,
    UserID int NULL DEFAULT 0,
    CreatTime datetime NULL DEFAULT getdate(),
    Comment int NULL DEFAULT 0,
    SortID int NULL DEFAULT 0
)
GO
CREATE TABLE NT_MovieComment (
    ID int IDENTITY(1,1) PRIMARY KEY,
    MovieID int NOT NULL,
    UserID int NULL,
    Score int NULL DEFAULT 0,
    Comment nvarchar(255) NOT NULL DEFAULT '',
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL
)
GO
CREATE TABLE NT_MoviePoster (
    ID int IDENTITY(1,1) PRIMARY KEY,
    MovieID int NULL,
    UserID int NULL,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL,
    FileName nvarchar(255) NULL,
    isLock tinyint NULL DEFAULT 0
)
GO
CREATE TABLE NT_MovieSort (
    ID int IDENTITY(1,1) PRIMARY KEY,
    SortName nvarchar(50) NULL,
    MovieID int NULL,
    SortID int NULL,
    PostTime datetime NULL,
    PostIP varchar(15) NULL,
    CreatorID int NULL
)
GO
CREATE TABLE NT_MovieURL (
    ID int IDENTITY(1,1) PRIMARY KEY,
    MovieID int NULL,
    UserID int NULL,
    MovieName nvarchar(50) NULL,
    MovieURL nvarchar(300) NULL,
    isLock tinyint NULL DEFAULT 0,
    CreatTime datetime NULL DEFAULT getdate()
)
GO

-- ask
CREATE TABLE NT_askClass (
    ID int IDENTITY(1,1) PRIMARY KEY,
    ClassName nvarchar(50) NULL,
    ParentID int NULL DEFAULT 0
)
GO
CREATE TABLE NT_ask (
    ID int IDENTITY(1,1) PRIMARY KEY,
    ClassID int NOT NULL DEFAULT 0,
    Click int NOT NULL DEFAULT 0,
    Content nvarchar(2000) NOT NULL DEFAULT '',
    CreatTime datetime NULL DEFAULT getdate(),
    isClose tinyint NULL DEFAULT 0,
    IsJinji tinyint NULL DEFAULT 0,
    IsLock tinyint NULL DEFAULT 0,
    jiFen int NOT NULL DEFAULT 0,
    ParentID int NOT NULL DEFAULT 0,
    Pic nvarchar(50) NULL,
    Tag nvarchar(100) NULL,
    Title nvarchar(100) NULL,
    UserID int NOT NULL,
    isBest tinyint NULL DEFAULT 0
)
GO

-- bill
CREATE TABLE NT_Bill (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    bName nvarchar(30) NULL,
    btype tinyint NULL DEFAULT 0,
    bmoney money NULL DEFAULT 0,
    ClassID int NULL DEFAULT 0,
    fID int NULL DEFAULT 0,
    Content nvarchar(150) NULL,
    isPub tinyint NULL DEFAULT 0,
    CreatTime datetime NULL DEFAULT getdate(),
    isLock tinyint NULL DEFAULT 0,
    BillTime datetime NULL
)
GO
CREATE TABLE NT_BillClass (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    className nvarchar(30) NULL
)
GO
CREATE TABLE NT_BillFamily (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    fName nvarchar(30) NULL
)
GO
CREATE TABLE NT_BillComment (
    ID int IDENTITY(1,1) PRIMARY KEY,
    bID int NOT NULL,
    UserID int NULL DEFAULT 0,
    Title nvarchar(100) NOT NULL DEFAULT '',
    Content nvarchar(300) NULL,
    CreatTime datetime NULL DEFAULT getdate()
)
GO

-- group
CREATE TABLE NT_UserGroup (
    GroupID int IDENTITY(1,1) PRIMARY KEY,
    GroupName nvarchar(15) NULL,
    UserID int NULL,
    Members int NULL DEFAULT 0,
    Bulletin nvarchar(255) NULL,
    NetWork int NULL DEFAULT 0,
    Portrait nvarchar(255) NULL,
    Publicity int NULL DEFAULT 0,
    State int NULL DEFAULT 0,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL,
    isRec int NULL DEFAULT 0
)
GO
CREATE TABLE NT_GroupMember (
    ID int IDENTITY(1,1) PRIMARY KEY,
    GroupID int NULL,
    UserID int NULL,
    JoinTime datetime NULL DEFAULT getdate(),
    Grade int NULL DEFAULT 2
)
GO
CREATE TABLE NT_GroupDiscuss (
    ID int IDENTITY(1,1) PRIMARY KEY,
    GroupID int NULL,
    UserID int NULL,
    Topic nvarchar(40) NULL,
    Content nvarchar(max) NULL,
    DiscussType int NULL DEFAULT 0,
    BelongTopic int NULL DEFAULT 0,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL,
    LastPostTime datetime NULL,
    LastPostIP varchar(15) NULL,
    LastPoster int NULL,
    Replys int NULL DEFAULT 0,
    State int NULL DEFAULT 0,
    LastModifyTime datetime NULL,
    LastModifyIP varchar(15) NULL,
    ReplyID int NULL,
    ReplyTack nvarchar(100) NULL,
    SeriesNum int NULL,
    TopNum int NULL DEFAULT 0
)
GO
CREATE TABLE NT_GroupInvite (
    ID int IDENTITY(1,1) PRIMARY KEY,
    GroupID int NULL,
    UserID int NULL,
    JoinUserID int NULL,
    Response int NULL DEFAULT 0,
    InviteFlag int NULL DEFAULT 1,
    Postscript nvarchar(200) NULL,
    PostTime datetime NULL DEFAULT getdate(),
    PostIP varchar(15) NULL,
    RespTime datetime NULL,
    RespIP varchar(15) NULL
)
GO

-- news, help, space templates
CREATE TABLE NT_NewsClass (
    ID int IDENTITY(1,1) PRIMARY KEY,
    ClassName nvarchar(50) NULL,
    ParentID int NULL DEFAULT 0
)
GO
CREATE TABLE NT_News (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Title nvarchar(50) NULL,
    Content nvarchar(max) NULL,
    UserID int NULL DEFAULT 0,
    ClassID int NULL DEFAULT 0,
    CreatTime datetime NULL DEFAULT getdate(),
    IsLock tinyint NULL DEFAULT 0,
    click int NULL DEFAULT 0,
    IsSys tinyint NULL DEFAULT 0,
    IP nvarchar(15) NULL,
    shareNum int NULL DEFAULT 0,
    Pic nvarchar(100) NULL
)
GO
CREATE TABLE NT_NewsComment (
    ID int IDENTITY(1,1) PRIMARY KEY,
    NewsID int NULL,
    Content nvarchar(200) NULL,
    UserID int NULL,
    ParentID int NULL DEFAULT 0,
    IP nvarchar(15) NULL,
    CreatTime datetime NULL DEFAULT getdate()
)
GO
CREATE TABLE NT_Help (
    ID int IDENTITY(1,1) PRIMARY KEY,
    SN nvarchar(50) NULL DEFAULT '',
    ClassID int NULL DEFAULT 0,
    Title nvarchar(100) NOT NULL DEFAULT '',
    Content nvarchar(max) NULL,
    SortNum int NULL DEFAULT 0,
    CreatTime datetime NULL DEFAULT getdate()
)
GO
CREATE TABLE NT_SpaceTemplate (
    ID int IDENTITY(1,1) PRIMARY KEY,
    TName nvarchar(50) NOT NULL DEFAULT '',
    TPath nvarchar(100) NOT NULL DEFAULT '',
    TPicture nvarchar(255) NULL,
    CreatTime datetime NULL DEFAULT getdate(),
    IsLock int NULL DEFAULT 0,
    IPoint int NULL DEFAULT 0,
    GPoint int NULL DEFAULT 0,
    isBG int NULL DEFAULT 0,
    UserID int NULL DEFAULT 0,
    UserNumber int NULL DEFAULT 0
)
GO

-- app platform
CREATE TABLE App_App (
    AppID int IDENTITY(1,1) PRIMARY KEY,
    AppName nvarchar(200) NOT NULL DEFAULT '',
    Description nvarchar(500) NULL,
    CreationTime datetime NOT NULL DEFAULT getdate(),
    UserID int NOT NULL DEFAULT 0,
    IsLock int NOT NULL DEFAULT 0,
    Url nvarchar(500) NOT NULL DEFAULT '',
    Icon nvarchar(100) NOT NULL DEFAULT '',
    Type int NOT NULL DEFAULT 0,
    Hot int NOT NULL DEFAULT 0,
    MidIcon nvarchar(100) NOT NULL DEFAULT '',
    BigIcon nvarchar(100) NOT NULL DEFAULT '',
    IsSys int NOT NULL DEFAULT 0,
    AppKey varchar(15) NULL,
    ToAdmin tinyint NULL,
    Mobile nvarchar(30) NULL,
    Tel nvarchar(20) NULL,
    Email nvarchar(50) NULL
)
GO
CREATE TABLE App_UserApp (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    AppID int NULL,
    CreationTime datetime NULL DEFAULT getdate()
)
GO
CREATE TABLE App_Developer (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NULL,
    CreationTime datetime NULL DEFAULT getdate(),
    Enabled int NULL DEFAULT 0
)
GO
CREATE TABLE App_Activity (
    ActiveID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NOT NULL,
    Content nvarchar(500) NOT NULL DEFAULT '',
    CreationTime datetime NOT NULL DEFAULT getdate(),
    AppID int NOT NULL,
    Params nvarchar(300) NULL
)
GO
