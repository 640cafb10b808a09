using Sog;
using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// One bullet in flight. Position, speed and velocity use Fixed64 rather than float, so
    /// movement stays identical on both ends.
    /// </summary>
    internal class BattleBulletObj
    {
        public uint _objId;

        public SpellBulletType _bulletType;
        public int _bulletSpeedInt;     // 飞行速度  - int 转换为fix 计算
        public Fixed64 _bulletSpeed;
        /// <summary>
        /// Stored squared so it can be compared with the squared distance without a square root.
        /// For a hit distance of 3, store 9.
        /// </summary>
        public Fixed64 _hitDistanceSqr;     // 命中距离^2，避免子弹直接消失;
        public bool _isFollowTarget;
        public bool _isPunctureDamage;
        public bool _isDestroyAfterHit;

        public int _reboundNums;
        public long _createValue;
        public long _totalFrame;

        public BattleHero _srcHero;
        public EffectTarget _attackTarget;
        public BattleSpell _spell;
        public SpellCastParam _castParam;

        // 计算
        public Fixed64Vector3 _pos;           // 当前位置 fix64 计算
        public Fixed64Vector3 _flyVelocity;
        public Fixed64 _facing;
        public int _attackLeftTime;

        public int _hitIndex;
    }

    // 战斗中施放技能的动作，用章节
    internal class BattleSpellCastingInst
    {
        public BattleSpell _castingSpell;
        public SpellCastParam _castParam;
        public SpellCastStage _castStage;

        public BattleHero _owner;

        public int _nextStageLeftTime;       // 下个阶段剩余时间

        public int _nextHitLeftTime;        // 下次命中剩余时间

        public int _hittedCount;     // 已经命中的次数
        public int _needHitCount;     // 需要命中的次数

        public int _spellCommonCD;      // 技能公共cd

        public int _lastLostHpInterruptTime;      // 上次的丢失血量打断时间，防止频繁触发导致技能不是前摇阶段
        public List<BattleBulletObj> _bulletList = new List<BattleBulletObj>();       // 子弹列表

        public BattleSpellCastingInst(BattleHero owner)
        {
            _owner = owner;
        }

        // 清空数据
        public void Clear()
        {
            // Resets only the cast state. _owner, _spellCommonCD, _lastLostHpInterruptTime and
            // _bulletList keep their values, so bullets already fired are not dropped here.
            _castingSpell = null;
            _castParam = null;
            _castStage = SpellCastStage.None;

            _nextStageLeftTime = 0;
            _hittedCount = 0;
            _needHitCount = 0;
            _nextHitLeftTime = 0;
        }
    }
}
