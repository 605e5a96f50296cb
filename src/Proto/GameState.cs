/*
 * Keeps the game's settings and live round state in one shared asset, and saves and loads them
 * through PlayerPrefs. Its day counter drives the weekday and the length of the working day, using
 * the opening hours in Schedule. Save writes the day and the lasting counters, and SaveVolume
 * writes the three volumes under their own keys. TryLoadSave reads both groups back, falling back
 * to defaults for any key that is absent. ClearSave deletes only the progress keys, so volume
 * settings outlive a cleared save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Quavelia.PostPoners.Proto
{
    
    [CreateAssetMenu(menuName = "Post Poners/GameState",fileName = "GameState")]
    public class GameState : ScriptableObject
    {
        [Header("Initial State")] 
        public float hourLength;
        public float endDay = 4f;
        public Destination[] allDestinations;

        public int[] destinationsUnlocked;
        
        [Header("Runtime State")] 
        public List<Destination> destinations = new List<Destination>();
        public List<PonyData> ponies = new List<PonyData>();
        public List<Destination> bannedDestinations = new List<Destination>();
        /// <summary>
        /// Unity's serializer skips Dictionary fields, so this map never shows in the inspector or
        /// persists in the asset; it lives only while the game runs.
        /// </summary>
        public Dictionary<Destination, GoodsData> type = new Dictionary<Destination, GoodsData>();
        public int day = 1;
        public int[] poniesPerDay;
        
        [Header("Difficulty")] 
        public bool enableBannedCountries;
        public bool enablePostageStamps;
        public bool enablePackages;
        public bool enablePayment;
        
        public int currentPonyIndex;
        public int unhelpedPonyCount;
        public int askedMoneyAmount;
        public bool inTutorial;
        public bool inConversation;
        public bool ponyAtDesk;

        /// <summary>
        /// These per-day tallies are never written by Save; only totalSuccess, totalFailed,
        /// unhelpedPonyCount and day reach PlayerPrefs.
        /// </summary>
        public int poniesHelped;
        public int success;
        public int failed;
        
        public int totalSuccess;
        public int totalFailed;
        
        /// <summary>
        /// Day 1 maps to startDay and then moves forward one weekday per day, wrapping after 7.
        /// </summary>
        public DayOfWeek weekDay => (DayOfWeek) (((int) Schedule.startDay + day - 1) % 7);
        /// <summary>
        /// day % 7 of 1 or 2 (Saturday and Sunday) uses the 11-15 span, 4 hours; any other day
        /// uses 10-16, 6 hours.
        /// </summary>
        public int DayLength => day % 7 == 0 || day % 7 > 2 ? Schedule.weekEnd - Schedule.weekStart : Schedule.weekendEnd - Schedule.weekendStart;
        /// <summary>
        /// Realtime seconds per day, e.g. 6 hours × hourLength 30 gives 180.
        /// </summary>
        public float DayRealtimeSec => DayLength * hourLength;

        /// <summary>
        /// Indexes the list directly, so it throws ArgumentOutOfRangeException when ponies is empty
        /// or currentPonyIndex has passed its end.
        /// </summary>
        public PonyData CurrentPony => ponies[currentPonyIndex];
        
        
        public float time;

        public float masterVolume;
        public float musicVolume;
        public float sfxVolume;

        /// <summary>
        /// Always returns true; missing keys fall back to day 1, zero counters and full volume.
        /// </summary>
        public bool TryLoadSave()
        {
            // The key is named daysCompleted but holds the current day number.
            day = PlayerPrefs.GetInt("PostPoners.daysCompleted", 1);
            unhelpedPonyCount = PlayerPrefs.GetInt("PostPoners.unhelpedPonyCount", 0);
            totalSuccess = PlayerPrefs.GetInt("PostPoners.totalSuccess", 0);
            totalFailed = PlayerPrefs.GetInt("PostPoners.totalFailed", 0);
            
            masterVolume = PlayerPrefs.GetFloat("Volume.Master", 1);
            musicVolume = PlayerPrefs.GetFloat("Volume.Music", 1);
            sfxVolume = PlayerPrefs.GetFloat("Volume.SFX", 1);
            return true;
        }

        public bool IsSaveAvailable()
        {
            // Only the day key is tested; the other counters are saved and cleared together with
            // it.
            return PlayerPrefs.HasKey("PostPoners.daysCompleted");
        }

        [ContextMenu("Clear Save")]
        public void ClearSave()
        {
            // The Volume keys are left in place on purpose of this method's scope, so cleared
            // progress keeps the player's sound settings.
            PlayerPrefs.DeleteKey("PostPoners.daysCompleted");
            PlayerPrefs.DeleteKey("PostPoners.unhelpedPonyCount");
            PlayerPrefs.DeleteKey("PostPoners.totalSuccess");
            PlayerPrefs.DeleteKey("PostPoners.totalFailed");
        }
        
        public void Save()
        {
            PlayerPrefs.SetInt("PostPoners.daysCompleted",day);
            PlayerPrefs.SetInt("PostPoners.unhelpedPonyCount", unhelpedPonyCount);
            PlayerPrefs.SetInt("PostPoners.totalSuccess", totalSuccess);
            PlayerPrefs.SetInt("PostPoners.totalFailed", totalFailed);
            
            // Flushes PlayerPrefs to storage now instead of only at a normal quit, so a crash
            // right after a day keeps the save.
            PlayerPrefs.Save();
        }

        public void SaveVolume()
        {
            PlayerPrefs.SetFloat("Volume.Master", masterVolume);
            PlayerPrefs.SetFloat("Volume.Music", musicVolume);
            PlayerPrefs.SetFloat("Volume.SFX", sfxVolume);
            
            PlayerPrefs.Save();
        }
    }
    
    public class Schedule
    {
        /// <summary>
        /// Opening hours as whole clock hours; DayLength subtracts start from end, giving 4 for the
        /// weekend and 6 for weekdays.
        /// </summary>
        public static int weekendStart = 11;
        public static int weekendEnd = 15;
        public static int weekStart = 10;
        public static int weekEnd = 16;

        /// <summary>
        /// DayLength marks days with day % 7 of 1 and 2 as the weekend, which lines up with
        /// Saturday and Sunday only while this stays Saturday: day 1 gives (6 + 0) % 7 = 6,
        /// Saturday, and day 2 gives 7 % 7 = 0, Sunday.
        /// </summary>
        public static DayOfWeek startDay = DayOfWeek.Saturday;
    }
    
}
