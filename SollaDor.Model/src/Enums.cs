/*
 * Holds the numeric codes the site uses for privacy, login, user, notice, share, group and other
 * states. Many members are aliases that share one number, so several English or Chinese names read
 * the same value. Enum.Parse accepts any of these names, but ToString() on an aliased value
 * returns one of them, and which one is not fixed. Where the numbers are stored, changing a value
 * changes the meaning of existing data.
 */
namespace SollaDor.Model
{
    // Values as the privacy drop-downs store them (0 all, 1 friends and network, 2 friends, 3 self).
    public enum EnumPrivacy
    {
        /// <summary>
        /// All four names here have the value 0, so default(EnumPrivacy) is Public.
        /// </summary>
        Public = 0, ALL = Public, 完全公开 = Public, 公开 = Public,
        FriendAndNetwork = 1, SameClass = FriendAndNetwork, 好友分享 = FriendAndNetwork, gooffriend = FriendAndNetwork, Pub = FriendAndNetwork,
        OnlyFriend = 2, OnlyFriends = OnlyFriend, Friend = OnlyFriend, friend = OnlyFriend, 好友可见 = OnlyFriend, 仅限自已和好友 = OnlyFriend,
        OnlyMySelf = 3, Owner = OnlyMySelf, self = OnlyMySelf, Self = OnlyMySelf, 自己可见 = OnlyMySelf,
        // A setting column name (read through ToString()), so it keeps a value of its own.
        ActShareComment = 10
    }

    public enum EnumPrivacyType
    {
        /// <summary>
        /// Values are implicit: an alias takes its target's number and the next member continues
        /// from there. So Space is 0, Friends and Friend are 1, MiniBlog is 2, Share is 3, Lasso
        /// and userName are 4, and so on up to Movies at 9. Inserting a member shifts every later
        /// one.
        /// </summary>
        Space, Friends, Friend = Friends, MiniBlog, Share, Lasso, userName = Lasso,
        LeaveWord, 留言簿 = LeaveWord, Educate, Group, Favourite, Movies, 要看的影片 = Movies
    }

    public enum EnumIsLock
    {
        UnLock = 0, Unlock = UnLock, No = UnLock, 未锁定 = UnLock, 开启 = UnLock,
        Lock = 1, Locked = Lock
    }

    /// <summary>
    /// Values run from 0 to 12 with no gaps. Names on one line share a number, so a check for
    /// Locked also matches UIDIsLock but not UIDIsLockHard (5).
    /// </summary>
    public enum EnumLoginState
    {
        NotLogin = 0, NoCookies = NotLogin,
        OK = 1, LoginOK = OK, Success = OK, 成功 = OK, 验证成功 = OK,
        IncorrectPassword = 2, passwordError = IncorrectPassword, 错误 = IncorrectPassword, NoLoginNone = IncorrectPassword,
        UnActive = 3, 未激活 = UnActive, NotEmail = UnActive,
        Locked = 4, Forbbiden = Locked, LockUser = Locked, 锁定 = Locked, UIDIsLock = Locked,
        UIDIsLockHard = 5,
        LoginError = 6, NoLogin = LoginError,
        IPNotAllow = 7,
        NoRight = 8,
        NoConnectDatabase = 9,
        NoLoginMuchFaield = 10,
        NoActive = 11,
        IPRecord = 12
    }

    // NT_User.State / NT_Admin.State: 0 e-mail not verified, 1 locked, 2 usable but e-mail not verified, 5 verified.
    public enum EnumUserState
    {
        /// <summary>
        /// States 3 and 4 have no member; casting such a stored value gives an unnamed
        /// EnumUserState whose ToString() is the number.
        /// </summary>
        UnActive = 0,
        Forbbiden = 1, Lock = Forbbiden,
        Review = 2,
        Normal = 5, IOSValidate = Normal
    }

    // NT_Notice.MsgType; numbered in the order of home/mail/notice.aspx (group admin notices are deleted as MsgType=8).
    public enum EnumNotifyType
    {
        AgreeAddFriend = 1,
        BlogComment = 2, Blog = BlogComment,
        Confirm = 3,
        PhotoCircle = 4,
        PhotoMark = 5,
        FamilyMessageBoard = 6, 留言 = FamilyMessageBoard,
        PhotoNewFileComment = 7, PhotoComment = PhotoNewFileComment, PicComment = PhotoNewFileComment,
        ModGroup = 8, GroupRequest = ModGroup,
        MiniBlogComment = 9, MoodComment = MiniBlogComment, C = MiniBlogComment,
        NotifyOfGift = 10, Gift = NotifyOfGift,
        VoteAccess = 11, FriendVoteReply = VoteAccess,
        VoteReply = 12, Vote = VoteReply,
        SharingComment = 13, ShareComment = SharingComment, Shareconmments = SharingComment,
        AskComment = 14, 回复问题 = AskComment,
        AskBestAnswer = 15, 最佳答案 = AskBestAnswer,
        GroupTreadComment = 16, ReplyTopic = GroupTreadComment
    }

    public enum EnumMsgType
    {
        /// <summary>
        /// Takes its number (7) from EnumNotifyType.PhotoNewFileComment, so renumbering that member
        /// moves this one as well.
        /// </summary>
        图片评论 = EnumNotifyType.PhotoNewFileComment
    }

    public enum ActionType
    {
        /// <summary>
        /// Follows EnumNotifyType.VoteAccess (11) in the same way.
        /// </summary>
        ActVote = EnumNotifyType.VoteAccess
    }

    // Numbers as the share lists show them (1 link, 2 photo, 3 album, 4 blog, 5 video, 6 user, 7 news, 9 music).
    public enum EnumShareType
    {
        ShareLink = 1, 链接 = ShareLink, 网址 = ShareLink,
        SharePhoto = 2, 照片 = SharePhoto,
        ShareAlbum = 3,
        ShareBlog = 4, 日志 = ShareBlog,
        ShareVideo = 5, 视频 = ShareVideo,
        ShareUser = 6, 群组话题 = ShareUser,
        ShareNews = 7, 状态 = ShareNews,
        ShareOther = 8, 群组 = ShareOther, 表情包 = ShareOther,
        ShareMusic = 9, 音乐 = ShareMusic
    }

    public enum EnumRegister
    {
        Success = 0, Succeed = Success,
        EmailEnable = 1,
        Occupation = 2, Exceed = Occupation,
        InvitationInvalid = 3,
        InvitationRegister = 4,
        RegVerifyMobileCode = 5,
        NotRegVerify = 6
    }

    // NT_GroupMember.Grade: 0 owner, 1 admin, 2 member, 3 left.
    public enum EnumGroupGrade
    {
        Canceler = 0,
        Admin = 1,
        Member = 2, 普通会员 = Member,
        Buffoon = 3
    }

    public enum EnumGroupPrivacy
    {
        Public = 0,
        HalfPublic = 1, SemiPublic = HalfPublic,
        Private = 2
    }

    // NT_Request.ReplyResult: 0 = not answered yet.
    public enum EnumReply
    {
        Accept = 1,
        Refuse = 2
    }

    // NT_FriendInvite.Method; InviteReg posts mode=2 for the link form.
    public enum EnumFriendInviteMode
    {
        Email = 1,
        Url = 2
    }

    public enum EnumDynType
    {
        /// <summary>
        /// The only member, commentShare, is 0, so it is also default(EnumDynType).
        /// </summary>
        commentShare
    }

    public enum DiscussState
    {
        Common = 0,
        Del = 3
    }

    public enum DiscussType
    {
        Common = 0
    }

    public enum EnumStudyGrade
    {
        /// <summary>
        /// Starts at 1. The default value 0 has no member, and EnumClass.GetEduGradeName gives it
        /// an empty string.
        /// </summary>
        JuniorHigh = 1,
        SeniorHigh = 2,
        University = 3,
        Postgraduate = 4,
        Doctor = 5
    }

    /// <summary>
    /// Has no members; a cast such as (EnumAdminAction)2 is still legal, and its ToString() gives
    /// "2".
    /// </summary>
    public enum EnumAdminAction
    {
    }

    /// <summary>
    /// Like EnumAdminAction, this enum has only unnamed values, starting from the default 0.
    /// </summary>
    public enum EnumRequestType
    {
    }
}
