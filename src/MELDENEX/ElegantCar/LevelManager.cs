/*
 * Loads the layout of each level from the shared XML document into levelConfigDic when the
 * singleton is first used, and serves the config for the selected level. Each LevelConfig turns a
 * section string into parallel lists of prefab ids and widths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

namespace MELDENEX.ElegantCar
{
    public class LevelManager
    {
        public int selectedLevel;
        private static LevelManager _instance;
        public Dictionary<int, LevelConfig> levelConfigDic = new Dictionary<int, LevelConfig>();

        private LevelManager()
        {
            ReadLevelConfig();

        }

        //游戏内的etc编号与关卡编号是相差一的
        public int SelectedLevel
        {
            get
            {
                // The getter reports one above the stored value, while currentSelectedConfig looks
                // up the stored value as it is.
                return selectedLevel + 1;
            }
            set
            {
                selectedLevel = value;
            }
        }

        public LevelConfig currentSelectedConfig
        {
            get
            {
                if (levelConfigDic.ContainsKey(selectedLevel))
                {
                    return levelConfigDic[selectedLevel];
                }
                else
                {
                    // Falls back to the entry keyed by the dictionary's count, which is the
                    // highest level when ids run 1..N without gaps; with ids 1..20, asking for 25
                    // returns level 20.
                    return levelConfigDic[levelConfigDic.Count];
                }
            }
        }

        public static LevelManager Instance
        {
            get { return _instance ?? (_instance = new LevelManager()); }
        }

        void ReadLevelConfig()
        {
            var doc = XMLManager.MXmlDocument;

            XmlNode root = doc.SelectSingleNode("configuration");

            XmlNode levelSettingsNode = root.SelectSingleNode("levelSettings");
            if (levelSettingsNode != null)
            {
                foreach (XmlNode levelConfigNode in levelSettingsNode.ChildNodes)
                {
                    //得到level的id
                    if (levelConfigNode.Attributes["levelId"] == null) continue;
                    // width, sectionNum and section must exist, or InnerText on the missing node
                    // throws; a non-numeric or repeated levelId throws in int.Parse or Add.
                    string levelIdString = levelConfigNode.Attributes["levelId"].InnerText;
                    string width = levelConfigNode.SelectSingleNode("width").InnerText;
                    string sectionNum = levelConfigNode.SelectSingleNode("sectionNum").InnerText;

                    string section = levelConfigNode.SelectSingleNode("section").InnerText;

                    LevelConfig config = new LevelConfig(levelIdString, width, sectionNum, section);
                    levelConfigDic.Add(int.Parse(levelIdString), config);
                }
            }
        }
    }
    /// <summary>
    /// One level's layout; section and sectionWidth always have equal length, one entry per valid
    /// section.
    /// </summary>
    public struct LevelConfig
    {
        public int levelId;
        public int width;
        public int sectionNum;
        public List<int> section;
        public List<int> sectionWidth;

        public LevelConfig(string id, string tmp_width, string tmp_sectionNume, string tmp_section)
        {
            // TryParse leaves a field at 0 when its text is not a number.
            int.TryParse(id, out this.levelId);
            int.TryParse(tmp_width, out this.width);
            int.TryParse(tmp_sectionNume, out this.sectionNum);
            // Sections are separated by '|' and each is 'id' or 'id-width'; an id alone takes the
            // level width. With width 12, "3|5-10" gives section [3, 5] and sectionWidth [12, 10].
            var sectionList = tmp_section.Split('|');
            section = new List<int>();
            sectionWidth = new List<int>();

            for (int j = 0; j < sectionList.Length; j++)
            {
                string[] ss = sectionList[j].Split('-');

                if (ss.Length <= 0)
                {
                    Debug.LogError("section config error");
                }
                else if (ss.Length == 1)
                {
                    int temp;
                    if (!int.TryParse(ss[0], out temp))
                    {
                        // A part whose id is not a number is logged and skipped entirely.
                        Debug.LogError(this.levelId + "---" + j);
                    }
                    else
                    {
                        section.Add(temp);
                        sectionWidth.Add(width);
                    }
                }
                else
                {
                    int temp;
                    if (!int.TryParse(ss[0], out temp))
                    {
                        Debug.LogError(this.levelId + "---" + j);
                    }
                    else
                    {
                        section.Add(int.Parse(ss[0]));
                        // If the width part is unparsable, the section takes the level width, so
                        // section and sectionWidth stay in step.
                        if (!int.TryParse(ss[1], out temp))
                        {
                            Debug.LogError(this.levelId + "---" + j);
                            sectionWidth.Add(width);
                        }
                        else
                        {

                            sectionWidth.Add(temp);
                        }
                    }
                }
            }
            if (section.Count <= 0)
            {
                Debug.LogError("level config error:" + this.levelId);
            }
        }
    }
}
