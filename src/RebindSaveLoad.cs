/*
 * Keeps the user's key rebindings for an InputActionAsset in KeyMapConfig.json under
 * persistentDataPath. Awake applies the overrides from that file when it exists and is not empty.
 * OnDisable writes the asset's current overrides back, replacing the file.
 */
using UnityEngine;
using UnityEngine.InputSystem;
public class RebindSaveLoad : MonoBehaviour
{
    public InputActionAsset actions;
    string jsonPath = string.Empty;

    public void Awake()
    {
        jsonPath = System.IO.Path.Combine(Application.persistentDataPath, "KeyMapConfig.json");
        if (System.IO.File.Exists(jsonPath))
        {
            var json = System.IO.File.ReadAllText(jsonPath);
            if (!string.IsNullOrEmpty(json))
                actions.LoadBindingOverridesFromJson(json);
        }
    }

    public void OnDisable()
    {
        var rebinds = actions.SaveBindingOverridesAsJson();
        System.IO.File.WriteAllText(jsonPath, rebinds);
    }

}
