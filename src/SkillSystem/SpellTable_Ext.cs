using Sog;
using System;

namespace SkillSystem
{
    //伤害修正条件
    internal class DmgRevise
    {
        public Int32 condType { get; set; }
        public Int32 param1 { get; set; }
        public Int32 param2 { get; set; }
        public Int32 dmgRate { get; set; }
    }
    //替代技能生效条件
    internal class ReplaceSpellCond
    {
        public Int32 Type { get; set; }
        public Int32 Param1 { get; set; }
        public Int32 Param2 { get; set; }
    }
}
