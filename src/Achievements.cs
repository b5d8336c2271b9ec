/*
 * Loads achievements from the bundled XML into a static list that every instance shares.
 * Unlocking, lookup and checks all search that list by id. Each construction loads the file again
 * and appends to the list, and reset clears the list before reloading.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using System.Linq;
using System;

public class Achievements
{
    public static List<Achievement> achievements = new List<Achievement>();

    public Achievements()
    {
        loadAchievements();
    }

    public void reset()
    {
        achievements.Clear();
        loadAchievements();
    }
    /// <summary>
    /// This goes through Achievement.unlockAchievement, so the controller is also notified. It
    /// returns false if no achievement has this id.
    /// </summary>
    public bool unlockAchievement(int num)
    {
        foreach (Achievement a in achievements)
        {
            if (a.id == num)
            {
                a.unlockAchievement();
                return true;
            }
        }
        return false;
    }

    public List<Achievement> getAchievements()
    {
        return achievements;
    }

    /// <summary>
    /// Returns the first achievement whose id matches, or null if none does.
    /// </summary>
    public static Achievement getAchievement(int num)
    {
        foreach (Achievement a in achievements)
        {
            if (a.id == num)
            {
                return a;
            }
        }
        return null;
    }

    /// <summary>
    /// Indexes the list by position, not by id.
    /// </summary>
    public void setAchievement(int num)
    {
        achievements[num].unlocked = true;
    }

    public static bool checkAchievement(int num)
    {
        foreach (Achievement a in achievements)
        {
            if (a.id == num)
            {
                return a.unlocked;
            }
        }
        return false;
    }

    public static bool checkAchievementByID(int id)
    {
        for(int i=0; i< achievements.Count; i++)
        {
            if (achievements[i].id == id)
            {
                return achievements[i].unlocked;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets only the flag, without notifying the controller, and marks every entry with a matching
    /// id.
    /// </summary>
    public static void unlockAchievementByID(int id)
    {
        for (int i = 0; i < achievements.Count; i++)
        {
            if (achievements[i].id == id)
            {
                achievements[i].unlocked = true;
            }
        }
    }

    private enum bodypart
    {
        Head,
        Body,
        Bat
    }

    /// <summary>
    /// Reads Resources/Data/achievements. The file must have an Achievements root holding
    /// Achievement elements, each with id and unlocked attributes and description, bodypart,
    /// partnumber and filename children. The parse below needs the asset to be present.
    /// </summary>
    private void loadAchievements()
    {
        TextAsset t = null;
        XDocument doc = null;
        t = (TextAsset)Resources.Load("Data/achievements");

        if (t != null)
        {
            //Access the achievements data
            doc = XDocument.Parse(t.text);
        }

        //Start with collecting all the achievements from this xml document
        var properties = doc.Descendants("Achievements").Elements("Achievement");
        // Int32.Parse and Boolean.Parse throw if a value is missing or malformed.
        foreach (var prop in properties)
        {
            //Add the achievements to the list
            achievements.Add(new Achievement(
                                            Int32.Parse(prop.Attribute("id").Value),
                                            prop.Element("description").Value,
                                            prop.Element("bodypart").Value,
                                            Int32.Parse(prop.Element("partnumber").Value),
                                            prop.Element("filename").Value,
                                            Boolean.Parse(prop.Attribute("unlocked").Value)
                                            ));
        }
    }
}
