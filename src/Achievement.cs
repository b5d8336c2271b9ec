/*
 * Holds one achievement's id, body part, file name and unlocked flag. Unlocking it also writes its
 * id into the controller's achievementUnlocked field.
 */
using UnityEngine;
using System;

public class Achievement {
    public int id;
    public string bodypart;
    public bool unlocked;
    public String filename;

    public Achievement(int id, String description, String bodypart, int partnumber, String filename, bool unlocked = false)
    {
        this.id = id;
        this.bodypart = bodypart;
        this.unlocked = unlocked;
        this.filename = filename;
    }

    public void unlockAchievement()
    {
        GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>().achievementUnlocked = id;
        unlocked = true;
    }
}
