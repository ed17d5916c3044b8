/*
 * Holds the game's progress state: the current level, that level's target score, the running score
 * and a best score kept in PlayerPrefs. Callers reach the one shared object through Instance,
 * which builds it on first use; the constructor starts at level 1 and loads the saved best score.
 * SetCurrLevel derives the next level and the target score together, so the level must change
 * through it. Rewards come either from a fixed table indexed by size or from the "rewards" list in
 * the DataConfig resource, looked up by stars left.
 */
using UnityEngine;
using System.IO;
using LitJson;

namespace com.SoltaRix.gang
{
    /// <summary>
    /// 数据管理器：存档数据及记录
    /// </summary>
    public class DataManager
    {
        /// <summary>
        /// Created on first access to Instance and reused for the rest of the run.
        /// </summary>
        private static DataManager m_Istance;//单例

        private int m_CurrLevel;
        private int m_NextLevel;
        private int m_HistoryHighestScore;
        private int m_CurrScore;

        //关卡的目标分数
        private int m_TargetScore;

        JsonData m_LevelsData;

        public DataManager()
        {
            SetCurrLevel(1);
            m_CurrScore = 0;
            // Restores the best score saved in an earlier run, or 0 when none has been saved.
            HistoryHighestScore = ReadHighestScore();
        }

        public static DataManager Instance
        {
            get
            {
                if(m_Istance==null)
                {
                    m_Istance = new DataManager();
                }
                return m_Istance;
            }
        }

        public int CurrLevel
        {
            get
            {
                return m_CurrLevel;
            }
        }

        public int HistoryHighestScore
        {
            get
            {
                return m_HistoryHighestScore;
            }

            set
            {
                m_HistoryHighestScore = value;
            }
        }

        public int CurrScore
        {
            get
            {
                return m_CurrScore;
            }

            set
            {
                m_CurrScore = value;
            }
        }

        public int TargetScore
        {
            get
            {
                return m_TargetScore;
            }

        }



        public void SaveHighestScore()
        {
            // Uses the same key as ReadHighestScore, so a saved value is what the next constructor
            // call reads back.
            PlayerPrefs.SetInt(Constant.HighestScore, HistoryHighestScore);
        }

        public int ReadHighestScore()
        {
            return PlayerPrefs.GetInt(Constant.HighestScore, 0);
        }

         /// <summary>
        /// 根据关卡的尺寸 大小给出 奖励分数 
        /// 2000 1980 1920 1820 1680 1500 1280 1020 720 380
        /// 0    1    2    3    4    5    6    7    8   9
        /// </summary>
        public int GetReward(int size)
        {
            int[,] rewards = { { 0, 2000 }, { 1, 1980 }, { 2, 1920 }, { 3, 1820 }, { 4, 1680 }, { 5, 1500 }, { 6, 1280 }, { 7, 1020 }, { 8, 720 }, { 9, 380 } };
            // Sizes outside 0 to 9 earn nothing instead of indexing past the table. For example,
            // size 3 gives 1820.
            if(size>9 || size<0)
            {
                return 0;
            }
            return rewards[size,1];
        }

        public void SetCurrLevel(int level)
        {
            // A negative level is ignored and leaves the current level and target unchanged.
            if(level<0)
            {
                return;
            }
            m_CurrLevel = level;
            m_NextLevel = level+1;

            // The target is recomputed on every level change, so TargetScore always matches
            // CurrLevel.
            m_TargetScore = GetScoreByLevel(m_CurrLevel);
        }

        /// <summary>
        /// 根据关卡获取目标分数
        /// </summary>
        private int GetScoreByLevel(int level)
        {
            int score = 0;
            // Examples: level 1 gives 1000, level 5 gives 3000+3000*3 = 12000, level 10 gives
            // 27000 and level 12 gives 27000+4000*2 = 35000. Above level 10, the else branch
            // continues from 27000 in steps of 4000. Level 0 also falls into the else branch and
            // gives -13000.
            if(level==1)
            {
                score = 1000;
            }
            else if(level==2)
            {
                score = 3000;
            }
            else if(level>=3 && level<=10)
            {
                score = 3000+3000*(level-2);
            }
            else
            {
                score = 27000 + 4000 * (level - 10);
            }

            return score;
        }

        private JsonData GetLevelsConfig()
        {
            TextAsset json = Resources.Load("DataConfig") as TextAsset;
            JsonData data = JsonMapper.ToObject(json.text);

            return data["levels"];
        }

        private int GetCurrentScore(int level)
        {
            int score = 0;
            // There is no break, so when several entries share a level, the last one wins. The
            // result is 0 when no entry matches.
            foreach (JsonData data in m_LevelsData)
            {
                if (level == (int)data["level"])
                {
                    score = (int)data["score"];
                }
            }
            return score;
        }





        public void SaveHighestScore_Old()
        {
            TextAsset highestScore = Resources.Load("HighestScore") as TextAsset;

            JsonData data = JsonMapper.ToObject(highestScore.text);
            data["highestScore"] = HistoryHighestScore;

            string json = LitJson.JsonMapper.ToJson(data);
            // CreateText overwrites the JSON file inside the project's Resources folder with the
            // updated object.
            FileInfo fileInfo = new FileInfo(Application.dataPath + "/Resources/HighestScore.json");
            StreamWriter sw = fileInfo.CreateText();
            sw.Write(json);
            sw.Close();
            sw.Dispose();
        }

        public int ReadHighestScore_Old()
        {
            TextAsset highestScore = Resources.Load("HighestScore") as TextAsset;
            JsonData data = JsonMapper.ToObject(highestScore.text);
            return (int)data["highestScore"];
        }

        public int GetRewardScore(int leaveStars)
        {
            int rewards = 0;
            JsonData jsonData = GetJsonData("DataConfig", "rewards");
            // The same last-match rule applies here, and the result is 0 when no entry has that
            // leaveStars value.
            foreach (JsonData data in jsonData)
            {

                if (leaveStars == (int)data["leaveStars"])
                {
                    rewards = (int)data["reward"];
                }
            }
            return rewards;
        }

        private JsonData GetJsonData(string file, string itemName)
        {
            // The resource is loaded and parsed again on every call, with no caching.
            TextAsset json = Resources.Load(file) as TextAsset;
            JsonData data = JsonMapper.ToObject(json.text);
            return data[itemName];
        }




    }   





}
