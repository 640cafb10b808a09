
namespace ProtoCSClass
{
    /// <summary>
    /// Account and server-list IDs, 11 to 204. No value overlaps CSGameMsgID (1001 and up) except
    /// None at 0.
    /// </summary>
    public enum CSMsgID
    {
        None = 0, //无效值
        AccountReq = 11, //请求：账号登录第三方登录
        AccountRes = 12, //回应:账号登录第三方 0登录账户已存在 1账号不存在
        GameListReq = 13, //请求：大区列表
        GameListRes = 14, //回应:大区列表
        Ping = 15, //ping
        VersionReq = 17, //版本请求
        VersionRes = 18, //版本回应
        QueryLoginsysnoticeReq = 19,
        QueryLoginsysnoticeRes = 20,
        BigMsgTest = 21, //大型包测试
        BindGuestFacebookReq = 201, //绑定guest到facebook请求
        BindGuestFacebookRes = 202, //绑定guest到facebook回复
        UnbindGuestFacebookReq = 203, //解除facebook绑定请求
        UnbindGuestFacebookRes = 204, //解除facebook绑定回复
    }

}
