/*
 * Resource loading is tested end to end. Each test writes small asset files under the streaming
 * assets folder and queues loads on the load manager or the resource utilities. It then runs one
 * frame and drains the callbacks that the loads queue. Frame is the shared step: one engine loop
 * run lets GameFrame advance the resource manager, and one drain hands out finished loads up to
 * the per-call cap. The load manager's instance and its callback queue are static, so tests unload
 * what they load and put the cap back to 40.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HappyEngine.HLAsset;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ResourceTests : EngineTest
    {
        // The game's frame advances the resource manager (Launcher.Update, and the module manager
        // once GameMain runs); the tests drain the load callbacks after the frame, as that will.
        class GameFrame : MonoBehaviour
        {
            void Update() => NewResourceManager.Instance.Update(Time.deltaTime);
        }

        // A 3x2 PNG: top row red, green, blue; bottom row white, black, clear.
        const string Png3x2 = "iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAYAAACddGYaAAAAGElEQVR4nGP4z8DwHwwZ/gNJIGAACQABAKB5CvZ9BUhnAAAAAElFTkSuQmCC";

        /// <summary>
        /// xUnit builds a new instance for each test, so each test first initialises the resource
        /// manager and gets its own object that ticks it every frame.
        /// </summary>
        public ResourceTests()
        {
            NewResourceManager.Instance.Init();
            new GameObject("game").AddComponent<GameFrame>();
        }

        /// <summary>
        /// Missing folders in the name are created, so nested names such as units/hero.prefab work.
        /// An empty text is enough for a prefab, which later loads as a GameObject named after the
        /// file.
        /// </summary>
        static string WriteAsset(string name, string text)
        {
            string file = Path.Combine(Application.streamingAssetsPath, name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>
        /// The loop run comes first so the loads finish before the drain. A drain stops at the cap
        /// and leaves the rest queued for the next call.
        /// </summary>
        static void Frame()
        {
            EngineLoop.Run(1);
            UT_ResourceLoadManager.RunProcessObjectCallBack();
        }

        // RES-1
        [Fact]
        public void QueuedLoadsDrainFortyACallAndFilesOpenByName()
        {
            WriteAsset("units/hero.prefab", "");
            WriteAsset("data/user.bytes", "abc");
            WriteAsset("lua/main.lua", "return 1");
            var manager = UT_ResourceLoadManager.Instance;

            var ids = new List<long>();
            // Fifty loads plus the async one below are queued. With the cap at 40, the first drain
            // delivers 40 ids and the second delivers the last 10, by which time the async
            // callback has also run.
            for (int i = 0; i < 50; i++)
                manager.LoadUObjectToID("hero.prefab", id => ids.Add(id));
            UnityEngine.Object loaded = null;
            long heroId = manager.LoadUObjectAsync("hero.prefab", obj => loaded = obj);
            Frame();
            Assert.Equal(40, ids.Count);
            UT_ResourceLoadManager.RunProcessObjectCallBack();
            Assert.Equal(50, ids.Count);
            Assert.Equal("hero", loaded.name);
            Assert.Same(loaded, manager.GetIDObject(heroId));
            Assert.IsType<GameObject>(manager.GetIDObject(ids[0]));

            // Unloading by id empties that id's slot, and every id is unloaded so no loaded copies
            // outlive the test.
            manager.UnLoadUObjectByID(heroId);
            Assert.Null(manager.GetIDObject(heroId));
            foreach (long id in ids)
                manager.UnLoadUObjectByID(id);

            bool called = false;
            // A file that does not exist still calls back, but no object is stored under the
            // returned id.
            long missing = manager.LoadUObjectToID("nothing.prefab", id => called = true);
            Frame();
            Assert.True(called);
            Assert.Null(manager.GetIDObject(missing));

            // Files resolve by bare name: user.bytes was written under data/, yet it is read,
            // found and opened by its name alone, and its size is the 3 bytes of "abc".
            Assert.Equal("abc", System.Text.Encoding.UTF8.GetString(manager.LoadUserData("user.bytes")));
            Assert.Equal("return 1", manager.LoadLuaText("lua/main.lua", "main"));
            Assert.True(manager.IsFileExist("user.bytes"));
            Assert.False(manager.IsFileExist("other.bytes"));
            FilePtrInfo file = manager.OpenFilePtr("user.bytes");
            Assert.Equal(3, file.FileSize);
            manager.CloseFile("user.bytes");

            // A CDN file asked for at a save path is stored there.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "notice.json"), "{}");
            string saveTo = Path.Combine(Application.persistentDataPath, "saved.json"), stored = null;
            // The callback has already run when the call returns, with no frame run, and the
            // file's text has been copied to the save path.
            manager.OnLoadCdnFileToPath("notice.json", saveTo, null, path => stored = path);
            Assert.Equal(saveTo, stored);
            Assert.Equal("{}", File.ReadAllText(saveTo));
        }

        // RES-1: the per-call cap is the caller's to set; the rest wait for the next call.
        [Fact]
        public void OneFrameCallbackCountCapsEachDrain()
        {
            WriteAsset("hero.prefab", "");
            var manager = UT_ResourceLoadManager.Instance;
            var ids = new List<long>();
            try
            {
                // With the cap at 2, three queued loads take two drains. The finally block puts
                // back 40, the cap the first test counts on.
                manager.SetOneFrameCallbackCount(2);
                for (int i = 0; i < 3; i++)
                    manager.LoadUObjectToID("hero.prefab", id => ids.Add(id));
                Frame();
                Assert.Equal(2, ids.Count);
                UT_ResourceLoadManager.RunProcessObjectCallBack();
                Assert.Equal(3, ids.Count);
            }
            finally
            {
                manager.SetOneFrameCallbackCount(40);
                foreach (long id in ids)
                    manager.UnLoadUObjectByID(id);
            }
        }

        // RES-2
        [Fact]
        public void ObjectsByIdAndTexturesFromPngBytes()
        {
            WriteAsset("hero.prefab", "");
            long id = 0;
            // Both load styles resolve in one frame. The id form stores the object for the
            // id-based calls below, and the direct form hands over the object itself.
            UT_ResourceUtils.LoadObjectToId("hero.prefab", loadedId => id = loadedId);
            UnityEngine.Object direct = null;
            UT_ResourceUtils.LoadObject("hero.prefab", LoadType.Prefab, obj => direct = obj, LoadGroupTag.NormalLoad);
            Frame();
            Assert.IsType<GameObject>(direct);

            var parent = new GameObject("parent").transform;
            // A child named arm is added under the loaded object so that FindChild has something
            // to find by name.
            new GameObject("arm").transform.SetParent(((GameObject)UT_ResourceUtils.GetObject(id)).transform, false);
            UT_ResourceUtils.SetParent(id, parent);
            UT_ResourceUtils.SetLocalPosition(id, 1, 2, 3);
            UT_ResourceUtils.SetActive(id, false);
            var hero = (GameObject)UT_ResourceUtils.GetObject(id);
            Assert.Same(parent, hero.transform.parent);
            Assert.Equal(new Vector3(1, 2, 3), hero.transform.localPosition);
            Assert.False(hero.activeSelf);
            Assert.Equal("arm", UT_ResourceUtils.FindChild(id, "arm").name);
            UT_ResourceUtils.UnloadObject(id);
            Assert.Null(UT_ResourceUtils.GetObject(id));

            Assert.True(UT_ResourceUtils.TryLoadTexture(Convert.FromBase64String(Png3x2), out Texture2D texture));
            Assert.Equal((3, 2), (texture.width, texture.height));
            // Texture rows count from the bottom, so the top-left red pixel is read at (0, 1) and
            // the bottom-left white one at (0, 0).
            Assert.Equal(Color.red, texture.GetPixel(0, 1));
            Assert.Equal(Color.white, texture.GetPixel(0, 0));
            Assert.True(UT_ResourceUtils.TryLoadSprite(Convert.FromBase64String(Png3x2), out Sprite sprite));
            Assert.Equal(new Rect(0, 0, 3, 2), sprite.rect);
            // Bytes that do not decode, and null, make the helpers return false, and the failed
            // texture comes back null.
            Assert.False(UT_ResourceUtils.TryLoadTexture(new byte[] { 1, 2, 3 }, out texture));
            Assert.Null(texture);
            Assert.False(UT_ResourceUtils.TryLoadSprite(null, out sprite));
        }
    }
}
