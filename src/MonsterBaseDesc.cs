/**
 * 怪物基础配置
 * 自动生成的MonsterBaseDesc.cs文件，请不要修改
 * 配置表：MonsterBaseDesc.txt
 */
class MonsterBaseDesc
{
    /// <summary>
    /// Each string must match a column header in MonsterBaseDesc.txt exactly, including spellings
    /// such as enterRadomCd, because values are looked up by these names.
    /// </summary>
    public static readonly string _KEY_monsterBaseId = "monsterBaseId";
    public static readonly string _KEY_name = "name";
    public static readonly string _KEY_heroType = "heroType";
    public static readonly string _KEY_specialType = "specialType";
    public static readonly string _KEY_race = "race";
    public static readonly string _KEY_prof = "prof";
    public static readonly string _KEY_profType = "profType";
    public static readonly string _KEY_rangeType = "rangeType";
    public static readonly string _KEY_noAction = "noAction";
    public static readonly string _KEY_modelRadius = "modelRadius";
    public static readonly string _KEY_noBlock = "noBlock";
    public static readonly string _KEY_normalAttackCd = "normalAttackCd";
    public static readonly string _KEY_enterRadomCd = "enterRadomCd";
    public static readonly string _KEY_moveSpeed = "moveSpeed";
    public static readonly string _KEY_killEnergy = "killEnergy";
    public static readonly string _KEY_samePriorityRand = "samePriorityRand";
    /// <summary>
    /// Ids and levels alternate in pairs: spellId_12_k fills spellId[k] and spellLv_12_k fills
    /// spellLv[k], for k from 0 to 11. For example, spellLv_12_10 goes to spellLv[10].
    /// </summary>
    public static readonly string _KEY_spellId_12_0 = "spellId_12_0";
    public static readonly string _KEY_spellLv_12_0 = "spellLv_12_0";
    public static readonly string _KEY_spellId_12_1 = "spellId_12_1";
    public static readonly string _KEY_spellLv_12_1 = "spellLv_12_1";
    public static readonly string _KEY_spellId_12_2 = "spellId_12_2";
    public static readonly string _KEY_spellLv_12_2 = "spellLv_12_2";
    public static readonly string _KEY_spellId_12_3 = "spellId_12_3";
    public static readonly string _KEY_spellLv_12_3 = "spellLv_12_3";
    public static readonly string _KEY_spellId_12_4 = "spellId_12_4";
    public static readonly string _KEY_spellLv_12_4 = "spellLv_12_4";
    public static readonly string _KEY_spellId_12_5 = "spellId_12_5";
    public static readonly string _KEY_spellLv_12_5 = "spellLv_12_5";
    public static readonly string _KEY_spellId_12_6 = "spellId_12_6";
    public static readonly string _KEY_spellLv_12_6 = "spellLv_12_6";
    public static readonly string _KEY_spellId_12_7 = "spellId_12_7";
    public static readonly string _KEY_spellLv_12_7 = "spellLv_12_7";
    public static readonly string _KEY_spellId_12_8 = "spellId_12_8";
    public static readonly string _KEY_spellLv_12_8 = "spellLv_12_8";
    public static readonly string _KEY_spellId_12_9 = "spellId_12_9";
    public static readonly string _KEY_spellLv_12_9 = "spellLv_12_9";
    public static readonly string _KEY_spellId_12_10 = "spellId_12_10";
    public static readonly string _KEY_spellLv_12_10 = "spellLv_12_10";
    public static readonly string _KEY_spellId_12_11 = "spellId_12_11";
    public static readonly string _KEY_spellLv_12_11 = "spellLv_12_11";
    public static readonly string _KEY_heroId = "heroId";
    public static readonly string _KEY_stopCharge = "stopCharge";
    public static readonly string _KEY_destroyOnOwnerDie = "destroyOnOwnerDie";
    public static readonly string _KEY_magicFieldDestroyEvent = "magicFieldDestroyEvent";
    public static readonly string _KEY_destroyEventParam1 = "destroyEventParam1";
    public static readonly string _KEY_surviveTime = "surviveTime";
    public static readonly string _KEY_skipEnter = "skipEnter";
    public static readonly string _KEY_enterStopTime = "enterStopTime";
    public static readonly string _KEY_afterStopForcePosX = "afterStopForcePosX";
    public static readonly string _KEY_afterStopForcePosZ = "afterStopForcePosZ";

    /// <summary>
    /// Setters are protected, so values change only through ReadItem or a subclass.
    /// </summary>
    public int monsterBaseId { get;  protected set; }    //怪物ID
    public string name { get;  protected set; }    //名称
    public int heroType { get;  protected set; }    //类型
    public int specialType { get;  protected set; }    //特殊类型
    public int race { get;  protected set; }    //种族
    public int prof { get;  protected set; }    //职业
    public int profType { get;  protected set; }    //职业类型
    public int rangeType { get;  protected set; }    //范围AI的类型
    public int noAction { get;  protected set; }    //不采取行动
    public int modelRadius { get;  protected set; }    //模型包围半径
    public int noBlock { get;  protected set; }    //开启免推挤
    public int normalAttackCd { get;  protected set; }    //普通攻击CD
    public int enterRadomCd { get;  protected set; }    //出生随机间隔
    public int moveSpeed { get;  protected set; }    //移动速度
    public int killEnergy { get;  protected set; }    //击杀能量
    public int samePriorityRand { get;  protected set; }    //同优先级随机
    /// <summary>
    /// spellId and spellLv are twelve-slot arrays filled pairwise at the same index.
    /// </summary>
    public int[] spellId { get;  protected set; }
    public int[] spellLv { get;  protected set; }
    public int heroId { get;  protected set; }    //非关卡怪物伙伴ID
    public int stopCharge { get;  protected set; }    //阻止释放主动技能
    public int destroyOnOwnerDie { get;  protected set; }    //拥有者死亡时销毁
    public int magicFieldDestroyEvent { get;  protected set; }    //销毁事件
    public int destroyEventParam1 { get;  protected set; }    //事件参数1
    public int surviveTime { get;  protected set; }    //存活时间（毫秒）
    public int skipEnter { get;  protected set; }    //跳过进入动画
    public int enterStopTime { get;  protected set; }    //进入动画后停留时间
    public int afterStopForcePosX { get;  protected set; }    //不动后强制回到X（0表示不需要强制回位）
    public int afterStopForcePosZ { get;  protected set; }    //不动后强制回到Z（0表示不需要强制回位）

    //构造
    public MonsterBaseDesc()
    {
        // Length 12 matches the _12_k columns. ReadItem writes into these arrays in place, so they
        // must exist before any read.
        spellId = new int[12];
        spellLv = new int[12];
    }
    /// <summary>
    /// 取得第一键的值
    /// </summary>
    public int GetKey1() { return monsterBaseId; }

    /// <summary>
    /// 从文件文本读一行
    /// </summary>
    /// <param name="readKeyOnly">只读键？ key先保存文本中的行索引，第一次取数据时再从文本中读数据</param>
    public bool ReadItem(Sog.TabTextFile txf, bool readKeyOnly)
    { 
        // In key-only mode only the key is read. Until a full read, name stays null, other fields
        // stay 0 and both spell arrays stay all zero.
        monsterBaseId = txf.Get<int>(_KEY_monsterBaseId);
        if (readKeyOnly)
            return true;
        name = txf.Get<string>(_KEY_name);
        heroType = txf.Get<int>(_KEY_heroType);
        specialType = txf.Get<int>(_KEY_specialType);
        race = txf.Get<int>(_KEY_race);
        prof = txf.Get<int>(_KEY_prof);
        profType = txf.Get<int>(_KEY_profType);
        rangeType = txf.Get<int>(_KEY_rangeType);
        noAction = txf.Get<int>(_KEY_noAction);
        modelRadius = txf.Get<int>(_KEY_modelRadius);
        noBlock = txf.Get<int>(_KEY_noBlock);
        normalAttackCd = txf.Get<int>(_KEY_normalAttackCd);
        enterRadomCd = txf.Get<int>(_KEY_enterRadomCd);
        moveSpeed = txf.Get<int>(_KEY_moveSpeed);
        killEnergy = txf.Get<int>(_KEY_killEnergy);
        samePriorityRand = txf.Get<int>(_KEY_samePriorityRand);
        // Adding a slot means raising both array lengths in the constructor, since writing
        // spellId[12] into a length-12 array throws IndexOutOfRangeException.
        spellId[0] = txf.Get<int>(_KEY_spellId_12_0);
        spellLv[0] = txf.Get<int>(_KEY_spellLv_12_0);
        spellId[1] = txf.Get<int>(_KEY_spellId_12_1);
        spellLv[1] = txf.Get<int>(_KEY_spellLv_12_1);
        spellId[2] = txf.Get<int>(_KEY_spellId_12_2);
        spellLv[2] = txf.Get<int>(_KEY_spellLv_12_2);
        spellId[3] = txf.Get<int>(_KEY_spellId_12_3);
        spellLv[3] = txf.Get<int>(_KEY_spellLv_12_3);
        spellId[4] = txf.Get<int>(_KEY_spellId_12_4);
        spellLv[4] = txf.Get<int>(_KEY_spellLv_12_4);
        spellId[5] = txf.Get<int>(_KEY_spellId_12_5);
        spellLv[5] = txf.Get<int>(_KEY_spellLv_12_5);
        spellId[6] = txf.Get<int>(_KEY_spellId_12_6);
        spellLv[6] = txf.Get<int>(_KEY_spellLv_12_6);
        spellId[7] = txf.Get<int>(_KEY_spellId_12_7);
        spellLv[7] = txf.Get<int>(_KEY_spellLv_12_7);
        spellId[8] = txf.Get<int>(_KEY_spellId_12_8);
        spellLv[8] = txf.Get<int>(_KEY_spellLv_12_8);
        spellId[9] = txf.Get<int>(_KEY_spellId_12_9);
        spellLv[9] = txf.Get<int>(_KEY_spellLv_12_9);
        spellId[10] = txf.Get<int>(_KEY_spellId_12_10);
        spellLv[10] = txf.Get<int>(_KEY_spellLv_12_10);
        spellId[11] = txf.Get<int>(_KEY_spellId_12_11);
        spellLv[11] = txf.Get<int>(_KEY_spellLv_12_11);
        heroId = txf.Get<int>(_KEY_heroId);
        stopCharge = txf.Get<int>(_KEY_stopCharge);
        destroyOnOwnerDie = txf.Get<int>(_KEY_destroyOnOwnerDie);
        magicFieldDestroyEvent = txf.Get<int>(_KEY_magicFieldDestroyEvent);
        destroyEventParam1 = txf.Get<int>(_KEY_destroyEventParam1);
        surviveTime = txf.Get<int>(_KEY_surviveTime);
        skipEnter = txf.Get<int>(_KEY_skipEnter);
        enterStopTime = txf.Get<int>(_KEY_enterStopTime);
        afterStopForcePosX = txf.Get<int>(_KEY_afterStopForcePosX);
        afterStopForcePosZ = txf.Get<int>(_KEY_afterStopForcePosZ);
        return true;
    }
}
