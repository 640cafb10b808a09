using ProtoCSClass;
using Sog;
using System.Collections.Generic;

namespace GameLogic
{
    public static class EntityItemOperate
    {
        public const int MaxStarTalentCount = 18;//不包括符文的所有天赋数量
        public const int MaxStarTalentLevel = 15;//一个天赋最高等级15
        //初始化英雄属性
        public static void InitDBHeroAttr(ref DBHero hero)
        {
            var desc = HeroDescMgr.Instance.GetConfig(hero.DescId);

            // Resets Equipment to exactly four entries, with Id 1 to 4 and Value 0. Any earlier
            // equipment values are discarded.
            hero.Equipment.Clear();
            for (int i = 1; i <= 4; i++)
            {
                IDValue32 equip = new IDValue32
                {
                    Id = i,
                    Value = 0
                };
                
                hero.Equipment.Add(equip);
            }
        }

        /// <summary>
        /// Returns 0 for an item outside None..Max and for any type without a case. For Equipment,
        /// index is the entry Id to find; for StarTalentLevel, it is the 1-based talent id.
        /// </summary>
        static int FindDBHeroAttrTypeValue(ref DBHero hero, DBHeroItem heroEnum, int index = 0)
        {
            if (heroEnum <= DBHeroItem.None || heroEnum >= DBHeroItem.Max)
            {
                return 0;
            }
            int ret = 0;
            switch (heroEnum)
            {
                case DBHeroItem.Level:
                    ret = hero.Level;
                    break;
                case DBHeroItem.Star:
                    ret = hero.Star;
                    break;
                case DBHeroItem.Exp:
                    ret = hero.Exp;
                    break;
                case DBHeroItem.HeroTalent:
                    ret = hero.HeroTalent;
                    break;
                case DBHeroItem.TalentSteps:
                    ret = hero.TalentSteps;
                    break;
                case DBHeroItem.IsJoinBattle:
                    ret = hero.IsJoinBattle;

                    break;
                case DBHeroItem.Equipment:
                    {
                        // The scan runs from the end and never stops early, so with duplicate Ids
                        // the entry nearest the front wins. No match gives 0.
                        for (int i = hero.Equipment.Count - 1; i >= 0; i--)
                            if (hero.Equipment[i].Id == index)
                            {
                                ret = hero.Equipment[i].Value;
                            }
                    }
                    break;

                case DBHeroItem.Artifact:
                    ret = hero.ArtifactSerialNum;
                    break;
                case DBHeroItem.IconLevel:
                    ret = hero.RaceIconLevel;
                    break;
                case DBHeroItem.StarTalentLevel:
                    ret = GetStarTalentLevel(ref hero, index);
                    break;
                case DBHeroItem.WeaponId:
                    ret = hero.WeaponId;
                    break;
                case DBHeroItem.WeaponLevel:
                    ret = hero.WeaponLevel;
                    break;
                default:
                    break;
            }
            return ret;
        }

        public static int GetDBHeroValue(ref DBHero hero, DBHeroItem heroEnum, int index = 0)
        {
            if (heroEnum <= DBHeroItem.None || heroEnum >= DBHeroItem.Max)
            {
                return 0;
            }
            return FindDBHeroAttrTypeValue(ref hero, heroEnum, index);
        }

        /// <summary>
        /// Talent levels are packed eight per int, four bits each, in StarTalentByteArray. For
        /// example, id 11 maps to row 1 and bits 8–11. A row past the end of the array reads as
        /// level 0.
        /// </summary>
        public static int GetStarTalentLevel(ref DBHero hero, int id)
        {
            int row = 0;
            int idx = 0;
            GetStarTalentByteIndex(id, out row, out idx);
            if (hero.StarTalentByteArray.Count <= row)
            {
                return 0;
            }
            return GetStarTalentLevel(hero.StarTalentByteArray[row], idx);
        }

        public static void SetStarTalentLevel(ref DBHero hero, int id, int lv)
        {
            // Ids outside 1..8 × array length and levels outside 0..MaxStarTalentLevel are
            // ignored. The array is never grown, so a level can only be stored in a row that
            // already exists.
            if (id <= 0 || id > 8 * hero.StarTalentByteArray.Count)
            {
                return;
            }
            if (lv < 0 || lv> MaxStarTalentLevel)
            {
                return;
            }
            int row = 0;
            int idx = 0;
            GetStarTalentByteIndex(id, out row, out idx);
            hero.StarTalentByteArray[row] = SetStarTalentLevel(hero.StarTalentByteArray[row], idx, lv);

        }


        /// <summary>
        /// Masks out one 4-bit field. For idx 2 the mask is 15 &lt;&lt; 8 = 0xF00, and the result
        /// is shifted back down by 8.
        /// </summary>
        static int GetStarTalentLevel( int num, int idx)
        {
            int v = 15 << 4 * idx;
            return  (int)((uint)(num & v )>> 4 * idx);
        }

        /// <summary>
        /// Clears the 4-bit field, then ORs in lv. A lv above 15 would spill into the next field,
        /// which is why the public setter checks the range first.
        /// </summary>
        static int SetStarTalentLevel(int num, int idx, int lv)
        {
            int v = ~(15 << 4 * idx);
            num &= v;
            v = lv << 4 * idx;
            num |= v;
            return num;
        }

        /// <summary>
        /// Lists talent ids 1..MaxStarTalentCount in ascending order and keeps only levels above 0.
        /// Fields past id 18 in the packed ints are never listed.
        /// </summary>
        public static List<IDValue32> GetAllStarTalentLevel(ref DBHero hero)
        {
            List<IDValue32> all= new List<IDValue32> ();
            for (int i = 1; i <= MaxStarTalentCount; i++)
            {
                int lv = GetStarTalentLevel(ref hero, i);
                if (lv > 0)
                {
                    all.Add(new IDValue32 { Id = i, Value = lv });
                }
            }

            return all;
        }

        static void GetStarTalentByteIndex(int id, out int row, out int idx)
        {
            // 1-based id to row and nibble: id 8 gives row 0, idx 7; id 9 gives row 1, idx 0.
            row = (id - 1) / 8;
            idx = (id - 1) % 8;
            
        }

        //设置英雄属性
        public static void SetDBHeroValue(ref DBHero hero, DBHeroItem heroEnum, int value, bool isCover = true, IDValue32 IdValue = null)
        {
            if (heroEnum <= DBHeroItem.None || heroEnum >= DBHeroItem.Max)
            {
                return;
            }

            //装备修改
            IDValue32 tempEquipment = new IDValue32();
            // For Equipment, the slot Id and amount come from IdValue, not from value.
            // tempEquipment is a fresh copy, so the list never holds the caller's object. With a
            // null IdValue, the entry keeps the default Id and Value.
            if (IdValue != null)
            {
                tempEquipment.Id = IdValue.Id;
                tempEquipment.Value = IdValue.Value;
            }

            switch (heroEnum)
            {
                case DBHeroItem.Level:

                    // isCover false adds value to the current field, and true overwrites it.
                    // StarTalentLevel, IconLevel, WeaponId and WeaponLevel have no case here, so
                    // setting them changes nothing.
                    if (false == isCover)
                    {
                        hero.Level += value;
                    }
                    else
                    {
                        hero.Level = value;
                    }

                    break;
                case DBHeroItem.Star:

                    if (false == isCover)
                    {
                        hero.Star += value;
                    }
                    else
                    {
                        hero.Star = value;
                    }

                    break;
                case DBHeroItem.Exp:

                    if (false == isCover)
                    {
                        hero.Exp += value;
                    }
                    else
                    {
                        hero.Exp = value;
                    }

                    break;
                case DBHeroItem.HeroTalent:

                    if (false == isCover)
                    {
                        hero.HeroTalent += value;
                    }
                    else
                    {
                        hero.HeroTalent = value;
                    }

                    break;
                case DBHeroItem.TalentSteps:

                    if (false == isCover)
                    {
                        hero.TalentSteps += value;
                    }
                    else
                    {
                        hero.TalentSteps = value;
                    }

                    break;
                case DBHeroItem.IsJoinBattle:

                    if (false == isCover)
                    {
                        hero.IsJoinBattle += value;
                    }
                    else
                    {
                        hero.IsJoinBattle = value;
                    }
                    break;
                case DBHeroItem.Artifact:

                    if (false == isCover)
                    {
                        hero.ArtifactSerialNum += value;
                    }
                    else
                    {
                        hero.ArtifactSerialNum = value;
                    }

                    break;
                case DBHeroItem.Equipment:
                    {
                        if (false == isCover)
                        {
                            bool isExist = false;
                            // Every entry with a matching Id is updated, because there is no
                            // break. A new entry is appended only when none matched and the list
                            // holds fewer than 6; otherwise the change is dropped without notice.
                            for (int i = hero.Equipment.Count - 1; i >= 0; i--)
                                if (hero.Equipment[i].Id == tempEquipment.Id)
                                {
                                    hero.Equipment[i].Value += tempEquipment.Value;
                                    isExist = true;
                                }
                            if (!isExist && hero.Equipment.Count < 6)
                            {
                                hero.Equipment.Add(tempEquipment);
                            }
                        }
                        else
                        {
                            bool isExist = false;
                            for (int i = hero.Equipment.Count - 1; i >= 0; i--)
                                if (hero.Equipment[i].Id == tempEquipment.Id)
                                {
                                    hero.Equipment[i].Value = tempEquipment.Value;
                                    isExist = true;
                                }
                            if (!isExist && hero.Equipment.Count < 6)
                            {
                                hero.Equipment.Add(tempEquipment);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        static int FindEquipmentAttrTypeValue(ref DBEquipment equipment, EquipmentAttr equipmentEnum, int index = 0)
        {
            int ret = 0;
            // Unknown attribute types are logged and read as 0.
            if (equipmentEnum <= EquipmentAttr.None || equipmentEnum >= EquipmentAttr.Max)
            {
                return 0;
            }
            switch (equipmentEnum)
            {
                case EquipmentAttr.Exp:
                    ret = equipment.Exp;
                    break;
                case EquipmentAttr.Level:
                    ret = equipment.Level;
                    break;
                case EquipmentAttr.OwnerHeroSerialNum:
                    ret = equipment.OwnerHero;
                    break;
                default:
                    TraceLog.Error("SetEquipmentAttrValue error type {0}", equipmentEnum);
                    break;
            }
            return ret;
        }

        public static int GetEquipmentAttrValue(ref DBEquipment equipment, EquipmentAttr equipmentEnum, int index = 0)
        {
            if (equipmentEnum <= EquipmentAttr.None || equipmentEnum >= EquipmentAttr.Max)
            {
                return 0;
            }

            return FindEquipmentAttrTypeValue(ref equipment, equipmentEnum, index);

        }

        public static void SetEquipmentAttrValue(ref DBEquipment equipment, EquipmentAttr equipmentEnum, int value, bool isCover = true, IDValue32 IdValue = null)
        {
            if (equipmentEnum <= EquipmentAttr.None || equipmentEnum >= EquipmentAttr.Max)
            {
                return;
            }

            //装备修改
            IDValue32 tempEquipment = new IDValue32();
            if (IdValue != null)
            {
                tempEquipment.Id = IdValue.Id;
                tempEquipment.Value = IdValue.Value;
            }

            // isCover true overwrites and false adds. Other types are logged and leave the
            // equipment unchanged.
            switch (equipmentEnum)
            {
                case EquipmentAttr.Level:
                    if (isCover)
                        equipment.Level = value;
                    else
                        equipment.Level += value;
                    break;
                case EquipmentAttr.Exp:
                    if (isCover)
                        equipment.Exp = value;
                    else
                        equipment.Exp += value;
                    break;
                case EquipmentAttr.OwnerHeroSerialNum:
                    if (isCover)
                        equipment.OwnerHero = value;
                    else
                        equipment.OwnerHero += value;
                    break;
                default:
                    TraceLog.Error("SetEquipmentAttrValue error type {0}", equipmentEnum);
                    break;
            }


        }

        //初始化统帅属性
        public static void InitCommanderAttr(ref DBCommander commander)
        {
            var desc = CommanderDescMgr.Instance.GetConfig(commander.DescId);

            // Resets Slots to exactly eight zeros. CommanderPart stops scanning at the first slot
            // of 0.
            commander.Slots.Clear();
            for (int i = 1; i <= 8; i++)
            {
                commander.Slots.Add(0);
            }
        }

        static int FindCommanderAttrTypeValue(ref DBCommander commander, CommanderAttr commanderEnum, int index = 0)
        {
            int ret = 0;
            if (commanderEnum <= CommanderAttr.None || commanderEnum >= CommanderAttr.Max)
            {
                return 0;
            }
            switch (commanderEnum)
            {
                case CommanderAttr.Exp:
                    ret = commander.Exp;
                    break;
                case CommanderAttr.Level:
                    ret = commander.Level;
                    break;
                case CommanderAttr.HeroSlot:
                    // index is 1-based here. Out-of-range indexes read as 0.
                    if (index > 0 && index <= commander.Slots.Count)
                    {
                        ret = commander.Slots[index - 1];
                    }
                    break;
                case CommanderAttr.Lock:
                    ret = commander.IsLock;
                    break;
                default:
                    TraceLog.Error("FindCommanderAttrTypeValue error type {0}", commanderEnum);
                    break;
            }
            return ret;
        }

        public static int GetCommanderAttrValue(ref DBCommander commander, CommanderAttr commanderEnum, int index = 0)
        {
            if (commanderEnum <= CommanderAttr.None || commanderEnum >= CommanderAttr.Max)
            {
                return 0;
            }

            return FindCommanderAttrTypeValue(ref commander, commanderEnum, index);

        }
    }
}
