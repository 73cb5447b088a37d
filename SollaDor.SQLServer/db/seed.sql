-- SollaDor seed rows, loaded once into an empty database after schema.sql and procs.sql.
-- Identity keys start at 1 and follow the order of the inserts below.

-- administrator: LoginName admin, password admin123 (Password = lower-case hex MD5 of the UTF-8 text)
INSERT INTO NT_Admin (LoginName, TrueName, Password, State, LoginTimes) VALUES ('admin', N'管理员', '0192023a7bbd73250516f069df18b500', 5, 0)
GO

-- regions: provinces 1..6, then their cities
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (0, N'北京', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (0, N'上海', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (0, N'广东', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (0, N'浙江', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (0, N'江苏', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (0, N'四川', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (1, N'东城区', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (1, N'西城区', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (1, N'朝阳区', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (1, N'海淀区', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (2, N'黄浦区', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (2, N'徐汇区', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (2, N'浦东新区', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (3, N'广州', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (3, N'深圳', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (3, N'珠海', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (4, N'杭州', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (4, N'宁波', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (4, N'温州', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (5, N'南京', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (5, N'苏州', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (5, N'无锡', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (6, N'成都', 0)
INSERT INTO NT_Dict_Area (ParentID, Name, IsLock) VALUES (6, N'绵阳', 0)
GO

INSERT INTO NT_Dict_Vocation (Name, IsLock) VALUES (N'计算机/互联网', 0)
INSERT INTO NT_Dict_Vocation (Name, IsLock) VALUES (N'教育/科研', 0)
INSERT INTO NT_Dict_Vocation (Name, IsLock) VALUES (N'金融/银行', 0)
INSERT INTO NT_Dict_Vocation (Name, IsLock) VALUES (N'医疗/卫生', 0)
INSERT INTO NT_Dict_Vocation (Name, IsLock) VALUES (N'制造业', 0)
INSERT INTO NT_Dict_Vocation (Name, IsLock) VALUES (N'学生', 0)
INSERT INTO NT_Dict_Vocation (Name, IsLock) VALUES (N'其他', 0)
GO

INSERT INTO NT_Dict_Constellation (Name) VALUES (N'白羊座')
INSERT INTO NT_Dict_Constellation (Name) VALUES (N'金牛座')
INSERT INTO NT_Dict_Constellation (Name) VALUES (N'双子座')
INSERT INTO NT_Dict_Constellation (Name) VALUES (N'巨蟹座')
INSERT INTO NT_Dict_Constellation (Name) VALUES (N'狮子座')
INSERT INTO NT_Dict_Constellation (Name) VALUES (N'处女座')
INSERT INTO NT_Dict_Constellation (Name) VALUES (N'天秤座')
INSERT INTO NT_Dict_Constellation (Name) VALUES (N'天蝎座')
INSERT INTO NT_Dict_Constellation (Name) VALUES (N'射手座')
INSERT INTO NT_Dict_Constellation (Name) VALUES (N'摩羯座')
INSERT INTO NT_Dict_Constellation (Name) VALUES (N'水瓶座')
INSERT INTO NT_Dict_Constellation (Name) VALUES (N'双鱼座')
GO

-- degrees 1..5 as user/index.aspx.cs reads them
INSERT INTO NT_Dict_Degree (Name) VALUES (N'初中')
INSERT INTO NT_Dict_Degree (Name) VALUES (N'高中')
INSERT INTO NT_Dict_Degree (Name) VALUES (N'大学')
INSERT INTO NT_Dict_Degree (Name) VALUES (N'研究生')
INSERT INTO NT_Dict_Degree (Name) VALUES (N'博士')
GO

-- schools (AreaID = province), academies of the first three
INSERT INTO NT_Dict_School (SchoolName, AreaID, DegreeID, IsLock) VALUES (N'北京大学', 1, 3, 0)
INSERT INTO NT_Dict_School (SchoolName, AreaID, DegreeID, IsLock) VALUES (N'清华大学', 1, 3, 0)
INSERT INTO NT_Dict_School (SchoolName, AreaID, DegreeID, IsLock) VALUES (N'复旦大学', 2, 3, 0)
INSERT INTO NT_Dict_School (SchoolName, AreaID, DegreeID, IsLock) VALUES (N'中山大学', 3, 3, 0)
INSERT INTO NT_Dict_School (SchoolName, AreaID, DegreeID, IsLock) VALUES (N'浙江大学', 4, 3, 0)
INSERT INTO NT_Dict_School (SchoolName, AreaID, DegreeID, IsLock) VALUES (N'南京大学', 5, 3, 0)
INSERT INTO NT_Dict_School (SchoolName, AreaID, DegreeID, IsLock) VALUES (N'四川大学', 6, 3, 0)
INSERT INTO NT_Dict_School (SchoolName, AreaID, DegreeID, IsLock) VALUES (N'北京四中', 1, 2, 0)
INSERT INTO NT_Dict_School (SchoolName, AreaID, DegreeID, IsLock) VALUES (N'上海中学', 2, 2, 0)
INSERT INTO NT_Dict_School (SchoolName, AreaID, DegreeID, IsLock) VALUES (N'北京二中', 1, 1, 0)
GO
INSERT INTO NT_Dict_Academy (SchoolID, Name, IsLock) VALUES (1, N'信息科学技术学院', 0)
INSERT INTO NT_Dict_Academy (SchoolID, Name, IsLock) VALUES (1, N'数学科学学院', 0)
INSERT INTO NT_Dict_Academy (SchoolID, Name, IsLock) VALUES (1, N'经济学院', 0)
INSERT INTO NT_Dict_Academy (SchoolID, Name, IsLock) VALUES (2, N'计算机科学与技术系', 0)
INSERT INTO NT_Dict_Academy (SchoolID, Name, IsLock) VALUES (2, N'电子工程系', 0)
INSERT INTO NT_Dict_Academy (SchoolID, Name, IsLock) VALUES (3, N'新闻学院', 0)
INSERT INTO NT_Dict_Academy (SchoolID, Name, IsLock) VALUES (3, N'计算机科学技术学院', 0)
GO

-- movie kinds (kind rows of NT_MovieSort)
INSERT INTO NT_MovieSort (SortName) VALUES (N'动作')
INSERT INTO NT_MovieSort (SortName) VALUES (N'喜剧')
INSERT INTO NT_MovieSort (SortName) VALUES (N'爱情')
INSERT INTO NT_MovieSort (SortName) VALUES (N'科幻')
INSERT INTO NT_MovieSort (SortName) VALUES (N'动画')
GO

-- ask classes: top level 1..4, then sub classes
INSERT INTO NT_askClass (ClassName, ParentID) VALUES (N'电脑网络', 0)
INSERT INTO NT_askClass (ClassName, ParentID) VALUES (N'生活', 0)
INSERT INTO NT_askClass (ClassName, ParentID) VALUES (N'教育学习', 0)
INSERT INTO NT_askClass (ClassName, ParentID) VALUES (N'娱乐休闲', 0)
INSERT INTO NT_askClass (ClassName, ParentID) VALUES (N'软件', 1)
INSERT INTO NT_askClass (ClassName, ParentID) VALUES (N'硬件', 1)
INSERT INTO NT_askClass (ClassName, ParentID) VALUES (N'美食', 2)
INSERT INTO NT_askClass (ClassName, ParentID) VALUES (N'健康', 2)
INSERT INTO NT_askClass (ClassName, ParentID) VALUES (N'考试', 3)
INSERT INTO NT_askClass (ClassName, ParentID) VALUES (N'电影', 4)
INSERT INTO NT_askClass (ClassName, ParentID) VALUES (N'音乐', 4)
GO

-- gift classes and gifts (pictures under template/images/gift/)
INSERT INTO NT_GiftClass (CName) VALUES (N'节日')
INSERT INTO NT_GiftClass (CName) VALUES (N'友情')
INSERT INTO NT_GiftClass (CName) VALUES (N'爱情')
GO
INSERT INTO NT_Gift (GName, Picture, UseNumber, isLock, point, Content, ClassID) VALUES (N'生日蛋糕', 'cake.gif', 0, 0, 5, N'祝你生日快乐', 1)
INSERT INTO NT_Gift (GName, Picture, UseNumber, isLock, point, Content, ClassID) VALUES (N'一杯咖啡', 'coffee.gif', 0, 0, 2, N'请你喝杯咖啡', 2)
INSERT INTO NT_Gift (GName, Picture, UseNumber, isLock, point, Content, ClassID) VALUES (N'红玫瑰', 'rose.gif', 0, 0, 10, N'送你一朵玫瑰', 3)
INSERT INTO NT_Gift (GName, Picture, UseNumber, isLock, point, Content, ClassID) VALUES (N'笑脸', 'smile.gif', 0, 0, 0, N'免费的笑脸', 0)
GO

-- news classes: top level 1..3, then sub classes of 2
INSERT INTO NT_NewsClass (ClassName, ParentID) VALUES (N'站内公告', 0)
INSERT INTO NT_NewsClass (ClassName, ParentID) VALUES (N'热点新闻', 0)
INSERT INTO NT_NewsClass (ClassName, ParentID) VALUES (N'科技', 0)
INSERT INTO NT_NewsClass (ClassName, ParentID) VALUES (N'国内', 2)
INSERT INTO NT_NewsClass (ClassName, ParentID) VALUES (N'国际', 2)
GO

-- space templates (TPath = folder under template/space/)
INSERT INTO NT_SpaceTemplate (TName, TPath, TPicture, IsLock, IPoint, GPoint, isBG, UserID, UserNumber) VALUES (N'默认模板', 'default', 'default.jpg', 0, 0, 0, 0, 0, 0)
INSERT INTO NT_SpaceTemplate (TName, TPath, TPicture, IsLock, IPoint, GPoint, isBG, UserID, UserNumber) VALUES (N'经典模板', 'default', 'default.jpg', 0, 10, 0, 0, 0, 0)
GO

-- help entries (SN = help key)
INSERT INTO NT_Help (SN, ClassID, Title, Content) VALUES ('hl1', 1, N'如何注册和登录', N'在首页点击“注册”，填写邮箱、姓名和密码，按邮件中的链接激活帐号后即可登录。')
INSERT INTO NT_Help (SN, ClassID, Title, Content) VALUES ('hl2', 2, N'忘记密码怎么办', N'在登录页点击“忘记密码”，输入注册邮箱，按邮件中的链接设置新密码。')
INSERT INTO NT_Help (SN, ClassID, Title, Content) VALUES ('hl3', 3, N'如何添加好友', N'打开对方的个人主页，点击“加为好友”，对方确认后即成为好友。')
INSERT INTO NT_Help (SN, ClassID, Title, Content) VALUES ('hl4', 4, N'如何上传照片', N'进入“相册”，新建相册后点击“上传照片”，选择本地图片上传。')
INSERT INTO NT_Help (SN, ClassID, Title, Content) VALUES ('point', 0, N'积分规则', N'每天登录、发表日志、上传照片等可获得积分；送礼物、选择空间模板会消耗积分。')
GO

-- apps: 1 = system app (opens /home/{Url}), 2 = third-party test app (testapp) with its AppKey
INSERT INTO App_App (AppName, Description, UserID, IsLock, Url, Icon, Type, Hot, MidIcon, BigIcon, IsSys, AppKey)
VALUES (N'电影', N'看电影、写影评', 0, 0, 'Movie/index.aspx', '', 1, 0, '', '', 1, NULL)
INSERT INTO App_App (AppName, Description, UserID, IsLock, Url, Icon, Type, Hot, MidIcon, BigIcon, IsSys, AppKey)
VALUES (N'测试应用', N'第三方应用接口测试', 0, 0, 'http://127.0.0.1:8081/_Default.aspx', '', 1, 0, '', '', 0, 'TestAppKey12345')
GO
