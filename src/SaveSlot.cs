/*
 * Holds one save slot's play time, a music code and fifteen LevelData entries, null for levels
 * with no stored completion. SaveLevel merges a level result into this data, ConvertToString turns
 * it into the text that SaveHandler joins into the stored string, and ParseData rebuilds it from
 * that text. The Find methods aggregate over levels, and GetPercentageComplete combines them with
 * totals read from SaveHandler.instance, so that instance must exist before a percentage is asked
 * for. isEmpty marks a slot with no progress; a stored time of zero also counts as empty.
 */
using UnityEngine;

public class SaveSlot
{
    public int timeSpendinGame;
    public string musicCode = "";
    public LevelData[] leveldataArr = new LevelData[15];
    /// <summary>
    /// Cleared by SaveLevel and by ParseData with a nonzero time; set again by Clear.
    /// </summary>
    public bool isEmpty = true;

    /// <summary>
    /// Replaces the array instead of nulling entries and leaves musicCode untouched.
    /// </summary>
    public void Clear()
    {
        timeSpendinGame = 0;
        leveldataArr = new LevelData[15];
        isEmpty = true;
    }

    /// <summary>
    /// Weights are 40 for progress and 20 each for pickups, secrets and speed runs, each part
    /// truncated separately. With highest level 6, 40*6/15 gives 16, and 30 of 60 pickups gives 10,
    /// so with no secrets or speed runs the result is 26.
    /// </summary>
    public int GetPercentageComplete()
    {
        int p=0;
        p = (int)(40f * (FindHighestCompletedLevel() / 15f));
        p += (int)(20f * (FindAmountOfPickupsFromToLevel(1, 15) / (float)SaveHandler.instance.GetTotalMaxPickups()));
        p += (int)(20f * (FindTotalSecret() / (float)SaveHandler.instance.GetTotalMaxSecrets()));
        p += (int)(20f * (FindTotalSpeedRuns() / 15f));
        return p;
    }


    /// <summary>
    /// Returns the highest 1-based level whose bestTime is above zero, not a count: finishing only
    /// level 9 returns 9.
    /// </summary>
    public int FindHighestCompletedLevel()
    {
        int highestCompletedLevel = 0;
        for (int i = 0; i < leveldataArr.Length; i++)
        {
            if (leveldataArr[i] == null)
                continue;


            if (leveldataArr[i].bestTime > 0)
                highestCompletedLevel = i+1;
        }

        return highestCompletedLevel;
    }

    /// <summary>
    /// Both bounds are 1-based and inclusive, so (6, 10) reads indices 5 to 9; null levels add
    /// nothing.
    /// </summary>
    public int FindAmountOfPickupsFromToLevel(int _from, int _to)
    {
        int found = 0;
        for (int i = _from - 1; i < _to; i++)
        {
            if (leveldataArr[i] == null)
                continue;

            found += leveldataArr[i].pickups;
        }
        return found;
    }

    /// <summary>
    /// Counts secret entries across all levels, each element of secretsArr adding one.
    /// </summary>
    public int FindTotalSecret()
    {
        int found = 0;
        for (int i = 0; i < 15; i++)
        {
            if (leveldataArr[i] == null)
                continue;

            if (leveldataArr[i].secretsArr != null)
                found += leveldataArr[i].secretsArr.Length;
        }
        return found;
    }


    public int FindTotalSpeedRuns()
    {
        int found = 0;
        for (int i = 0; i < 15; i++)
        {
            if (leveldataArr[i] == null)
                continue;

            if (leveldataArr[i].speedRun)
                found++;
        }
        return found;
    }


    /// <summary>
    /// Produces time:musicCode: followed by one comma-terminated entry per level. A level without
    /// data or with bestTime 0 is a bare comma; otherwise it is pickups.bestTime.secrets with the
    /// secrets joined by dashes. Time 120, an empty music code and level 1 with 3 pickups, time 42
    /// and secrets 1 and 4 give 120::3.42.1-4, followed by 14 more commas.
    /// </summary>
    public string ConvertToString()
    {
        string str = "";
        
        str = "" + timeSpendinGame + ":" + musicCode + ":";
        for (int i = 0; i < leveldataArr.Length; i++)
        {

            if (leveldataArr[i] == null || leveldataArr[i].bestTime == 0)
                str += ",";
            else
            {
                str += "" + leveldataArr[i].pickups + ".";                
                str += "" + leveldataArr[i].bestTime + ".";
                if (leveldataArr[i].secretsArr != null)
                {
                    for (int j = 0; j < leveldataArr[i].secretsArr.Length; j++)
                    {
                        str += "" + leveldataArr[i].secretsArr[j];
                        if (j < leveldataArr[i].secretsArr.Length - 1)
                            str += "-";
                    }
                }

                str += ",";
            }
        }
        
        return str;
    }

    /// <summary>
    /// Reverses ConvertToString. An empty string or a stored time of 0 marks the slot empty and
    /// returns before the level array is rebuilt.
    /// </summary>
    public void ParseData(string _data)
    {
        Debug.Log("_data = " + _data);
        if (_data == "")
        {
            isEmpty = true;
            return;
        }

        isEmpty = false;
        // The three parts are play time, music code and the comma-separated level list.
        string[] cmpArr = _data.Split(":".ToCharArray());
        timeSpendinGame = int.Parse(cmpArr[0]);
        if (timeSpendinGame == 0)
        {
            Debug.Log("timespen = " + timeSpendinGame);
            isEmpty = true;
            return;
        }

        musicCode = cmpArr[1];

        // The trailing comma yields a sixteenth empty element, skipped below like every level
        // stored as a bare comma.
        string[] levelsArr = cmpArr[2].Split(",".ToCharArray());
        // A fresh array keeps levels from an earlier parse from surviving.
        leveldataArr = new LevelData[15];
        for (int i = 0; i < levelsArr.Length; i++)
        {
            if (levelsArr[i] == "")
                continue;

            string[] levelDataStrArr = levelsArr[i].Split(".".ToCharArray());
            Debug.Log("levelsArr[" + i + "]=" + levelsArr[i]);
            if (levelDataStrArr[0] != "")
            {

                Debug.Log(i + "levelDataStrArr[1]= " + levelDataStrArr[1] + "   " + Consts.fastTimeOnLevels[i]);
                leveldataArr[i] = new LevelData();
                leveldataArr[i].pickups = int.Parse(levelDataStrArr[0]);
                leveldataArr[i].bestTime = int.Parse(levelDataStrArr[1]);
                // speedRun is not stored; it is recomputed from bestTime against the level's fast
                // time in Consts.
                if (leveldataArr[i].bestTime <= Consts.fastTimeOnLevels[i])
                    leveldataArr[i].speedRun = true;

                string[] ss = levelDataStrArr[2].Split("-".ToCharArray());
                // A level with no secrets was written as pickups.time. with an empty third part,
                // which becomes an empty array.
                if (levelDataStrArr[2] == "")
                    leveldataArr[i].secretsArr = new int[0];
                else
                {
                    leveldataArr[i].secretsArr = new int[ss.Length];
                    for (int j = 0; j < ss.Length; j++)
                    {
                        if (ss[j] != null && ss[j] != "")
                        leveldataArr[i].secretsArr[j] = int.Parse(ss[j]);    
                    }
                }

            }
        }
    }

    /// <summary>
    /// _level is 1-based. The run's time always adds to the slot total; the level keeps its best
    /// time and its highest pickup count across runs, and its secrets become the merged set of old
    /// and new ones.
    /// </summary>
    public void SaveLevel(int _level, int _time, int _pickups, int[] _secrets)
    {
        _level--;
        isEmpty = false;
        timeSpendinGame += _time;
        if (leveldataArr[_level] == null)
        {
            leveldataArr[_level] = new LevelData();
            leveldataArr[_level].bestTime = _time;
            if (_time <= Consts.fastTimeOnLevels[_level])
                leveldataArr[_level].speedRun = true;

            leveldataArr[_level].pickups = _pickups;
            // The first completion stores the run as given, keeping a reference to the caller's
            // secrets array.
            leveldataArr[_level].secretsArr = _secrets;
        }
        else
        {
            if (_time < leveldataArr[_level].bestTime)
            {
                leveldataArr[_level].bestTime = _time;
                // speedRun is only ever set to true here, so a slower later run never clears it.
                if (_time <= Consts.fastTimeOnLevels[_level])
                    leveldataArr[_level].speedRun = true;
            }

            if (_pickups > leveldataArr[_level].pickups)
                leveldataArr[_level].pickups = _pickups;

            // Merges old secrets then new ones into a nine-entry buffer, adding each value not
            // already found in it; arrIndex counts the entries added.
            int[] arr = new int[9];
            int arrIndex = 0;
            if (leveldataArr[_level].secretsArr.Length > 0)
            {
                for (int i = 0; i < leveldataArr[_level].secretsArr.Length; i++)
                {
                    bool alreadyPresent = false;
                    for (int j = 0; j < arr.Length; j++)
                    {
                        if (leveldataArr[_level].secretsArr[i] == arr[j])
                        {
                            alreadyPresent = true;
                            break;
                        }
                    }
                    if (!alreadyPresent)
                    {
                        arr[arrIndex] = leveldataArr[_level].secretsArr[i];
                        arrIndex++;
                    }
                }
            }

            for (int i = 0; i < _secrets.Length; i++)
            {
                bool alreadyPresent = false;
                for (int j = 0; j < arr.Length; j++)
                {
                    if (_secrets[i] == arr[j])
                    {
                        alreadyPresent = true;
                        break;
                    }
                }
                if (!alreadyPresent)
                {
                    arr[arrIndex] = _secrets[i];
                    arrIndex++;
                }
            }

            // Copies only the filled part, so secretsArr.Length equals the number of merged
            // entries that FindTotalSecret counts.
            int[] narr = new int[arrIndex];
            for (int i = 0; i < arrIndex; i++)
            {
                narr[i] = arr[i];
            }

            leveldataArr[_level].secretsArr = narr;
            
        }
    }
}
