/*
 * A ScriptableObject asset holding per-platform loading settings as a serialized list of key/value
 * pairs, seeded with an "Editor" entry and one entry each for the Android, Windows and iPhone
 * players. GetCurrentSetting picks the key from the running platform and passes it to GetSetting.
 * Both GetSetting and UpdateSetting walk the list in order and match the key exactly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AssetLoadingSetting", menuName = "Custom/AssetLoadingSetting")]
public class AssetLoadingSetting : ScriptableObject
{
    /// <summary>
    /// Kept as a list of pairs because Unity does not serialize Dictionary; player keys are
    /// RuntimePlatform enum names such as "Android".
    /// </summary>
    [SerializeField]
    private List<AssetSettingKeyAndValue> settings = new List<AssetSettingKeyAndValue>()
    {
        new AssetSettingKeyAndValue() { key = "Editor", value = new AssetSettingItem() },
        new AssetSettingKeyAndValue() { key = RuntimePlatform.Android.ToString(), value = new AssetSettingItem() },
        new AssetSettingKeyAndValue() { key = RuntimePlatform.WindowsPlayer.ToString(), value = new AssetSettingItem() },
        new AssetSettingKeyAndValue() { key = RuntimePlatform.IPhonePlayer.ToString(), value = new AssetSettingItem() },
    };

    /// <summary>
    /// Copies only FTPPath, UseLocalCode and UseResources into the existing entry, so VersionPath
    /// keeps its stored value; an unknown key is ignored and no entry is added.
    /// </summary>
    public void UpdateSetting(string key, AssetSettingItem item)
    {
        foreach (AssetSettingKeyAndValue setting in settings)
        {
            if (setting.key == key)
            {
                setting.value.FTPPath = item.FTPPath;
                setting.value.UseLocalCode = item.UseLocalCode;
                setting.value.UseResources = item.UseResources;
                return;
            }
        }
    }

    /// <summary>
    /// The editor reads the "Editor" entry (it reports names such as WindowsEditor); a player reads
    /// its platform's entry, or null on platforms with no entry.
    /// </summary>
    public AssetSettingItem GetCurrentSetting()
    {
        return GetSetting(Application.isEditor ? "Editor" : Application.platform.ToString());
    }

    /// <summary>
    /// Returns the stored entry object itself, so a caller changing its fields changes the asset's
    /// data; with duplicate keys the first one wins.
    /// </summary>
    public AssetSettingItem GetSetting(string key)
    {
        foreach (AssetSettingKeyAndValue setting in settings)
        {
            if (setting.key == key)
                return setting.value;
        }
        // On a miss this logs an error that includes the key and returns null, so callers must
        // check for null.
        Debug.LogError("Î´ÕÒµ½" + key + "µÄÅäÖÃ");
        return null;
    }

    [Serializable]
    public class AssetSettingKeyAndValue
    {
        public string key;
        public AssetSettingItem value;
    }

    [Serializable]
    public class AssetSettingItem
    {
        public string FTPPath;
        public string VersionPath;
        public bool UseLocalCode;
        public bool UseResources;
    }
}
