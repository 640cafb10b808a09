using System.Collections.Generic;

namespace ProtoCSClass
{
    // Protocol data shared with the game server. Every member is a public field so that LitJson
    // maps it by name, and so that callers can pass it by ref. Nested messages and lists start
    // non-null, because the battle code fills them without creating them first.

    /// <summary>
    /// An id and a 32-bit value, as the server stores them (equipment slots, spells, damping).
    /// </summary>
    public class IDValue32
    {
        public int Id;
        public int Value;
    }

    /// <summary>
    /// The in-script form of an id and a 32-bit value (props, spells and levels).
    /// </summary>
    public class IDValue32IL
    {
        public int id;
        public int value;
    }

    /// <summary>
    /// The in-script form of an id and a 64-bit value (prop values and statistics).
    /// </summary>
    public class IDValue64IL
    {
        public int id;
        public long value;
    }

    /// <summary>
    /// An id and a 64-bit value reported up to the server with the battle statistics.
    /// </summary>
    public class IDValue64Up
    {
        public int Id;
        public long Value;
    }

    /// <summary>
    /// A hero as stored for its owner.
    /// </summary>
    public class DBHero
    {
        public int DescId;
        public int SerialNum;
        public int Level;
        public int Star;
        public int Exp;
        public int HeroTalent;
        public int TalentSteps;
        public int IsJoinBattle;
        public int ArtifactSerialNum;
        public int RaceIconLevel;
        public int WeaponId;
        public int WeaponLevel;
        /// <summary>
        /// Equipment slots: Id is the slot and Value the equipment serial number.
        /// </summary>
        public List<IDValue32> Equipment = new List<IDValue32>();
        /// <summary>
        /// Star talent levels, eight 4-bit levels per entry. It starts with the three entries that
        /// hold talents 1 to 18 (EntityItemOperate.MaxStarTalentCount), since SetStarTalentLevel
        /// never grows it.
        /// </summary>
        public List<int> StarTalentByteArray = new List<int> { 0, 0, 0 };
        /// <summary>
        /// Fetters reached: Id is the fetter group (HeroFetterDesc), Value the condition slot reached.
        /// </summary>
        public List<IDValue32> Fetter = new List<IDValue32>();
        /// <summary>
        /// Renown positions: Id is the position, Value its level.
        /// </summary>
        public List<IDValue32> Renown = new List<IDValue32>();
    }

    /// <summary>
    /// A piece of equipment as stored for its owner.
    /// </summary>
    public class DBEquipment
    {
        public int DescId;
        public int Level;
        public int Exp;
        /// <summary>
        /// Serial number of the hero wearing it, 0 when unequipped.
        /// </summary>
        public int OwnerHero;
    }

    /// <summary>
    /// A hero's artifact.
    /// </summary>
    public class DBArtifact
    {
        public int ArtifactDescId;
        public int ArtifactLevel;
    }

    /// <summary>
    /// A commander as stored for its owner. Slots hold the hero card ids, 0 for an empty slot.
    /// </summary>
    public class DBCommander
    {
        public int DescId;
        public int Level;
        public int Exp;
        public int IsLock;
        public List<int> Slots = new List<int>();
    }

    /// <summary>
    /// One treasure and the level of its skill.
    /// </summary>
    public class DBTreasureSlot
    {
        public int Id;
        public int SkillLevel;
    }

    /// <summary>
    /// One treasure part with its star and level.
    /// </summary>
    public class DBTreasurePartSlot
    {
        public int Id;
        public int Star;
        public int Level;
    }

    public class DBTreasureSlotData
    {
        public List<DBTreasureSlot> TreasureSlots = new List<DBTreasureSlot>();
        public List<DBTreasurePartSlot> PartSlots = new List<DBTreasurePartSlot>();
    }

    /// <summary>
    /// A side's treasures, shared by all heroes of that side.
    /// </summary>
    public class TreasureInfo
    {
        public DBTreasureSlotData SlotData = new DBTreasureSlotData();
    }

    /// <summary>
    /// A side's commander.
    /// </summary>
    public class CommanderInfo
    {
        public DBCommander Commander = new DBCommander();
    }

    /// <summary>
    /// A hero as it enters a battle: the stored hero, its equipment and artifact, and its lineup
    /// slot. PosX and PosZ are the spawn position in thousandths of a map unit.
    /// </summary>
    public class HeroInfo
    {
        public DBHero Dbhero = new DBHero();
        public List<DBEquipment> Equipment = new List<DBEquipment>();
        public DBArtifact Artifact = new DBArtifact();
        /// <summary>
        /// The owner's atlas groups: Id is the group (HeroAtlasGroupDesc groupID), Value its atlas level.
        /// </summary>
        public List<IDValue32> Atlas = new List<IDValue32>();
        /// <summary>
        /// The owner's main-city institute skills: Id is the skill id, Value its level.
        /// </summary>
        public List<IDValue32> Institute = new List<IDValue32>();
        public int LineupPos;
        public int PosX;
        public int PosZ;
    }

    /// <summary>
    /// The heroes of one side.
    /// </summary>
    public class BattleSideInfo
    {
        public List<HeroInfo> List = new List<HeroInfo>();
    }

    public class RoleBaseInfo
    {
        public long Uid;
        public int Level;
        public string Nick = "";
        public int Icon;
    }

    /// <summary>
    /// The player on one side of a battle.
    /// </summary>
    public class BattleRoleInfo
    {
        public RoleBaseInfo RoleBase = new RoleBaseInfo();
        public int IconFrameId;
    }

    /// <summary>
    /// A dungeon employee: a monster that fights on side A next to the heroes.
    /// </summary>
    public class BattleEmployee
    {
        public int DescId;
        public int FeatureId;
        public int SerialNum;
        public int LineupPos;
    }

    /// <summary>
    /// Remaining hit points and energy of a unit carried between dungeon battles, both per mille
    /// of the maximum.
    /// </summary>
    public class DungeonHeroState
    {
        public int SerialNum;
        public int LineupPos;
        public int Hp;
        public int Energy;
    }

    /// <summary>
    /// The enemies left over from an earlier fight of the dungeon event EventId.
    /// </summary>
    public class DungeonEnemyInfo
    {
        public int EventId;
        public List<DungeonHeroState> Enemys = new List<DungeonHeroState>();
    }

    /// <summary>
    /// A dungeon relic, see RelicObj.
    /// </summary>
    public class DungeonRelic
    {
        public int RelicId;
        public int RelicLevel;
        public int RelicWinNum;
        public int OwnerHero;
    }

    /// <summary>
    /// Dungeon state of a battle. PropId holds one monster prop id per difficulty.
    /// </summary>
    public class BattleDungeonInfo
    {
        public int DungeonEventId;
        public int ChessEventId;
        public int CampaignMapId;
        public int BattleScriptDungeon;
        public int Diffculty;
        public int TimeLimit;
        public int HeroAddSide;
        public int HeroAddDescId;
        public int HeroAddLinePos;
        public int SpecialHeroHp;
        public List<int> PropId = new List<int>();
        public List<BattleEmployee> Employees = new List<BattleEmployee>();
        public List<DungeonHeroState> DungeonHeroInfo = new List<DungeonHeroState>();
        public DungeonEnemyInfo EnemyInfo = new DungeonEnemyInfo();
        public List<DungeonRelic> Relics = new List<DungeonRelic>();
        public List<DungeonRelic> EnemyRelics = new List<DungeonRelic>();
    }

    /// <summary>
    /// Everything a battle starts from. BattleId is unique per battle.
    /// </summary>
    public class BattleInfoAll
    {
        public ulong BattleId;
        public int BattleVersion;
        public CSBattleType Type;
        public int MainlandId;
        public int MainlandLevel;
        public int MainlandScene;
        public int RandomSeed;
        public int FirstDescID;
        public int PaintedEggId;
        public int ProvingGroundBlessLevel;
        public int IsGMCommand;
        public BattleRoleInfo RoleA = new BattleRoleInfo();
        public BattleRoleInfo RoleB = new BattleRoleInfo();
        public BattleSideInfo HerosA = new BattleSideInfo();
        public BattleSideInfo HerosB = new BattleSideInfo();
        public TreasureInfo TreasureInfoA = new TreasureInfo();
        public TreasureInfo TreasureInfoB = new TreasureInfo();
        public CommanderInfo CommanderInfoA = new CommanderInfo();
        public CommanderInfo CommanderInfoB = new CommanderInfo();
        public BattleDungeonInfo DungeonInfo = new BattleDungeonInfo();
        /// <summary>
        /// Per-prop damping for side B monsters: Id is the prop and Value the rate per mille.
        /// </summary>
        public List<IDValue32> DampingInfo = new List<IDValue32>();
    }

    public class HangupBattleHeroOne
    {
        public int DescId;
        public int SerialNum;
        public int Level;
        public int Star;
        public int LinePos;
    }

    /// <summary>
    /// An idle (hang-up) battle: a mainland and the lineup sent to it.
    /// </summary>
    public class HangupBattleInfo
    {
        public int mainlandId;
        public List<HangupBattleHeroOne> lineHeroList = new List<HangupBattleHeroOne>();
    }

    /// <summary>
    /// A recorded battle: the start data and every input with the frame it arrived in.
    /// </summary>
    public class CSBattleReplay
    {
        public BattleInfoAll BattleInfoAll = new BattleInfoAll();
        public List<CSBattleJsonInput> BattleInput = new List<CSBattleJsonInput>();
    }

    /// <summary>
    /// A hero of a simulator request. The simulator builds its stored hero from these numbers.
    /// </summary>
    public class BattleSimulatorHero
    {
        public int DescID;
        public int SerialNum;
        public int Level;
        public int Star;
        public int StarTalentStage;
        public int EquipmentQuality;
        public int EquipmentLevel;
        public int ArtifactId;
        public int ArtifactLevel;
        public int ExclusiveLevel;
    }

    /// <summary>
    /// Simulator lineups: Id is the lineup slot and Value the hero's SerialNum.
    /// </summary>
    public class BattleSimulatorInfo
    {
        public List<IDValue32> HeroLineupA = new List<IDValue32>();
        public List<IDValue32> HeroLineupB = new List<IDValue32>();
    }

    /// <summary>
    /// A battle simulator request. IsPVE is a CSBoolean; the treasure lists are indexed by
    /// treasure quality run.
    /// </summary>
    public class CsBattleSimulatorReq
    {
        public int IsPVE;
        public int MainlandId;
        public int CommmanderId;
        public int CommmanderLevel;
        public List<BattleSimulatorHero> Heros = new List<BattleSimulatorHero>();
        public BattleSimulatorInfo SimulatorInfo = new BattleSimulatorInfo();
        public List<int> TreasureLevel = new List<int>();
        public List<int> TreasurePartStar = new List<int>();
        public List<int> TreasurePartLevel = new List<int>();
    }

    /// <summary>
    /// The unit a fight record belongs to.
    /// </summary>
    public class FightHero
    {
        public int SerialNum;
        public uint ObjId;
        public int DescID;
        public int Level;
        public int Star;
        public int Side;
        public int LineupPos;
        public int HeroType;
        public int RaceIconLevel;
        public long CurrHp;
        public long MaxHp;
        public long InitHpMax;
        public long CurrEnergy;
        public long MaxEnergy;
    }

    /// <summary>
    /// Per-spell statistics of one unit.
    /// </summary>
    public class FightHeroSpell
    {
        public int SpellId;
        public int SpellLv;
        public int CastCount;
        public long TotalDamage;
        public int TotalEffectTarget;
    }

    /// <summary>
    /// One kill: the victim, the frame, and IsCommon 1 when the victim was not a summon.
    /// </summary>
    public class KillOneInfo
    {
        public int KillEnemy;
        public int KillObjID;
        public int NowFrame;
        public int IsCommon;
    }

    /// <summary>
    /// Fight statistics of one unit.
    /// </summary>
    public class OneFightInfo
    {
        public FightHero Hero = new FightHero();
        public long Damage;
        public long Hurt;
        public long Cure;
        public long Power;
        public List<KillOneInfo> KillInfo = new List<KillOneInfo>();
        public List<FightHeroSpell> SpellStat = new List<FightHeroSpell>();
    }

    /// <summary>
    /// Statistics sent to the server when a battle ends.
    /// </summary>
    public class BattleStatistics
    {
        public int Result;
        public int FinishCondition;
        public int IsAutoFight;
        public int IsGMCommand;
        public int NoWaitHeroDeath;
        public int TotalFrame;
        public long LogicFightTime;
        public int KillMonsterNum;
        public long TotalMonsterHp;
        public long TotalDamageHp;
        public int SuccessEggId;
        public int CampaignMapId;
        public int ChessEventId;
        public int DungeonEventId;
        public int DungeonHeroSide;
        public int DungeonHeroDescId;
        public int DungeonHeroLinepos;
        public int DungeonSpecialHeroHp;
        public int DungeonTaskFailed;
        public List<OneFightInfo> HerosInfo = new List<OneFightInfo>();
        public List<IDValue64Up> SpecialList = new List<IDValue64Up>();
    }

    /// <summary>
    /// A unit in the brief statistics. IsDead is 1 when the unit was gone at the end.
    /// </summary>
    public class BattleHeroBriefInfo
    {
        public int DescId;
        public int SerialNum;
        public int Star;
        public int Level;
        public int RaceIconLevel;
        public int HeroType;
        public int IsDead;
        public long Damage;
        public long Cure;
        public long Hurt;
        public long Power;
    }

    /// <summary>
    /// One side in the brief statistics.
    /// </summary>
    public class BattleBriefSide
    {
        public long Uid;
        public int Level;
        public string Nick = "";
        public int Icon;
        public int IconFrameId;
        public long TeamPower;
        public List<BattleHeroBriefInfo> HeroList = new List<BattleHeroBriefInfo>();
    }

    /// <summary>
    /// A short battle summary for replays and battle records.
    /// </summary>
    public class BattleBriefStatistics
    {
        public ulong BattleId;
        public int BattleVersion;
        public int MainlandId;
        public int Result;
        public BattleBriefSide Attacker = new BattleBriefSide();
        public BattleBriefSide Defender = new BattleBriefSide();
    }
}
