/*
 * Keeps three save slots in memory and persists them as one PlayerPrefs string under the key
 * saveData. Init builds the slots and then either parses the stored string through LoadComplete or
 * writes an empty layout through CreateSaveFile, and both paths set readyToLoad, which the startup
 * scene polls. Slot numbers are 1-based, so activeSlot N reads saveSlots[N-1], and most getters
 * work only on the active slot. SaveGame and DeleteSlot serialize all three slots and rewrite the
 * whole string, while AddTime only changes memory until the next such write.
 */
using UnityEngine;


public class SaveHandler : MonoBehaviour
{
    /// <summary>
    /// Set in both Awake and Init, so other classes reach the slots through it.
    /// </summary>
    public static SaveHandler instance;

    /// <summary>
    /// 1-based slot number; 0 after loading two or more used slots, which GetHighstCompletedLevel
    /// treats as no active slot.
    /// </summary>
    public int activeSlot;
    /// <summary>
    /// Fixed at three; Init and GetSlotInfo loop exactly three times to match.
    /// </summary>
    SaveSlot[] saveSlots = new SaveSlot[3];
    string rawdata = "";
    string fileName = "matmmSave";
    public Texture2D bannerTexture;
    public Texture2D iconTexture;

    /// <summary>
    /// Set once the save string has been parsed or an empty one written.
    /// </summary>
    public bool readyToLoad;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }


    /// <summary>
    /// The slots are created before LoadComplete because ParseData fills existing SaveSlot objects
    /// rather than creating them.
    /// </summary>
    public void Init()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);

        // GetString returns an empty string when the key is absent, so a first run falls through
        // to CreateSaveFile.
        string data = PlayerPrefs.GetString("saveData");
        Debug.Log("saveData= "+data);

        for (int i = 0; i < 3; i++)
            saveSlots[i] = new SaveSlot();

        if(data!=null && data!="")
            LoadComplete(data);
        else
        {
            CreateSaveFile();
        }
    }

    public int GetHighstCompletedLevel()
    {
        // Returning here without touching the slots avoids indexing saveSlots[-1].
        if (activeSlot == 0)
            return 0;

        Debug.Log("saveSlots.Length= " + saveSlots.Length);
        return saveSlots[activeSlot - 1].FindHighestCompletedLevel();
    }

    public bool IsSlotEmpty(int slot)
    {
        // slot is 1-based: slot 1 reads saveSlots[0].
        return saveSlots[slot - 1].isEmpty;
    }

    public void DeleteSlot(int slot)
    {
        // A cleared slot serializes as 0:: plus fifteen commas, and the zero time makes ParseData
        // mark it empty on the next load.
        saveSlots[slot - 1].Clear();
        string dataStr = GetSaveDataStr();
        PlayerPrefs.SetString("saveData", dataStr);
    }

    /// <summary>
    /// One string per slot as percentage, comma, accumulated time; 56 percent and 3600 give
    /// "56,3600".
    /// </summary>
    public string[] GetSlotInfo()
    {
        string[] arr = new string[3];
        for (int i = 0; i < 3; i++)
        {
            arr[i] = "" + saveSlots[i].GetPercentageComplete();
            arr[i] += "," + saveSlots[i].timeSpendinGame;
        }

        return arr;
    }

    public LevelData GetLevelData(int level)
    {
        // level is 1-based; the entry is null for a level with no stored completion in the active
        // slot.
        return saveSlots[activeSlot - 1].leveldataArr[level - 1];
    }

    /// <summary>
    /// Worlds 1 to 3 map to inclusive level ranges 1–5, 6–10 and 11–15, so world 2 sums levels 6
    /// through 10.
    /// </summary>
    public int GetTotalPickupsForWorld(int _world)
    {
        int from = 0;
        int to = 0;
        if (_world == 1)
        {
            from = 1;
            to = 5;
        }
        else if (_world == 2)
        {
            from = 6;
            to = 10;
        }
        else if (_world == 3)
        {
            from = 11;
            to = 15;
        }


        return saveSlots[activeSlot - 1].FindAmountOfPickupsFromToLevel(from, to);
    }

    public int GetTotalPickups()
    {
        return saveSlots[activeSlot - 1].FindAmountOfPickupsFromToLevel(1, 15);
    }

    /// <summary>
    /// Sums the per-level maxima in Consts; SaveSlot.GetPercentageComplete divides by this total.
    /// </summary>
    public int GetTotalMaxPickups()
    {
        int max = 0;
        for (int i = 0; i < Consts.pickUpsOnLevels.Length; i++)
        {
            max += Consts.pickUpsOnLevels[i];
        }
        return max;
    }

    public int GetTotalSecrets()
    {
        return saveSlots[activeSlot - 1].FindTotalSecret();
    }

    public int GetTotalMaxSecrets()
    {
        int max = 0;
        for (int i = 0; i < Consts.secretsOnLevels.Length; i++)
        {
            max += Consts.secretsOnLevels[i];
        }
        return max;
    }

    public int GetTotalSpeedRuns()
    {
        return saveSlots[activeSlot - 1].FindTotalSpeedRuns();
    }

    public string GetTotalTime()
    {
        return Tools.ConvertSecsToHoursMinuts(saveSlots[activeSlot - 1].timeSpendinGame);
    }

    public int GetTotalPercentage()
    {
        return saveSlots[activeSlot - 1].GetPercentageComplete();

    }

    public void SaveGame(int _level, int _time, int _pickups, int[] _secrets)
    {
        // The active slot is updated first and then every slot is written, so time added by
        // AddTime since the last write is stored too.
        saveSlots[activeSlot - 1].SaveLevel(_level, _time, _pickups, _secrets);
        string dataStr = GetSaveDataStr();
        PlayerPrefs.SetString("saveData", dataStr);
    }

    public void AddTime(int _time)
    {
        saveSlots[activeSlot - 1].timeSpendinGame += _time;
    }

    /// <summary>
    /// Appends a semicolon after each slot's ConvertToString text and ends with END, giving
    /// a;b;c;END, the layout LoadComplete cuts apart.
    /// </summary>
    public string GetSaveDataStr()
    {
            string dataStr = "";
            for (int i = 0; i < saveSlots.Length; i++)
            {
                dataStr += saveSlots[i].ConvertToString() + ";";
            }
            return dataStr + "END";
        
    }

    /// <summary>
    /// Sets the same readiness flag as LoadComplete and CreateSaveFile.
    /// </summary>
    public void FileCreated()
    {
        Debug.Log("FileCreated");
        readyToLoad = true;
    }

    public void SaveComplete()
    {
        Debug.Log("SaveComplete");
    }

    public void SaveFailed()
    {
        Debug.Log("saveData save failed!");
    }


    /// <summary>
    /// Cuts the string at ;END and splits on semicolons into at most three parts, one per slot. For
    /// the empty layout ;;;END the cut leaves ;; which splits into three empty strings, so every
    /// slot is skipped and activeSlot becomes 1.
    /// </summary>
    public void LoadComplete(string _data)
    {
        rawdata = _data;
        rawdata = rawdata.Remove(rawdata.IndexOf(";END"));

        string[] slotStr = rawdata.Split(";".ToCharArray(), 3);
        Debug.Log("slotStr= " + slotStr.Length);
        int numUsedSlots = 0;
        for (int i = 0; i < slotStr.Length; i++)
        {
            if (slotStr[i] == null || slotStr[i] == "")
                continue;

            saveSlots[i].ParseData(slotStr[i]);
            // activeSlot follows the last used slot found; its value is kept only when exactly one
            // slot is used.
            if (!saveSlots[i].isEmpty)
            {
                numUsedSlots++;
                activeSlot = i + 1;
            }
        }

        // No used slot selects slot 1, exactly one keeps the slot set in the loop, and two or more
        // set 0.
        if (numUsedSlots == 0)
            activeSlot = 1;
        else if (numUsedSlots == 1)
        { }
        else
            activeSlot = 0;

        readyToLoad = true;
        Debug.Log("activeSlot= " + activeSlot);
    }

    /// <summary>
    /// Writes three empty slot parts and selects slot 1; the in-memory slots are left as they are.
    /// </summary>
    public void CreateSaveFile()
    {
        Debug.Log("CreateSaveFile");
        string dataStr = ";;;END";
        PlayerPrefs.SetString("saveData", dataStr);

        activeSlot = 1;
        readyToLoad = true;
    }

    /// <summary>
    /// Falls back to the empty save layout, overwriting the stored string.
    /// </summary>
    public void LoadFailed()
    {
        Debug.Log("saveData load failed!");
        CreateSaveFile();
    }

    public void NotEnuffMem()
    { }
}
