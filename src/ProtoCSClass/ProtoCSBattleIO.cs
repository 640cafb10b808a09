using System.Collections.Generic;
using LitJson;

namespace ProtoCSClass
{
    // Battle inputs (view to logic) and outputs (logic to view), sent as JSON and tagged with a
    // BattleIOType. Field names follow the JSON keys, so they must not be renamed. Object ids are
    // the battle's uint objIds, positions are in thousandths of a map unit, and times are in
    // milliseconds.

    /// <summary>
    /// A recorded input: its BattleIOType, the logic frame it ran in, and its arguments in a
    /// fixed order per type.
    /// </summary>
    public class CSBattleJsonInput
    {
        public int Type;
        public int Frame;
        public List<long> Params = new List<long>();
    }

    /// <summary>
    /// The target of a spell report: the unit aimed at and the point hit.
    /// </summary>
    public class SelectSpellTarget
    {
        public uint selectTargetId;
        public int selectPosX;
        public int selectPosZ;
    }

    public class SetAutoFightInput
    {
        public bool bAuto;
    }

    public class SetAutoFightOutput
    {
        public bool bAuto;
    }

    /// <summary>
    /// A cast request. target is the battle's CastSpellTarget (a unit, or a map point when its
    /// heroId is 0); this type is internal because that one is.
    /// </summary>
    internal class HeroCastSpellInput
    {
        public uint casterId;
        public int spellId;
        public int spellLv;
        public GameLogic.CastSpellTarget target = new GameLogic.CastSpellTarget();
    }

    /// <summary>
    /// Asks which targets a cast would hit, without casting it.
    /// </summary>
    internal class HeroCastSpellSelectTestInput
    {
        public uint casterId;
        public int spellId;
        public int spellLv;
        public GameLogic.CastSpellTarget target = new GameLogic.CastSpellTarget();
    }

    public class ResumePauseBattleInput
    {
        public uint casterId;
        public int pauseFrame;
    }

    public class CancelCastSpellInput
    {
        public uint casterObjId;
    }

    /// <summary>
    /// Asks to send a tower-defence hero card into the battle.
    /// </summary>
    public class TDHeroOutInput
    {
        public uint objId;
    }

    public class GmCmdInput
    {
        public string cmdstr = "";
    }

    public class GetHeroPropInput
    {
        public uint heroId;
        public List<int> propId = new List<int>();
    }

    public class GetHeroPropOutput
    {
        public uint heroId;
        public int level;
        public List<IDValue64IL> propList = new List<IDValue64IL>();
    }

    public class GetHeroSpellInput
    {
        public HeroInfo heroInfo = new HeroInfo();
        public TreasureInfo treasureInfo = new TreasureInfo();
        public CommanderInfo commanderInfo = new CommanderInfo();
    }

    public class GetHeroSpellOutput
    {
        public List<IDValue32> spell = new List<IDValue32>();
    }

    public class AddSpellInput
    {
        public long objId;
        public int spellId;
        public int level;
    }

    public class AddSpellOutPut
    {
        public uint heroObjId;
        public SpellInfoOne one = new SpellInfoOne();
    }

    /// <summary>
    /// The power of a team. seq and type are echoed back unchanged.
    /// </summary>
    public class CalcTeamPowerInput
    {
        public int seq;
        public int type;
        public int blessLevel;
        public List<HeroInfo> heroInfos = new List<HeroInfo>();
        public TreasureInfo treasureInfo = new TreasureInfo();
        public CommanderInfo commanderInfo = new CommanderInfo();
    }

    public class CalcTeamPowerOutput
    {
        public int seq;
        public int type;
        public int addPropId;
        public long power;
    }

    public class CalcHeroPropInput
    {
        public int seq;
        public int blessLevel;
        public HeroInfo heroInfo = new HeroInfo();
        public TreasureInfo treasureInfo = new TreasureInfo();
        public CommanderInfo commanderInfo = new CommanderInfo();
    }

    public class CalcHeroPropOutput
    {
        public int seq;
        public int serialNum;
        public int descId;
        public long power;
        public List<IDValue64IL> heroProp = new List<IDValue64IL>();
        public List<IDValue32IL> heroSpell = new List<IDValue32IL>();
    }

    public class CalcEquipPowerInput
    {
        public int seq;
    }

    public class CalcEquipPowerOutput
    {
        public int seq;
        public long power;
    }

    public class ILRuntimeInitFinishOutput
    {
        public long useTimeMs;
    }

    public class BattleInitOutput
    {
        public ulong battleId;
    }

    public class GetPlayerBattleHerosOutput
    {
        public List<int> heros = new List<int>();
    }

    /// <summary>
    /// A spell as the view shows it.
    /// </summary>
    public class SpellInfoOne
    {
        public int spellId;
        public int spellLevel;
        public int cd;
        public int costEnergy;
        public int castState;
        public int minDist;
        public int maxDist;
        public int targetType;
        public int areaType;
        public int areaParam1;
        public int areaParam2;
        public int spellRangeType;
    }

    /// <summary>
    /// A unit entering the battle.
    /// </summary>
    public class EnterHeroInfo
    {
        public uint objId;
        public int descId;
        public int level;
        public int star;
        public string name = "";
        public int side;
        public int serialNum;
        public int heroType;
        public long hp;
        public long maxHp;
        public long energy;
        public long maxEnergy;
        public int posX;
        public int posZ;
        public int facing;
        public uint creatorObjId;
        public int radius;
        public int linePos;
        public int enterType;
    }

    public class HeroEnterOutput
    {
        public List<EnterHeroInfo> heros = new List<EnterHeroInfo>();
    }

    public class LeaveHeroInfo
    {
        public uint objId;
        public int descId;
        public int side;
    }

    public class HeroLeaveOutPut
    {
        public int Reason;
        public List<LeaveHeroInfo> heros = new List<LeaveHeroInfo>();
    }

    /// <summary>
    /// canRevive is 1 while the unit is reviving; killMonCount is the battle's kill count so far.
    /// </summary>
    public class HeroDieOutput
    {
        public uint heroObjId;
        public int heroDescID;
        public int killMonCount;
        public int canRevive;
    }

    /// <summary>
    /// Sent when a battle ends: the statistics and every recorded input.
    /// </summary>
    public class BattleEndOutput
    {
        public BattleStatistics battleStats = new BattleStatistics();
        public BattleBriefStatistics briefStatistics = new BattleBriefStatistics();
        public List<CSBattleJsonInput> battleInput = new List<CSBattleJsonInput>();
    }

    public class BattleGetStatisticsOutput
    {
        public List<BattleHeroBriefInfo> attackHeroList = new List<BattleHeroBriefInfo>();
    }

    /// <summary>
    /// One hit point change. damage is the amount before shields; chgHp and chgShield are the
    /// signed changes applied; newHp, newShield, maxHp and grepHp are the values after it.
    /// </summary>
    public class HurtDataOne
    {
        public int type;
        public uint attackId;
        public uint targetId;
        public int spellId;
        public int spellLv;
        public int hitIdx;
        public int hurtSeq;
        public int hurtType;
        public int damageType;
        public int lostHpType;
        public int isCrit;
        public int isBlock;
        public int blockSubRate;
        public int isDot;
        public int specialState;
        public long damage;
        public long chgHp;
        public long chgShield;
        public long newHp;
        public long newShield;
        public long maxHp;
        public long initMaxhp;
        public long grepHp;
        public long overflowHeal;
        public int effectPosX;
        public int effectPosZ;
    }

    public class AddBuffOutput
    {
        public int type;
        public uint attackId;
        public uint targetId;
        public int buffId;
        public int buffLevel;
        public uint buffObjId;
        public int addLayer;
        public int buffLayer;
        public int remainTime;
        public int effectPosX;
        public int effectPosZ;
        public int hitIdx;
    }

    /// <summary>
    /// removeEvent is a BuffRemoveEvent; removeSpellId and removeLayer name the spell that
    /// removed the buff and how many layers it took.
    /// </summary>
    public class RemoveBuffOutput
    {
        public int type;
        public uint targetId;
        public int buffId;
        public uint buffObjId;
        public int removeSpellId;
        public int removeLayer;
        public int spellStage;
        public int buffLayer;
        public int removeEvent;
        public int effectPosX;
        public int effectPosZ;
        public int hitIdx;
    }

    public class AddStateOutput
    {
        public uint heroObjId;
        public int stateId;
    }

    public class RemoveStateOutput
    {
        public uint heroObjId;
        public int stateId;
    }

    public class ChangeSpellRuneOutput
    {
        public uint heroObjId;
        public int runeId;
        public int newValue;
    }

    public class HeroEnergyChangeOutput
    {
        public uint heroObjId;
        public long oldEnergy;
        public long newEnergy;
        public long maxEnergy;
        public long energyChg;
        public long showChg;
        public int reason;
    }

    public class RageChangeOutput
    {
        public uint heroObjId;
        public int rageType;
        public long oldRage;
        public long newRage;
        public long maxRage;
        public long rageChg;
    }

    public class CommanderEnergyOutput
    {
        public long nowValue;
        public long maxValue;
        /// <summary>
        /// A CommanderEnergyChangeReason.
        /// </summary>
        public int reason;
    }

    public class BulletInfo
    {
        public uint bulletObjId;
        public int flyTime;
        public int posX;
        public int posZ;
        public int facing;
        public SelectSpellTarget target = new SelectSpellTarget();
    }

    public class SpellBulletCreateOutput
    {
        public uint heroObjId;
        public int spellId;
        public int spellLv;
        public int spellCastSeq;
        public int bulletType;
        public int bulletSpeed;
        public List<BulletInfo> bulletList = new List<BulletInfo>();
    }

    public class SpellBulletDestroyOutput
    {
        public uint bulletObjId;
        public uint casterObjId;
        public int spellId;
        public int spellLv;
        public int posX;
        public int posZ;
    }

    public class SpellPrepareOutput
    {
        public uint heroObjId;
        public int spellId;
        public int spellLv;
        public int spellCastSeq;
        public int maxDist;
        public SelectSpellTarget target = new SelectSpellTarget();
    }

    public class SpellAttackOutput
    {
        public uint heroObjId;
        public int spellId;
        public int spellLv;
        public int spellCastSeq;
        public List<SelectSpellTarget> targetList = new List<SelectSpellTarget>();
    }

    public class SpellHitOutput
    {
        public uint heroObjId;
        public int spellId;
        public int spellLv;
        public int spellCastSeq;
        public int hitIndex;
        public List<SelectSpellTarget> targetList = new List<SelectSpellTarget>();
    }

    /// <summary>
    /// reason is the SpellInterruptEvent; attackerId is 0 when no unit caused it.
    /// </summary>
    public class SpellInterruptOutput
    {
        public uint heroObjId;
        public int spellId;
        public int spellLv;
        public int spellCastSeq;
        public int reason;
        public uint attackerId;
    }

    public class SpellJumpOutput
    {
        public uint heroObjId;
        public int spellId;
        public int spellLv;
        public int jumpPosX;
        public int jumpPosZ;
        public int jumpTime;
    }

    public class SpellChargeEndOutput
    {
        public uint heroObjId;
        public int spellId;
        public int spellLv;
        public int endType;
    }

    public class SpellCDInfoOutput
    {
        public uint heroObjId;
        public int spellId;
        public int spellLv;
        public int cd;
    }

    public class SpellCommonCDInfoOutput
    {
        public uint heroObjId;
        public int cd;
    }

    /// <summary>
    /// ret 0 means the cast was accepted; otherwise it is the reason it was refused.
    /// </summary>
    public class CastSpellResultOutput
    {
        public int ret;
        public uint caster;
        public int spell;
        public int spellLv;
    }

    public class CastSpellSelectTestResultOutput
    {
        public int ret;
        public uint caster;
        public int spell;
        public int spellLv;
        public int selectTargetPosX;
        public int selectTargetPosZ;
        public List<uint> effectTargets = new List<uint>();
    }

    /// <summary>
    /// The area a spell effect covers, for the view to draw. areaType is an EffectAreaType and
    /// areaDir a facing.
    /// </summary>
    public class SpellEffectAreaInfoOutput
    {
        public uint heroObjId;
        public int spellId;
        public int maxDist;
        public int areaType;
        public int areaParam1;
        public int areaParam2;
        public int areaParam3;
        public int areaPosX;
        public int areaPosZ;
        public int areaDir;

        /// <summary>
        /// The JSON text of this output, as sent with BattleIOType.SpellAreaInfoOutput.
        /// </summary>
        public string Serialize()
        {
            return JsonMapper.ToJson(this);
        }
    }

    public class HeroStartMoveOutput
    {
        public uint heroObjId;
        public int targetPosX;
        public int targetPosZ;
    }

    public class HeroStopMoveOutput
    {
        public uint heroObjId;
    }

    public class TDWaveStartOutput
    {
        public int waveIndex;
    }

    /// <summary>
    /// waveIndex is 1-based; waitTime is the pause before the next wave.
    /// </summary>
    public class TDWaveEndOutput
    {
        public int waveIndex;
        public int waitTime;
        public List<int> rewardList = new List<int>();
    }

    public class TDHeroCardOne
    {
        public uint objId;
        public int descId;
        public int cost;
        public long hp;
        public long hpMax;
    }

    public class TDHeroCardInfo
    {
        public List<TDHeroCardOne> cardList = new List<TDHeroCardOne>();
    }

    /// <summary>
    /// Answer to TDHeroOutInput: ret 0 means the card entered the field, -1 that it was refused;
    /// costValue is what is left to pay with.
    /// </summary>
    public class TDHeroOutOutput
    {
        public int ret;
        public uint objId;
        public int costValue;
    }

    /// <summary>
    /// One prop change tip: the PropTipTypeDesc tip type and whether the prop rose or fell.
    /// </summary>
    public class PropChangeType
    {
        public int tipType;
        public bool isRise;
    }

    public class HeroPropChangeOutput
    {
        public uint objId;
        public List<PropChangeType> changeList = new List<PropChangeType>();
    }

    public class HeroHideStateOutput
    {
        public uint objId;
        public int hideState;
    }

    public class StopHeroOutput
    {
        public uint objId;
        public int stopState;
    }

    public class HeroPropIconOutput
    {
        public uint objId;
        public List<int> iconList = new List<int>();
    }

    public class GlobalSignOutput
    {
        public List<IDValue32> signs = new List<IDValue32>();
    }

    public class SubDelayEnterTimeOutput
    {
        public int subTime;
    }

    public class BattleStageEndOutput
    {
        public int nowStage;
        public int maxStage;
    }

    public class StageInitFinishOutput
    {
        public int nowStage;
        public int maxStage;
    }

    public class BuffCdInfoOutput
    {
        public uint heroObjId;
        public int descId;
        public int nowCd;
        public int maxCd;
    }

    public class SuperSpellTimeFreezeOutput
    {
        public uint heroObjId;
        public int spellId;
    }

    public class SuperSpellTimeResumeOutput
    {
        public uint heroObjId;
        public int spellId;
    }

    /// <summary>
    /// Sent when the other units resume after a super spell froze them. It carries no fields.
    /// </summary>
    public class SuperSpellFreezeOtherResumeOutput
    {
    }

    /// <summary>
    /// Sent with BattleIOType.DissolveHealChange when a dissolve-heal buff's remaining heal
    /// changes: chgValue is the change (negative when heal is absorbed or the buff ends),
    /// nowValue what is left and maxValue the buff's full amount.
    /// </summary>
    public class DissolveHealOutput
    {
        public uint heroObjId;
        public uint buffObjId;
        public int buffId;
        public long chgValue;
        public long nowValue;
        public long maxValue;
    }

    /// <summary>
    /// Position and action of one unit or bullet in an ActorPosSync.
    /// </summary>
    public class OneActorPos
    {
        public uint actorObjId;
        public int posX;
        public int posZ;
        public int facing;
        public int moveSpeed;
        public int action;
        public int actionParam;
        public int canCastManualSpell;
        public int updateSpeedModifyRate;
    }

    public class ActorPosSync
    {
        public int logicFrame;
        public long logicTimeMs;
        public List<OneActorPos> actorPosList = new List<OneActorPos>();
    }

    public class HeroSpellDebugInfo
    {
        public int spellId;
        public int cd;
    }

    public class HeroBuffDebugInfo
    {
        public int spellId;
        public int layer;
    }

    public class HeroDebugInfoOne
    {
        public uint heroObjId;
        public int descId;
        public int side;
        public int posX;
        public int posZ;
        public long energy;
        public long maxHp;
        public long currentHp;
        public long atk;
        public long phyDef;
        public long magicDef;
        public List<HeroSpellDebugInfo> spellInfo = new List<HeroSpellDebugInfo>();
        public List<HeroBuffDebugInfo> buffs = new List<HeroBuffDebugInfo>();
    }

    public class HeroDebugInfoOutput
    {
        public List<HeroDebugInfoOne> heroList = new List<HeroDebugInfoOne>();
    }
}
