/*
 * Copies the player's progress between GameInfo and a JSON string in PlayerPrefs. SaveGame
 * flattens the bought actions into two parallel lists of English names and powers. LoadGame
 * matches each saved name against GameInfo.AllActions to rebuild the bought list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saves GameInfo's progress under a key and restores it. Instance is set in Awake, since it is
/// read before any Start.
/// </summary>
public class LoadSave : MonoBehaviour
{
    public static LoadSave Instance { get; private set; }

    [System.Serializable]
    class SaveData
    {
        public int XP;
        public int Lvl;
        public int[] Currency;
        public int Carma;
        public double GetLastPrizeTime;
        public List<string> ActionNames = new List<string>();
        public List<int> ActionPowers = new List<int>();
    }

    void Awake()
    {
        Instance = this;
    }

    public void SaveGame(string key)
    {
        GameInfo info = GameInfo.Instance;
        // Currency refers to GameInfo's own array, not a copy, but ToJson below serializes it at
        // once.
        SaveData data = new SaveData { XP = info.XP, Lvl = info.Lvl, Currency = info.Currency, Carma = info.Carma, GetLastPrizeTime = info.GetLastPrizeTime };
        foreach (Act act in info.ByedActions)
        {
            data.ActionNames.Add(act.NameEN);
            data.ActionPowers.Add(act.power);
        }
        PlayerPrefs.SetString(key, JsonUtility.ToJson(data));
    }

    /// <summary>
    /// Unbought actions go to -1 first. With nothing saved yet, the start-game bonus window opens.
    /// </summary>
    public void LoadGame(string key)
    {
        GameInfo info = GameInfo.Instance;
        info.ClearActionPower();
        info.Name = Social.localUser.userName;
        if (!PlayerPrefs.HasKey(key))
        {
            Lobby.Instance.OpenStartGameBonus();
            // Returning here leaves XP, currency and karma as GameInfo already held them.
            return;
        }
        SaveData data = JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString(key));
        info.XP = data.XP;
        info.Lvl = data.Lvl;
        info.Currency = data.Currency;
        info.Carma = data.Carma;
        info.GetLastPrizeTime = data.GetLastPrizeTime;
        info.ByedActions.Clear();
        for (int i = 0; i < data.ActionNames.Count; i++)
        {
            // A saved name with no matching action is skipped along with its power. Index i reads
            // both lists, so it relies on them having the same length, as SaveGame writes them.
            Act act = info.AllActions.Find(x => x.NameEN == data.ActionNames[i]);
            if (act != null)
            {
                act.power = data.ActionPowers[i];
                info.ByedActions.Add(act);
            }
        }
    }
}
