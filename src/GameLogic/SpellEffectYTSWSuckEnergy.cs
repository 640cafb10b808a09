using System.Collections.Generic;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// 吸取能量：对己方带有标记buff的英雄添加充能buff，对该英雄与目标连线上的敌方英雄添加buff，同时按命中数量给自己添加buff
    /// </summary>
    class SpellEffectYTSWSuckEnergy : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            List<BattleHero> heros = null;
            // Only sides A and B map to a list; any other side returns at once.
            var side = (BattleSide)caster.initSide;
            switch (side)
            {
                case BattleSide.SideA:
                    heros = battle.herosA;
                    break;
                case BattleSide.SideB:
                    heros = battle.herosB;
                    break;
            }
            if (heros == null || heros.Count == 0) return;
            var markBuff = desc.param1;
            var width = desc.param2;
            var buff2 = desc.param3;
            var buff1 = desc.param4;
            var buff3 = desc.param5;
            for (var i = 0; i < heros.Count; i++)
            {
                var hero = heros[i];
                // Magic fields never get the energy buff.
                if (hero.heroType == HeroType.MagicField)
                {
                    continue;
                }
                //带有标记的才会加充能
                if (null == SpellBuffSvc.GetBuff(hero, markBuff))
                {
                    continue;
                }
                // buff1 is applied with the effect target as its source, not the caster.
                SpellEffectAddBuff.AddBuff(battle, target, hero, buff1, 1, 1, 0, castParam, hitIdx);
                // Enemies on the strip from this ally to the target, param2 wide, get buff2.
                var rangeHeros = GetEnemy(caster, hero, target, width);
                if (rangeHeros.Count == 0)
                {
                    continue;
                }
                foreach (var heroTemp in rangeHeros)
                {
                    SpellEffectAddBuff.AddBuff(battle, caster, heroTemp, buff2, castParam.SpellLevel, 1, 0, castParam, hitIdx);
                }
                // buff3 is passed the number of enemies hit where the other calls pass 1, and it
                // is added once for each marked ally that hit something.
                SpellEffectAddBuff.AddBuff(battle, caster, caster, buff3, castParam.SpellLevel, rangeHeros.Count, 0, castParam, hitIdx);
            }
        }

        private static List<BattleHero> GetEnemy(BattleHero caster, BattleHero startHero, BattleHero endHero, int width)
        {
            // The strip spans the full distance between the two heroes and is centred at its
            // midpoint.
            var enemys = BattleHeroSvc.GetAliveEnemy(caster.Battle, caster);
            var offset = BattleMapSvc.GetDistance(startHero.posX, startHero.posZ, endHero.posX, endHero.posZ);
            var angle = ILMath.GetAngle(startHero.posX, startHero.posZ, endHero.posX, endHero.posZ);
            var cos = ILMath.Cos(angle);
            var sin = ILMath.Sin(angle);
            var offset1 = offset / 2;
            var centerX = startHero.posX + (offset1 * cos) / 1000;
            var centerZ = startHero.posZ + (offset1 * sin) / 1000;
            //判断是否在范围内
            for (var i = enemys.Count - 1; i >= 0; i--)//倒排，删除enemys使用
            {
                var hero = enemys[i];
                if (!ILMath.IsCollisionCircleRect(hero.posX, hero.posZ, hero.ModelRadius, centerX, centerZ, offset, width, angle))
                {
                    // Enemies outside the strip are dropped, so only hits are returned.
                    enemys.RemoveAt(i);
                    continue;
                }
            }
            return enemys;
        }
    }
}
