using System;
using System.Collections.Generic;
using System.IO;
using HUD.Font;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using XLua;
using Xunit;
using CharacterInfo = HUD.Font.CharacterInfo;

namespace Game.Tests
{
    public class MapTests : EngineTest
    {
        class GameFrame : MonoBehaviour
        {
            void Update() => NewResourceManager.Instance.Update(Time.deltaTime);
        }

        readonly LuaEnv m_Env = new LuaEnv();

        public MapTests()
        {
            NewResourceManager.Instance.Init();
            new GameObject("game").AddComponent<GameFrame>();
        }

        public override void Dispose()
        {
            m_Env.Dispose();
            base.Dispose();
        }

        static void Frame()
        {
            EngineLoop.Run(1);
            UT_ResourceLoadManager.RunProcessObjectCallBack();
        }

        static void WriteAsset(string name, string text)
        {
            Directory.CreateDirectory(Application.streamingAssetsPath);
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, name), text);
        }

        static MTextConfigData TextConfig()
        {
            var text = ScriptableObject.CreateInstance<MTextConfigData>();
            text.name = "MapTxt";
            text.Size = 32;
            return text;
        }

        // Map data as the HUD start hands it over, a player at (10, 0, 20), then from Lua: a big-map
        // view over a 100 x 100 world area seen from above, on a 1024 texture shown 256 wide and a
        // 512 wide big map, with two icons and a label, redrawn once the pictures have loaded.
        MapView OpenBigMap(ulong mapId)
        {
            WriteAsset("icon.png", "");
            WriteAsset("sdf font.asset", "m_EditorClassIdentifier: Stubs::HUD.Font.SdfFont");
            var fonts = ScriptableObject.CreateInstance<MNameToFontList>();
            fonts.name = "NameToFontList";
            var font = ScriptableObject.CreateInstance<SdfFont>();
            font.FontMaterial = new Material();
            fonts.m_kFonts.Add(new MNameToFontList.NameToFont { name = EFontName.MapName, font = font });
            var config = ScriptableObject.CreateInstance<MapConfigData>();
            config.m_kConfigDatas.Add(TextConfig());
            config.m_kConfigDatas.Add(fonts);
            MapObjMgr mgr = MSingleton<MapObjMgr>.singleton;
            mgr.Obf_Mh(config, new Material(), new Material());
            mgr.Obf_B = new GameObject("player").transform;
            mgr.Obf_B.position = new Vector3(10, 0, 20);

            m_Env.Global.Set("mgr", mgr);
            m_Env.Global.Set("camPos", new Vector3(0, 50, 0));
            m_Env.Global.Set("camRot", Quaternion.Euler(90, 0, 0));
            m_Env.Global.Set("proj", Matrix4x4.identity);
            m_Env.Global.Set("mapId", mapId);
            m_Env.DoString(@"
                view = mgr:Obf_ph(mapId)
                local pool = mgr:Obf_oh(mapId)
                view:Obf_gH(pool)
                view:Obf_HH('', '')
                view:Obf_oH(camPos, camRot, proj, 1024, 1024, 50, 1, 0)
                view:Obf_LH(256, 256)
                view:Obf_rH(1)
                view:Obf_mH(512, 512)
                view:Obf_nH(1, 1)
                view:Obf_MH(0, 0)
                view:Obf_GH(true)
                pool:AddObject(7, 1, 30, 20, 'icon.png')
                pool:AddObject(10, 2, 10, 20, 'icon.png')
                pool:SetPrefabName(1, 'Inn')
                view:Obf_hH()");
            Frame();
            m_Env.DoString("view:Obf_hH()");
            return m_Env.Global.Get<MapView>("view");
        }

        static void AssertAt(float x, float y, Vector3 v)
        {
            Assert.Equal(x, v.x, 2);
            Assert.Equal(y, v.y, 2);
        }

        // MAP-1: 1 world unit is 10.24 texture pixels (1024 / 100); the big map doubles texture
        // pixels into its 512 pixels from 256, so the icon at (30, 20) sits at (614.4, 409.6) with a
        // 2 x 2 picture scaled 4 x (texture over view); the label sits its text size (32) below, in
        // big-map pixels.
        [Fact]
        public void LuaViewRedrawsIconsAndLabelWhereTheWorldMapsTo()
        {
            MapView view = OpenBigMap(9101);
            try
            {
                MMeshVertexData sprites = view.Obf_B.SpriteHudMesh.GetVertexData();
                Assert.Equal(8, sprites._meshVertices.Count);
                Assert.Equal(12, sprites._meshTriangles.Count);
                AssertAt(610.4f, 405.6f, sprites._meshVertices[0]);
                AssertAt(618.4f, 413.6f, sprites._meshVertices[2]);
                AssertAt(200.8f, 405.6f, sprites._meshVertices[4]);

                // The loaded SDF font is blank, so the three glyphs are empty quads at the label.
                MMeshVertexData text = view.Obf_B.TxtHudMesh.GetVertexData();
                Assert.Equal(12, text._meshVertices.Count);
                foreach (Vector3 v in text._meshVertices)
                    AssertAt(614.4f, 377.6f, v);
            }
            finally
            {
                MSingleton<MapObjMgr>.singleton.Obf_qh(9101);
            }
        }

        // MAP-1, default pictures: the Siege types (11-14) have none; adding one without a name
        // stores it without a picture instead of throwing.
        [Fact]
        public void ObjectOfATypeWithoutDefaultPictureIsKept()
        {
            var pool = new MapObjectPool();
            pool.Init();
            ulong id = pool.AddObject((int)MapObjType.SiegeMecha, 0, 1, 2);
            Assert.Null(pool.GetData(id).picName);
            Assert.Equal("map_img_player_team.png", pool.GetData(pool.AddObject((int)MapObjType.NPC, 5, 0, 0)).picName);
        }

        // MAP-1, Map_KHD_Mesh.DrawSimple: a UV rectangle trims the quad by the same fractions as the
        // UVs (0.25 to 0.75 of a 2 wide picture is -0.5 to 0.5).
        [Fact]
        public void TrimmedBackgroundKeepsItsProportions()
        {
            WriteAsset("bg.png", "");
            var mesh = new Map_KHD_Mesh("bg");
            mesh.InitMap(new Material());
            mesh.DrawImg("bg.png", Vector2.zero, Vector2.one, Quaternion.identity, new Vector4(0.25f, 0, 0.75f, 1));
            Frame();
            mesh.InitMeshes();
            mesh.DrawImg("bg.png", Vector2.zero, Vector2.one, Quaternion.identity, new Vector4(0.25f, 0, 0.75f, 1));
            MMeshVertexData data = mesh.GetVertexData();
            AssertAt(-0.5f, -1f, data._meshVertices[0]);
            AssertAt(0.5f, 1f, data._meshVertices[2]);
            Assert.Equal(0.25f, data._meshUVs[0].x, 4);
            Assert.Equal(0.75f, data._meshUVs[2].x, 4);
        }

        // MAP-2: glyphs laid out left to right with 2 pixels between them, centred on the label's
        // position, each after a bottom outline quad; destroying the label empties the mesh.
        [Fact]
        public void LabelBuildsCentredGlyphQuadsWithOutlines()
        {
            var font = ScriptableObject.CreateInstance<SdfFont>();
            font.characters['A'] = new CharacterInfo { advance = 10, minX = 0, minY = -2, maxX = 8, maxY = 12, uvTopRight = Vector2.one };
            font.characters['B'] = new CharacterInfo { advance = 10, minX = 0, minY = -2, maxX = 8, maxY = 12, uvTopRight = Vector2.one };
            MTextConfigData config = TextConfig();
            config.CharDistance = 2;
            config.OutlineLevel = ETextOutlineLevel.Bottom;
            config.OutlineOffset = new Vector4(1, 1, 1, 1);
            var fonts = new MapTextFontCache();
            var labels = new MapTextMesh("labels");
            labels.Init(fonts, new Material(), config, 2);
            // A font rebuilt before the mesh's SDF font has loaded leaves the mesh alone.
            HUD_DisplayMgr.FontRebuiltEvent(font);
            fonts._kFonts = new List<SdfFont> { font };

            MDoublyList<MTextData>.ListNode node = labels.CreateText();
            node.data.Context = "AB";
            node.data.Visible = true;
            node.data.Position = new Vector3(100, 50, 0);
            labels.Rebuild();

            List<Vector3> v = labels.GetMeshVertexData()._meshVertices;
            Assert.Equal(16, v.Count);
            AssertAt(90, 49, v[0]);
            AssertAt(89, 48, v[4]);
            AssertAt(97, 62, v[6]);
            AssertAt(101, 48, v[12]);
            AssertAt(109, 62, v[14]);
            Assert.Equal(Color.black, labels.GetMeshVertexData()._meshColors[0]);

            labels.DestroyText(ref node);
            labels.Rebuild();
            Assert.Null(node);
            Assert.Empty(v);
            labels.Release();

            // The loaded SDF font's atlas goes to the material's first font slot, fallbacks or none.
            WriteAsset("sdf font.asset", "m_EditorClassIdentifier: Stubs::HUD.Font.SdfFont");
            var atlas = new Texture2D(4, 4);
            var material = new Material();
            var loads = new HappyEngine.HLAsset.Loader("font");
            loads.BeginRecord(true);
            var cache = new MapTextFontCache();
            cache.Init(material, config);
            loads.EndRecord();
            var ids = new List<long>();
            loads.OnFinish(done => ids.AddRange(done));
            EngineLoop.Run(1);
            loads.Update();
            var loaded = (SdfFont)UT_ResourceLoadManager.Instance.GetIDObject(Assert.Single(ids));
            loaded.sourceFont = ScriptableObject.CreateInstance<TMPro.TMP_FontAsset>();
            loaded.sourceFont.atlasTexture = atlas;
            UT_ResourceLoadManager.RunProcessObjectCallBack();
            Assert.Same(atlas, material.GetTexture(MapTextFontCache.FontTexIds[0]));
            cache.Release();
        }

        // MAP-3: the scene's Lua-table file gives the camera list, exponents included.
        [Fact]
        public void MiniMapCameraDataLoadsFromTheSceneLuaFile()
        {
            string dir = Path.Combine(Root, "Assets/Script/LuaScript/Config/Map");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "sc_town.lua"), @"
MiniMapInfo = {
    [1] = {
        CamPixelWidth = 1024, CamPixelHeight = 512,
        CameraPos = {x = 10.5, y = 100, z = -20},
        CameraRotation = {x = 0.7071068, y = -4.371139e-08, z = 0, w = 0.7071068},
        CameraOrthographicSize = 64, CameraAspect = 2,
        P = {[0] = 7.8125e-03, [5] = 0.015625, [10] = -0.002, [15] = 1},
    },
}");
            string cwd = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(Root);
                SceneManager.LoadScene("Sc_Town_Editor");
                var info = new GameObject("minimap").AddComponent<MM_MiniMapInfo>();
                MiniMapCameraData data = Assert.Single(info.m_kCameraDataArray);
                Assert.Equal(512, data.m_iCamPixelHeight);
                Assert.Equal(new Vector3(10.5f, 100, -20), data.m_kCameraPos);
                Assert.Equal(-4.371139e-08f, data.m_kCameraRotation.y, 12);
                Assert.Equal(0.7071068f, data.m_kCameraRotation.w, 6);
                Assert.Equal(2f, data.m_fAspect);
                Assert.Equal(7.8125e-03f, data.m_P.m00, 6);
                Assert.Equal(-0.002f, data.m_P.m22, 6);

                info.InsertMiniMap(new MiniMapCameraData());
                Assert.Equal(2, info.Count);
                Assert.True(info.RemoveMiniMapData(1));
                Assert.Equal(1, info.Count);

                // A table whose cameras cannot be read keeps the inspector's cameras.
                File.WriteAllText(Path.Combine(dir, "sc_town.lua"), "MiniMapInfo = {\n    [1] = { CameraAspect = 1-2 },\n}");
                var inspector = new GameObject("inspector minimap");
                inspector.SetActive(false);
                var configured = inspector.AddComponent<MM_MiniMapInfo>();
                configured.m_kCameraDataArray.Add(new MiniMapCameraData { m_iCamPixelWidth = 77 });
                inspector.SetActive(true);
                Assert.Equal(77, Assert.Single(configured.m_kCameraDataArray).m_iCamPixelWidth);
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
                SceneManager.LoadScene("Launcher");
            }
        }

        // MAP-4: the UI graphic shows the view's sprite layer scaled from the 1024 texture into its
        // 256 wide rect, rebuilt at the canvas update after the view redraws.
        [Fact]
        public void UiMeshShowsTheViewsSpriteLayerScaledToItsRect()
        {
            MapView view = OpenBigMap(9102);
            try
            {
                var go = new GameObject("minimap", typeof(RectTransform));
                ((RectTransform)go.transform).sizeDelta = new Vector2(256, 256);
                var raw = go.AddComponent<CP_UIMiniMapRawMesh>();
                raw.m_kMiniMapMeshType = MiniMapMeshType.BigMapSprite;
                raw.rMapId = 9102;
                Assert.Same(view.Obf_B.SpriteHudMesh.GetMaterial(), raw.material);

                m_Env.DoString("view:Obf_hH()");
                Frame();
                Mesh mesh = raw.canvasRenderer.GetMesh();
                Vector3[] vertices = mesh.vertices;
                Assert.Equal(8, vertices.Length);
                AssertAt(152.6f, 101.4f, vertices[0]);
                AssertAt(50.2f, 101.4f, vertices[4]);
                Assert.Equal(12, mesh.triangles.Length);
            }
            finally
            {
                MSingleton<MapObjMgr>.singleton.Obf_qh(9102);
            }
        }
    }
}
