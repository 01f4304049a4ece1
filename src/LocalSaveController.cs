/*
 * Keeps the app's saved state in PlayerPrefs and mirrors it in static fields that other scripts
 * read. StartLocalSaveController must run first: it loads the existing keys or writes a default
 * set. Every successful write goes through SaveAndUpdate, which flushes PlayerPrefs and reloads
 * all fields, so the statics match the stored values after each write. The SaveValue and
 * SaveProfileValue overloads only change keys that already exist, so a new key has to be added to
 * CreateLocalSave before it can be saved.
 */
using UnityEngine;

public static class LocalSaveController
{
    //General
    public static bool LocalSaveCreated;
    private static string SAVE_VERSION = "RELEASE 1.1";

    //Voucher
    public static bool VoucherAccessGranted;
    public static string VoucherSaved;
    public static string VoucherExpirationDate;

    //Profiles
    public static int NumberOfRegisters;
    public static ProfileStudent[] Profiles;

    #region BASE METHODS
    public static void StartLocalSaveController()
    {
        // The presence of this key alone marks a save as created; its stored value is not checked
        // here.
        if (PlayerPrefs.HasKey("LocalSaveCreated"))
        {
            Debug.Log(SAVE_VERSION + ": Loading local save");
            LoadLocalSave();
        }
        else
        {
            Debug.Log("Creating local save");
            CreateLocalSave();
        }            
    }

    /// <summary>
    /// Create save values key on local code
    /// </summary>
    public static void CreateLocalSave()
    {
        //General Stuff
        PlayerPrefs.SetString("LocalSaveCreated", "true");
        PlayerPrefs.SetString("LocalSaveVersion", SAVE_VERSION);        

        //Voucher System
        PlayerPrefs.SetString("VoucherAccessGranted", "false");
        PlayerPrefs.SetString("VoucherSaved", string.Empty);
        PlayerPrefs.SetString("VoucherExpirationDate", string.Empty);

        //Profiles
        PlayerPrefs.SetString("RegisterCompleted", "false");
        PlayerPrefs.SetInt("NumberOfRegisters", 0);        
        // Exactly three profile slots exist, keyed as "Profile" + index + field, for example
        // "Profile0Email"; LoadLocalSave and UpdateProfiles read the same three.
        for (int i = 0; i < 3; i++)
        {
            PlayerPrefs.SetString("Profile" + i + "Name", string.Empty);
            PlayerPrefs.SetString("Profile" + i + "Email", string.Empty);
            PlayerPrefs.SetInt("Profile" + i + "Photo", 0);
            PlayerPrefs.SetInt("Profile" + i + "Gender", 0);
        }
                     
        // Writes to disk and then fills the static fields through LoadLocalSave, so a fresh
        // install ends with the same field state as a loaded one.
        SaveAndUpdate();    
    }
    
    /// <summary>
    /// Store data saved from prefs to code
    /// </summary>
    public static void LoadLocalSave()
    {
        LocalSaveCreated = ConvertToBool(PlayerPrefs.GetString("LocalSaveCreated"));
        VoucherAccessGranted = ConvertToBool(PlayerPrefs.GetString("VoucherAccessGranted"));
        VoucherSaved = PlayerPrefs.GetString("VoucherSaved");
        VoucherExpirationDate = PlayerPrefs.GetString("VoucherExpirationDate");
        NumberOfRegisters = PlayerPrefs.GetInt("NumberOfRegisters");

        // A new array is built on each load, so references held to an earlier Profiles array or
        // its entries are not updated.
        Profiles = new ProfileStudent[3];
        for (int i = 0; i < 3; i++)
        {
            Profiles[i] = new ProfileStudent();
            Profiles[i].Name = PlayerPrefs.GetString("Profile" + i + "Name");
            Profiles[i].Email = PlayerPrefs.GetString("Profile" + i + "Email");
            Profiles[i].Photo = PlayerPrefs.GetInt("Profile" + i + "Photo");
            Profiles[i].Gender = PlayerPrefs.GetInt("Profile" + i + "Gender");            
        }        
    }

    private static void SaveAndUpdate()
    {
        PlayerPrefs.Save();
        LoadLocalSave();
    }

    public static void EraseLocalSave()
    {
        // Deletes every PlayerPrefs key, not only the ones this class writes, and leaves the
        // static fields at their last loaded values; the log prints true once the key is gone.
        PlayerPrefs.DeleteAll();
        Debug.Log("Erased local save: " + !PlayerPrefs.HasKey("LocalSaveCreated"));
    }

    public static void SaveValue(string key, string value)
    {
        if (PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetString(key, value);
            SaveAndUpdate();
        }
        else
            Debug.Log("Key not found on local save file: " + key);        
    }

    public static void SaveValue(string key, int value)
    {
        if (PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, value);
            SaveAndUpdate();
        }
        else
            Debug.Log("Key not found on local save file: " + key);
    }

    public static void SaveValue(string key, float value)
    {
        if (PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetFloat(key, value);
            SaveAndUpdate();
        }
        else
            Debug.Log("Key not found on local save file: " + key);
    }
    #endregion

    /// <summary>
    /// Saving profile value
    /// </summary>
    public static void SaveProfileValue(int index, string key, string value)
    {
        // A missing key is skipped without a log, so an index outside 0 to 2 writes nothing.
        if (PlayerPrefs.HasKey("Profile" + index + key))
        {
            PlayerPrefs.SetString("Profile" + index + key, value);
            SaveAndUpdate();
        }
    }

    public static void SaveProfileValue(int index, string key, int value)
    {
        if (PlayerPrefs.HasKey("Profile" + index + key))
        {
            PlayerPrefs.SetInt("Profile" + index + key, value);
            SaveAndUpdate();
        }
    }

    /// <summary>
    /// Updates profiles on code side
    /// </summary>
    public static void UpdateProfiles()
    {
        //Updates all profiles
        Profiles = new ProfileStudent[3];
        for (int i = 0; i < 3; i++)
        {
            Profiles[i] = new ProfileStudent();
            Profiles[i].Name = PlayerPrefs.GetString("Profile" + i + "Name");
            Profiles[i].Email = PlayerPrefs.GetString("Profile" + i + "Email");
            Profiles[i].Photo = PlayerPrefs.GetInt("Profile" + i + "Photo");
            Profiles[i].Gender = PlayerPrefs.GetInt("Profile" + i + "Gender");           
        }
    }

    public static bool ProfileAlreadySaved(string email)
    {
        for(int i = 0; i < 3; i++)
        {
            // Compares against all three slots with exact, case-sensitive string equality, and
            // needs Profiles to be loaded first.
            if (Profiles[i].Email == email)
                return true;
        }

        return false;
    }

    private static bool ConvertToBool(string text)
    {
        // Only the exact lowercase text true gives true; any other text gives false.
        return text == "true";
    }
    
}
