
namespace ProtoCSClass
{
    /// <summary>
    /// Message IDs for the game and chat servers, used to tag each request, response and server
    /// push. The numbers are shared with the servers, so a member can be renamed freely but its
    /// value must not change or be given to another member. If it is, each side reads the other's
    /// messages as the wrong type. The underlying type is the default int, and the values here run
    /// from 1001 to 4162.
    /// </summary>
    public enum CSGameMsgID
    {
        /// <summary>
        /// default(CSGameMsgID), and any field of this type that was never set, reads as None. Keep
        /// 0 out of every range below so an unset ID is never mistaken for a real message.
        /// </summary>
        None = 0, //无效值
        /// <summary>
        /// Each Req here has its Res one number above it, for example LoginReq 1001 and LoginRes
        /// 1002, or StrShopmallDescReq 1014 and StrShopmallDescRes 1015. A request is therefore not
        /// always odd. A new pair should take two adjacent free numbers.
        /// </summary>
        LoginReq = 1001, //登陆游戏服
        LoginRes = 1002, //回应:登陆游戏服
        QueryRoleReq = 1003, //查询角色
        QueryRoleRes = 1004, //回应:查询角色
        PayGoogleReq = 1005, //创建订单
        PayGoogleRes = 1006, //服务器查收google支
        PayGoogleSuccessReq = 1007, //google支付成功客户端上报通知
        PayGoogleSuccessRes = 1008, //google支付成功服务器通知
        PayDiamondHolderQueryReq = 1009, //进入钻石购买界面时客户端占位查询
        PayDiamondHolderQueryRes = 1010, //返回钻石占位查询结果
        PayGetFreeItemReq = 1011, //真正获取一个免费道具的请求
        PayGetFreeItemRes = 1012, //请求响应
        PayNewItemNotify = 1013, //发放道具通知
        StrShopmallDescReq = 1014, //获取在线商城文本描述
        StrShopmallDescRes = 1015, //在线商城文本描述
        /// <summary>
        /// 1016, 1019 and 1020 belong to no member, and the list has many gaps like this. Casting
        /// such a number from the wire to CSGameMsgID still succeeds and gives an unnamed value, so
        /// a switch over incoming IDs needs a default branch.
        /// </summary>
        ChatloginReq = 1017, //登录聊天服务器
        ChatloginRes = 1018, //回应:登录聊天服务器
        QueryFriendListReq = 1021, //页面:获取好友列表
        QueryFriendListRes = 1022, //服务器返回好友列表
        FriendSelfChgNotify = 1025, //推送:自身信息变更通知
        FriendListChgNotify = 1026, //推送:好友信息变更
        GiveFriendEnergyDailyReq = 1027, //赠送好友体力
        GiveFriendEnergyDailyRes = 1028, //赠送好友体力回应
        GiveFriendEnergyDailyTimeResetNotify = 1029, //每日重置一键赠送好友体力通知
        GetSignRewardReq = 1030, //领取签到奖励
        GetSignRewardRes = 1031, //回应:领取签到奖励
        SignDataChgNotify = 1032, //推送:玩家签到属性变更
        ContinueLoginDataChg = 1033, //客户端推送连续登录天数变化
        GetOnlineRewardReq = 1035, //在线奖励领取
        GetOnlineRewardRes = 1036, //在线奖励领取回应
        GetTimeLimitActivityRewardReq = 1037, //领取限时活动奖励
        GetTimeLimitActivityRewardRes = 1038, //领取限时活动奖励回应
        TimeLimitActivityDataChgNotify = 1039, //限时活动数据变更推送
        QueryMailReq = 1041, //请求查询玩家邮件数据
        QueryMailRes = 1042, //回应:请求查询玩家邮件数据
        MailOpReq = 1043, //请求对邮箱进行操作
        MailOpRes = 1044, //回应:请求对邮箱进行操作
        RenameReq = 1045, //页面:修改名字
        RenameRes = 1046, //服务器返回修改昵称
        ChangeIconReq = 1047, //页面:修改头像
        ChangeIconRes = 1048, //服务器返回修改头像
        StatisticsChg = 1050, //通知:统计信息
        /// <summary>
        /// Ping 1051 and Chatping 1052 are separate messages. CSMsgID also has a Ping, at 15, which
        /// is a different number under a different enum type.
        /// </summary>
        Ping = 1051, //开启游戏时客户端ping服务器
        Chatping = 1052, //聊天服务器心跳
        ChatReq = 1053, //请求:聊天服务器
        ChatRes = 1054, //聊天服务器内容推送
        SysnoticeLamp = 1055, //系统公告跑马灯
        Sysnotice = 1056, //系统公告
        Gmcmd = 1057, //内部郢小命令
        QueryChatDataReq = 1059, //客户端请求查询聊室数据
        QueryChatDataRes = 1060, //回应:查询聊天数据
        RecvPrivateChatNotify = 1061, //通知:收到玩家私聊
        ChannelCacheDataReq = 1062, //客户端请求查询聊天缓存数据
        ChannelCacheDataRes = 1063, //回应:查询聊天数据缓存
        QuerySysnoticeReq = 1064, //查詢新聞消息
        QuerySysnoticeRes = 1065,
        QuerySurveyReq = 1066, //查詢問卷
        QuerySurveyRes = 1067, //回應:查詢問卷
        ChangeIconFrameReq = 1069, //修改头像框
        ChangeIconFrameRes = 1070, //服务器返回修改头像框
        GetSignRewardAllReq = 1071, //一次性领取所有签到奖励
        GetSignRewardAllRes = 1072, //一次性领取所有签到奖励回应
        SyspaychanelReq = 1073, //请求获取系统充值档数据
        SyspaychanelRes = 1074, //回复系统充值档数据
        ActivityGetRewardReq = 1085, //通用活动领取奖励
        ActivityGetRewardRes = 1086, //通用活动领取奖励
        ActivityFinishRewardByClient = 1087, //通用活动客户端判断完成目标增加次数
        ActivityDrawResultNotify = 1088, //通用活动抽奖结果通知
        ActivityDeleteNotify = 1089, //通用活动删除通知
        ActivityChgNotify = 1090, //通用活动信息变更
        ActivityFocusFacebookReq = 1091, //关注facebook活动请求
        ActivityFocusFacebookRes = 1092, //通用活动关注facebook回应
        CommonDynamicReq = 1097, //通用动态请求
        CommonDynamicRes = 1098, //通用动态返回
        GetActivityPointRewardReq = 1099, //领取活动积分奖励
        GetActivityPointRewardRes = 1100, //服务器返回活动积分奖励
        ActivityPointDataChgNotify = 1101, //活动积分数据变化通知
        UseItemReq = 1110, //使用道具
        UseItemRes = 1111, //回应
        QueryFriendStatusReq = 1129, //查询好友状态
        QueryFriendStatusRes = 1130, //回应:查询好友状态
        QueryRankListReq = 1131, //客户端查询排行榜
        QueryRankListRes = 1132, //回应:客户端查询排行榜
        QueryRankSelfReq = 1133, //客户端查询自己
        QueryRankSelfRes = 1134, //回应:客户端查询自己
        QueryRankDetailReq = 1135, //客户端查询排名详情
        QueryRankDetailRes = 1136, //回应:客户端查询排名详情
        QueryRankTopReq = 1137, //客户端查询排名前10名
        QueryRankTopRes = 1138, //回应:客户端查询排名前10名
        NoticeRankChange = 1139, //排名变化通知
        UpdateSelfRankscore = 1140, //更新玩家自己的排行分数
        /// <summary>
        /// This request has no CliReportBillRes in this enum, and neither do AdidReportReq 1149,
        /// FirebaseIdReportReq 1151, TaskexCliEventReportReq 1276 or ClientTriggerItemArriveReq
        /// 2313. Nothing here names a reply to wait for after sending them.
        /// </summary>
        CliReportBillReq = 1141, //请求:客户端商城订单错误上报
        AdidReportReq = 1149, //adid上报
        FirebaseIdReportReq = 1151, //firebaseid上报
        FirebaseSubscribeTopic = 1152, //Firebase:订阅主题
        SaveClientDataReq = 1155, //保存客户端数据
        SaveClientDataRes = 1156, //回应:保存客户端数据
        AchievDataChangeNotify = 1157, //推送成就数据变化
        QueryOtherDetailReq = 1159, //查询其他玩家详细数据
        QueryOtherDetailRes = 1160, //回应:查询其他玩家详细数据
        TipOffPlayerReq = 1161, //玩家举报
        GagChatNotify = 1162, //禁言通知
        HideMyInfoReq = 1163, //修改是否隐藏个人信息
        HideMyInfoRes = 1164, //回应:修改是否隐藏个人信息
        PayPlayerPayinfoChgNotify = 1165, //通知:充值信息变化
        ManualUnlockSysReq = 1166, //请求手动解锁系统
        ManualUnlockSysRes = 1167, //回应:手动解锁系统
        PowerChangeNotify = 1168, //通知:实时战力变化
        PowerCliReq = 1169, //请求:客户端修改实时战力
        SetLanguageReq = 1189, //设置语言
        SetLanguageRes = 1190, //回应:设置语言
        ClientHotPatchFilePush = 1191, //C->S 客户端开始下载某热更文件
        ReportInviteMeFbuserid = 1193, //请求上报邀请我的facebook用户id
        ReportInviteMeFbuseridRes = 1194, //返回邀请我的facebook用户id
        SaveClientBitFlagReq = 1197, //请求:客户端上报flag
        SaveClientBitFlagRes = 1198, //回应:客户端上报flag
        QueryUpsysnotice = 1199,
        /// <summary>
        /// The task IDs at 1211 to 1229 and the Taskex IDs at 1260 to 1278 are distinct. A handler
        /// for AcceptTaskReq 1211 never receives TaskexAcceptTaskReq 1260.
        /// </summary>
        AcceptTaskReq = 1211, //主线接受任务
        AcceptTaskRes = 1212, //回应:主线接受任务
        HandoverTaskReq = 1213, //提交任务
        HandoverTaskRes = 1214, //回应:提交任务
        GiveupTaskReq = 1215, //放弃任务
        GiveupTaskRes = 1216, //回应:放弃任务
        GetTaskRewardReq = 1223, //领取任务奖励
        GetTaskRewardRes = 1224, //回应:领取任务奖励
        TaskDeleteNotify = 1225, //任务删除通知
        TaskChgNotify = 1226, //任务变更
        GetTaskLivenessrewardReq = 1227, //领取指定活跃度奖励
        GetTaskLivenessrewardRes = 1228, //回应:领取指定活跃度奖励
        TaskRewardNotify = 1229, //任务奖励弹窗
        QueryBagChangeHistoryListReq = 1231, //查询背包获取历史列表请求
        QueryBagChangeHistoryListRes = 1232, //查询背包获取历史列表回应
        AddLevelNotify = 1233, //系统解锁通知
        GetLevelAwardReq = 1235, //请求：领取系统开启奖励
        GetLevelAwardRes = 1236, //回应：领取系统开启奖励
        SyncLevelInfo = 1237, //客户端请求更新等级数据
        MailSendToPlayerReq = 1241, //发送邮件
        MailSendToPlayerRes = 1242, //发送邮件回应
        QueryGameNoticeReq = 1243,
        QueryGameNoticeRes = 1244,
        GetAchievementAwardReq = 1253, //领取成就称号
        GetAchievementAwardRes = 1254, //回应:领取成就称号
        TaskexAcceptTaskReq = 1260, //新接口接受任务
        TaskexAcceptTaskRes = 1261, //回应:新接口接受任务
        TaskexGiveupTaskReq = 1262,
        TaskexGiveupTaskRes = 1263,
        TaskexCompleteTaskReq = 1264,
        TaskexCompleteTaskRes = 1265,
        TaskexHandoverTaskReq = 1266, //提交每日任务
        TaskexHandoverTaskRes = 1267, //回应:提交每日任务
        TaskexChangeNotify = 1268, //每日任务状态变化通知
        TaskexDeleteNotify = 1269, //每日任务删除通知 任务id对应的任务 在客户端属性列表里不存在
        TaskexUpexinfoReq = 1270,
        TaskexUpexinfoRes = 1271,
        TaskexBatchUpexinfoReq = 1272,
        TaskexBatchUpexinfoRes = 1273,
        TaskexLivenessrewardReq = 1274, //领取每日任务活跃度奖励
        TaskexLivenessrewardRes = 1275, //回应:领取每日任务活跃度奖励
        TaskexCliEventReportReq = 1276, //客户端事件上报
        TaskexCompletePlottaskReq = 1277, //完成剧情任务请求
        TaskexCompletePlottaskRes = 1278, //完成剧情任务回应
        PassCardPointExchangeReq = 1279, //领取双倍通行证分数
        PassCardPointExchangeRes = 1280, //服务器回应领取双倍通行证分数
        PassCardUpdateTaskReq = 1281, //任务系统发完成任务请求
        PassCardUpdateTaskRes = 1282, //任务系统发完成任务回应
        PassCardTaskRewardReq = 1283, //领取任务系统奖励
        PassCardTaskRewardRes = 1284, //服务器回应领取任务系统奖励
        CurrencyCountReq = 1286, //客户端请求当前熔炉币数量
        CurrencyCountRes = 1287, //服务器回复当前熔炉币数量
        GetTimeLimitActivityDailyGiftReq = 1290, //领取限时活动每日礼包
        GetTimeLimitActivityDailyGiftRes = 1291, //领取限时活动每日礼包回应
        FriendOpReq = 1301, //处理好友请求
        FriendOpRes = 1302, //回应:处理好友请求
        FriendOpListChgNotify = 1303, //推送:处理好友信息变更
        QueryFriendOpReq = 1305, //页面:获取好友操作列表
        QueryFriendOpRes = 1306, //服务器返回好友操作列表
        FriendStrangerListChgNotify = 1313, //推送:陌生人信息变更 (新增)
        FriendStrangerListDeleteNotify = 1314, //推送:陌生人信息删除 (新增)
        FriendQueryInfoByUidReq = 1315, //页面:通过UID查询玩家信息
        FriendQueryInfoByUidRes = 1316, //服务器返回通过UID查询的玩家信息
        FriendGetRecommenderReq = 1317, //获取推荐好友
        FriendGetRecommenderRes = 1318, //回应:获取推荐好友
        FriendQueryStrangerReq = 1319, //请求:获取陌生人列表
        FriendQueryStrangerRes = 1320, //回应:获取陌生人列表
        FriendSetSettingReq = 1321, //请求设置好友功能设置
        FriendSetSettingRes = 1322, //回应设置好友功能设置
        FriendGiftOpReq = 1323, //请求赠送好友礼物
        FriendGiftOpRes = 1324, //回应:请求赠送好友礼物
        FriendGiftAutoOpReq = 1325, //好友一键收礼物或者一键赠送礼物
        FriendGiftAutoOpRes = 1326, //回应:好友一键收礼物或者一键赠送礼物
        FriendSendGiftNotify = 1327, //推送:自己收到礼物
        GetFriendGiftDataReq = 1328, //请求好友礼物数据
        GetFriendGiftDataRes = 1329, //回应:请求好友礼物数据
        FriendQueryBlacklistReq = 1330, //查询黑名单列表
        FriendQueryBlacklistRes = 1331, //回应:查询黑名单列表
        RolebaseChgReq = 1379, //修改角色属性
        RolebaseChgRes = 1380, //服务器返回修改角色信息
        RealmBriefReq = 1381, //查询自己的勇士信息
        RealmBriefRes = 1382, //回复查询自己的勇士信息
        SetPersonalizedSignatureReq = 1400, //页面:设置个性签名
        SetPersonalizedSignatureRes = 1401, //服务器返回个性签名修改
        /// <summary>
        /// Matching, entering, ending and cancelling a battle use Req/Res pairs from 1501 up. The
        /// per-action battle messages that follow them are a separate group with a different naming
        /// pattern.
        /// </summary>
        BattleMatchBeginReq = 1501, //战斗匹配请求
        BattleMatchBeginRes = 1502, //回应:战斗匹配
        BattleMatchCancelReq = 1503, //战斗取消匹配请求
        BattleMatchCancelRes = 1504, //回应:战斗取消匹配
        BattleEnterNotify = 1505, //战斗进入通知
        BattleInitNotify = 1509, //战斗具体初始化表现通知
        BattleEndNotify = 1510, //战斗结算
        BattleCancelReq = 1511, //战斗中取消请求
        BattleCancelRes = 1512, //回应:战斗中取消
        /// <summary>
        /// BattleHeroEnterMap 1521 through BattleActorActionBegin 1533 carry neither a Req nor a
        /// Res suffix, so no member pairs them with a reply.
        /// </summary>
        BattleHeroEnterMap = 1521, //英雄进场
        BattleHeroHurt = 1522, //英雄受伤 or 治疗
        BattleHeroDie = 1523, //英雄死亡
        BattleHeroSpellEffect = 1524, //英雄技能效果
        BattleAddBuff = 1525, //角色 添加 buff
        BattleRemoveBuff = 1526, //角色 移除 buff
        BattleRoundStart = 1527, //回合开始
        BattleRoundEnd = 1528, //回合结束
        BattleCastSpellReq = 1529, //释放技能请求 or 主动使用瞬发技能请求
        BattleCastSpellRes = 1530, //回应:释放技能请求 or 主动使用瞬发技能结果
        BattleActorShowBegin = 1531, //show row开始
        BattleActorShowEnd = 1532, //show row结束
        BattleActorActionBegin = 1533, //角色开始动作 聚气开场 攻击 受击 死亡等
        BattleClientAnimationEndReq = 1541, //客户端完成动画表现请求
        BattleClientAnimationEndRes = 1542, //回应:客户端完成动画表现结果
        BattleStageInitNotify = 1543, //战斗阶段标识初始化通知
        BattleStageEndNotify = 1544, //战斗阶段标识结束通知
        BattleCdChangeNotify = 1545, //CD变化通知
        SetBattleStateReq = 1551, //设置战斗状态请求(客户端战斗内播放时调用)
        SetBattleStateRes = 1552, //回应:设置战斗状态请求(客户端战斗内播放时调用)
        GetBattleReplayReq = 1553, //获取战报数据请求
        GetBattleReplayRes = 1554, //回应:获取战报数据回复
        HeroUpstarReq = 1601, //英雄升星请求
        HeroUpstarRes = 1602, //回应:英雄升星
        HeroTalentopReq = 1603, //英雄天赋操作
        HeroTalentopRes = 1604, //回应:英雄天赋操作
        HeroAllUpstarReq = 1605,
        HeroAllUpstarRes = 1606,
        HeroRenownopReq = 1607, //发起英雄名望操作请求
        HeroRenownopRes = 1608, //回应:发起英雄名望操作
        HeroFetterchgNotify = 1610, //推送:英雄羁绊变化通知
        HeroCommfragTransReq = 1611, //通用碎片转化
        HeroCommfragTransRes = 1612, //回应:通用碎片转化
        HeroFragmentTransReq = 1613, //英雄碎片转化
        HeroFragmentTransRes = 1614, //回应:英雄碎片转化
        SoulbeadUpstarReq = 1615, //请求:锁魂珠升星
        SoulbeadUpstarRes = 1616, //回应:锁魂珠升星
        HeroUpgradeReq = 1617, //英雄升级
        HeroUpgradeRes = 1618, //英雄升级回应
        HeroSpellUpgradeReq = 1619, //英雄技能升级
        HeroSpellUpgradeRes = 1620, //回应:英雄技能升级
        HeroFragmentResolveReq = 1621, //英雄碎片分解
        HeroFragmentResolveRes = 1622, //回应:英雄碎片分解
        HeroResetReq = 1623, //英雄重置
        HeroResetRes = 1624, //回应：英雄重置
        HeroAddAutoresoleReq = 1625, //向自动分解英雄列表加入英雄
        HeroAddAutoresoleRes = 1626, //向自动分解英雄列表加入英雄
        HeroQuickUpgradeReq = 1627, //一键升级
        HeroQuickUpgradeRes = 1628, //回应:一键升级
        HeroAddMaxHeroReq = 1629, //增加最大英雄数量请求
        HeroAddMaxHeroRes = 1630, //增加最大英雄数量回复
        HeroAtlasopReq = 1631, //英雄图鉴解锁
        HeroAtlasopRes = 1632, //英雄图鉴解锁的回应
        HeroAtlaschangeNotify = 1634, //推送:英雄图鉴添加或解锁
        HeroHerotujianRewardReq = 1635, //图鉴累计激活奖励领取
        HeroHerotujianRewardRes = 1636, //回应图鉴累计激活奖励领取
        HeroHerotujianChangeNotify = 1637, //图鉴信息变化推送
        /// <summary>
        /// The shop purchase IDs 1638 to 1641 sit among the hero IDs. The hundreds digit does not
        /// reliably tell which feature a message belongs to.
        /// </summary>
        MarketshopBuygoodsReq = 1638, //购买商品
        MarketshopBuygoodsRes = 1639, //回应
        MarketshopGetrefreshReq = 1640, //生成随机商店商品
        MarketshopGetrefreshRes = 1641, //响应
        ActiveExclusiveArtifactReq = 1642, //激活雄兵神器
        ActiveExclusiveArtifactRes = 1643, //服务器返回雄兵神器激活状态
        HeroStarTalentUnlockReq = 1644,
        HeroStarTalentUnlockRes = 1645,
        HeroRollbackReq = 1647, //英雄回退
        HeroRollbackRes = 1648, //回应:英雄回退
        HeroWeaponBackReq = 1649, //武器回退
        HeroWeaponBackRes = 1650, //回应:将封魔物还给英雄
        IntensifyWeaponReq = 1651, //请求:献祭强化
        IntensifyWeaponRes = 1652, //回应:献祭强化
        HeroArchiveRewardReq = 1653,
        HeroArchiveRewardRes = 1654,
        HeroArchiveChangeNotify = 1655,
        HeroStarTalentResetReq = 1656,
        HeroStarTalentResetRes = 1657,
        WaitplayerRemaintimeNotify = 1700, //等待玩家进入剩余时间变化推送
        BuyEnergyReq = 1702, //购买精力
        BuyEnergyRes = 1703, //响应
        SetBattleteamposReq = 1754, //设置战队位置
        SetBattleteamposRes = 1755, //设置战队位置回应
        BattleteampowerChangeNotify = 1758, //战队战力变化推送
        EquipmentOpReq = 1800, //装备操作
        EquipmentOpRes = 1801, //回应:装备操作
        PlayerGoodschangeNotify = 1900, //推送:玩家货币与道具变化
        MainlandEnterReq = 1901, //请求:进入大陆副本
        MainlandEnterRes = 1902, //返回:进入大陆副本
        MainlandFinishReq = 1903, //请求:大陆副本结算
        MainlandFinishRes = 1904, //返回:大陆副本结算
        RaidMainlandReq = 1905, //扫荡关卡
        RaidMainlandRes = 1906, //回应:扫荡关卡
        BuyMainlandEnterTimesReq = 1907, //购买大陆副本进入次数
        BuyMainlandEnterTimesRes = 1908, //回应:购买大陆副本进入次数
        MainlandDataChangedReq = 1909, //大陆副本界面载入时客户端主动请求
        MainlandDataChangedRes = 1910, //回应:大陆副本界面载入时客户端主动请求
        MainlandChapterRewardReq = 1911, //领取大陆章节奖励请求
        MainlandChapterRewardRes = 1912, //回应:领取大陆章节奖励回复
        FallmainlandScorerewardReq = 1913, //领取地狱积分奖励请求
        FallmainlandScorerewardRes = 1914, //领取地狱积分奖励回应
        RefreshTowerMainlandReq = 1915, //刷新试练塔请求
        RefreshTowerMainlandRes = 1916, //回应:刷新试练塔请求
        TowerMainlandReq = 1917, //挑战试练塔关卡请求
        TowerMainlandRes = 1918, //回应:试练塔结算
        BuyTowerEnterNumReq = 1919, //购买试炼次数请求
        BuyTowerEnterNumRes = 1920, //回应:购买试炼次数回应
        GetTowerDataReq = 1921, //获取试炼数据
        GetTowerDataRes = 1922, //返回试练塔关卡结果
        MainlandChangeNotify = 1923, //大陆副本数据变化推送
        MainlandTotalAwardInfo = 1924,
        MainlandAchievementNotify = 1926, //大陆通天塔成就数据推送
        MainlandAchievementRewardReq = 1927, //大陆通天塔成就领取奖励请求
        MainlandAchievementRewardRes = 1928, //回应:大陆通天塔成就领取奖励回应
        FallmainlandScoreNotify = 1930,
        MainlandAdjustHeroReq = 1931,
        MainlandAdjustHeroRes = 1932,
        MainlandBattleStartReq = 1933,
        MainlandBattleStartRes = 1934,
        NoviceGuidanceReq = 1935, //新手指导请求
        NoviceGuidanceRes = 1936, //回应:新手指导请求
        MainlandEnterchapterReq = 1937, //进入章节请求
        MainlandEnterchapterRes = 1938, //回应:进入章节回复
        MainlandAbyssRewardReq = 1939, //领取十二章深渊地狱章节奖励
        MainlandAbyssRewardRes = 1940, //回应:领取十二章深渊地狱章节奖励
        MainlandAbyssChangeNotify = 1941, //十二章深渊地狱数据变化推送
        BattleRecordQueryReq = 1942, //战报查询请求
        BattleRecordQueryRes = 1943, //回应:战报查询回应
        MainlandTransDoorNotify = 1944, //通知:解锁传送门
        MainlandAlltaskRewardReq = 1945, //领取50%大陆任务进度奖励请求
        MainlandAlltaskRewardRes = 1946, //回应:领取50%大陆任务进度奖励
        DrawInfoReq = 1951, //抽卡信息
        DrawInfoRes = 1952, //回应
        DrawCardDrawReq = 1953, //单抽
        DrawCardDrawRes = 1954, //回应:单抽
        DrawTenDrawReq = 1955, //十抽
        DrawTenDrawRes = 1956, //回应:十抽
        DrawUpdatehopeReq = 1957, //刷新希望值
        DrawUpdatehopeRes = 1958, //回应
        DrawRewardReq = 1959, //红龙宝箱领取
        DrawRewardRes = 1960, //回应:红龙宝箱领取
        DrawAddDrawraceReq = 1961, //增加累计抽数
        DrawAddDrawraceRes = 1962, //回应:增加累计抽数
        DrawRewardchangeNotify = 1963, //累计抽数的奖励状态变化的推送
        DrawUpPoolInfoReq = 1965, //获取当前up池卡池信息
        DrawUpPoolInfoRes = 1966, //回应:获取当前up池卡池信息
        UpPoolShopInfoReq = 1967, //up池商店信息
        UpPoolShopInfoRes = 1968, //up池商店数据
        DrawPoolUnlockAwardReq = 1969, //领取卡池解锁奖励
        DrawPoolUnlockAwardRes = 1970, //回应：领取卡池解锁奖励
        BuyDrawCardReq = 1971, //购买抽卡券
        BuyDrawCardRes = 1972, //回应:购买抽卡券
        /// <summary>
        /// Related messages are spread across ranges. Mail uses 1041 to 1044, 1241 to 1242 and this
        /// 1981. Pass-card messages use 1279 to 1284 and 2304 to 2308. Do not group handlers by
        /// number range.
        /// </summary>
        MailChgNotify = 1981, //推送:邮件变更通知
        MainlandGroupFinishReq = 1988, //组合关卡完成请求
        MainlandGroupFinishRes = 1989, //组合关卡结果回应
        ArenaReceiveStarCionReq = 2001, //领取斗技星硬币
        ArenaReceiveStarCionRes = 2002, //返回斗技星硬币
        ArenaAdjustDefenceReq = 2003, //调整防守
        ArenaAdjustDefenceRes = 2004, //返回调整防守
        ArenaGetSeasonEndTimeReq = 2005, //得到斗技赛季结束时间
        ArenaGetSeasonEndTimeRes = 2006, //服务器返回赛季开始时间
        ArenaChallengeBeginReq = 2007, //开始挑战对方
        ArenaChallengeBeginRes = 2008, //返回开始挑战对方
        ArenaArenaEnterReq = 2009, //进入竞技场请求
        ArenaArenaEnterRes = 2010, //返回进入竞技场
        ArenaRivalDetailInfoReq = 2011, //二次确认挑战对手
        ArenaRivalDetailInfoRes = 2012, //回应:二次确认挑战对手
        ArenaQueryVideoReq = 2015, //请求查询战报
        ArenaQueryVideoRes = 2016, //服务器返回战报信息
        ArenaGetRivalListReq = 2017, //刷新对手列表
        ArenaGetRivalListRes = 2018, //服务器返回对方列表
        ArenaChallengeEndReq = 2019, //挑战结束
        ArenaChallengeEndRes = 2020, //返回挑战结束
        ArenaBuyChallengeTicketReq = 2021, //购买挑战券
        ArenaBuyChallengeTicketRes = 2022, //返回购买挑战券
        ArenaGameRanklistReq = 2029, //查询竞技场排行榜
        ArenaGameRanklistRes = 2030, //返回竞技场排行榜
        ArenaDefenceNotify = 2031,
        ArenaRankchangeNotify = 2032, //排名变化推送通知
        ArenaRanklistUpdateNotify = 2033, //排行榜更新通知
        ArenaGetIntegralRewardReq = 2034, //请求领取斗技场积分奖励
        ArenaGetIntegralRewardRes = 2035, //返回领取斗技场积分奖励
        ArenaMaxIntegralChangeNotify = 2036, //返回斗技场积分数量改变
        MapEnterViewNotify = 2051, //角色进入地图视野通知
        MapLeaveViewNotify = 2052, //角色离开地图视野通知
        MapActorPropChangeNotify = 2053, //角色属性变化通知
        MapActorActionNotify = 2054, //角色动作通知
        MapEnterMapReq = 2055, //主动请求进入地图
        MapEnterMapRes = 2056, //主动请求回复
        MapLeaveMapReq = 2057, //主动请求离开地图
        MapLeaveMapRes = 2058, //主动请求回复
        MapCreateRoomReq = 2061, //建立房间请求
        MapCreateRoomRes = 2062, //建立房间回应
        MapJoinRoomReq = 2063, //加入房间
        MapJoinRoomRes = 2064, //回应:加入房间
        MapLeaveRoomReq = 2065, //离开房间
        MapLeaveRoomRes = 2066, //回应:离开房间
        MapQueryRoomReq = 2067, //查询房间信息
        MapQueryRoomRes = 2068, //回应:查询房间信息
        MapQueryRoomListReq = 2069, //查询房间列表
        MapQueryRoomListRes = 2070, //回应:查询房间列表
        MapStartRoomReq = 2071, //开始房间战斗请求
        MapStartRoomRes = 2072, //开始房间战斗回复
        MapStartRoomAsk = 2073, //开始房间战斗询问同步
        MapStartRoomAnswer = 2074, //开始房间战斗同步答案
        WorldmapEnterEventReq = 2081, //请求进入世界地图事件(进入即为战斗)
        WorldmapEnterEventRes = 2082, //回应:进入世界地图事件
        WorldmapMoveReq = 2083, //请求:移动
        WorldmapMoveRes = 2084, //回应:移动
        WorldmapCompleteReq = 2085, //请求:完成世界事件
        WorldmapCompleteRes = 2086, //回应 :世界地图完成
        WorldmapEventChangeNotify = 2087, //推送:世界地图事件变化通知
        WorldmapAreaChangeNotify = 2088, //推送:世界地图区域变化(玩家在世界地图上的变化 所在区域 城市id  entityid  entity首次创建时通知)
        /// <summary>
        /// MoveWalk, MoveTurn, MoveStop and MoveCameraChange have no Res members in this enum.
        /// </summary>
        MoveWalk = 2101, //请求：移动（方向）
        MoveTurn = 2102, //请求：调整方向（有时候需要原地不动转个向啥的）
        MoveStop = 2103, //请求：停止
        MoveCameraChange = 2104, //请求：切屏
        SystemeEnterReq = 2105, //请求：进入系统界面
        SystemeEnterRes = 2106, //请求：回应-进入系统界面
        SystemeOpenNotify = 2107, //推送：系统可选择开启通知
        SystemeDatachangeNotify = 2108, //推送：系统数据变更
        MapSpellCastError = 2120, //技能释放失败通知
        MapSpellPrepareReq = 2121, //请求：技能吟唱（准备、读条）
        MapSpellPrepareNotify = 2122, //通知：技能吟唱通知
        MapSpellAttackReq = 2123, //请求：技能出手（施法）
        MapSpellAttackNotify = 2124, //通知：技能出手（施法通知）
        MapBuffOpNotify = 2125, // 通知客户端 buff 操作 在地图中的几种方式
        SchoolSubUpgradeReq = 2201, //请求：科技升级
        SchoolSubUpgradeRes = 2202, //回复:科技升级回复
        SchoolDfcUnlockNotify = 2203, //推送：去11级减少升级时间解锁后消息终止，降12级继续升，客户端fish紫了
        NormalschoolTrainReadyReq = 2221, //请求培养准备
        NormalschoolTrainReadyRes = 2222, //回应:请求培养准备
        NormalschoolTrainStartReq = 2223, //请求培养开始
        NormalschoolTrainStartRes = 2224, //回应:请求培养开始
        NormalschoolCompleteReq = 2225, //请求完成培养
        NormalschoolCompleteRes = 2226, //回应:请求完成培养
        NormalschoolRecommendHerosReq = 2227, //请求推荐战士
        NormalschoolRecommendHerosRes = 2228, //回复推荐战士
        NameQueryUsedReq = 2301, //请求：查询名字是否可用
        NameQueryUsedRes = 2302, //回应:查询名字是否可用
        MonthlyCardDataChgNotify = 2303, //通知: 月卡数据变化
        PassCardDataChgNotify = 2304, //推送:双倍通行证数据变化
        BuyPassCardPointReq = 2305, //请求购买双倍通行证积分
        BuyPassCardPointRes = 2306, //服务器回应购买双倍通行证积分
        GetPassCardItemReq = 2307, //领取双倍通行证道具
        GetPassCardItemRes = 2308, //服务器回应领取双倍通行证道具
        PayGetPrepayItemReq = 2309, //领取预付费道具
        PayGetPrepayItemRes = 2310, //回应玩家预付费道具领取
        PrepayItemDataChgNotify = 2311, //推送玩家预付费道具前道具的变化
        ClientTriggerItemArriveReq = 2313, //客户端请求抵达到账条件道具
        HangupbonusViewReq = 2401, //请求：查看挂机收益
        HangupbonusViewRes = 2402, //回复：查看挂机收益
        HangupbonusRewardReq = 2403, //请求：领取挂机收益
        HangupbonusRewardRes = 2404, //回复：领取挂机收益
        HangupbonusQuickRewardReq = 2405, //请求：快速领取挂机收益
        HangupbonusQuickRewardRes = 2406, //回复：快速领取挂机收益
        HangupbonusChangeNotify = 2407, //推送：挂机数据推送
        HangupbonusBoxUpReq = 2409, //请求：挂机宝箱升级
        HangupbonusBoxUpRes = 2410, //回复：挂机宝箱升级操作
        /// <summary>
        /// This block starts at 3000, so here the request is even and the reply odd: 3000 and 3001,
        /// 3002 and 3003.
        /// </summary>
        PlayerQueryOtherRoleInfoReq = 3000, //请求其他玩家的角色信息
        PlayerQueryOtherRoleInfoRes = 3001, //请求其他玩家的角色信息回应
        PlayerSearchRoleBynameReq = 3002, //根据用户昵称查询漂流区有信息的角色
        PlayerSearchRoleBynameRes = 3003, //根据用户昵称查询漂流区有信息角色回应
        RoleCreateComplete = 3004, //角色创建完成
        AdjustHeroPosReq = 3101, //请求调整英雄战队位置
        AdjustHeroPosRes = 3102, //推送调整英雄战队信息
        HeroPosChangeNotify = 3103, //请求调整英雄战队信息回复
        AdjustFormationReq = 3105, //请求调整单个队形
        AdjustFormationRes = 3106, //服务器回应调整单个队形
        LogClientBdcReq = 3201, //客户端log协议上报
        LogClientBdcRes = 3202, //服务器log回复
        LogClientTaReq = 3203, //客户端log协议上报
        LogClientTaRes = 3204, //服务器log回复
        /// <summary>
        /// The dungeon, campaignhistory and wilderness blocks often share the last two digits for
        /// the same role. DungeonMoveReq is 3305, CampaignhistoryMoveReq 3705 and WildernessMoveReq
        /// 4105. Keeping that alignment makes a missing counterpart easy to spot.
        /// </summary>
        DungeonEventTriggerReq = 3301, //请求地下城排序后当前第一个事件 进该事件时发送
        DungeonEventTriggerRes = 3302, //回应地下城排序后当前第一个事件
        DungeonEventChooseReq = 3303, //请求选择地下城事件
        DungeonEventChooseRes = 3304, //回应选择地下城事件
        DungeonMoveReq = 3305, //请求移动地下城
        DungeonMoveRes = 3306, //回应移动地下城
        DungeonEventChangeNotify = 3307, //服务器推地下城事件变化
        DungeonHeroChangeNotify = 3308, //服务器推送增删任务英雄
        DungeonAdjustheroReq = 3309, //请求增加任务英雄
        DungeonAdjustheroRes = 3310, //回应增加任务英雄
        DungeonPropidChangeNotify = 3311, //服务器推送道具变化
        DungeonLayerChangeNotify = 3312, //服务器推送层变化
        DungeonEnterNextLayerReq = 3313, //请求进入下一层地下城
        DungeonEnterNextLayerRes = 3314, //回应进入下一层地下城
        DungeonRelicChangeNotify = 3315,
        DungeonShopChangeNotify = 3316, //服务器推送Shop变化
        DungeonMainlandDropNotify = 3317, //推送大陆副本地下城战斗的状态
        DungeonEnemyChangeNotify = 3318, //推送敌人
        DungeonTreasureRewardReq = 3319, //领取宝藏点坐标的奖励
        DungeonTreasureRewardRes = 3320, //回应:领取宝物点坐标的奖励
        DungeonSneakAttackReq = 3321, //开始触发偷袭战斗
        DungeonSneakAttackRes = 3322, //回应：开始触发偷袭战斗
        DungeonChoosenLayerUpdateNotify = 3323, //通知客户端增加新的可选择层
        DungeonSpecialDataNotify = 3324, //通知客户端地下城特殊数据
        DungeonRenownUpgradeReq = 3325, //请求 升级声望
        DungeonRenownUpgradeRes = 3326, //回复 升级声望
        DungeonDrillherosReq = 3327, //请求地下城 在演武场训练英雄
        DungeonDrillherosRes = 3328, //回应地下城 在演武场训练英雄
        DungeonGuidanceReq = 3329, //触发地下城演示用的战斗请求
        DungeonGuidanceRes = 3330, //回应:地下城演示用的战斗请求
        DungeonExitReq = 3331, //离开地下城
        DungeonExitRes = 3332, //回应:离开地下城
        DungeonNeedupdateReq = 3333, //请求地下城内容下次进入刷新
        DungeonNeedupdateRes = 3334, //回应地下城内容下次进入刷新
        DungeonTaskFinishNotify = 3335, //提温地下城任务完成
        DungeonGmEmployeeNotify = 3336, //gm推送进程支线任务接取
        ProvingGroundAddgridReq = 3401, //一次请求加大战车过桥的格子数量
        ProvingGroundAddgridRes = 3402, //回应:一次请求加大战车过桥的格子数量
        ProvingGroundOpheroReq = 3403, //一次请求操作战车上某个英雄，根据op区别
        ProvingGroundOpheroRes = 3404, //回应:战车过桥请求英雄操作
        ProvingGroundChangeNotify = 3405, //一次推送玩家过桥数据状态的变更
        ProvingGroundGridresetReq = 3406, //请求过桥格子重置
        ProvingGroundGridresetRes = 3407, //回应过桥格子重置
        ProvingGroundGridreleaseNotify = 3408, //推送:战车过桥的格子放出
        ProvingGroundRewardReq = 3409, //玩家战车过桥奖励领取请求
        ProvingGroundRewardRes = 3410, //服务器回复战车过桥奖励领取
        GetRankAwardReq = 3501, //领取世界boss排行榜
        GetRankAwardRes = 3502, //回应:领取世界boss排行
        GetAllAwardRankReq = 3503, //立即获查看世界boss奖励排行榜获奖列表
        GetAllAwardRankRes = 3504, //回应:查看世界boss奖励排行榜
        ArtifactOpReq = 3601, //神器操作
        ArtifactOpRes = 3602, //神器操作回复
        /// <summary>
        /// From 3701 to 3718 every member is its dungeon counterpart plus 400.
        /// CampaignhistoryEventTriggerReq 3701 matches DungeonEventTriggerReq 3301, and
        /// CampaignhistoryEnemyChangeNotify 3718 matches DungeonEnemyChangeNotify 3318.
        /// </summary>
        CampaignhistoryEventTriggerReq = 3701, //请求查询之路当前第一个出现的事件 进入时发送
        CampaignhistoryEventTriggerRes = 3702, //回应:查询之路当前第一个出现的事件
        CampaignhistoryEventChooseReq = 3703, //请求查询之路选择事件
        CampaignhistoryEventChooseRes = 3704, //回应:查询之路选择事件
        CampaignhistoryMoveReq = 3705, //请求查询之路移动
        CampaignhistoryMoveRes = 3706, //回应:查询之路移动
        CampaignhistoryEventChangeNotify = 3707, //服务器推送查询之路事件变化
        CampaignhistoryHeroChangeNotify = 3708, //服务器推送增删任务英雄
        CampaignhistoryAdjustheroReq = 3709, //请求增加任务英雄
        CampaignhistoryAdjustheroRes = 3710, //回应增加任务英雄
        CampaignhistoryPropidChangeNotify = 3711, //服务器推送道具变化
        CampaignhistoryLayerChangeNotify = 3712, //推送层变化
        CampaignhistoryEnterNextLayerReq = 3713, //请求进入下一层
        CampaignhistoryEnterNextLayerRes = 3714, //回应进入下一层

        CampaignhistoryRelicChangeNotify = 3715,
        CampaignhistoryShopChangeNotify = 3716, //服务器推送Shop变化
        CampaignhistoryMainlandDropNotify = 3717,
        CampaignhistoryEnemyChangeNotify = 3718, //推送敌人

        /// <summary>
        /// 3719 to 3722 are unassigned. The members from here on have no dungeon counterpart at the
        /// same last two digits.
        /// </summary>
        CampaignhistoryStatUpdateReq = 3723, //请求加血
        CampaignhistoryStatUpdateRes = 3724, //回应加血
        CampaignhistoryCastspellReq = 3725, //请求天赋技
        CampaignhistoryCastspellRes = 3726, //回应天赋技
        CampaignhistoryAllstatchangeReq = 3727, //请求英雄全部状态变更
        CampaignhistoryAllstatchangeRes = 3728, //回应英雄全部状态变更
        CampaignhistoryUpdatechessReq = 3729, //请求更新聊愿树
        CampaignhistoryUpdatechessRes = 3730, //回应聊愿树
        CampaignhistoryResetallReq = 3731, //请求重置远征
        CampaignhistoryResetallRes = 3732, //回应重置远征
        CampaignhistoryExitReq = 3733, //请求离开远征
        CampaignhistoryExitRes = 3734, //回应:离开远征
        /// <summary>
        /// This push takes 3800, below the block's first request. The Req/Res pairs here start at
        /// 3801 and 3802.
        /// </summary>
        UnionInfoChangeNotify = 3800, //个人联盟信息
        QueryUnionInfoReq = 3801, //需求联盟信息
        QueryUnionInfoRes = 3802, //服务器返回联盟信息
        CreateUnionReq = 3803, //创建公会
        CreateUnionRes = 3804, //回应:创建公会
        ApplyUnionReq = 3805, //请求申请加入工会
        ApplyUnionRes = 3806, //回应:请求申请加入工会
        UnionOpReq = 3807, //请速操作
        UnionOpRes = 3808, //回应:请求操作
        RecommendUnionReq = 3809, //请求推荐工会
        RecommendUnionRes = 3810, //服务器返回推荐工会
        FindUnionReq = 3811, //请求查找工会
        FindUnionRes = 3812, //服务器返回查找工会
        UnionidChangeNotify = 3813, //推送:工会ID变更
        UnionMemberChange = 3814, //推送:联盟成员变化
        ReUnionNameReq = 3815, //更新工会名字
        ReUnionNameRes = 3816, //回应更新工会名字
        UnionBossInfoReq = 3817, //请求工会boss信息
        UnionBossInfoRes = 3818, //回应工会boss信息
        MaincityUpgradeReq = 3901, //升级某栋建筑
        MaincityUpgradeRes = 3902, //服务器返回升级建筑的操作
        MaincityQuickupgradeReq = 3903, //快速升级某栋建筑
        MaincityQuickupgradeRes = 3904, //服务器返回快速升级该建筑的结果
        MaincityRewardReq = 3905, //收集当前该建筑提供的收益
        MaincityRewardRes = 3906, //服务器返回建筑收益
        MaincityCancleUpgradeReq = 3907, //请求立即升级某栋建筑
        MaincityCancleUpgradeRes = 3908, //服务器返回立即升级的结果
        MaincityChangeNotify = 3909, //推送:建筑数据变化
        MaincityHeroEnterReq = 3911, //请求:玩家基地内小屋创建角色
        MaincityHeroEnterRes = 3912, //返回:玩家基地内小屋创建角色
        MaincityFactoryMakeReq = 3913, //请求:玩家基地内工坊制造物品
        MaincityFactoryMakeRes = 3914, //返回:玩家基地内工坊制造物品
        //玩家基地内研究院升级
        MaincityInstituteUpgradeReq = 3915, //请求：基地内研究院升级
        MaincityInstituteUpgradeRes = 3916, //回复：基地内研究院升级
        MaincityInstituteQuickUpgradeReq = 3917, //请求：基地内研究院快速升级
        MaincityInstituteQuickUpgradeRes = 3918, //回复：基地内研究院快速升级
        MaincityInstituteCancelUpgradeReq = 3919, //请求：基地内研究院立即升级
        MaincityInstituteCancelUpgradeRes = 3920, //回复：基地内研究院立即升级
        MaincityHeroEnterChangeNotify = 3921, //推送：玩家角色信息变化
        MaincityFactoryMakeChangeNotify = 3922, //推送工厂定时出装备变化
        MaincityInstituteChangeNotify = 3923, //推送研究院升级变化

        /// <summary>
        /// MaincityUpdateReq 3924 has no Res. 3925 is the next request, not its reply, so the
        /// "reply is request + 1" pattern does not hold for this number.
        /// </summary>
        MaincityUpdateReq = 3924, //请求基地内建筑数据刷新
        MaincityGetallrewardReq = 3925, //请求领取所有建筑收益
        MaincityGetallrewardRes = 3926, //回复领取所有建筑收益
        MineQueryInfoReq = 4001, //矿场查询信息
        MineQueryInfoRes = 4002, //回应:矿场查询信息
        MineTakeRewardReq = 4003, //矿场领取奖励
        MineTakeRewardRes = 4004, //回应:矿场领取奖励
        DispatchUptateTaskReq = 4013, //刷新今日派遣任务
        DispatchUptateTaskRes = 4014, //回应:刷新今日派遣任务
        DispatchTakeTaskReq = 4015, // 请求开始派遣任务
        DispatchTakeTaskRes = 4016, //回应:开始派遣任务
        DispatchReceiveRewardReq = 4017, //客户端点击领取奖励时发送
        DispatchReceiveRewardRes = 4018, // 服务端返回领取奖励结果
        DispatchDailyUpdateNotify = 4019, //推送: 玩家跨天刷新今日派遣任务
        LineupRecommendAwardReq = 4023, //阵容推荐领取推荐奖励请求
        LineupRecommendAwardRes = 4024, //回应:阵容推荐领取推荐奖励回复
        LineupRecommendChangeNotify = 4025, //推荐阵容数据变化推送
        BossNestDataReq = 4031, //请求:boss巢穴数据
        BossNestDataRes = 4032, //返回:回应boss巢穴数据
        BossTicketUseReq = 4033, //请求:使用boss入场券移除到达上限前30分钟定时
        BossTicketUseRes = 4034, //返回：使用boss入场券
        BattleSimulatorReq = 4041, //玩家信任托管战斗请求
        BattleSimulatorRes = 4042, //回应:玩家信任托管战斗回复
        BaseActivityRewardReq = 4051,
        BaseActivityRewardRes = 4052,
        BaseActivityChangeNotify = 4053,
        TreasurePartUpgradeReq = 4061, //升级宝物主体
        TreasurePartUpgradeRes = 4062, //回应升级宝物主体
        TreasurePartUpStarReq = 4063, //升级宝物主体星级
        TreasurePartUpStarRes = 4064, //回应升级宝物主体星级
        TreasurePartDecomposeReq = 4065, //宝物主体碎片分解
        TreasurePartDecomposeRes = 4066, //回应 宝物主体碎片分解
        TreasureSkillUpgradeReq = 4067, //宝物天赋升级
        TreasureSkillUpgradeRes = 4068, //回应宝物天赋升级
        TreasurePartLevelResetReq = 4069, //宝物重置
        TreasurePartLevelResetRes = 4070, //回应:宝物重置

        TreasureUpdateAllData = 4071, //组合宝物数据下发

        CommanderUpgradeReq = 4091,
        CommanderUpgradeRes = 4092,
        CommanderLockReq = 4093,
        CommanderLockRes = 4094,
        CommanderAdjustReq = 4095,
        CommanderAdjustRes = 4096,
        /// <summary>
        /// Wilderness follows the dungeon's last two digits up to 4117. For example,
        /// WildernessRelicChangeNotify 4115 matches DungeonRelicChangeNotify 3315, and
        /// WildernessMainlandDropNotify 4117 matches DungeonMainlandDropNotify 3317. 4108 to 4110,
        /// 4112 and 4116 are unassigned, and the exit and relic operation IDs from 4118 on have no
        /// such match.
        /// </summary>
        WildernessEventTriggerReq = 4101, //请求荒野事件
        WildernessEventTriggerRes = 4102, //回应荒野事件
        WildernessEventChooseReq = 4103, //请求选择荒野事件
        WildernessEventChooseRes = 4104, //回应荒野事件结果
        WildernessMoveReq = 4105, //请求移动荒野
        WildernessMoveRes = 4106, //回应移动荒野
        WildernessEventChangeNotify = 4107, //推送:荒野事件
        WildernessPropidChangeNotify = 4111, //道具变化
        WildernessEnterNextAreaReq = 4113, // 请求进入下一区域荒野
        WildernessEnterNextAreaRes = 4114, //回应进入下个区域
        WildernessRelicChangeNotify = 4115, //通知客户端遗物变化（只返回最近一次的变更，根据Type来做客户端逻辑）
        WildernessMainlandDropNotify = 4117, //通知客户端大陆掉落变化（只返回最近一次的变更，根据Type来做客户端逻辑）
        WildernessExitReq = 4118, //离开荒野
        WildernessExitRes = 4119, //回应离开荒野
        WildernessRelicOpReq = 4120, //遗物功能操作
        WildernessRelicOpRes = 4121, //遗物功能操作
        FrontLinesDataReq = 4151, //征战战线数据
        FrontLinesDataRes = 4152, //回应 征战战线数据
        AutochallengeOpReq = 4155, //自循环操作请求 客户端领取完奖励以及界面数值发送
        AutochallengeOpRes = 4156, //自循环操作回应
        GetActivityHeroGrewUpRewardReq = 4160,          //领取英雄成长活动奖励
        GetActivityHeroGrewUpRewardRes = 4161,          //回应:领取英雄成长活动奖励
        /// <summary>
        /// This is the last and highest member. Appending a new one means adding a comma after this
        /// entry.
        /// </summary>
        ActivityHeroGrewUpChangeNotify = 4162           // 英雄成长活动数据
    }
}
