/*
 * Exercises game and tool utilities: file and CSV helpers, local paths, Git update checks,
 * smoothed movement, status-data export, pooling, small extension methods and LitJson delegates.
 * Tests that touch files work under Root, the per-test temporary folder from EngineTest, and the
 * Git test runs the git executable on repositories it makes there. Smoothing tests step time with
 * Frames, which runs one engine frame and then ticks SmoothUpdateManager, in that order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json;
using FrameAnalysis;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UtilTests : EngineTest
    {
        /// <summary>
        /// Read must take the fields in the order Write puts them, an int then a length-prefixed
        /// string, or the read-back values come out wrong.
        /// </summary>
        class Sample : EngineData.IBinarySerializable
        {
            public int Id;
            public string Name;
            public void Read(BinaryReader reader) { Id = reader.ReadInt32(); Name = reader.ReadString(); }
            public void Write(BinaryWriter writer) { writer.Write(Id); writer.Write(Name); }
        }

        // UTIL-1
        [Fact]
        public void FrameAnalysisFileToolsSaveAndLoadBack()
        {
            // 1536 bytes is 1536 / 1024 = 1.5 KB; the expected text uses 1.5.ToString() so the
            // decimal separator follows the current culture. 1023 stays under 1024 and is shown in
            // bytes.
            Assert.Equal(1.5.ToString() + "KB", FileUtility.FormatFileSize(1536));
            Assert.Equal("1023Byte", FileUtility.FormatFileSize(1023));

            var table = new DataTable();
            table.Columns.Add("name");
            table.Columns.Add("count");
            table.Rows.Add("b", "2");
            table.Rows.Add("a", "1");
            // A field holding a comma and quotes checks that saving quotes it and loading reads it
            // back whole.
            table.Rows.Add("c, \"d\"", "3");
            // The csv folder does not exist yet, so SaveCsv has to create it for the load to
            // succeed.
            string csv = Path.Combine(Root, "csv", "t.csv");
            CsvUtility.SaveCsv(table, csv);
            DataTable loaded = CsvUtility.LoadCsv(csv);
            Assert.Equal(new[] { "name", "count" }, new[] { loaded.Columns[0].ColumnName, loaded.Columns[1].ColumnName });
            // The default view is expected to list a first, while Rows[0] keeps the file order
            // with b and 2 first.
            Assert.Equal("a", loaded.DefaultView[0]["name"]);
            Assert.Equal("2", loaded.Rows[0]["count"]);
            Assert.Equal(("c, \"d\"", "3"), (loaded.Rows[2]["name"], loaded.Rows[2]["count"]));

            string data = Path.Combine(Root, "r.data");
            Assert.True(FileIO.WriteData(data, new Sample { Id = 7, Name = "seven" }));
            EngineData.IBinarySerializable back = new Sample();
            Assert.True(FileIO.ReadData(data, ref back));
            Assert.Equal(7, ((Sample)back).Id);
            Assert.Equal("seven", ((Sample)back).Name);

            string text = Path.Combine(Root, "t.txt");
            Assert.True(FileIO.SaveText(text, "one\ntwo"));
            // ReadText is expected to end every line with Environment.NewLine, while the file
            // itself keeps the bare \n that SaveText wrote, as the check after ReplaceInFile
            // shows.
            Assert.Equal("one" + Environment.NewLine + "two" + Environment.NewLine, FileIO.ReadText(text));
            FileIO.ReplaceInFile(text, "two", "three");
            Assert.Equal("one\nthree", File.ReadAllText(text));
            // An empty path makes SaveText return false instead of throwing.
            Assert.False(FileIO.SaveText("", "x"));
        }

        // UTIL-2
        [Fact]
        public void LocalPathsSitBesideStreamingAssetsAndAreCreated()
        {
            string persistent = Path.GetFullPath(LocalPathConfig.PersistentPath);
            // The persistent folder is two levels above streamingAssetsPath in a folder named
            // persistent; it and the log folder are expected to exist once read.
            Assert.Equal(Path.GetFullPath(Path.Combine(Application.streamingAssetsPath, "..", "..", "persistent")), persistent);
            Assert.True(Directory.Exists(persistent));
            Assert.True(Directory.Exists(LocalPathConfig.LogPath));
        }

        static string Git(string dir, string args)
        {
            // User name and email are passed with -c on each call so commits succeed without any
            // git config on the machine.
            var info = new ProcessStartInfo("git", "-c user.name=t -c user.email=t@t " + args) { WorkingDirectory = dir, RedirectStandardOutput = true, RedirectStandardError = true };
            using Process p = Process.Start(info);
            string output = p.StandardOutput.ReadToEnd();
            // Both redirected streams are read before waiting for exit; a non-zero exit code fails
            // the test at the git step rather than at a later assert.
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
            return output;
        }

        // UTIL-3
        [Fact]
        public void GitCheckResInSeesUpdatesPullsAndDiscards()
        {
            string origin = Path.Combine(Root, "origin"), work = Path.Combine(Root, "work");
            Directory.CreateDirectory(origin);
            Git(origin, "init -b master");
            File.WriteAllText(Path.Combine(origin, "a.txt"), "1");
            Git(origin, "add a.txt");
            Git(origin, "commit -m one");
            // The clone's origin remote is the local origin folder, so commits made there become
            // the updates the checks look for.
            Git(Root, "clone origin work");

            // The check returns false with no new commits on origin, true after commit two, and
            // false again once the pull has brought a.txt to 2.
            Assert.False(GitCheckResIn.DownLoadUpdateInfo_bool(work));
            File.WriteAllText(Path.Combine(origin, "a.txt"), "2");
            Git(origin, "commit -am two");
            Assert.True(GitCheckResIn.DownLoadUpdateInfo_bool(work));
            Assert.True(GitCheckResIn.GitPull_bool(work));
            Assert.Equal("2", File.ReadAllText(Path.Combine(work, "a.txt")));
            Assert.False(GitCheckResIn.DownLoadUpdateInfo_bool(work));

            File.WriteAllText(Path.Combine(work, "a.txt"), "local");
            // Reset discards the local edit and brings back the committed 2; pull on a folder that
            // does not exist returns false.
            Assert.True(GitCheckResIn.GitReset_bool(work));
            Assert.Equal("2", File.ReadAllText(Path.Combine(work, "a.txt")));
            Assert.False(GitCheckResIn.GitPull_bool(Path.Combine(Root, "missing")));
        }

        // The program's frame ticks SmoothUpdateManager after the components' Update.
        static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Run(1);
                SmoothUpdateManager.Instance.Tick();
            }
        }

        // UTIL-4
        [Fact]
        public void SmoothPositionEasesToTheTargetAndLeavesTheManager()
        {
            var go = new GameObject("pendant");
            var smooth = go.AddComponent<AutoSmoothPosition>();
            // One frame runs before the target is set, so the component has been through its first
            // frame.
            Frames(1);
            smooth.SetPosition(3, 0, 0, 0.5f);
            Frames(6);
            // After 6 frames x should lie between start and target with smoothing still under way;
            // 12 more frames bring it exactly to (3, 0, 0) and end the smoothing.
            Assert.InRange(go.transform.position.x, 0.5f, 2.9f);
            Assert.True(smooth.IsSmoothing);
            Frames(12);
            Assert.Equal(new Vector3(3, 0, 0), go.transform.position);
            Assert.False(smooth.IsSmoothing);

            smooth.MoveBy(1, 2, 0, 0);
            // With a last argument of 0 the move is applied at once: (3, 0, 0) + (1, 2, 0) = (4,
            // 2, 0).
            Assert.Equal(new Vector3(4, 2, 0), go.transform.position);
            smooth.SmoothSetTransform(9, 9, 9, 0, 0, 5, 0.1f, 0.1f);
            Frames(10);
            Assert.Equal(new Vector3(9, 9, 9), go.transform.position);

            var track = new SmoothPositionTrack();
            track.Start(new Vector3(0, 0, 5), new Vector3(0, 0, 8), 0.3f, 0.1f);
            // Ticks the track and steps a frame until neither the track nor the component is
            // moving, capped at 30 rounds so a run that never settles fails on the position check.
            for (int i = 0; i < 30 && (track.IsRunning || smooth.IsSmoothing); i++)
            {
                track.Tick(smooth);
                Frames(1);
            }
            Assert.Equal(new Vector3(0, 0, 8), go.transform.position);
        }

        // UTIL-5
        [Fact]
        public void StatusDataExportsLuaAndMergedButtons()
        {
            var data = ScriptableObject.CreateInstance<StatusSOEditorData>();
            data.AllStatus.Add(new StatusData
            {
                ConfigID = 101, BigID = 5, m_kButtons = new List<int> { 3, 1 },
                m_kAbilities = { new AbilityData { m_iChange3CID = 4, m_kEnterAnim = "gate" }, new AbilityData { m_bCanPitch = true, m_sTargetLayerMask = "UI" } },
            });
            data.AllStatus.Add(new StatusData
            {
                ConfigID = 102, BigID = 5, Remark = "note", m_kButtons = new List<int> { 1, 2 },
                m_kAbilities = { new AbilityData(), new AbilityData() },
            });
            data.AllStatus.Add(new StatusData { ConfigID = 103, BigID = 0, m_kButtons = new List<int> { 9 }, m_kAbilities = { new AbilityData(), new AbilityData() } });

            string lua = data.ExportExcel();
            // Without a Remark the header comment gives the config and big IDs; with one, the
            // Remark text is used.
            Assert.Contains("    [101] = {    --配置ID：101，大ID：5", lua);
            Assert.Contains("    [102] = {    --note", lua);
            Assert.Contains("m_iChange3CID = 4,", lua);
            Assert.Contains("m_kEnterAnim = \"gate\",", lua);
            Assert.Contains("m_bCanPitch = true,", lua);
            // "UI" is Unity's built-in layer 5, so its mask is 1 << 5 = 32.
            Assert.Contains("m_iTargetLayerMask = 32,", lua);
            // Buttons are exported in the order given, not sorted.
            Assert.Contains("m_kButtons = { 3, 1 },", lua);
            Assert.EndsWith("return GamePlayStatusExtraConfig" + Environment.NewLine, lua);

            using JsonDocument json = JsonDocument.Parse(data.JsonNetworkRestrictedKeys());
            var groups = new List<string>();
            foreach (JsonProperty group in json.RootElement.EnumerateObject())
                groups.Add(group.Name + ":" + group.Value.GetProperty("m_kButtons").GetRawText());
            // Restricted keys are grouped by BigID: 101 and 102 share group 5 and their buttons
            // {3, 1} and {1, 2} merge to [1, 2, 3]; 103 with BigID 0 forms no group.
            Assert.Equal(new[] { "5:[1, 2, 3]" }, groups);
        }

        /// <summary>
        /// Minimal subclass used to test which of two instances the singleton base keeps.
        /// </summary>
        public class FirstOnly : SingletonMonoBehaviourBase<FirstOnly> { }

        class Pooled { }

        // UTIL-6
        [Fact]
        public void PoolExtensionsAndSingletonBase()
        {
            Pooled a = ObjectPool<Pooled>.Get();
            ObjectPool<Pooled>.Release(a);
            // A released object is handed out by the next Get; the Get after that finds the pool
            // empty and makes a new one.
            Assert.Same(a, ObjectPool<Pooled>.Get());
            Assert.NotSame(a, ObjectPool<Pooled>.Get());

            Assert.Equal(50f, 5f.Remap(0, 10, 0, 100));
            // Remap maps 0..10 onto 0..100 linearly: 5 gives 50 and -5 gives -50, so values
            // outside the source range are not clamped.
            Assert.Equal(-50f, (-5f).Remap(0, 10, 0, 100));
            var go = new GameObject("scaled");
            go.transform.SetUniformScale(2);
            Assert.Equal(new Vector3(2, 2, 2), go.transform.localScale);
            // A plain GameObject has a Transform but no RectTransform, so the lookup returns null.
            Assert.Null(go.transform.GetRectTransform());

            var first = new GameObject("first").AddComponent<FirstOnly>();
            var second = new GameObject("second");
            second.AddComponent<FirstOnly>();
            // After one frame the second object is destroyed, which Unity's overloaded == reports
            // as null, while the first stays as Instance.
            EngineLoop.Run(1);
            Assert.Same(first, FirstOnly.Instance);
            Assert.True(second == null);
            Assert.True(first.gameObject != null);
        }

        // UTIL-7
        [Fact]
        public void LitJsonPiecesWorkWithThePackage()
        {
            // The exporter writes twice the value, so 21 becomes [42] inside the array.
            JsonCore.JsonExporter<int> exporter = (value, writer) => writer.Write(value * 2);
            var jsonWriter = new LitJson.JsonWriter();
            jsonWriter.WriteArrayStart();
            exporter(21, jsonWriter);
            jsonWriter.WriteArrayEnd();
            Assert.Equal("[42]", jsonWriter.ToString());

            // int.Parse fits the importer delegate directly as a method group.
            JsonCore.JsonImporter<string, int> importer = int.Parse;
            Assert.Equal(7, importer("7"));
            Assert.IsAssignableFrom<ApplicationException>(new Obf_L.JsonException("bad"));
        }
    }
}
