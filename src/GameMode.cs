/*
 * Declares the two game modes, EXPLORATION and TOURNAMENT, checked through
 * controllerScript.currentMode.
 */
using UnityEngine;

public static class GameMode
{
    public enum gamemode {EXPLORATION, TOURNAMENT}
}
