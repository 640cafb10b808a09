using Sog;

class SpellEffectDesc
{
}
