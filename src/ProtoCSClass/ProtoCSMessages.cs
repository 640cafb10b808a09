namespace ProtoCSClass
{
    public class HurtDataOne
    {
    }

    public class HeroInfo
    {
    }

    public class DBHero
    {
    }

    public class IDValue32IL
    {
    }

    public class BattleInfoAll
    {
    }

    public class IDValue32
    {
    }

    public class TreasureInfo
    {
    }

    public class DBCommander
    {
    }

    public class CsBattleSimulatorReq
    {
    }

    public class DBEquipment
    {
    }

    public class CommanderInfo
    {
    }

    public class OneFightInfo
    {
    }

    public class CSBattleJsonInput
    {
    }

    public class TDHeroOutInput
    {
    }

    public class SpellInfoOne
    {
    }

    public class RemoveBuffOutput
    {
    }

    public class OneActorPos
    {
    }

    public class LeaveHeroInfo
    {
    }

    public class IDValue64IL
    {
    }

    public class HeroDebugInfoOne
    {
    }

    public class HeroCastSpellInput
    {
    }

    public class HangupBattleInfo
    {
    }

    public class GetHeroSpellInput
    {
    }

    public class GetHeroPropInput
    {
    }

    public class EnterHeroInfo
    {
    }

    public class DissolveHealOutput
    {
    }

    public class DBTreasurePartSlot
    {
    }

    public class BattleStatistics
    {
    }

    public class BattleSimulatorHero
    {
    }

    public class BattleSideInfo
    {
    }

    public class BattleBriefStatistics
    {
    }

    public class AddSpellInput
    {
    }

    public class AddBuffOutput
    {
    }

    public class ActorPosSync
    {
    }

    public class HeroCastSpellSelectTestInput
    {
    }

    public class ResumePauseBattleInput
    {
    }
}
