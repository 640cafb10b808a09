/// <summary>
/// 加成属性UI显示结构
/// </summary>
class AddInstituteProp
{
    /// <summary>
    /// Both properties are publicly settable and hold an id with its shown value.
    /// </summary>
    public int Id { get; set; }

    //显示的值
    public int val { get; set; }
}
