/*
 * Tests for the engine's launch-time resource paths: TextMeshPro font data loaded through the
 * resource implementation and read back at file offsets, sprite atlas requests and raw image
 * textures, per-platform loading settings, a buffer pool with request statistics and a DOTS
 * animation harness, and the update announcement panel. Each test writes its assets under the
 * streaming assets path, and a GameFrame component advances the resource manager every frame, so
 * EngineLoop.Run completes pending async loads. Panels get their private serialized fields through
 * reflection while inactive, so Awake sees them once the object is activated.
 */
#define ASSET_REQ_STATISTIC
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using CustomFormatIO;
using CustomTMPLoading;
using HappyEngine;
using HappyEngine.CustomAssetFormat;
using HappyEngine.CustomAssetFormat.Resource;
using HappyEngine.CustomTMP.Runtime;
using HappyEngine.DOTSAnimation;
using HappyEngine.Runtime.NewRuntimeSystem;
using HappyEngine.Runtime.Resource;
using Obf_eA;
using Script.CSharp.Utility;
using Script.Utility;
using TMPro;
using TMPro.HappyEngineAddtion;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LaunchResourceTests : EngineTest
    {
        // The game's frame advances the resource manager, as the Launcher and the module manager do.
        class GameFrame : MonoBehaviour
        {
            void Update() => NewResourceManager.Instance.Update(Time.deltaTime);
        }

        /// <summary>
        /// xUnit builds a new instance for each fact, so the resource manager is initialised afresh
        /// before every test.
        /// </summary>
        public LaunchResourceTests()
        {
            NewResourceManager.Instance.Init();
        }

        /// <summary>
        /// Creates missing subfolders such as "fonts/" or "ui/" before writing, and returns the
        /// full path so a test can open the file directly.
        /// </summary>
        static string WriteAsset(string name, byte[] bytes)
        {
            string file = Path.Combine(Application.streamingAssetsPath, name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, bytes);
            return file;
        }

        /// <summary>
        /// Copies view.length bytes from the unmanaged pointer into a managed array so assertions
        /// compare contents; the view must point at that many readable bytes.
        /// </summary>
        static byte[] Bytes(HappyEngine.Base.UnmanagedDataView view)
        {
            var bytes = new byte[view.length];
            Marshal.Copy(view.pointer, bytes, 0, view.length);
            return bytes;
        }

        /// <summary>
        /// Casts the installed reader, so it throws InvalidCastException if another reader type is
        /// current.
        /// </summary>
        static CustomTMPReader TmpReader => (CustomTMPReader)CustomFormatReaderManager.Instance.Reader;

        // RES-4
        [Fact]
        public void TmpDataLoadsThroughTheResourceImplAndTheFileReaderReadsAtOffsets()
        {
            new GameObject("game").AddComponent<GameFrame>();
            // The last four bytes, read little-endian, form 0x12345678, which ReadInt returns at
            // offset 4 below.
            byte[] data = { 1, 2, 3, 4, 0x78, 0x56, 0x34, 0x12 };
            string path = WriteAsset("fonts/" + CustomTMPConst.DataShortName, data);
            // Counters are global, so the assertions compare against the value taken before the
            // load.
            int requests = HappyResManagerImpl.AssetLoadRequestCount;

            // One load request is issued and a single frame is enough to finish it; afterwards the
            // reader owns the loaded bytes.
            HappyTMPEntrance.LoadTMPData();
            EngineLoop.Run(1);
            Assert.Equal(requests + 1, HappyResManagerImpl.AssetLoadRequestCount);
            Assert.True(TmpReader.OwnsData);
            Assert.Equal(data, Bytes(TmpReader.DataView));

            // The patch replaces the view at once, with no frame run in between.
            WriteAsset(CustomTMPConst.DataPatchShortName, new byte[] { 9, 8 });
            HappyTMPEntrance.LoadPatchTMPData();
            Assert.Equal(new byte[] { 9, 8 }, Bytes(TmpReader.DataView));

            // Loading from the data view counts one data-view load and, after a frame, the view
            // again holds the font file's bytes rather than the patch.
            int views = HappyResManagerImpl.DataViewLoadedCount;
            HappyTMPUtility.LoadFromDataView();
            EngineLoop.Run(1);
            Assert.Equal(views + 1, HappyResManagerImpl.DataViewLoadedCount);
            Assert.Equal(data, Bytes(TmpReader.DataView));

            IntPtr file = FileStreamNI.OpenFile(path, 0);
            using (var reader = new FileHandleDataReader())
            {
                // Offset 4 yields 0x78 0x56 0x34 0x12 as the int 0x12345678; offset 2 yields the
                // byte 3. Offset 6 leaves only two bytes for a four-byte int, so that read throws.
                Assert.Equal(0x12345678, reader.ReadInt(file, 4));
                Assert.Equal(3, reader.ReadByte(file, 2));
                // A read past the end of the file is refused, not filled with stale bytes.
                Assert.Throws<IOException>(() => reader.ReadInt(file, 6));
                // Two bytes read from offset 1 are 2 and 3; the buffer is freed only after the
                // comparison.
                IntPtr buffer = Marshal.AllocHGlobal(2);
                reader.ReadBytes(file, 1, buffer, 2);
                Assert.Equal(new byte[] { 2, 3 }, Bytes(new HappyEngine.Base.UnmanagedDataView { pointer = buffer, length = 2 }));
                Marshal.FreeHGlobal(buffer);
            }
            // The handle is closed after the reader is disposed.
            FileStreamNI.CloseFile(file);
        }

        // RES-5
        [Fact]
        public void AtlasRequestsAreServedAndRawImagesTakeLoadedTextures()
        {
            new GameObject("game").AddComponent<GameFrame>();
            // The files are empty; the test checks names and object identity, not contents.
            WriteAsset("ui/icons.spriteatlasv2", new byte[0]);
            WriteAsset("ui/bg.png", new byte[0]);
            // The binder is initialised before any request so the atlas requests below are served.
            SpriteAtlasBinder.Instance.Init();

            SpriteAtlas icons = null;
            bool absentServed = false;
            // The request for an existing atlas returns true and its callback runs within one
            // frame; the absent atlas has no file and its callback does not run.
            Assert.True(SpriteAtlasManager.RequestAtlas("icons", atlas => icons = atlas));
            SpriteAtlasManager.RequestAtlas("absent", atlas => absentServed = true);
            ResHandle bg = NewResourceManager.Instance.AsyncLoadAsset("bg.png");
            EngineLoop.Run(1);
            Assert.Equal("icons", icons.name);
            Assert.False(absentServed);

            var image = new GameObject("image").AddComponent<RawImage>();
            // An id that is no loaded handle leaves the texture null; the handle's own id gives
            // exactly the handle's asset.
            image.SetTexture(bg.HandleId + 1000);
            Assert.Null(image.texture);
            image.SetTexture(bg.HandleId);
            Assert.Same(bg.Asset, image.texture);
        }

        // RES-6
        [Fact]
        public void LoadingSettingsArePerPlatform()
        {
            var setting = ScriptableObject.CreateInstance<AssetLoadingSetting>();
            // Reading back shows FTPPath and UseLocalCode kept while VersionPath comes back null.
            setting.UpdateSetting("Android", new AssetLoadingSetting.AssetSettingItem { FTPPath = "ftp://127.0.0.1/res", VersionPath = "v1", UseLocalCode = true });
            AssetLoadingSetting.AssetSettingItem android = setting.GetSetting("Android");
            Assert.Equal("ftp://127.0.0.1/res", android.FTPPath);
            Assert.Null(android.VersionPath);
            Assert.True(android.UseLocalCode);
            // IPhonePlayer has an entry with no path, whereas Switch has none at all.
            Assert.Null(setting.GetSetting("IPhonePlayer").FTPPath);
            Assert.Null(setting.GetSetting("Switch"));
            // This runs as a Linux player, which has no entry.
            Assert.Null(setting.GetCurrentSetting());
        }

        // RES-7
        [Fact]
        public void BufferPoolFitsFirstAndHarnessRunsTheResourceManager()
        {
            var pool = new HappyEngine.DOTSAnimation.MemoryBufferPool();
            // Requests of 1000 and 100 bytes each get a 512 KiB block, while a 10-byte request
            // gets an array of exactly 10.
            byte[] a = pool.Alloc(1000);
            byte[] b = pool.Alloc(100);
            Assert.Equal(512 * 1024, a.Length);
            Assert.Equal(512 * 1024, b.Length);
            Assert.Equal(10, pool.Alloc(10).Length);
            pool.Free(a);
            // A 4-byte array is freed too; the later assertions show it is never handed out.
            pool.Free(new byte[4]);
            // 600000 bytes exceed the block size and come back at exact length; Alloc(5) then
            // reuses the freed block a. allocCount of 2 matches the two blocks created, not the
            // exact-size arrays.
            Assert.Equal(600000, pool.Alloc(600000).Length);
            Assert.Same(a, pool.Alloc(5));
            Assert.Equal(2, pool.allocCount);

            // hero finishes through its bound hash key, sky errors using its path as key, and map
            // only starts, giving one start, one error, one finished.
            AssetStatisticInfo.RecordAssetReqStart("hero.prefab");
            AssetStatisticInfo.BindHashKey("hero.prefab", "h1");
            AssetStatisticInfo.UpdateAssetReqStatus(AssetStatisticInfo.AssetQuestStatus.Finished, hashKey: "h1");
            AssetStatisticInfo.RecordAssetReqStart("sky.png");
            AssetStatisticInfo.UpdateAssetReqStatus(AssetStatisticInfo.AssetQuestStatus.Error, hashKey: "sky.png");
            AssetStatisticInfo.RecordAssetReqStart("map.bytes");
            int start = 0, loading = 0, error = 0, finished = 0;
            // Stats are polled up to 100 times until any count is nonzero, since they may come
            // back empty at first.
            for (int i = 0; i < 100 && start + error + finished == 0; i++)
                AssetStatisticInfo.GetAssetReqStats(out start, out loading, out error, out finished);
            Assert.Equal((1, 0, 1, 1), (start, loading, error, finished));

            WriteAsset("anim.bytes", new byte[] { 7 });
            var go = new GameObject("dots");
            // The object stays inactive until allowAsyncLoading is set, so the component's
            // start-up sees false and copies it into the shared settings.
            go.SetActive(false);
            go.AddComponent<DOTSAnimationTest>().allowAsyncLoading = false;
            go.SetActive(true);
            Assert.False(DOTSAnimationManagerSettings.Instance.allowAsyncLoading);
            Assert.Equal(BindPointJobScheduleMode.MergeBlend, DOTSAnimationManagerSettings.Instance.BindPointJobScheduleMode);
            Assert.NotNull(go.GetComponent<CoroutineManager>());
            IHappyResHandle loaded = null;
            // The binary asset is memory-mapped; its mapped size of 1 matches the one-byte file.
            ResMgr.Instance.CreateAssetAsync("anim.bytes", h => loaded = h, EHappyResType.BinaryAsset);
            EngineLoop.Run(1);
            Assert.Equal(1, loaded.GetMMapPtr().size);
            loaded.Dispose();
            // A frame runs after Destroy so it takes effect, then the shared setting is reset
            // because the settings singleton outlives the test.
            UnityEngine.Object.Destroy(go);
            EngineLoop.Run(1);
            DOTSAnimationManagerSettings.Instance.allowAsyncLoading = true;
        }

        /// <summary>
        /// Sets a private instance field by name and returns the value for chaining; a wrong name
        /// makes GetField return null and SetValue throw.
        /// </summary>
        static T Set<T>(MonoBehaviour target, string field, T value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
            return value;
        }

        /// <summary>
        /// Creates a GameObject named after the field, adds a T to it and stores that component in
        /// the field.
        /// </summary>
        static T Part<T>(MonoBehaviour target, string field) where T : Component
            => Set(target, field, new GameObject(field).AddComponent<T>());

        // A panel without a cancel button or a version label (Awake allows for both) still shows a
        // prompt, confirms it and releases.
        [Fact]
        public void AnnouncementPanelWithoutCancelButtonConfirmsAndReleases()
        {
            // Only an English content file exists, holding the key Full.
            WriteAsset("GameUpdateContent_en.json", System.Text.Encoding.UTF8.GetBytes("{\"stageinfo\":[{\"key\":\"Full\",\"title\":\"Disk\",\"error\":\"Disk full\"}]}"));
            var go = new GameObject("panel");
            go.SetActive(false);
            var panel = go.AddComponent<UI_Sys_Login_RenewAnnouncementPanel>();
            Set(panel, "loadingRoot", new GameObject("loading"));
            GameObject tipRoot = Set(panel, "tipRoot", new GameObject("tip"));
            foreach (string text in new[] { "tipsText", "processText", "downloadingSpeedText", "sliderText", "title", "tipsContent" })
                Part<TextMeshProUGUI>(panel, text);
            Part<Slider>(panel, "downloadingSlider");
            Part<HorizontalLayoutGroup>(panel, "layout");
            var sure = Part<Button>(panel, "sureBtn");
            go.SetActive(true);

            // The language is set only for the no-argument call and restored before the keyed
            // prompt.
            string language = AppConst.DefaultLanguage;
            AppConst.DefaultLanguage = "english";
            panel.ShowContent();
            AppConst.DefaultLanguage = language;
            int confirmed = 0;
            // A known key returns true; clicking sure runs the callback once and hides the tip
            // root.
            Assert.True(panel.ShowContent("Full", false, () => confirmed++));
            sure.onClick.Invoke();
            Assert.Equal(1, confirmed);
            Assert.False(tipRoot.activeSelf);
            panel.Release();
        }

        // SDK-9
        [Fact]
        public void AnnouncementPanelShowsTextsByLanguageAndEasesTheProgressBar()
        {
            // The unsuffixed file holds Chinese texts; the _en file adds button labels.
            const string zh = "{\"stageinfo\":[{\"key\":\"NetError\",\"title\":\"网络\",\"error\":\"错误 {0}\"}]}";
            const string en = "{\"stageinfo\":[{\"key\":\"NetError\",\"title\":\"Network\",\"error\":\"Error {0}\",\"leftbtn\":\"Retry\",\"rightbtn\":\"Quit\"}]}";
            WriteAsset("GameUpdateContent.json", System.Text.Encoding.UTF8.GetBytes(zh));
            WriteAsset("GameUpdateContent_en.json", System.Text.Encoding.UTF8.GetBytes(en));
            var go = new GameObject("panel");
            go.SetActive(false);
            var panel = go.AddComponent<UI_Sys_Login_RenewAnnouncementPanel>();
            GameObject loadingRoot = Set(panel, "loadingRoot", new GameObject("loading"));
            GameObject tipRoot = Set(panel, "tipRoot", new GameObject("tip"));
            foreach (string text in new[] { "tipsText", "downloadingSpeedText", "versionText", "rightBtn" })
                Part<TextMeshProUGUI>(panel, text);
            var title = Part<TextMeshProUGUI>(panel, "title");
            var content = Part<TextMeshProUGUI>(panel, "tipsContent");
            var left = Part<TextMeshProUGUI>(panel, "leftBtn");
            var process = Part<TextMeshProUGUI>(panel, "processText");
            var percent = Part<TextMeshProUGUI>(panel, "sliderText");
            var slider = Part<Slider>(panel, "downloadingSlider");
            var layout = Part<HorizontalLayoutGroup>(panel, "layout");
            Part<Button>(panel, "cancleBtn");
            var sure = Part<Button>(panel, "sureBtn");
            go.SetActive(true);
            // Awake leaves the layout disabled until progress is shown.
            Assert.False(layout.enabled);

            string language = AppConst.DefaultLanguage;
            try
            {
                // Under chinesesimplified the unsuffixed file is used and the argument "7" fills
                // {0}.
                AppConst.DefaultLanguage = "chinesesimplified";
                panel.ShowContent();
                Assert.True(panel.ShowContent("NetError", false, null, null, new[] { "7" }));
                Assert.Equal("网络", title.text);
                Assert.Equal("错误 7", content.text);

                panel.Release();
                // French shows the English texts; with no arguments the {0} placeholder stays, the
                // loading root is hidden, and an unknown key returns false.
                AppConst.DefaultLanguage = "french";
                panel.ShowContent();
                Assert.True(loadingRoot.activeSelf);
                int confirmed = 0;
                Assert.True(panel.ShowContent("NetError", true, () => confirmed++));
                Assert.Equal("Network", title.text);
                Assert.Equal("Error {0}", content.text);
                Assert.Equal("Retry", left.text);
                Assert.False(loadingRoot.activeSelf);
                sure.onClick.Invoke();
                Assert.Equal(1, confirmed);
                Assert.False(tipRoot.activeSelf);
                Assert.False(panel.ShowContent("Missing", false));
            }
            finally
            {
                AppConst.DefaultLanguage = language;
            }

            // 1536 of 2048 is 0.75, shown as "75.0%", and both sizes divided by 1024 give
            // "1.5MB/2.0MB"; the layout is enabled once progress is shown.
            panel.UpdateProcess(2f, 1536f, 2048f);
            Assert.Equal("75.0%", percent.text);
            Assert.Equal("1.5MB/2.0MB", process.text);
            Assert.True(layout.enabled);
            EngineLoop.Run(1);
            // The slider eases rather than jumping: halfway to 0.75 after one frame, and within
            // 0.001 of it after 30 more.
            Assert.Equal(0.375f, slider.value, 3);
            EngineLoop.Run(30);
            Assert.InRange(slider.value, 0.749f, 0.75f);
        }
    }
}
