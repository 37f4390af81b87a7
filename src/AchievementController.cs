/*
 * Counts kills and coins for achievements: each Counter adds its value into the PlayerPrefs int
 * named by its prefsName, reading 0 when nothing is saved. So Inc(3) on a fresh name stores 3, and
 * negative values subtract. Awake makes this object the static Instance.
 */
using UnityEngine;
using System;

/// <summary>
/// Kill and coin counters kept in PlayerPrefs, each under its own name, for the achievements.
/// </summary>
public class AchievementController : MonoBehaviour
{
    public static AchievementController Instance;
    [HideInInspector]
    public int killsAtLevel;
    [HideInInspector]
    public int earnedCoinsAtLevel;
    public Counter strokeKillsCounter;
    public Counter firstKillsCounter;
    public Counter totalKillsCounter;
    public Counter stickKillsCounter;
    public Counter pistolKillsCounter;
    public Counter shotgunKillsCounter;
    public Counter assaultKillsCounter;
    public Counter copCarKillsCounter;
    public Counter stolenCarKillsCounter;
    public Counter coinsCounter;

    [Serializable]
    public class Counter
    {
        public string prefsName;

        public void Inc()
        {
            Inc(1);
        }

        public void Inc(int value)
        {
            PlayerPrefs.SetInt(prefsName, PlayerPrefs.GetInt(prefsName, 0) + value);
        }
    }

    void Awake()
    {
        Instance = this;
    }
}
