// The start: the engine's part. It puts the Launcher component on its object (the scene sets no
// inspector values on it) and runs the engine loop. Once the Launcher has loaded GameMain.unity,
// it creates what that scene holds: the GameMain object with its inspector settings (an
// AssetLoadingSetting with an item for this platform, the flags as shipped), the world manager
// with its nodes and main camera, and the splash node. It runs the frames asked (first argument,
// 120 by default) and quits as closing the window does (Application.Quit: the wantsToQuit
// handlers, then OnApplicationQuit, OnDisable and OnDestroy). Resources are read from
// Application.streamingAssetsPath under GAME_DATA_ROOT; the files shipped in
// host/StreamingAssets (the GameMain scene and the Lua entry) are installed there when missing.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

int frames = args.Length > 0 ? int.Parse(args[0]) : 120;

string shipped = Path.Combine(System.AppContext.BaseDirectory, "StreamingAssets");
Directory.CreateDirectory(Application.streamingAssetsPath);
foreach (string file in Directory.GetFiles(shipped))
{
    string target = Path.Combine(Application.streamingAssetsPath, Path.GetFileName(file));
    if (!File.Exists(target))
        File.Copy(file, target);
}

SceneManager.sceneLoaded += (scene, mode) =>
{
    if (scene.name != "GameMain")
        return;
    Debug.Log($"host: GameMain.unity loaded at frame {Time.frameCount}");
    // The scene's asset settings: the shipped asset has an item per platform; this one runs as
    // LinuxPlayer, with local code and Resources off.
    var setting = ScriptableObject.CreateInstance<AssetLoadingSetting>();
    var items = (List<AssetLoadingSetting.AssetSettingKeyAndValue>)typeof(AssetLoadingSetting)
        .GetField("settings", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(setting);
    items.Add(new AssetLoadingSetting.AssetSettingKeyAndValue
    {
        key = RuntimePlatform.LinuxPlayer.ToString(),
        value = new AssetLoadingSetting.AssetSettingItem { UseLocalCode = false, UseResources = false }
    });
    // The object is made inactive so the settings are in place before Awake, as a scene load does.
    var gameMain = new GameObject("GameMain");
    gameMain.SetActive(false);
    // The scene's nodes: the world manager's UI, pool, effect and audio roots, the splash screen
    // and the main camera with its Cinemachine brain.
    Transform Node(string name, Transform parent)
    {
        var node = new GameObject(name).transform;
        node.SetParent(parent);
        return node;
    }
    Transform nodeRoot = Node("NodeRoot", gameMain.transform);
    var world = gameMain.AddComponent<LC_WorldManager>();
    world.m_kUINode = Node("UINode", nodeRoot);
    Node("SplashScreen", world.m_kUINode);
    world.m_kPoolNode = Node("PoolNode", nodeRoot);
    world.m_kGfxNode = Node("GfxNode", nodeRoot);
    world.m_kAudioNode = Node("AudioNode", nodeRoot);
    world.m_kMainCameraTr = Node("Main Camera", nodeRoot);
    world.m_kMainCamera = world.m_kMainCameraTr.gameObject.AddComponent<Camera>();
    world.m_kMainCameraTr.gameObject.AddComponent<Cinemachine.CinemachineBrain>();
    gameMain.AddComponent<GameMain>().m_AssetSetting = setting;
    gameMain.SetActive(true);
};

var launcher = new GameObject("Launcher");
launcher.AddComponent<Launcher>();
EngineLoop.Run(frames);
Debug.Log($"host: GameMain {(GameMain.Instance != null ? "running" : "not loaded")} after {Time.frameCount} frames; quitting");
// Quits as closing the window does: the wantsToQuit handlers run at the end of one more frame.
Application.Quit();
EngineLoop.Run(1);
Debug.Log($"host: ran {Time.frameCount} frames and quit");
return 0;
