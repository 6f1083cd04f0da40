/*
 * Reads and writes the player's settings as static properties backed by PlayerPrefs integers, 1
 * for on and 0 for off. Each getter reads the stored value on every access, so callers such as
 * SoundManager see a setter's change at once.
 */
using UnityEngine;

public class UserConfig : MonoBehaviour
{
    const string Key_SoundFX = "UserConfig_SoundFX";
    const string Key_AmbiantSound = "UserConfig_AmbiantSound";
    const string Key_AutoConnectFacebook = "UserConfig_AutoConnectFacebook";
    const string Key_Vibration = "UserConfig_Vibration";

    public static bool SoundFX
    {
        get
        {
            // A missing key falls back to 1, so sound effects are on by default; any stored value
            // other than 1 reads as off.
            if (PlayerPrefs.GetInt(Key_SoundFX, 1) == 1)
            {
                return true;
            }
            return false;
        }
    }

    public static bool AmbiantSound
    {
        get
        {
            if (PlayerPrefs.GetInt(Key_AmbiantSound, 1) == 1)
            {
                return true;
            }
            return false;
        }
    }

    public static bool AutoConnectFacebook
    {
        get
        {
            // The default here is 0, so automatic Facebook connection stays off until it is
            // enabled.
            if (PlayerPrefs.GetInt(Key_AutoConnectFacebook, 0) == 1)
            {
                return true;
            }
            return false;
        }
    }

    public static bool Vibration
    {
        get
        {
            if (PlayerPrefs.GetInt(Key_Vibration, 1) == 1)
            {
                return true;
            }
            return false;
        }
    }

    #region SET CONFIG METHODS


    /// <summary>
    /// Setter directement appelé par les menus du jeu
    /// </summary>
    /// <param name="isON"></param>
    public static void SetSoundFX(bool isON)
    {
        // Stores 1 for true and 0 for false, matching the getters' comparison with 1.
        if (isON)
        {
            PlayerPrefs.SetInt(Key_SoundFX, 1);
        }
        else
        {
            PlayerPrefs.SetInt(Key_SoundFX, 0);
        }
    }
    public static void SetAmbiantSound(bool isON)
    {
        if (isON)
        {
            PlayerPrefs.SetInt(Key_AmbiantSound, 1);
        }
        else
        {
            PlayerPrefs.SetInt(Key_AmbiantSound, 0);
        }
    }

    public static void SetFacebookAutoLogin(bool isON)
    {
        if (isON)
        {
            PlayerPrefs.SetInt(Key_AutoConnectFacebook, 1);
        }
        else
        {
            PlayerPrefs.SetInt(Key_AutoConnectFacebook, 0);
        }
    }

    public static void SetVibration(bool isON)
    {
        if (isON)
        {
            PlayerPrefs.SetInt(Key_Vibration, 1);
        }
        else
        {
            PlayerPrefs.SetInt(Key_Vibration, 0);
        }
    }

    #endregion
}
