namespace ProtoCSClass
{
    public enum CSPropIDType
    {
        None = 0,
    }

    public enum RageType
    {
    }

    public enum SpellRangeType
    {
    }

    public enum RaceType
    {
    }

    public enum HeroLineType
    {
    }

    public enum ProfType
    {
    }

    public enum EffectTargetType
    {
        None = 0,
    }

    public enum SpellActiveParam
    {
    }

    public enum HeroType
    {
    }

    public enum HeroStateID
    {
    }

    public enum HeroRangeType
    {
    }

    public enum EnterBattleType
    {
    }

    public enum CommanderEnergyChangeReason
    {
    }

    public enum SpellCategory
    {
    }

    public enum DBHeroItem
    {
    }

    public class EffectType
    {
    }
}
