using Sog;

class HeroDesc
{
}
