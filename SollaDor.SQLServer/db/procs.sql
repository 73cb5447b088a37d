-- SollaDor stored procedures (SQL Server). Batches separated by GO.
-- No SET NOCOUNT ON: callers of ExecuteNonQuery test the row count.

-- Notepad / Dict / GBook
CREATE PROCEDURE SollaDor_DelNote
    @UserID int,
    @NoteID int
AS
DELETE FROM NT_NotePad WHERE ID = @NoteID AND UserID = @UserID
GO
CREATE PROCEDURE SollaDor_GetParentCity
    @cid int
AS
SELECT ParentID FROM NT_Dict_Area WHERE ID = @cid
GO
CREATE PROCEDURE SollaDor_GetRepayBook
    @UserID int,
    @ParentID int
AS
SELECT a.ID, a.SendID, a.RecID, b.UserName, a.PostTime, a.Content,
    (SELECT count(*) FROM NT_Gbook c WHERE c.ParentID = a.ID) AS ReplayCount
FROM NT_Gbook a LEFT JOIN NT_User b ON a.SendID = b.UserID
WHERE a.ParentID = @ParentID AND a.IsLock = 0
ORDER BY a.ID
GO

-- ram (top lists); @By 0 = latest, 1 = recommended
CREATE PROCEDURE SollaDor_TopUser
    @TN int,
    @Num int,
    @ProID int,
    @UserID int,
    @Sex int
AS
BEGIN
    IF @TN = 1
        SELECT UserID, UserName, Province, City, FilePath FROM (
            SELECT a.UserID, a.UserName, a.Province, a.City, c.FilePath,
                ROW_NUMBER() OVER(ORDER BY a.integral DESC, a.UserID DESC) AS rn
            FROM NT_User a LEFT JOIN NT_UserInfo b ON a.UserID = b.UserID
                LEFT JOIN NT_Photo c ON a.Portrait = c.PhotoID
            WHERE a.State <> 0 AND a.UserID <> @UserID
                AND (@ProID = 0 OR a.Province = @ProID) AND (@Sex = -1 OR b.Sex = @Sex)) t
        WHERE rn <= @Num ORDER BY rn
    ELSE IF @TN = 2
        SELECT UserID, UserName, Province, City, FilePath FROM (
            SELECT a.UserID, a.UserName, a.Province, a.City, c.FilePath,
                ROW_NUMBER() OVER(ORDER BY a.Click DESC, a.UserID DESC) AS rn
            FROM NT_User a LEFT JOIN NT_UserInfo b ON a.UserID = b.UserID
                LEFT JOIN NT_Photo c ON a.Portrait = c.PhotoID
            WHERE a.State <> 0 AND a.UserID <> @UserID
                AND (@ProID = 0 OR a.Province = @ProID) AND (@Sex = -1 OR b.Sex = @Sex)) t
        WHERE rn <= @Num ORDER BY rn
    ELSE IF @TN = 3
        SELECT UserID, UserName, Province, City, FilePath FROM (
            SELECT a.UserID, a.UserName, a.Province, a.City, c.FilePath,
                ROW_NUMBER() OVER(ORDER BY a.UserID DESC) AS rn
            FROM NT_User a LEFT JOIN NT_UserInfo b ON a.UserID = b.UserID
                LEFT JOIN NT_Photo c ON a.Portrait = c.PhotoID
            WHERE a.State <> 0 AND a.UserID <> @UserID AND a.isRec = 1
                AND (@ProID = 0 OR a.Province = @ProID) AND (@Sex = -1 OR b.Sex = @Sex)) t
        WHERE rn <= @Num ORDER BY rn
    ELSE
        SELECT UserID, UserName, Province, City, FilePath FROM (
            SELECT a.UserID, a.UserName, a.Province, a.City, c.FilePath,
                ROW_NUMBER() OVER(ORDER BY a.UserID DESC) AS rn
            FROM NT_User a LEFT JOIN NT_UserInfo b ON a.UserID = b.UserID
                LEFT JOIN NT_Photo c ON a.Portrait = c.PhotoID
            WHERE a.State <> 0 AND a.UserID <> @UserID
                AND (@ProID = 0 OR a.Province = @ProID) AND (@Sex = -1 OR b.Sex = @Sex)) t
        WHERE rn <= @Num ORDER BY rn
END
GO
CREATE PROCEDURE SollaDor_ramTopMood
    @Num int,
    @By int
AS
SELECT ID, UserID, UserName, Content, PostTime, Comments FROM (
    SELECT a.ID, a.UserID, b.UserName, a.Content, a.PostTime, a.Comments,
        ROW_NUMBER() OVER(ORDER BY a.PostTime DESC, a.ID DESC) AS rn
    FROM NT_Mood a INNER JOIN NT_User b ON a.UserID = b.UserID
    WHERE a.IsLock = 0 AND (@By = 0 OR a.isRec = 1)) t
WHERE rn <= @Num ORDER BY rn
GO
CREATE PROCEDURE SollaDor_ramTopBlog
    @Num int,
    @By int
AS
SELECT ID, UserID, UserName, Title, PostTime, Comments, Reads FROM (
    SELECT a.ID, a.UserID, b.UserName, a.Title, a.PostTime, a.Comments, a.Reads,
        ROW_NUMBER() OVER(ORDER BY a.PostTime DESC, a.ID DESC) AS rn
    FROM NT_Blog a INNER JOIN NT_User b ON a.UserID = b.UserID
    WHERE a.IsLock = 0 AND (@By = 0 OR a.isRec = 1)) t
WHERE rn <= @Num ORDER BY rn
GO
CREATE PROCEDURE SollaDor_ramTopShare
    @Num int,
    @By int
AS
BEGIN
    IF @By = 1
        SELECT ID, UserID, UserName, Title, URL, ShareType, PostTime, Comments FROM (
            SELECT a.ID, a.UserID, b.UserName, a.Title, a.URL, a.ShareType, a.PostTime, a.Comments,
                ROW_NUMBER() OVER(ORDER BY a.Comments DESC, a.ID DESC) AS rn
            FROM NT_Share a INNER JOIN NT_User b ON a.UserID = b.UserID
            WHERE a.IsLock = 0) t
        WHERE rn <= @Num ORDER BY rn
    ELSE
        SELECT ID, UserID, UserName, Title, URL, ShareType, PostTime, Comments FROM (
            SELECT a.ID, a.UserID, b.UserName, a.Title, a.URL, a.ShareType, a.PostTime, a.Comments,
                ROW_NUMBER() OVER(ORDER BY a.PostTime DESC, a.ID DESC) AS rn
            FROM NT_Share a INNER JOIN NT_User b ON a.UserID = b.UserID
            WHERE a.IsLock = 0) t
        WHERE rn <= @Num ORDER BY rn
END
GO
CREATE PROCEDURE SollaDor_ramTopAlbum
    @Num int,
    @By int,
    @UserID int
AS
SELECT AlbumID, UserID, UserName, Title, ImagesCount, CreateTime FROM (
    SELECT a.AlbumID, a.UserID, b.UserName, a.Title, a.ImagesCount, a.CreateTime,
        ROW_NUMBER() OVER(ORDER BY a.AlbumID DESC) AS rn
    FROM NT_Album a INNER JOIN NT_User b ON a.UserID = b.UserID
    WHERE a.ImagesCount > 0 AND (@By = 0 OR a.UserID = @UserID)) t
WHERE rn <= @Num ORDER BY rn
GO

-- OnlineUser (readers by ordinal: UserID, UserName, LastIP, LastURL, ID, LastTime)
CREATE PROCEDURE SollaDor_IsOnline
    @UserID int
AS
SELECT count(*) FROM NT_OnlineUser WHERE UserID = @UserID
GO
CREATE PROCEDURE SollaDor_IsOnline1
AS
SELECT count(*) FROM NT_OnlineUser
GO
CREATE PROCEDURE SollaDor_OnlineCheckOnline
    @UserID int,
    @LastIP nvarchar(18)
AS
SELECT count(*) FROM NT_OnlineUser WHERE UserID = @UserID AND LastIP = @LastIP
GO
CREATE PROCEDURE SollaDor_OnlineGetInfo
    @id int
AS
SELECT UserID, UserName, LastIP, LastURL, ID, LastTime FROM NT_OnlineUser WHERE ID = @id
GO
CREATE PROCEDURE SollaDor_OnlineGetInfo1
    @UserID int
AS
SELECT UserID, UserName, LastIP, LastURL, ID, LastTime FROM NT_OnlineUser WHERE UserID = @UserID
GO
CREATE PROCEDURE SollaDor_OnlineList
    @LastTime datetime
AS
SELECT UserID, UserName, LastIP, LastURL, ID, LastTime FROM NT_OnlineUser
WHERE LastTime >= @LastTime ORDER BY LastTime DESC
GO
CREATE PROCEDURE SollaDor_OnlineDeleteUser
    @LastIP nvarchar(18)
AS
DELETE FROM NT_OnlineUser WHERE LastIP = @LastIP
GO
CREATE PROCEDURE SollaDor_OnlineAddUser
    @UserID int,
    @UserName nvarchar(50),
    @LastIP nvarchar(18),
    @LastUrl nvarchar(256),
    @LastTime datetime
AS
INSERT INTO NT_OnlineUser (UserID, UserName, LastIP, LastURL, LastTime)
VALUES (@UserID, @UserName, @LastIP, @LastUrl, @LastTime)
GO
CREATE PROCEDURE SollaDor_OnlineUserUpdate
    @UserID int,
    @UserName nvarchar(50),
    @LastIP nvarchar(18),
    @LastUrl nvarchar(256),
    @LastTime datetime
AS
UPDATE NT_OnlineUser SET UserName = @UserName, LastIP = @LastIP, LastURL = @LastUrl, LastTime = @LastTime
WHERE UserID = @UserID
GO
CREATE PROCEDURE SollaDor_OnlineDeleteUser1
    @id int
AS
DELETE FROM NT_OnlineUser WHERE ID = @id
GO
CREATE PROCEDURE SollaDor_OnlineDeleteUser2
    @userid int
AS
DELETE FROM NT_OnlineUser WHERE UserID = @userid
GO
CREATE PROCEDURE SollaDor_DeleteUnOnlineUser
    @LastTime datetime
AS
DELETE FROM NT_OnlineUser WHERE LastTime < @LastTime
GO

-- Gift / News
CREATE PROCEDURE SollaDor_GiftInfo
    @ID int
AS
SELECT ID, GName, Picture, UseNumber, isLock, point, Content, ClassID FROM NT_Gift WHERE ID = @ID
GO
CREATE PROCEDURE SollaDor_GiftUserInfo
    @ID int
AS
SELECT ID, UserID, SendUserID, gID, pType, Content, CreatTime, isDel FROM NT_GiftUser WHERE ID = @ID
GO
CREATE PROCEDURE SollaDor_SaveGift
    @UserID int,
    @gID int,
    @SendUserID int,
    @pType tinyint,
    @Content nvarchar(200),
    @CreatTime datetime
AS
BEGIN
    DECLARE @NewID int
    INSERT INTO NT_GiftUser (UserID, SendUserID, gID, pType, Content, CreatTime, isDel)
    VALUES (@UserID, @SendUserID, @gID, @pType, @Content, @CreatTime, 0)
    SET @NewID = @@IDENTITY
    UPDATE NT_Gift SET UseNumber = UseNumber + 1 WHERE ID = @gID
    SELECT @NewID
END
GO
CREATE PROCEDURE SollaDor_GetNewsClass
    @ParentID int
AS
SELECT ID, ClassName FROM NT_NewsClass WHERE ParentID = @ParentID ORDER BY ID
GO
CREATE PROCEDURE SollaDor_GetNewsCommentID
    @ID int,
    @NewsID int
AS
SELECT a.Title, b.Content, a.Pic,
    (SELECT count(*) FROM NT_NewsComment c WHERE c.NewsID = a.ID) AS ReplayNum
FROM NT_News a INNER JOIN NT_NewsComment b ON b.NewsID = a.ID
WHERE a.ID = @NewsID AND b.ID = @ID
GO

-- Bill (btype 0 = expense, 1 = income)
CREATE PROCEDURE SollaDor_GetBillClassName
    @UserID int,
    @ClassID int
AS
SELECT className FROM NT_BillClass WHERE ID = @ClassID AND UserID = @UserID
GO
CREATE PROCEDURE SollaDor_GetFamily
    @UserID int,
    @fID int
AS
SELECT fName FROM NT_BillFamily WHERE ID = @fID AND UserID = @UserID
GO
CREATE PROCEDURE SollaDor_addBill
    @UserID int,
    @bName nvarchar(30),
    @bType tinyint,
    @bmoney money,
    @ClassID int,
    @fID int,
    @Content nvarchar(150),
    @isPub tinyint,
    @CreatTime datetime,
    @islock tinyint = 0,
    @billTime datetime,
    @bID int = 0
AS
BEGIN
    DECLARE @NewID int
    IF @bID = 0
    BEGIN
        INSERT INTO NT_Bill (UserID, bName, btype, bmoney, ClassID, fID, Content, isPub, CreatTime, isLock, BillTime)
        VALUES (@UserID, @bName, @bType, @bmoney, @ClassID, @fID, @Content, @isPub, @CreatTime, @islock, @billTime)
        SET @NewID = @@IDENTITY
        SELECT @NewID
    END
    ELSE
    BEGIN
        UPDATE NT_Bill SET bName = @bName, btype = @bType, bmoney = @bmoney, ClassID = @ClassID, fID = @fID,
            Content = @Content, isPub = @isPub, BillTime = @billTime
        WHERE ID = @bID AND UserID = @UserID
        SELECT @bID
    END
END
GO
CREATE PROCEDURE SollaDor_GetFamilyList
    @UserID int
AS
SELECT ID, fName FROM NT_BillFamily WHERE UserID = @UserID ORDER BY ID
GO
CREATE PROCEDURE SollaDor_GetClassList
    @UserID int
AS
SELECT ID, className FROM NT_BillClass WHERE UserID = @UserID ORDER BY ID
GO
CREATE PROCEDURE SollaDor_GetBillInfo
    @UserID int,
    @ID int
AS
SELECT ID, bName, bmoney, BillTime, Content, ClassID, fID, isPub, btype
FROM NT_Bill WHERE ID = @ID AND UserID = @UserID
GO
CREATE PROCEDURE SollaDor_DelBillInfo
    @UserID int,
    @ID int
AS
DELETE FROM NT_Bill WHERE ID = @ID AND UserID = @UserID
GO
CREATE PROCEDURE SollaDor_DelClassInfo
    @UserID int,
    @ID int
AS
DELETE FROM NT_BillClass WHERE ID = @ID AND UserID = @UserID
GO
CREATE PROCEDURE SollaDor_DelFamilyInfo
    @UserID int,
    @ID int
AS
DELETE FROM NT_BillFamily WHERE ID = @ID AND UserID = @UserID
GO
CREATE PROCEDURE SollaDor_addbillClass
    @UserID int,
    @cName nvarchar(30)
AS
INSERT INTO NT_BillClass (UserID, className) VALUES (@UserID, @cName)
GO
CREATE PROCEDURE SollaDor_addbillFamily
    @UserID int,
    @cName nvarchar(30)
AS
INSERT INTO NT_BillFamily (UserID, fName) VALUES (@UserID, @cName)
GO
CREATE PROCEDURE SollaDor_EditbillClass
    @UserID int,
    @cName nvarchar(30),
    @id int
AS
UPDATE NT_BillClass SET className = @cName WHERE ID = @id AND UserID = @UserID
GO
CREATE PROCEDURE SollaDor_EditbillFamily
    @UserID int,
    @cName nvarchar(30),
    @id int
AS
UPDATE NT_BillFamily SET fName = @cName WHERE ID = @id AND UserID = @UserID
GO
-- @Num: 0/1/2 this month, 3/4/5 all time; 0/3 balance, 1/4 expense, 2/5 income
CREATE PROCEDURE SollaDor_BillStat
    @UserID int,
    @Num int
AS
BEGIN
    IF @Num = 0
        SELECT COALESCE((SELECT sum(bmoney) FROM NT_Bill WHERE UserID = @UserID AND btype = 1 AND datediff(m, BillTime, getdate()) = 0), 0)
             - COALESCE((SELECT sum(bmoney) FROM NT_Bill WHERE UserID = @UserID AND btype = 0 AND datediff(m, BillTime, getdate()) = 0), 0)
    ELSE IF @Num = 1
        SELECT COALESCE(sum(bmoney), 0) FROM NT_Bill WHERE UserID = @UserID AND btype = 0 AND datediff(m, BillTime, getdate()) = 0
    ELSE IF @Num = 2
        SELECT COALESCE(sum(bmoney), 0) FROM NT_Bill WHERE UserID = @UserID AND btype = 1 AND datediff(m, BillTime, getdate()) = 0
    ELSE IF @Num = 3
        SELECT COALESCE((SELECT sum(bmoney) FROM NT_Bill WHERE UserID = @UserID AND btype = 1), 0)
             - COALESCE((SELECT sum(bmoney) FROM NT_Bill WHERE UserID = @UserID AND btype = 0), 0)
    ELSE IF @Num = 4
        SELECT COALESCE(sum(bmoney), 0) FROM NT_Bill WHERE UserID = @UserID AND btype = 0
    ELSE
        SELECT COALESCE(sum(bmoney), 0) FROM NT_Bill WHERE UserID = @UserID AND btype = 1
END
GO

-- JUser
CREATE PROCEDURE SollaDor_GetTopMood
    @UserID int
AS
SELECT TOP 1 a.ID, a.Content, a.PostTime,
    (SELECT count(*) FROM NT_MoodComment c WHERE c.MiniBlogID = a.ID AND c.isLock = 0) AS ReplayNum
FROM NT_Mood a WHERE a.UserID = @UserID AND a.IsLock = 0
ORDER BY a.ID DESC
GO
CREATE PROCEDURE SollaDor_GetTopIDMood
    @ID int
AS
SELECT a.ID, a.UserID, a.Content, a.PostTime,
    (SELECT count(*) FROM NT_MoodComment c WHERE c.MiniBlogID = a.ID AND c.isLock = 0) AS ReplayNum
FROM NT_Mood a WHERE a.ID = @ID
GO
CREATE PROCEDURE SollaDor_GetTopIDBlog
    @ID int
AS
SELECT a.ID, a.UserID, a.Title, a.Content, a.PostTime,
    (SELECT count(*) FROM NT_BlogComment c WHERE c.BlogID = a.ID AND c.IsLock = 0) AS ReplayNum
FROM NT_Blog a WHERE a.ID = @ID
GO
-- @Flg: 0 album, 3 picture, 4 group topic, otherwise a share (1 video, 2 music)
CREATE PROCEDURE SollaDor_GetDynInfoId
    @ID int,
    @Flg int
AS
BEGIN
    IF @Flg = 0
        SELECT AlbumID AS ID, Title, Description FROM NT_Album WHERE AlbumID = @ID
    ELSE IF @Flg = 3
        SELECT PhotoID AS ID, Description AS Title, Description, FilePath FROM NT_Photo WHERE PhotoID = @ID
    ELSE IF @Flg = 4
        SELECT ID, Topic AS Title, Content AS Description FROM NT_GroupDiscuss WHERE ID = @ID
    ELSE
        SELECT ID, Title, Description, URL FROM NT_Share WHERE ID = @ID
END
GO
CREATE PROCEDURE SollaDor_noteinfo
    @UserID int
AS
SELECT count(*) FROM NT_Notice WHERE Receiver = @UserID AND IsRead = 0 AND IsDel = 0
GO
-- @type: 0 pending, 1 approved, 2 all
CREATE PROCEDURE SollaDor_FriendNote
    @UserID int,
    @type int
AS
BEGIN
    IF @type = 2
        SELECT count(*) FROM NT_Request WHERE RequestType = 1 AND Receiver = @UserID AND isDel = 0
    ELSE
        SELECT count(*) FROM NT_Request WHERE RequestType = 1 AND Receiver = @UserID AND isDel = 0 AND ReplyResult = @type
END
GO
CREATE PROCEDURE SollaDor_GetNoteNumber
    @UserID int,
    @noteDate int
AS
SELECT count(*) FROM NT_Gbook WHERE RecID = @UserID AND IsLock = 0 AND datediff(d, PostTime, getdate()) <= @noteDate
GO
CREATE PROCEDURE SollaDor_BlogFoot
    @UserID int,
    @Num int
AS
SELECT BlogID, Title, BlogUserID, Date FROM (
    SELECT f.BlogID, b.Title, b.UserID AS BlogUserID, f.Date,
        ROW_NUMBER() OVER(ORDER BY f.Date DESC) AS rn
    FROM NT_BlogFoot f INNER JOIN NT_Blog b ON f.BlogID = b.ID
    WHERE f.UserID = @UserID) t
WHERE rn <= @Num ORDER BY rn
GO
CREATE PROCEDURE SollaDor_BlogFootID
    @BlogID int,
    @Num int,
    @UserID int
AS
SELECT UserID, Date FROM (
    SELECT UserID, Date, ROW_NUMBER() OVER(ORDER BY Date DESC) AS rn
    FROM NT_BlogFoot WHERE BlogID = @BlogID) t
WHERE rn <= @Num ORDER BY rn
GO
CREATE PROCEDURE SollaDor_BlogMore
    @BlogID int,
    @UserID int,
    @Num int
AS
SELECT ID, Title, PostTime FROM (
    SELECT ID, Title, PostTime, ROW_NUMBER() OVER(ORDER BY ID DESC) AS rn
    FROM NT_Blog WHERE UserID = @UserID AND ID <> @BlogID AND IsLock = 0) t
WHERE rn <= @Num ORDER BY rn
GO
CREATE PROCEDURE SollaDor_UserInfo
    @UserID int
AS
SELECT a.Email, a.Password, a.UserName AS Username, a.State, a.LastLoginTime, a.LastLoginIp, a.LoginTimes,
    a.Province, a.City, a.RegTime, a.RegIP, a.Portrait, b.FilePath
FROM NT_User a LEFT JOIN NT_Photo b ON a.Portrait = b.PhotoID
WHERE a.UserID = @UserID
GO
CREATE PROCEDURE SollaDor_PokeNum
    @UserID int
AS
SELECT count(*) FROM NT_Greet WHERE UserID = @UserID AND datediff(d, PostTime, getdate()) = 0
GO
CREATE PROCEDURE SollaDor_AddPoke
    @UserID int,
    @FriendID int,
    @PostTime datetime,
    @PostIP char(15),
    @IsRead tinyint = 0,
    @gType int,
    @isPub tinyint,
    @poketo nvarchar(50),
    @pokefrom nvarchar(50)
AS
BEGIN
    DECLARE @NewID int
    INSERT INTO NT_Greet (UserID, FriendID, PostTime, PostIP, IsRead, gType, IsPub, poketo, pokefrom)
    VALUES (@UserID, @FriendID, @PostTime, @PostIP, @IsRead, @gType, @isPub, @poketo, @pokefrom)
    SET @NewID = @@IDENTITY
    SELECT @NewID
END
GO
CREATE PROCEDURE SollaDor_PokeUpdateChangeState
    @ID int,
    @UserID int
AS
UPDATE NT_Greet SET IsRead = 1 WHERE ID = @ID AND FriendID = @UserID
GO
CREATE PROCEDURE SollaDor_DelPoke
    @UserID int,
    @ID int
AS
DELETE FROM NT_Greet WHERE ID = @ID AND (FriendID = @UserID OR UserID = @UserID)
GO
CREATE PROCEDURE SollaDor_OnlineNumber
    @UserID int,
    @Num int
AS
SELECT UserID, UserName, LastTime FROM (
    SELECT o.UserID, o.UserName, o.LastTime, ROW_NUMBER() OVER(ORDER BY o.LastTime DESC) AS rn
    FROM NT_OnlineUser o
    WHERE o.UserID IN (SELECT FriendID FROM NT_Friend WHERE UserID = @UserID)) t
WHERE rn <= @Num ORDER BY rn
GO

-- HomeIndex / UserGroup / Blog / MyInfo; @Sex -1 = any
CREATE PROCEDURE SollaDor_GetFriendBirthday
    @UserID int
AS
SELECT b.UserID, b.UserName, c.Birthday
FROM NT_Friend a INNER JOIN NT_User b ON a.FriendID = b.UserID
    INNER JOIN NT_UserInfo c ON b.UserID = c.UserID
WHERE a.UserID = @UserID AND c.Birthday IS NOT NULL
    AND datediff(d, getdate(), dateadd(yy, datediff(yy, c.Birthday, getdate()), c.Birthday)) BETWEEN 0 AND 7
ORDER BY c.Birthday
GO
CREATE PROCEDURE SollaDor_GetIndexFriendCity
    @UserID int,
    @City int,
    @Num int,
    @Sex int
AS
SELECT UserID, UserName, City, FilePath FROM (
    SELECT a.UserID, a.UserName, a.City, c.FilePath, ROW_NUMBER() OVER(ORDER BY newid()) AS rn
    FROM NT_User a LEFT JOIN NT_UserInfo b ON a.UserID = b.UserID
        LEFT JOIN NT_Photo c ON a.Portrait = c.PhotoID AND c.IsLock = 0
    WHERE a.City = @City AND a.UserID <> @UserID AND a.State <> 0
        AND a.UserID NOT IN (SELECT FriendID FROM NT_Friend WHERE UserID = @UserID)
        AND (@Sex = -1 OR b.Sex = @Sex)) t
WHERE rn <= @Num ORDER BY rn
GO
CREATE PROCEDURE SollaDor_GetIndexFriendRam
    @UserID int,
    @Num int
AS
SELECT UserID, UserName, Name, FilePath FROM (
    SELECT a.UserID, a.UserName, b.Name, c.FilePath, ROW_NUMBER() OVER(ORDER BY newid()) AS rn
    FROM NT_User a LEFT JOIN NT_Dict_Area b ON a.Province = b.ID
        LEFT JOIN NT_Photo c ON a.Portrait = c.PhotoID AND c.IsLock = 0
    WHERE a.State <> 0 AND a.UserID <> @UserID
        AND a.UserID NOT IN (SELECT FriendID FROM NT_Friend WHERE UserID = @UserID)) t
WHERE rn <= @Num ORDER BY rn
GO
CREATE PROCEDURE SollaDor_GetIndexNewUserReg
    @UserID int,
    @Num int,
    @Sex int
AS
SELECT UserID, UserName, City, FilePath FROM (
    SELECT a.UserID, a.UserName, a.City, c.FilePath, ROW_NUMBER() OVER(ORDER BY a.UserID DESC) AS rn
    FROM NT_User a LEFT JOIN NT_UserInfo b ON a.UserID = b.UserID
        LEFT JOIN NT_Photo c ON a.Portrait = c.PhotoID AND c.IsLock = 0
    WHERE a.State <> 0 AND a.UserID <> @UserID AND (@Sex = -1 OR b.Sex = @Sex)) t
WHERE rn <= @Num ORDER BY rn
GO
-- @a: 'create' counts groups the user founded, anything else groups joined
CREATE PROCEDURE SollaDor_GroupCount
    @UserID int,
    @a nvarchar(6)
AS
BEGIN
    IF @a = 'create'
        SELECT count(*) FROM NT_UserGroup WHERE UserID = @UserID
    ELSE
        SELECT count(*) FROM NT_GroupMember WHERE UserID = @UserID AND Grade < 3
END
GO
CREATE PROCEDURE SollaDor_BlogFootIDValue
    @UserID int,
    @BlogID int,
    @Date datetime
AS
SELECT count(*) FROM NT_BlogFoot WHERE UserID = @UserID AND BlogID = @BlogID
GO
CREATE PROCEDURE SollaDor_UpdateBlogFoot
    @UserID int,
    @BlogID int,
    @Date datetime
AS
INSERT INTO NT_BlogFoot (UserID, BlogID, Date) VALUES (@UserID, @BlogID, @Date)
GO
CREATE PROCEDURE SollaDor_UpdateBlogFoot1
    @UserID int,
    @BlogID int,
    @Date datetime
AS
UPDATE NT_BlogFoot SET Date = @Date WHERE UserID = @UserID AND BlogID = @BlogID
GO
CREATE PROCEDURE SollaDor_DelUserSelf
    @UserID int
AS
BEGIN
    DELETE FROM NT_MoodComment WHERE Commentator = @UserID OR MiniBlogID IN (SELECT ID FROM NT_Mood WHERE UserID = @UserID)
    DELETE FROM NT_Mood WHERE UserID = @UserID
    DELETE FROM NT_BlogComment WHERE UserID = @UserID OR BlogID IN (SELECT ID FROM NT_Blog WHERE UserID = @UserID)
    DELETE FROM NT_BlogFoot WHERE UserID = @UserID OR BlogID IN (SELECT ID FROM NT_Blog WHERE UserID = @UserID)
    DELETE FROM NT_Blog WHERE UserID = @UserID
    DELETE FROM NT_BlogDraft WHERE UserID = @UserID
    DELETE FROM NT_PhotoComment WHERE UserID = @UserID OR PhotoID IN (SELECT PhotoID FROM NT_Photo WHERE UploadUser = @UserID)
    DELETE FROM NT_PhotoLasso WHERE UserID = @UserID OR FriendID = @UserID OR PhotoID IN (SELECT PhotoID FROM NT_Photo WHERE UploadUser = @UserID)
    DELETE FROM NT_Photo WHERE UploadUser = @UserID
    DELETE FROM NT_Album WHERE UserID = @UserID
    DELETE FROM NT_ShareComment WHERE UserID = @UserID OR ShareID IN (SELECT ID FROM NT_Share WHERE UserID = @UserID)
    DELETE FROM NT_Share WHERE UserID = @UserID
    DELETE FROM NT_Gbook WHERE SendID = @UserID OR RecID = @UserID
    DELETE FROM NT_NotePad WHERE UserID = @UserID
    DELETE FROM NT_Greet WHERE UserID = @UserID OR FriendID = @UserID
    DELETE FROM NT_Notice WHERE Sender = @UserID OR Receiver = @UserID
    DELETE FROM NT_Request WHERE Sender = @UserID OR Receiver = @UserID
    DELETE FROM NT_MailInbox WHERE UserID = @UserID
    DELETE FROM NT_MailOutbox WHERE UserID = @UserID
    DELETE FROM NT_Dyn WHERE UserID = @UserID OR bUserID = @UserID
    DELETE FROM NT_visit WHERE MasterID = @UserID OR VisitorID = @UserID
    DELETE FROM NT_Friend WHERE UserID = @UserID OR FriendID = @UserID
    DELETE FROM NT_FriendClass WHERE UserID = @UserID
    DELETE FROM NT_FriendInvite WHERE UserID = @UserID
    DELETE FROM NT_GroupMember WHERE UserID = @UserID
    DELETE FROM NT_GroupInvite WHERE UserID = @UserID OR JoinUserID = @UserID
    DELETE FROM NT_GiftUser WHERE UserID = @UserID OR SendUserID = @UserID
    DELETE FROM NT_Bill WHERE UserID = @UserID
    DELETE FROM NT_BillClass WHERE UserID = @UserID
    DELETE FROM NT_BillFamily WHERE UserID = @UserID
    DELETE FROM NT_OnlineUser WHERE UserID = @UserID
    DELETE FROM NT_SpareEmail WHERE UserID = @UserID
    DELETE FROM NT_EmailNotify WHERE UserID = @UserID
    DELETE FROM NT_PointHistory WHERE UserID = @UserID
    DELETE FROM NT_RetrievePwd WHERE UserID = @UserID
    DELETE FROM NT_UserAdv WHERE UserID = @UserID
    DELETE FROM NT_UserEducation WHERE UserID = @UserID
    DELETE FROM NT_UserCareer WHERE UserID = @UserID
    DELETE FROM App_UserApp WHERE UserID = @UserID
    DELETE FROM App_Activity WHERE UserID = @UserID
    DELETE FROM NT_UserSetting WHERE UserID = @UserID
    DELETE FROM NT_UserInfo WHERE UserID = @UserID
    DELETE FROM NT_User WHERE UserID = @UserID
END
GO

-- Movie (GetTopMovie @flg: 0 hits, 1 comments, 2 seen)
CREATE PROCEDURE SollaDor_GetTopMovie
    @Num int,
    @flg int
AS
BEGIN
    IF @flg = 1
        SELECT MovieID, PosterFile, Title FROM (
            SELECT MovieID, PosterFile, Title, ROW_NUMBER() OVER(ORDER BY Comments DESC, MovieID DESC) AS rn FROM NT_Movie) t
        WHERE rn <= @Num ORDER BY rn
    ELSE IF @flg = 2
        SELECT MovieID, PosterFile, Title FROM (
            SELECT MovieID, PosterFile, Title, ROW_NUMBER() OVER(ORDER BY Seen DESC, MovieID DESC) AS rn FROM NT_Movie) t
        WHERE rn <= @Num ORDER BY rn
    ELSE
        SELECT MovieID, PosterFile, Title FROM (
            SELECT MovieID, PosterFile, Title, ROW_NUMBER() OVER(ORDER BY Hits DESC, MovieID DESC) AS rn FROM NT_Movie) t
        WHERE rn <= @Num ORDER BY rn
END
GO
CREATE PROCEDURE SollaDor_AddMovieSort
    @SortName nvarchar(50)
AS
INSERT INTO NT_MovieSort (SortName) VALUES (@SortName)
GO
CREATE PROCEDURE SollaDor_GetDictMovieSortList
AS
SELECT a.ID, a.SortName, (SELECT count(*) FROM NT_MovieSort b WHERE b.SortID = a.ID) AS Scount
FROM NT_MovieSort a WHERE a.SortName IS NOT NULL ORDER BY a.ID
GO
CREATE PROCEDURE SollaDor_GetMovieSortName
    @SortID int
AS
SELECT SortName FROM NT_MovieSort WHERE ID = @SortID
GO
CREATE PROCEDURE SollaDor_GetMovieUserList
    @MovieID int
AS
SELECT ID, UserID, MovieURL, MovieName, CreatTime FROM NT_MovieURL
WHERE MovieID = @MovieID AND isLock = 0 ORDER BY ID
GO
CREATE PROCEDURE SollaDor_InsertMovieURL
    @MovieID int,
    @UserID int,
    @MovieName nvarchar(50),
    @MovieURL nvarchar(300),
    @isLock tinyint,
    @CreatTime datetime
AS
INSERT INTO NT_MovieURL (MovieID, UserID, MovieName, MovieURL, isLock, CreatTime)
VALUES (@MovieID, @UserID, @MovieName, @MovieURL, @isLock, @CreatTime)
GO
