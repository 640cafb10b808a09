using ProtoCSClass;
using System.Collections.Generic;

namespace GameLogic
{
    // 技能额外触发的buff参数
    internal class ExtraBuffParam
    {
        public int srcBuffId;   // 源buff Id
        public int effectTimes;
        public int targetType;
        public int buffId;
        public int buffLevel;
        public int buffLayer;
        public int buffTime;

        public ExtraBuffParam(int srcBuffId)
        {
            this.srcBuffId = srcBuffId;
        }

        // 添加额外影响参数
        public static void AddExtraBuffParam(BattleObj battle, BattleBuff buff, ProtoCSClass.SpellActiveParam activeParam, EffectDesc desc)
        {
            // Entries are stored on the buff's owner, keyed by the activation parameter.
            BattleHero target = buff.owner;
            // The map is created lazily on first use and is kept even after its lists empty.
            if (target.spellExtraBuffMap == null)
                target.spellExtraBuffMap = new Dictionary<SpellActiveParam, List<ExtraBuffParam>>();

            if (!target.spellExtraBuffMap.ContainsKey(activeParam))
                target.spellExtraBuffMap.Add(activeParam, new List<ExtraBuffParam>());

            // Adding the same buff twice yields two entries, because nothing here checks for
            // duplicates.
            ExtraBuffParam param = new ExtraBuffParam(buff.DescId);
            param.effectTimes = desc.param1;
            param.targetType = desc.param2;
            param.buffId = desc.param3;
            param.buffLevel = desc.param4;
            param.buffLayer = desc.param5;
            param.buffTime = desc.param6;

            target.spellExtraBuffMap[activeParam].Add(param);
        }

        // 移除额外影响参数
        public static void RemoveExtraBuffParam(BattleObj battle, BattleBuff buff, ProtoCSClass.SpellActiveParam activeParam)
        {
            BattleHero target = buff.owner;
            // There is nothing to remove when the map was never created or is empty.
            if (target.spellExtraBuffMap == null || target.spellExtraBuffMap.Count == 0)
                return;

            if (target.spellExtraBuffMap.ContainsKey(activeParam))
            {
                var paramList = target.spellExtraBuffMap[activeParam];
                for (var i = 0; i < paramList.Count; ++i)
                {
                    // Matching is by DescId, so entries from every buff sharing that id are
                    // removed, not only those from this instance.
                    if (paramList[i].srcBuffId == buff.DescId)
                    {
                        // The index is decremented after RemoveAt so the element that shifts into
                        // slot i is still checked.
                        paramList.RemoveAt(i--);
                    }
                }
            }
        }
    }
}
