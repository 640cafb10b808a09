using Sog;

class EffectDesc
{
}
