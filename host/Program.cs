// The start: the engine's part for the first scene. It puts the Launcher component on its object
// (the scene sets no inspector values on it), runs the engine loop for the frames asked (first
// argument, 120 by default) and quits, which runs OnApplicationQuit, OnDisable and OnDestroy.
// Resources are read from Application.streamingAssetsPath under GAME_DATA_ROOT.
using UnityEngine;

int frames = args.Length > 0 ? int.Parse(args[0]) : 120;
var launcher = new GameObject("Launcher");
launcher.AddComponent<Launcher>();
EngineLoop.Run(frames);
EngineLoop.Quit();
Debug.Log($"host: ran {Time.frameCount} frames and quit");
return 0;
