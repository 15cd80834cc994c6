/*
 * Keeps a static reference to itself and to the "_scripts_" object found in Awake, which other
 * scripts use to reach shared components such as Score. It also offers shuffles, an audio lookup
 * by object name and a per-device ID kept in PlayerPrefs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using PathologicalGames;
using Spine.Unity;

public class Global : MonoBehaviour {
    public static Global instance;
    public static GameObject scripts;
    string MAIN_SCRIPT = "_scripts_";

    void Awake ()
    {
        instance = this;
        scripts = GameObject.Find(MAIN_SCRIPT);
    }

    // Use this for initialization
    void Start()
    {
        
    }

    /// <summary>
    /// In-place Fisher–Yates shuffle. Random.Range with int arguments excludes its maximum, so i +
    /// 1 lets slot i keep its own item; for a length of 3, i = 2 picks from 0..2, then i = 1 picks
    /// from 0..1.
    /// </summary>
    public static void ShuffleArray <T>(T[] arr)
    {
        for (int i = arr.Length - 1; i > 0; i--)
        {
            int r = UnityEngine.Random.Range(0, i + 1);
            T tmp = arr[i];
            arr[i] = arr[r];
            arr[r] = tmp;
        }
    }

    public static AudioSource GetAudio (string audioName)
    {
        // The named object must exist and be active when this runs, since Find only returns active
        // objects.
        GameObject audio = GameObject.Find(audioName);
        return audio.GetComponent<AudioSource>();
    }

    /// <summary>
    /// The same shuffle as ShuffleArray, applied to a List; for n = 3 it swaps index 2 with one of
    /// 0..2, then index 1 with one of 0..1.
    /// </summary>
    public void Shuffle<T>(List<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n+1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    public static string GetUniqueID()
    {
        string myPrefsKey = "ID"; //The PlayerPrefs key.
        string returnValue; //Our final return value.

        // Built once and stored under "ID", so later calls, even in later sessions, return the
        // same string.
        if (PlayerPrefs.HasKey(myPrefsKey))
        {
            returnValue = PlayerPrefs.GetString(myPrefsKey);
        }
        else
        {
            System.Random random = new System.Random();
            DateTime epochStart = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
            double timestamp = (DateTime.UtcNow - epochStart).TotalSeconds;
            // Four hex parts joined by dashes: system language, whole seconds since epochStart,
            // Time.time in microseconds, and a random number below 1000000000.
            returnValue = Application.systemLanguage // Language
                + "-" + String.Format("{0:X}", Convert.ToInt32(timestamp)) // Time
                + "-" + String.Format("{0:X}", Convert.ToInt64(Time.time * 1000000)) // Time in Play (Decimals Errorcorrection)
                + "-" + String.Format("{0:X}", random.Next(1000000000)); // Random

            PlayerPrefs.SetString(myPrefsKey, returnValue);
            PlayerPrefs.Save();
        }
        return returnValue;
    }

}
