/*
 * Wraps the effect type id in a readonly struct and keeps every known id as a public int constant
 * on it. Code passes the constants around as ints, and converts to EffectType only where a name or
 * typed equality is wanted. Equality and hashing use the wrapped int alone. ToString and GetName
 * resolve names through a value-to-name map, built on first use by reflecting over the public
 * static int literals and cached in a static field.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ProtoCSClass
{
    /// <summary>
    /// Effect type of an effect-table row. The members are plain int constants so that they index
    /// EffectMgr's handler array and compare with the int effectType fields directly. A value of
    /// this type converts implicitly to int and explicitly from int, so (EffectType)desc.effectType
    /// prints the member name in logs. Values run from 0 to 211, below EffectMgr's array size of
    /// 212; 114 and 115 are unassigned. The numbers are shared with the effect tables, so a member
    /// may be renamed but its value must not change.
    /// </summary>
    public readonly struct EffectType : IEquatable<EffectType>
    {
        /// <summary>
        /// The constants are ints, not EffectType values, so EffectType.Damage compares with an
        /// EffectType through the implicit conversion to int. A default EffectType holds 0 and
        /// prints "None".
        /// </summary>
        public const int None = 0;
        /// <summary>
        /// Plain damage. Handlers that build their own damage desc (LHJS, DmgByDef, DmgByBuffLayer)
        /// write the literal 1 for it.
        /// </summary>
        public const int Damage = 1;
        public const int Heal = 2;
        public const int Revive = 3;
        public const int AddProp = 4;
        public const int ConvProp = 5;
        public const int SetState = 6;
        public const int AddBuff = 7;
        public const int RemoveBuff = 8;
        public const int SetSpellCD = 9;
        public const int ChangeEnergy = 10;
        public const int AddRune = 11;
        public const int CleanRune = 12;
        public const int AddPropRandom = 13;
        public const int DamageByTargetMaxHp = 14;
        public const int HealByTargetMaxHp = 15;
        public const int DOT = 16;
        public const int RelativeProp = 17;
        public const int SoulChain = 18;
        public const int ConvBuff = 19;
        /// <summary>
        /// AddSpell, AddNextChainSpell, ModifySpellEffect, EFFECT_LOST_HP, EFFECT_BLOCK_SPELL,
        /// DmgRateEx and EscapeToAddSpell have no handler in EffectMgr. Spell init, the damage
        /// formula and buff params read them directly.
        /// </summary>
        public const int AddSpell = 20;
        public const int AddNextChainSpell = 21;
        /// <summary>
        /// MagicFieldDDYZ writes the literal 22 when it builds a field desc.
        /// </summary>
        public const int MagicField = 22;
        /// <summary>
        /// BattleSpellSvc.SpellNeedAttackDeadTarget tests the literals 23 (CreateBullet) and 123
        /// (BulletRebound).
        /// </summary>
        public const int CreateBullet = 23;
        public const int ForceMove = 24;
        public const int Charge = 25;
        public const int Jump = 26;
        public const int KnockFly = 27;
        public const int KnockBack = 28;
        public const int LightningChain = 29;
        public const int InstantTriggerDOT = 30;
        public const int AddSpellDist = 31;
        public const int ChgBuffTime = 32;
        public const int ModifyEffect = 33;
        public const int ModifySpellEffect = 34;
        public const int ModifySpellCriRate = 35;
        public const int ReduceShdOnDmg = 36;
        public const int AddPropOutsideBattle = 37;
        public const int AddPropDynamic = 38;
        public const int StealProp = 39;
        public const int Execute = 40;
        public const int InterruptSpell = 41;
        public const int Summon = 42;
        public const int CastSpellByCond = 43;
        public const int SetShieldZero = 44;
        public const int ShenXingNingZhi = 45;
        public const int Taunt = 46;
        public const int ConvertDmgToShield = 47;
        public const int AbsorbDmgToSave = 48;
        public const int XianglongSuper = 49;
        public const int XianglongPush = 50;
        public const int AddSign = 51;
        public const int DispelBuff = 52;
        public const int RandomThunder = 53;
        public const int Shield = 54;
        public const int AddBuffByCond = 55;
        public const int AddPropByCond = 56;
        public const int ImmuneDmg = 57;
        public const int Kill = 58;
        public const int IncSpellDmg = 59;
        public const int DmgConvHeal = 60;
        public const int ImmuneDeadlyHit = 61;
        public const int CooperativeAttack = 62;
        public const int InheritPropSummon = 63;
        public const int AddBuffTimeByDist = 64;
        public const int MultiBullet = 65;
        public const int ForceMoveToCaster = 66;
        public const int ForceMoveByCastMode = 67;
        public const int DmgAddByDistance = 68;
        public const int HurtAddGrayHp = 69;
        public const int ChangeGrayHp = 70;
        public const int AbsDamage = 71;
        public const int GravityScherm = 72;
        public const int NormalSpellThump = 73;
        public const int TJSGin = 74;
        public const int TJSGout = 75;
        public const int AddPropByTargetMaxHp = 76;
        /// <summary>
        /// SpellEffectYTSWLaser writes the literal 77 with param4 = 1 for its lost-hp damage.
        /// </summary>
        public const int EFFECT_LOST_HP = 77;
        public const int EFFECT_BLOCK_SPELL = 78;
        public const int AddBuffLevelBySpell = 79;
        public const int SpecialDamageDS = 80;
        public const int LHJS = 81;
        public const int ChgHeroSide = 82;
        public const int AddBuffTimeByCond = 83;
        public const int AddNextSpellDmg = 84;
        public const int AddBuffToSelfBySpell = 85;
        public const int DmgTransfer = 86;
        public const int SpecialStun1 = 87;
        public const int FieldLastManualPos = 88;
        public const int CleanSpellCd = 89;
        public const int AutoAddExtraBuff = 90;
        public const int ManualAddExtraBuff = 91;
        public const int NormalAddExtraBuff = 92;
        public const int DmgByBuffTimeLoseHp = 93;
        public const int DDYZAddBuff = 94;
        public const int AddPropByOther = 95;
        public const int PerLostHpAddBuff = 96;
        public const int ChangeSurvie = 97;
        public const int SummonPubEnemy = 98;
        public const int CNZD = 99;
        public const int CNZDListenBuff = 100;
        public const int DmgBear = 101;
        public const int AddPropByCasterTotalDmg = 102;
        public const int CauseDmgAddShield = 103;
        public const int ConditionCutSpellCd = 104;
        public const int SetRageMax = 105;
        public const int AddZhenQi = 106;
        public const int GetZhenQiAddBuff = 107;
        public const int SFHWManualSpell = 108;
        public const int SFHWAutoSpell = 109;
        public const int AddBuffByZhenQiRate = 110;
        public const int BuffTrans = 111;
        public const int DmgRateEx = 112;
        public const int EscapeToAddSpell = 113;
        // 114 and 115 are unassigned.
        public const int CreatorDmg = 116;
        public const int Transposition = 117;
        public const int ConditionLoseHpMax = 118;
        public const int AddPropByLossHpMaxRate = 119;
        public const int XXFThrow = 120;
        public const int XXFThrowDmg = 121;
        public const int SummonToTarget = 122;
        public const int BulletRebound = 123;
        public const int ConditionInterruptSpell = 124;
        public const int FlushBuffTime = 125;
        public const int Roll = 126;
        public const int RobotHeal = 127;
        public const int AddPropByLossDefRate = 128;
        public const int PropChgTrigger = 129;
        public const int RemoveBuff1ByBuff2Layer = 130;
        public const int AddBuffByTargetNum = 131;
        public const int PandaHealChain = 132;
        public const int PandaShenShou = 133;
        public const int AddPropByTargetLoseHpRate = 134;
        public const int BtzbFullEnergy = 135;
        public const int AddExtraDmgByDef = 136;
        public const int DmgAddByRuneNumLine = 137;
        public const int LeaveBattle = 138;
        public const int AddPropByRecord = 139;
        public const int AddNextSpellDynamicDmg = 140;
        public const int WinBattle = 141;
        public const int MagicFieldDDYZ = 142;
        public const int SectorRandomCreateBullet = 143;
        public const int SuckProp = 144;
        public const int DmgByDef = 145;
        public const int AddNorSpellDist = 146;
        public const int SetBeHurtMaxDmg = 147;
        public const int SpecialDamageZZZS = 148;
        public const int YTSWLaser = 149;
        public const int ForwardCreateBullet = 150;
        public const int FlushCdXYEZ = 151;
        public const int XLZLEffectA = 152;
        public const int XLZLEffectB = 153;
        public const int DmgSpellHurtAddBuff = 154;
        public const int BossSpace = 155;
        public const int SetImmuneState = 156;
        public const int DmgByBuffLayer = 157;
        public const int ZCLYForceTransfer = 158;
        public const int AddGlobalSign = 159;
        public const int SpecialMaterMYJF = 160;
        public const int FlyByCircle = 161;
        public const int ChangeScene = 162;
        public const int RemoveAddToOtherBuff = 163;
        public const int AddBuffByALayer = 164;
        public const int CreateBulletPosDir = 165;
        public const int SpecialDamageBMGW = 166;
        public const int SuckPropForever = 167;
        public const int AddPropBySign = 168;
        public const int AddShieldGain = 169;
        public const int SummonPhantom = 170;
        public const int SpecialHurtFSZS = 171;
        public const int MagicFieldJGFD = 172;
        public const int ConditionBackHurt = 173;
        public const int BuffCreateBullet = 174;
        public const int ClearSign = 175;
        public const int SSSForceTransfer = 176;
        public const int YTSWSuckEnergy = 177;
        public const int DmgRateAddByBuffLayer = 178;
        public const int SummonOffset = 179;
        public const int ReplaceManualSpell = 180;
        public const int PerLostHpValueAddBuff = 181;
        public const int SetPaintedEggSuccess = 182;
        public const int LoseHpMaxByRate = 183;
        public const int HealByTargetMaxHpLTBY = 184;
        public const int AddRuneByLineRaceNum = 185;
        public const int DmgRateAddByHitIdx = 186;
        public const int ShieldHGZD = 187;
        public const int JTZSSplit = 188;
        public const int JTZSSummmon = 189;
        public const int JTZSMix = 190;
        public const int Flash = 191;
        public const int FlushInheritProp = 192;
        public const int NoMoveMagicField = 193;
        public const int ChangeFacing = 194;
        public const int RandomNormalSpellCD = 195;
        public const int AddPropByCasterBuffLayer = 196;
        public const int AddPropByTargetBuffLayer = 197;
        public const int OverflowStealToShield = 198;
        public const int SpecialDamageMJHZ = 199;
        public const int MoveMagicField = 200;
        public const int RandomRadianMagicField = 201;
        public const int AddCommanderEnergy = 202;
        public const int SpecialAtkDmg = 203;
        public const int AddBuffByGroup = 204;
        public const int DissolveHeal = 205;
        public const int PosGroupLoopSummon = 206;
        public const int MoveToTarget = 207;
        public const int AbsorbDmgAndImmune = 208;
        public const int SummonEnemy = 209;
        public const int SpellEnterCd = 210;
        /// <summary>
        /// The highest value. A new member numbered 212 or more would fall outside the 0 to 211
        /// range that the summary ties to EffectMgr's array.
        /// </summary>
        public const int SummonZpzMine = 211;

        /// <summary>
        /// Member names by value, built on first use from the constants above.
        /// </summary>
        static Dictionary<int, string> s_names;

        /// <summary>
        /// The only state. The default struct holds 0.
        /// </summary>
        readonly int m_value;

        /// <summary>
        /// Any int is accepted without a range check, including 114, 115 or negative values.
        /// </summary>
        public EffectType(int value)
        {
            m_value = value;
        }

        /// <summary>
        /// Returns the same number as the implicit conversion to int.
        /// </summary>
        public int Value
        {
            get { return m_value; }
        }

        /// <summary>
        /// Lets an EffectType index an int-indexed array or compare with int fields without a cast:
        /// (EffectType)5 used as an int gives 5.
        /// </summary>
        public static implicit operator int(EffectType effectType)
        {
            return effectType.m_value;
        }

        /// <summary>
        /// Needs an explicit cast and does no validation, so (EffectType)114 is a valid value that
        /// prints "114".
        /// </summary>
        public static explicit operator EffectType(int value)
        {
            return new EffectType(value);
        }

        public bool Equals(EffectType other)
        {
            return m_value == other.m_value;
        }

        public override bool Equals(object obj)
        {
            // Only a boxed EffectType can compare equal. A boxed int never does: new
            // EffectType(1).Equals((object)1) is false.
            return obj is EffectType other && Equals(other);
        }

        public override int GetHashCode()
        {
            // The hash is the value itself, so equal values always hash alike.
            return m_value;
        }

        /// <summary>
        /// The member name, or the number when no member has this value.
        /// </summary>
        public override string ToString()
        {
            // (EffectType)22 prints "MagicField", and (EffectType)115 prints "115".
            return GetName(m_value) ?? m_value.ToString();
        }

        /// <summary>
        /// Returns null for a value no member carries.
        /// </summary>
        public static string GetName(int value)
        {
            // The field is read once into a local. Two threads may each build a map on first use,
            // but each fills its own dictionary before storing it and all copies hold the same
            // entries, so whichever store lands last is kept.
            var names = s_names;
            if (names == null)
            {
                names = new Dictionary<int, string>();
                // Public static fields include only the constants; s_names is private, and
                // IsLiteral below excludes any static readonly field.
                foreach (var field in typeof(EffectType).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (field.IsLiteral && field.FieldType == typeof(int))
                    {
                        // Values are unique today. If two constants shared a value, the indexer
                        // would keep whichever one GetFields returns last, and GetFields does not
                        // promise an order.
                        names[(int)field.GetRawConstantValue()] = field.Name;
                    }
                }
                s_names = names;
            }
            string name;
            // Gives null for any value no constant carries, such as 114, 115, 212 or a negative
            // number.
            return names.TryGetValue(value, out name) ? name : null;
        }
    }
}
