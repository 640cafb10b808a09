using SkillSystem;
using System.Collections.Generic;
using System.Diagnostics;
using Sog;
using System.Linq;

namespace GameLogic
{
    /// <summary>
    /// Holds every battle config manager, keyed by file name. Content must be supplied through
    /// SetFileContent before ReadAllConfig or ReadOneConfig can load a file.
    /// </summary>
    class GameConfigMgr
    {
        static GameConfigMgr _instance;
        public static GameConfigMgr Instance
        {
            get
            {
                if (_instance == null) { _instance = new GameConfigMgr(); }
                return _instance;
            }
        }

        public bool LoadedConfig { get; private set; }

        Dictionary<string, IConfigManager> m_allConfigMgr = new Dictionary<string, IConfigManager>();
        Dictionary<string, string> m_contents = new Dictionary<string, string>();

        /// <summary>
        /// The registration runs once per instance. Dictionary.Add throws on a duplicate file name,
        /// so each file can be registered only once.
        /// </summary>
        public GameConfigMgr()
        {
            GameConfigRegisterSvc.RegisterAll(m_allConfigMgr);
        }

        public List<string> GetFileList()
        {
            return m_allConfigMgr.Keys.ToList();
        }

        /// <summary>
        /// The first content given for a file wins, and later calls with the same name are ignored.
        /// New content is accepted only after a successful read has removed the old entry.
        /// </summary>
        public void SetFileContent(string filename, string content)
        {
            if (!m_contents.ContainsKey(filename))
            {
                m_contents.Add(filename, content);
            }
        }

        /// <summary>
        /// Reads every registered file in turn. A failed file is logged and the loop carries on, so
        /// LoadedConfig becomes true even if some files failed.
        /// </summary>
        public void ReadAllConfig()
        {
            TraceLog.Debug("GameConfigMgr.ReadAllConfig file");
            Stopwatch sw = new Stopwatch();
            sw.Start();
            foreach (var kvp in m_allConfigMgr)
            {
                string filename = kvp.Key;
                IConfigManager configMgr = kvp.Value;

                // Restart resets the watch, so each logged time covers one file only.
                sw.Restart();
                if (ReadConfig(configMgr, filename) != 0) { TraceLog.Error("GameConfigMgr.ReadAllConfig desc file {0} read failed", filename); }
                sw.Stop();
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace) { TraceLog.Trace("GameConfigMgr.ReadAllConfig desc file {0} ms {1}", filename, sw.ElapsedMilliseconds); }
            }

            LoadedConfig = true;
        }

        /// <summary>
        /// An unknown file name is logged and ignored. The result of the read is not returned, so
        /// failures show up only in the log.
        /// </summary>
        public void ReadOneConfig(string filename)
        {
            IConfigManager configMgr = null;
            if (!m_allConfigMgr.TryGetValue(filename, out configMgr))
            {
                TraceLog.Error($"GameConfigMgr.ReadConfig desc file {filename} not in config file list ");
                return;
            }

            ReadConfig(configMgr, filename);
        }

        /// <summary>
        /// Returns 0 on success and -1 when content is missing, Init fails or the manager reports
        /// errors. On any failure the content stays stored, so a later read can retry it.
        /// </summary>
        int ReadConfig(IConfigManager configMgr, string filename)
        {
            string content = null;
            m_contents.TryGetValue(filename, out content);
            if (content == null) { TraceLog.Error("GameConfigMgr.ReadConfig desc file {0} no content", filename); return (-1); }

            if (!configMgr.Init(filename, content))
            {
                TraceLog.Error("GameConfigMgr.ReadConfig desc file {0} read failed", filename);
                return (-1);
            }

            // Error-count failures are not logged here. The manager's own error count is the only
            // trace.
            if (configMgr.GetErrorCount() > 0) { return (-1); }

            // 只需要key的，content不能清空，InitAll时需要重新加载一次
            if (!configMgr.IsReadKeyOnly())
            {
                // Removing the content frees the text and lets SetFileContent store new content
                // for a later reload.
                m_contents.Remove(filename);
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace) { TraceLog.Trace("GameConfigMgr.ReadConfig desc file {0} read success", filename); }
            return (0);
        }

        // 1. 热更时，先ReloadConfig再ReloadBattle重加载
        //    或是先ReloadBattle重加载再ReloadConfig，注意XLZL配置Init里会读战斗对象的key
        // 2. 如果战斗对象desc结构有变，先ReloadBattleConfig，再RelaodAll
        public void ReloadConfig(IConfigManager configMgr)
        {
            // Finds the file name by reference to the manager. A manager that is not registered is
            // silently skipped. The content must be present again, or ReadConfig logs "no
            // content".
            foreach (var kvp in m_allConfigMgr)
            {
                if (kvp.Value == configMgr)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        TraceLog.Trace("GameConfigMgr.ReloadConfig desc file {0} reload begin", kvp.Key);
                    }
                    ReadConfig(configMgr, kvp.Key);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The order of Add calls matters wherever the comments note a dependency. Managers are shared
    /// singletons, so calling RegisterAll twice on one dictionary throws.
    /// </summary>
    class GameConfigRegisterSvc
    {
        public static void RegisterAll(Dictionary<string, IConfigManager> m_allConfigMgr)
        {
            // ------------战士-------
            m_allConfigMgr.Add("HeroDesc.txt", HeroDescMgr.Instance);
            // Read-key-only managers keep their content after the first read, so a later full load
            // can read the same text again.
            HeroDescMgr.Instance.SetReadKeyOnlyInit(true);

            m_allConfigMgr.Add("HeroTalentStepsProp.txt", HeroTalentStepsPropMgr.Instance);
            HeroTalentStepsPropMgr.Instance.SetReadKeyOnlyInit(true);
            m_allConfigMgr.Add("HeroTalentResonance.txt", HeroTalentResonanceMgr.Instance);
            HeroTalentResonanceMgr.Instance.SetReadKeyOnlyInit(true);


            m_allConfigMgr.Add("HeroRenownPropDesc.txt", HeroRenownPropDescMgr.Instance);
            HeroRenownPropDescMgr.Instance.SetReadKeyOnlyInit(true);
            m_allConfigMgr.Add("HeroStarProp.txt", HeroStarPropMgr.Instance);
            m_allConfigMgr.Add("HeroUpLv.txt", HeroUpLvMgr.Instance);
            m_allConfigMgr.Add("HeroStarLevelPropDesc.txt", HeroStarLevelPropDescMgr.Instance);
            HeroStarLevelPropDescMgr.Instance.SetReadKeyOnlyInit(true);
            m_allConfigMgr.Add("PropTipTypeDesc.txt", PropTipTypeDescMgr.Instance);
            m_allConfigMgr.Add("HeroAtlasGroupDesc.txt", HeroAtlasGroupDescMgr.Instance);
            m_allConfigMgr.Add("HeroAtlasGroupUpLvDesc.txt", HeroAtlasGroupUpLvDescMgr.Instance);
            m_allConfigMgr.Add("HeroStarTalent.txt", HeroStarTalentMgr.Instance);

            // 羁绊(HeroFetterDesc)依赖HeroDesc
            m_allConfigMgr.Add("HeroFetterDesc.txt", HeroFetterDescMgr.Instance);
            m_allConfigMgr.Add("HeroFetterPropAward.txt", HeroFetterPropAwardMgr.Instance);
            // -------蒙太奇----------
            m_allConfigMgr.Add("HeroPhantomDesc.txt", HeroPhantomDescMgr.Instance);
            // 装备
            m_allConfigMgr.Add("EquipmentDesc.txt", EquipmentDescMgr.Instance);
            EquipmentDescMgr.Instance.SetReadKeyOnlyInit(true);

            m_allConfigMgr.Add("EquipmentIntensifyDesc.txt", EquipmentIntensifyDescMgr.Instance);
            m_allConfigMgr.Add("EquipSuitDesc.txt", EquipSuitDescMgr.Instance);
            m_allConfigMgr.Add("EquipEnchantSuitDesc.txt", EquipEnchantSuitDescMgr.Instance);
            m_allConfigMgr.Add("EquipmentUpStarDesc.txt", EquipmentUpStarDescMgr.Instance);
            m_allConfigMgr.Add("HeroEquipPropEnhance.txt", HeroEquipPropEnhanceMgr.Instance);
            // 法宝
            m_allConfigMgr.Add("ArtifactPropDesc.txt", ArtifactPropDescMgr.Instance);
            // 大陆挂机
            m_allConfigMgr.Add("MainlandDesc.txt", MainlandDescMgr.Instance);
            MainlandDescMgr.Instance.SetReadKeyOnlyInit(true);
            m_allConfigMgr.Add("MainlandSpawnDesc.txt", MainlandSpawnDescMgr.Instance);
            MainlandSpawnDescMgr.Instance.SetReadKeyOnlyInit(true);
            m_allConfigMgr.Add("MainlandStageDesc.txt", MainlandStageDescMgr.Instance);
            MainlandStageDescMgr.Instance.SetReadKeyOnlyInit(true);
            m_allConfigMgr.Add("MainlandSpawnPosDesc.txt", MainlandSpawnPosDescMgr.Instance);
            m_allConfigMgr.Add("MainlandSpawnGroupDesc.txt", MainlandSpawnGroupDescMgr.Instance);
            m_allConfigMgr.Add("MainlandActivity.txt", MainlandActivityMgr.Instance);
            m_allConfigMgr.Add("MainlandPosGroupDesc.txt", MainlandPosGroupDescMgr.Instance);
            m_allConfigMgr.Add("MainlandLineposDesc.txt", MainlandLineposDescMgr.Instance);
            m_allConfigMgr.Add("MainlandEnergyDesc.txt", MainlandEnergyDescMgr.Instance);
            m_allConfigMgr.Add("MainlandTDDesc.txt", MainlandTDDescMgr.Instance);
            m_allConfigMgr.Add("MainlandTDSpawnDesc.txt", MainlandTDSpawnDescMgr.Instance);
            m_allConfigMgr.Add("DungeonRelicEffectDesc.txt", DungeonRelicEffectDescMgr.Instance);

            m_allConfigMgr.Add("CampaignMapDesc.txt", CampaignMapDescMgr.Instance);

            // --------技能-------------
            // 技能(spelldesc)依赖专精(professionypedesc)和英雄(HeroDesc)
            m_allConfigMgr.Add("SpellDesc.txt", SpellDescMgr.Instance);
            SpellDescMgr.Instance.SetReadKeyOnlyInit(true);
            m_allConfigMgr.Add("SpellBuffDesc.txt", SpellBuffDescMgr.Instance);
            SpellBuffDescMgr.Instance.SetReadKeyOnlyInit(true);
            m_allConfigMgr.Add("SpellEffectDesc.txt", SpellEffectDescMgr.Instance);
            SpellEffectDescMgr.Instance.SetReadKeyOnlyInit(true);
            m_allConfigMgr.Add("SpellBuffGroupDesc.txt", SpellBuffGroupDescMgr.Instance);

            // --------战斗通用-------------
            m_allConfigMgr.Add("BattleParamDesc.txt", BattleParamDescMgr.Instance);
            m_allConfigMgr.Add("RaceDamageCounterDesc.txt", RaceDamageCounterDescMgr.Instance);

            m_allConfigMgr.Add("MonsterBaseDesc.txt", MonsterBaseDescMgr.Instance);
            MonsterBaseDescMgr.Instance.SetReadKeyOnlyInit(true);
            m_allConfigMgr.Add("MonsterFeatureDesc.txt", MonsterFeatureDescMgr.Instance);
            MonsterFeatureDescMgr.Instance.SetReadKeyOnlyInit(true);
            m_allConfigMgr.Add("MonsterPropDesc.txt", MonsterPropDescMgr.Instance);
            MonsterPropDescMgr.Instance.SetReadKeyOnlyInit(true);
            m_allConfigMgr.Add("MonsterGroupDesc.txt", MonsterGroupDescMgr.Instance);
            MonsterGroupDescMgr.Instance.SetReadKeyOnlyInit(true);

            m_allConfigMgr.Add("MainlandAssistDesc.txt", MainlandAssistDescMgr.Instance);

            // ------------野外副本---------
            m_allConfigMgr.Add("ProfessionPropDesc.txt", ProfessionPropDescMgr.Instance);
            // ------------战区团战---------
            m_allConfigMgr.Add("BattleSpecialStatisticsDesc.txt", BattleSpecialStatisticsDescMgr.Instance);

            // ------------通用配表---------
            m_allConfigMgr.Add("CommParamDesc.txt", CommParamDescMgr.Instance);

            // ------------主城---------
            m_allConfigMgr.Add("MainCityBaseDesc.txt", MainCityBaseDescMgr.Instance);
            m_allConfigMgr.Add("MainCityInstituteDesc.txt", MainCityInstituteDescMgr.Instance);
            m_allConfigMgr.Add("MainCityInstituteLevelDesc.txt", MainCityInstituteLevelDescMgr.Instance);
            m_allConfigMgr.Add("MainCityInstituteSkillDesc.txt", MainCityInstituteSkillDescMgr.Instance);

            // ------------命运之路---------
            m_allConfigMgr.Add("TreasureDesc.txt", TreasureDescMgr.Instance);
            m_allConfigMgr.Add("TreasurePartDesc.txt", TreasurePartDescMgr.Instance);
            m_allConfigMgr.Add("TreasurePartStarLevelPropDesc.txt", TreasurePartStarLevelPropDescMgr.Instance);
            m_allConfigMgr.Add("TreasurePartStarProp.txt", TreasurePartStarPropMgr.Instance);

            // ------------召唤首抽---------
            m_allConfigMgr.Add("BattleSummonFirstHero.txt", BattleSummonFirstHeroMgr.Instance);

            // ------------司令部-------------
            m_allConfigMgr.Add("CommanderDesc.txt", CommanderDescMgr.Instance);
            m_allConfigMgr.Add("CommanderPropDesc.txt", CommanderPropDescMgr.Instance);
            m_allConfigMgr.Add("CommanderHeroCardDesc.txt", CommanderHeroCardDescMgr.Instance);
        }
    }
}
