using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using HappyEngine.Base;
using HappyEngine.HLAsset;
using HappyEngine.Runtime.NewRuntimeSystem;
using HUD.Font;
using HUDUber;
using HUDUber.Prefab;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using XLua;
using Xunit;
using CharacterInfo = HUD.Font.CharacterInfo;
using Graphic = HUDUber.Graphic;
using Image = HUDUber.Image;
using Text = HUDUber.Text;

namespace Game.Tests
{
    public class HudTests : EngineTest
    {
        class GameFrame : MonoBehaviour
        {
            void Update() => NewResourceManager.Instance.Update(Time.deltaTime);
        }

        // The game's text prefab script is not in src: this one builds a text node as the image
        // script builds an image node.
        class TextScript : HUDPrefabBaseScript
        {
            public Text m_kText;

            public override Graphic Build(Panel kPanel = null)
            {
                kPanel?.m_kNodeList.Add(m_kText);
                CollectChild(m_kText, kPanel);
                return m_kText;
            }
        }

        // The asset bundles behind CoreSetting's loader: the objects the HUD config names, by path.
        class AssetStore : IResourceLoad
        {
            public readonly Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            readonly List<UnityEngine.Object> m_Loaded = new List<UnityEngine.Object>();

            public long LoadUObjectToID(string assetName, Action<long> callback)
            {
                m_Loaded.Add(Assets.TryGetValue(assetName, out UnityEngine.Object asset) ? asset : null);
                callback(m_Loaded.Count);
                return m_Loaded.Count;
            }

            public long PoolLoadUObjectAsync(string assetName, Action<long> callBack, bool defaultActiveValue = true) => throw new NotSupportedException();
            public UnityEngine.Object GetIDObject(long id) => m_Loaded[(int)id - 1];
            public void ReleaseAsset(long handlerId) { }
        }

        readonly LuaEnv m_Env = new LuaEnv();
        readonly Loader m_Recorder = new Loader("hud");
        readonly AssetStore m_Store = new AssetStore();

        public HudTests()
        {
            // Graphic keeps the managers of the first Init; each test has new ones.
            typeof(Graphic).GetField("m_bInited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            NewResourceManager.Instance.Init();
            // The start readies the atlases' drawing before any HUD image goes in.
            DynamicAtlas.DynamicAtlasManager.Instance.Obf_bhA();
            CoreSetting.m_kResourceLoader = m_Store;
            new GameObject("game").AddComponent<GameFrame>();
            m_Recorder.BeginRecord(true);
        }

        public override void Dispose()
        {
            m_Recorder.Dispose();
            CoreSetting.m_kResourceLoader = null;
            m_Env.Dispose();
            base.Dispose();
        }

        static void WriteAsset(string name, string text)
        {
            Directory.CreateDirectory(Application.streamingAssetsPath);
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, name), text);
        }

        static Sprite NewSprite(string name, int size)
        {
            Sprite sprite = Sprite.Create(new Texture2D(size, size) { name = name }, new Rect(0, 0, size, size), Vector2.zero);
            sprite.name = name;
            return sprite;
        }

        // One frame; the assets completed in it are first given what their files would hold.
        void Frame(Action<UnityEngine.Object> fill = null)
        {
            var ids = new List<long>();
            m_Recorder.EndRecord();
            m_Recorder.OnFinish(done => ids.AddRange(done));
            EngineLoop.Run(1);
            m_Recorder.Update();
            foreach (long id in ids)
                if (fill != null && UT_ResourceLoadManager.Instance.GetIDObject(id) is UnityEngine.Object asset)
                    fill(asset);
            m_Recorder.BeginRecord(true);
            UT_ResourceLoadManager.RunProcessObjectCallBack();
        }

        void FillAssets(UnityEngine.Object asset)
        {
            if (asset is MeshUIConfig config)
                config.prefabs.Add(new MeshUIPrefabConfig { index = 1, path = "bar.prefab", displayName = "bar" });
            if (asset is SdfFont font)
            {
                font.characters['A'] = new CharacterInfo { advance = 10, maxX = 8, maxY = 16 };
                font.characters['B'] = new CharacterInfo { advance = 10, maxX = 8, maxY = 16 };
            }
            if (asset is MeshUIAnimConfig anim)
            {
                var data = new AnimData { animName = "blink", playType = AnimPlayType.Loop };
                data.spriteList.Add(NewSprite("blink1", 8));
                data.spriteList.Add(NewSprite("blink2", 8));
                anim.animGroupList.Add(data);
            }
        }

        // The scene: a camera 55 units before the focused player (so the HUD scale is 1), the HUD
        // canvas with the mesh object; the config names one prefab, a panel with a clickable 40 x 20
        // image at its origin and a text at x = 50; Lua starts the manager, then the frames load it.
        void StartHud()
        {
            var world = SingletonMonoBehaviour<LC_WorldManager>.Instance;
            var cam = new GameObject("main camera").AddComponent<UnityEngine.Camera>();
            cam.fieldOfView = 25;
            cam.transform.position = new Vector3(0, 0, -55);
            world.m_kMainCamera = cam;
            world.m_kUIHUDRect = (RectTransform)new GameObject("hud rect", typeof(RectTransform)).transform;
            world.m_kUIHUDRect.sizeDelta = new Vector2(1920, 1080);
            world.SetPlayerTransform(new GameObject("player").transform);

            var canvas = new GameObject("hud canvas");
            canvas.AddComponent<Canvas>();
            var meshObject = new GameObject("meshui");
            meshObject.transform.SetParent(canvas.transform);
            meshObject.AddComponent<MeshFilter>();
            meshObject.AddComponent<MeshRenderer>().sharedMaterial = new Material();
            meshObject.AddComponent<MeshUIManager>();

            WriteAsset("meshuiconfig.asset", "m_EditorClassIdentifier: Game::HUDUber.MeshUIConfig");
            WriteAsset("meshuianimconfig.asset", "m_EditorClassIdentifier: Game::HUDUber.MeshUIAnimConfig");
            WriteAsset("sdf font.asset", "m_EditorClassIdentifier: Stubs::HUD.Font.SdfFont");
            m_Store.Assets["meshui_transparent_texture.png"] = NewSprite("transparent", 4);
            // As the prefab's serialized data: arrays are empty, not null.
            var prefab = new GameObject("bar");
            prefab.AddComponent<HUDPrefabScriptPanel>().m_kPanel = new Panel();
            var icon = new GameObject("icon");
            icon.transform.SetParent(prefab.transform);
            icon.AddComponent<HUDPrefabScriptImage>().m_kImage = new Image
            {
                m_kRect = new Rect(0, 0, 40, 20), m_bClickable = true, MainSprite = new MeshUISprite { m_kSprite = NewSprite("icon", 16), m_kUVScratch = new Vector2[0] },
            };
            var label = new GameObject("label");
            label.transform.SetParent(prefab.transform);
            label.AddComponent<TextScript>().m_kText = new Text { m_kRect = new Rect(50, 0, 0, 0), m_iFontSize = 32 };
            m_Store.Assets["bar.prefab"] = prefab;

            m_Env.DoString(@"
                clicks = {}
                CS.HUDUber.MeshUIUtils.InitMeshuiMgr(function(id, node) clicks[#clicks + 1] = id * 100 + node end)");
            Frame(FillAssets);
            Frame(FillAssets);
            Assert.True(MeshUIManager.Instance.IsReady());
        }

        static void HudFrame()
        {
            MeshUIManager.Instance.UpdateJob();
            MeshUIManager.Instance.FinishJob();
        }

        int AddBar()
        {
            m_Env.Global.Set("root", new GameObject("unit").transform);
            m_Env.DoString(@"
                id = CS.HUDUber.MeshUIUtils.AddMeshUI(root, 1)
                CS.HUDUber.MeshUIUtils.SetText(id, 2, 'AB')");
            HudFrame();
            HudFrame();
            return m_Env.Global.Get<int>("id");
        }

        // HUD-1: the image quad and the two glyph quads of the text, at their layout positions
        // around the panel's screen position (the player at the screen centre).
        [Fact]
        public void PanelWithImageAndTextBuildsOneMesh()
        {
            StartHud();
            AddBar();
            Vector3[] v = MeshUIManager.Instance.m_kMesh.vertices;
            Assert.Equal(12, v.Length);
            Assert.Equal(new Vector3(0, 0, 0), v[0]);
            Assert.Equal(new Vector3(40, 20, 0), v[2]);
            Assert.Equal(new Vector3(50, 0, 0), v[4]);
            Assert.Equal(new Vector3(58, 16, 0), v[6]);
            Assert.Equal(new Vector3(60, 0, 0), v[8]);
            Assert.Equal(18, MeshUIManager.Instance.m_kMesh.triangles.Length);
        }

        // HUD-2: a click 10 px right of and above the screen centre lands on the image (node 1);
        // a click beside it reaches no node. A registered id at the list's length is skipped.
        [Fact]
        public void ClickOnClickableImageCallsTheClickFunction()
        {
            StartHud();
            int id = AddBar();
            MeshUIManager.Instance.RegisterReceiveClick(MeshUIJobManager.MaxPanelCount);
            Assert.True(MeshUIManager.Instance.OnClick(new Vector3(970, 550, 0)));
            Assert.False(MeshUIManager.Instance.OnClick(new Vector3(1100, 550, 0)));
            Assert.Equal(1L, Convert.ToInt64(m_Env.DoString("return #clicks")[0]));
            Assert.Equal(id * 100 + 1, Convert.ToInt64(m_Env.DoString("return clicks[1]")[0]));
        }

        // HUD-3: played from Lua, the loop's frames reach the image's UVs in the mesh, one frame per
        // 1/12 s.
        [Fact]
        public void AnimationChangesTheDrawnUvs()
        {
            StartHud();
            AddBar();
            var uvs = new List<Vector4>();
            MeshUIManager.Instance.m_kMesh.GetUVs(0, uvs);
            Vector4 still = uvs[0];
            Assert.True(MeshUIAnimManager.Instance.m_kAnimUVDataMap.ContainsKey("blink"));
            m_Env.DoString("CS.HUDUber.MeshUIUtils.PlayAnim(id, 1, 'blink')");
            HudFrame();
            MeshUIManager.Instance.m_kMesh.GetUVs(0, uvs);
            Vector4 first = uvs[0];
            EngineLoop.Run(3);
            HudFrame();
            MeshUIManager.Instance.m_kMesh.GetUVs(0, uvs);
            AnimUVData blink = MeshUIAnimManager.Instance.m_kAnimUVDataMap["blink"];
            Assert.NotEqual(still, first);
            Assert.Equal(new Vector2(blink.m_kUVList[0].x, blink.m_kUVList[0].y), new Vector2(first.x, first.y));
            Assert.Equal(new Vector2(blink.m_kUVList[1].x, blink.m_kUVList[1].y), new Vector2(uvs[0].x, uvs[0].y));
            Assert.NotEqual(blink.m_kUVList[0].y, blink.m_kUVList[1].y);
        }

        // Template images with slices keep them in the panels cloned from the template.
        [Fact]
        public void ClonedNineSliceImageKeepsItsSlices()
        {
            StartHud();
            var sliced = new Image { m_kRect = new Rect(0, 0, 100, 50), MainSprite = new MeshUISprite() };
            var sprite = Sprite.Create(new Texture2D(32, 32) { name = "frame" }, new Rect(0, 0, 32, 32), Vector2.zero, 100, 0, SpriteMeshType.Tight, new Vector4(10, 5, 10, 5));
            var template = new Panel { m_kNodeList = new List<Graphic>(), m_iChildCount = 2 };
            sliced.m_iNodeIdx = 1;
            sliced.SetImage(sprite, "frame");
            template.AddChild(sliced);
            Panel panel = template.BuildNew(7);
            Image clone = (Image)panel.m_kNodeList[1];
            Assert.Equal(MeshUISprite.Type.Grid9, clone.MainSprite.m_eType);
            Assert.Equal(new Vector2(10, 5), clone.m_kVertScratch[1]);
            Assert.Equal(new Vector2(90, 45), clone.m_kVertScratch[2]);
        }

        // Nodes whose sprites would run past the job's arrays are left out of the frame.
        [Fact]
        public void SpritesPastTheJobCapacityAreLeftOut()
        {
            int maxSprites = MeshUIJobManager.MaxSpriteCount, maxVerts = MeshUIJobManager.MaxVertCount;
            MeshUIJobManager.MaxSpriteCount = 4;
            MeshUIJobManager.MaxVertCount = 16;
            try
            {
                StartHud();
                AddBar();
                Assert.Equal(12, MeshUIManager.Instance.m_kMesh.vertexCount);
                m_Env.DoString("second = CS.HUDUber.MeshUIUtils.AddMeshUI(root, 1); CS.HUDUber.MeshUIUtils.SetText(second, 2, 'AB')");
                HudFrame();
                HudFrame();
                Assert.Equal(16, MeshUIManager.Instance.m_kMesh.vertexCount);
            }
            finally
            {
                MeshUIJobManager.MaxSpriteCount = maxSprites;
                MeshUIJobManager.MaxVertCount = maxVerts;
            }
        }

        // HUD-4: Init raises the HUD's set-up (the map gets the data assembly's materials); two
        // loads of one path before it arrives load it once and call both back once; a load after it
        // arrived calls back at once; after the last unload the next load loads it again. The HUD
        // scale follows the camera distance: 10 at FOV 40 gives 0.1 sin 10° / sin 20°.
        [Fact]
        public void ProxyInitsHudCachesLoadsAndScalesWithDistance()
        {
            var world = SingletonMonoBehaviour<LC_WorldManager>.Instance;
            var hudNode = new GameObject("hud node", typeof(RectTransform));
            var data = hudNode.AddComponent<DataAssembly>();
            data.m_kMapConfigData = ScriptableObject.CreateInstance<MapConfigData>();
            data.m_kMapSpriteMeshMaterial = new Material();
            data.m_kMapBgMeshMaterial = new Material();
            world.m_kUIHUDNode = hudNode.transform;
            world.m_kMainCamera = new GameObject("main camera").AddComponent<UnityEngine.Camera>();
            world.m_kMainCamera.fieldOfView = 40;
            world.m_kMainCamera.transform.position = new Vector3(0, 0, -10);
            world.SetPlayerTransform(new GameObject("player").transform);
            WriteAsset("hud_icon.png", "");

            var proxy = LC_HUDDisplayMgrProxy.Instance;
            proxy.Init();
            Assert.Same(data.m_kMapSpriteMeshMaterial, MSingleton<MapObjMgr>.singleton.Obf_a);

            var calls = new List<string>();
            HUD_IResHandle h1 = proxy.Load("hud_icon.png", o => calls.Add("first " + o.name));
            HUD_IResHandle h2 = proxy.Load("hud_icon.png", o => calls.Add("second " + o.name));
            Assert.Same(h1, h2);
            Frame();
            Frame();
            Assert.Equal(new[] { "first hud_icon", "second hud_icon" }, calls);
            proxy.Load("hud_icon.png", o => calls.Add("third " + o.name));
            Assert.Equal(3, calls.Count);
            proxy.UnLoad(h1);
            proxy.UnLoad(h1);
            proxy.UnLoad(h1);
            Assert.NotSame(h1, proxy.Load("hud_icon.png", null));

            proxy.OnLateUpdate();
            float expected = 0.1f * Mathf.Sin(10 * Mathf.Deg2Rad) / Mathf.Sin(20 * Mathf.Deg2Rad);
            Assert.Equal(expected, MSingleton<HUD_DisplayMgr>.singleton.m_fGlobalScale, 4);
            Assert.Equal(10f, MSingleton<HUD_DisplayMgr>.singleton.m_fCameraDistance, 4);
        }

        static RectTransform UiRect(string name, Vector3 position, Vector2 size)
        {
            var rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
            rect.position = position;
            rect.sizeDelta = size;
            return rect;
        }

        // HUD-5: a 4 x 4 occluder 10 in front of the UI camera builds one pre-Z quad; a 1 x 1
        // target behind it at 20 is hidden (alpha 0), one beside it and one in front stay shown.
        [Fact]
        public void OcclusionJobHidesACoveredTarget()
        {
            WriteAsset("uiblockmat.mat", "");
            new GameObject("UI Camera").AddComponent<UnityEngine.Camera>();
            var buffer = new GameObject("ui block buffer").AddComponent<MUIBlockBuffer>();
            buffer.mainCamera = new GameObject("main camera").AddComponent<UnityEngine.Camera>();

            RectTransform occluder = UiRect("occluder", new Vector3(0, 0, 10), new Vector2(4, 4));
            occluder.gameObject.AddComponent<UIBlock>().OcclusionImages.Add(occluder.gameObject.AddComponent<RawImage>());
            RectTransform covered = UiRect("covered", new Vector3(0, 0, 20), new Vector2(1, 1));
            RectTransform beside = UiRect("beside", new Vector3(20, 0, 20), new Vector2(1, 1));
            RectTransform before = UiRect("before", new Vector3(0, 0, 5), new Vector2(1, 1));
            before.gameObject.AddComponent<CanvasGroup>();
            MUIBlockMgr blocks = MUIBlockMgr.Instance;
            try
            {
                blocks.AddBlock(occluder);
                blocks.AddBlockTrans(covered);
                blocks.AddBlockTrans(beside);
                blocks.AddBlockTrans(before);
                for (int i = 0; i < 3; i++)
                    Frame();

                var cmd = new CommandBuffer();
                var renderingData = new RenderingData();
                Assert.True(buffer.GenAllPreZMesh(cmd, ref renderingData));
                Assert.Single(cmd.drawMeshCalls);
                Assert.Equal(4, cmd.drawMeshCalls[0].mesh.vertexCount);
                Assert.Equal(0f, covered.GetComponent<CanvasGroup>().alpha);
                Assert.Null(beside.GetComponent<CanvasGroup>());
                Assert.Equal(1f, before.GetComponent<CanvasGroup>().alpha);

                // Checking turned off while buffer data is still asked for shows the target again.
                MUIBlockMgr.applyRootFlag = false;
                Frame();
                Assert.False(buffer.GenAllPreZMesh(cmd, ref renderingData));
                Assert.Equal(1f, covered.GetComponent<CanvasGroup>().alpha);

                // The renderers to check are the ones handed in.
                var wall = new GameObject("wall").AddComponent<MeshRenderer>();
                buffer.RefreshMeshrenderers(new List<MeshRenderer> { wall });
                Assert.Equal(new[] { wall }, buffer.readyMRs);
            }
            finally
            {
                MUIBlockMgr.applyRootFlag = true;
                blocks.RemoveBlockAll();
                MUIBlockMgr.blockTrans.Clear();
                MUIBlockMgr.blockDataDirty = false;
            }
        }
    }
}
