using Sog;

class SpellDesc
{
}
