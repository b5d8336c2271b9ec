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

    public Achievement(int i, String d, String bp, int pN, String fn, bool unlock = false)
    {
        id = i;
        bodypart = bp;
        unlocked = unlock;
        filename = fn;
    }

    public void unlockAchievement()
    {
        GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>().achievementUnlocked = id;
        unlocked = true;
    }
}
