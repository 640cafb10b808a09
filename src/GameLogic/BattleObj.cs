using ProtoCSClass;
using Sog;
using System;
using System.Collections.Generic;

namespace GameLogic
{
    internal class BossSpace
    {
        public bool bOpen;
        public int buffId;
        public int centerX;
        public int centerZ;
        public int radius;
        public int limitLevel;
    }

    internal class SpellHurtTarget
    {
        public int times;
        public BattleHero hero;
    }

    internal class BattleObj
    {
        // battle基本属性
        internal AIScriptBattle _scriptBattle;     // 战斗阶段的脚本指针，可以直接访问脚本
        internal Sog.GameApp _game;        // GameApp指针，方便游戏脚本直接访问
        internal bool _skipBattle;         // 跳过战斗，直接判定胜负
        internal bool _testHeroOnly;       // 测试模式，多个相同英雄初始化时保持相同id

        internal bool _isReplay;           // 在回放模式中

        internal MainlandCombatType combatType;    // 战斗类型

        /// <summary>
        /// BattleId, MainlandId and LogUid read initBattleData on every access, so they are valid
        /// only after the constructor has stored it. LogUid also needs RoleA and its RoleBase to be
        /// present.
        /// </summary>
        internal ulong BattleId { get { return initBattleData.BattleId; } }     // battleId 唯一
        internal int MainlandId { get { return initBattleData.MainlandId; } } // 战场类型

        internal long LogUid { get { return initBattleData.RoleA.RoleBase.Uid; } }

        internal int createdTime;         // 创建的时间
        internal bool needDestroy;        // 已经完成，可以销毁了
        internal int finishType;        // 完成类型 BattleFinishType

        internal int mainlandLineposDescId;   // 战场点的desc id

        internal bool enableTeamAddProp;    // 启动组队加成

        internal BossSpace booSpace = new BossSpace();   // Boss空间的数据

        private int castSpellSeq;          // 施放技能序号

        internal bool initCompleted;        // 初始化完毕了
        internal bool initError;            // 初始化错误啦
        internal int _playerHeroCastSuperSpellFreezeOtherResumeTime;     // 玩家英雄大招凝固其他英雄技能的恢复时间, 挂机战斗的静态变量

        internal BattleHero dmgCalcNpc;   // 伤害计算npc
        internal bool hasNewSoulChain;        //* 专门用于判断是否刷新链路逻辑
        internal bool needUpdateLinkData;

        internal TDData tdData;       // 塔防模式数据

        internal bool AutoFight;      // 自动战斗， 用于塔防模式

        // 剧情战斗的ScriptId
        internal int mainlandScriptId;

        // 可以自己设置战斗剧本
        internal IScriptData mainlandScriptData;

        // 战斗随机种子
        internal int randomSeed;
        /// <summary>
        /// Both ends draw from the same seeded sequence. Any extra or reordered draw makes the two
        /// sides drift apart.
        /// </summary>
        internal SRandom Random;       // 战斗内使用的随机数，确保两端战斗一致
        internal ProtoCSClass.BattleInfoAll initBattleData;
        internal global::BattleParamDesc battleParam;   // 战斗参数配置
        internal global::MainlandDesc mainlandDesc;     // 战场的配置信息
        internal ScriptMainlandBase mainlandScript;  // 战场上使用的脚本

        // 逻辑更新数据
        internal long logicTimeOneFrame1000;     // 1000倍的精度

        // 副本遗产特效数据
        internal List<DungeonRelicEffectDesc> relicList;

        /// <summary>
        /// creatures and creaturesMap index the same units, so adding or removing a unit must
        /// update both.
        /// </summary>
        internal List<BattleHero> creatures = new List<BattleHero>();    // 战场上全部生物
        internal Dictionary<uint, BattleHero> creaturesMap = new Dictionary<uint, BattleHero>();     // 全部角色索引

        // 生物注册的地方
        internal List<BattleHero> herosA = new List<BattleHero>();  // A方
        internal List<BattleHero> herosB = new List<BattleHero>();  // B方
        internal List<BattleHero> pubEnemy = new List<BattleHero>();  // 公共敌人列表

        internal int[,] polygonVertex;      // 多边形顶点坐标，目前是4个点
        internal List<BattleHero> magicFields = new List<BattleHero>(); // 巫师魔法阵
        internal List<BattleHero> heroACardList = new List<BattleHero>(); // 可使用的英雄列表

        internal int lastCastSpellInputIdx;   // 最近一次技能输入

        internal List<BattleHero> commanderList = new List<BattleHero>();     // 指挥官列表
        /// <summary>
        /// Filled by BattleHero.SetDead, which adds each hero at most once.
        /// </summary>
        internal List<BattleHero> deadHeros = new List<BattleHero>();    // 死亡的角色列表

        // 灵魂链列表
        internal List<SoulChainData> soulChains = new List<SoulChainData>();

        // 灵魂链上下文
        internal List<SoulChainContext> soulChainCtx = new List<SoulChainContext>();

        // 链接buff数据，目前用于发电站
        internal List<BuffLinkData> buffLinkDatas = new List<BuffLinkData>();

        // geometry 相关
        internal string gridMapName;      // 网格地图名称

        // 统计战斗结果
        internal BattleStatistics battleStats = new BattleStatistics();
        internal BattleBriefStatistics briefStatistics = new BattleBriefStatistics();

        internal bool effectWin;     // 是否牵制战赢了
        internal List<CSBattleJsonInput> battleInput = new List<CSBattleJsonInput>();

        internal List<BattleGlobalSign> globalSignList = new List<BattleGlobalSign>();     // 全局标记
        internal bool bGlobalSignChange;                                                   // 全局标记发生了变化

        internal Dictionary<uint, OneFightInfo> heroStatsMap = new Dictionary<uint, OneFightInfo>();

        internal int[] CommanderEnergy = new int[2];

        internal List<MonsterGroupInfo> monsterGroupInfos = new List<MonsterGroupInfo>();

        internal int monsterGroupCheckTime;

        // 阶段数据
        internal int finishStage;       // 完成的阶段
        /// <summary>
        /// Stages count from 1. finishStage starts at 0 until a stage completes.
        /// </summary>
        internal int maxStage = 1;      // 最大阶段
        internal int nowStage = 1;      // 当前阶段

        /// <summary>
        /// Order matters: initBattleData is stored first because the MainlandId read below depends
        /// on it.
        /// </summary>
        internal BattleObj(ref ProtoCSClass.BattleInfoAll battleInfo)
        {
            initBattleData = battleInfo;

            // 伤害计算npc
            dmgCalcNpc = new BattleHero(this);
            dmgCalcNpc.objId = CommDefine.DmgCalcNpcObjID;
            dmgCalcNpc.DescId = (int)CommDefine.DmgCalcNpcObjID;
            dmgCalcNpc.heroInfo = new HeroInfo();
            dmgCalcNpc.heroInfo.Dbhero.DescId = (int)CommDefine.DmgCalcNpcObjID;

            randomSeed = battleInfo.RandomSeed;
            // The seed comes from the start data, so both ends of the fight build identical random
            // sequences.
            Random = new SRandom(randomSeed);

            // Always takes the first entry of the battle parameter table.
            battleParam = global::BattleParamDescMgr.Instance.ItemTable[0];
            mainlandDesc = global::MainlandDescMgr.Instance.GetConfig(initBattleData.MainlandId);

            // With no MainlandDesc the battle stays unscripted; AIScriptBattle.InitBattleObj reports it.
            mainlandScriptId = mainlandDesc != null ? mainlandDesc.scriptId : 0;
            // A dungeon script id above zero replaces the mainland's own script. Zero, or a
            // missing DungeonInfo, keeps the mainland script.
            if (battleInfo.DungeonInfo != null && battleInfo.DungeonInfo.BattleScriptDungeon > 0)
            {
                mainlandScriptId = battleInfo.DungeonInfo.BattleScriptDungeon;
            }
            mainlandScript = ScriptMgr.Instance.GetMainlandScript(mainlandScriptId);

            // Stored at 1000 times precision: 33000 means 33 ms per logic frame, about 30 frames
            // per second.
            logicTimeOneFrame1000 = 33000;
            battleStats.IsGMCommand = battleInfo.IsGMCommand;
        }

        // 生成施放技能序号
        internal int GenCastSpellSeq()
        {
            // Pre-increment, so the first id handed out is 1 and every call returns a new value.
            return ++castSpellSeq;
        }
    }

    // 战斗标记
    internal class BattleSign
    {
        public SignCreateType signType;
        public uint creatorId;      // 创建者
        public uint ownerId;        // 拥有者
        public int signId;
        public int count;
        public int remainTime;      // 剩余时间
    }

    // 全局标记
    internal class BattleGlobalSign
    {
        public int signId;
        public int count;
    }

}
