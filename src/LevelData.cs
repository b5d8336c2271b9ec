/*
 * The level list, loaded from Resources/Data/levels: 18 numbered levels for each course, each
 * course's bonus level and the shop level (course 99). Numbered levels are found by levelNumber();
 * bonus levels only by name or through getBonusLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;

public class LevelData {

    private List<LevelDataEntry> entries = new List<LevelDataEntry>();

    public int count; // numbered levels, without bonus levels

    public LevelData() {
        loadLevelData();
    }

    public LevelDataEntry getLevelByName(string name) {
        foreach (LevelDataEntry ld in entries) {
            if (ld.levelName() == name) {
                return ld;
            }
        }
        return null;
    }

    // null where there is none, e.g. 0 (the main menu)
    public LevelDataEntry getLevelByNumber(int number) {
        foreach (LevelDataEntry ld in entries) {
            if (!ld.bonus && ld.levelNumber() == number) {
                return ld;
            }
        }
        return null;
    }

    // The first level for null, null after the last; a bonus level leads to the next course
    public LevelDataEntry getNextLevel(LevelDataEntry ld) {
        if (ld == null) {
            return getLevelByNumber(1);
        }
        if (ld.bonus) {
            return getLevelByNumber(ld.course * 18 + 1);
        }
        return getLevelByNumber(ld.levelNumber() + 1);
    }

    public LevelDataEntry[] getLevelsFor(int course) {
        List<LevelDataEntry> list = new List<LevelDataEntry>();
        foreach (LevelDataEntry ld in entries) {
            if (!ld.bonus && ld.course == course) {
                list.Add(ld);
            }
        }
        list.Sort((a, b) => a.level.CompareTo(b.level));
        return list.ToArray();
    }

    // null where the course has none
    public LevelDataEntry getBonusLevel(int course) {
        foreach (LevelDataEntry ld in entries) {
            if (ld.bonus && ld.course == course) {
                return ld;
            }
        }
        return null;
    }

    // 0 swings is stored for a level entered and not finished
    public int getStars(int levelNumber, int swings) {
        LevelDataEntry ld = getLevelByNumber(levelNumber);
        if (ld == null || swings <= 0) {
            return 0;
        }
        if (swings <= ld.threestars) {
            return 3;
        }
        if (swings <= ld.twostars) {
            return 2;
        }
        if (swings <= ld.onestar) {
            return 1;
        }
        return 0;
    }

    private void loadLevelData() {
        TextAsset levelStream = null;
        XDocument levelsXML = null;

        levelStream = (TextAsset) Resources.Load("Data/levels");
        if (levelStream != null) {
            levelsXML = XDocument.Parse(levelStream.text);
        }

        foreach (XElement level in levelsXML.Descendants("Levels").Elements("Level")) {
            LevelDataEntry ld = new LevelDataEntry();
            ld.course = int.Parse(level.Attribute("course").Value);
            ld.level = int.Parse(level.Attribute("level").Value);
            ld.scene = level.Attribute("scene").Value;
            ld.bonus = level.Attribute("bonus") != null && bool.Parse(level.Attribute("bonus").Value);
            ld.onestar = int.Parse(level.Attribute("onestar").Value);
            ld.twostars = int.Parse(level.Attribute("twostars").Value);
            ld.threestars = int.Parse(level.Attribute("threestars").Value);
            ld.achievementstars = int.Parse(level.Attribute("achievementstars").Value);
            ld.silverstars = int.Parse(level.Attribute("silverstars").Value);

            entries.Add(ld);
            if (!ld.bonus) {
                count++;
            }
        }
    }
}
