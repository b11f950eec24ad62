/*
 * Reads one JSON text asset and splits its arrays into lookup tables that the game reads by level
 * type or config id. The constructor does all of the loading, so the tables are filled by the time
 * the singleton instance exists. Later rows overwrite earlier ones with the same key.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// 配置表, loaded once from Resources/Config/tables: AI defines per level (by ConfigId), the
    /// pickup spawn rules per level (indexed by (int)LEVEL_TYPE), chests by ConfigID and the
    /// gradings in star order.
    /// </summary>
    public class DataManager : Singleton<DataManager>
    {
        /// <summary>
        /// The outer key is the level type and the inner key is the AI's ConfigId. A row that
        /// repeats both replaces the earlier one.
        /// </summary>
        public Dictionary<LEVEL_TYPE, Dictionary<int, AIDefine>> AIs = new Dictionary<LEVEL_TYPE, Dictionary<int, AIDefine>>();
        /// <summary>
        /// These four tables are keyed by the row's level type cast to int, so each level keeps one
        /// rule per table.
        /// </summary>
        public Dictionary<int, BuffResDefine> BuffReses = new Dictionary<int, BuffResDefine>();
        public Dictionary<int, ChestResDefine> ChestReses = new Dictionary<int, ChestResDefine>();
        public Dictionary<int, SkillResDefine> SkillReses = new Dictionary<int, SkillResDefine>();
        public Dictionary<int, SoldierResDefine> SoldierReses = new Dictionary<int, SoldierResDefine>();
        public Dictionary<int, ChestDefine> Chests = new Dictionary<int, ChestDefine>();
        public List<GradingDefine> Gradings = new List<GradingDefine>();

        public DataManager()
        {
            // If the asset is missing, Load returns null and reading text throws, so construction
            // fails rather than leaving empty tables.
            TextAsset asset = Resources.Load<TextAsset>("Config/tables");
            JObject json = JObject.Parse(asset.text);

            foreach (AIDefine item in json["AIs"].ToObject<List<AIDefine>>())
            {
                if (!AIs.ContainsKey(item.LevelType))
                {
                    AIs[item.LevelType] = new Dictionary<int, AIDefine>();
                }
                AIs[item.LevelType][item.ConfigId] = item;
            }
            foreach (BuffResDefine item in json["BuffReses"].ToObject<List<BuffResDefine>>())
            {
                BuffReses[(int)item.LeveType] = item;
            }
            foreach (ChestResDefine item in json["ChestReses"].ToObject<List<ChestResDefine>>())
            {
                ChestReses[(int)item.LeveType] = item;
            }
            foreach (SkillResDefine item in json["SkillReses"].ToObject<List<SkillResDefine>>())
            {
                SkillReses[(int)item.LeveType] = item;
            }
            foreach (SoldierResDefine item in json["SoldierReses"].ToObject<List<SoldierResDefine>>())
            {
                SoldierReses[(int)item.LeveType] = item;
            }
            foreach (ChestDefine item in json["Chests"].ToObject<List<ChestDefine>>())
            {
                Chests[item.ConfigID] = item;
            }
            Gradings = json["Gradings"].ToObject<List<GradingDefine>>();
            // Sorted ascending by MinStars, e.g. 0, 10, 25. List.Sort is not stable, so gradings
            // with equal MinStars may come out in any order.
            Gradings.Sort((x, y) => x.MinStars.CompareTo(y.MinStars));
        }
    }
}
