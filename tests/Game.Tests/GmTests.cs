using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Fenlevo.RegularGM;
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The GM panels: the stand-in's prefabs are blank, so each test builds the template its panel's prefab holds and gives it to
    // the panel before Init, which then uses it as loaded.
    public class GmTests : EngineTest
    {
        static GameObject Node(GameObject root, string path)
        {
            GameObject node = root;
            foreach (string name in path.Split('/'))
            {
                Transform child = node.transform.Find(name);
                if (child == null)
                {
                    var go = new GameObject(name);
                    go.AddComponent<RectTransform>();
                    go.transform.SetParent(node.transform, false);
                    child = go.transform;
                }
                node = child.gameObject;
            }
            return node;
        }

        static GameObject Template(string name)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.AddComponent<Canvas>();
            go.SetActive(false);
            return go;
        }

        // A fresh lazily made panel, as at the game's start.
        static void ResetPanel(Type panel) => panel.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        // The scroll list over a 200-high viewport, items 20 high, scrolled by a top-to-bottom bar.
        static DynamicScrollList ScrollList(GameObject node)
        {
            var list = node.AddComponent<DynamicScrollList>();
            var scroll = node.GetComponent<ScrollRect>();
            scroll.viewport = (RectTransform)Node(node, "Viewport").transform;
            scroll.viewport.sizeDelta = new Vector2(300, 200);
            scroll.content = (RectTransform)Node(node, "Viewport/Content").transform;
            scroll.verticalScrollbar = Node(node, "Scrollbar").AddComponent<Scrollbar>();
            scroll.verticalScrollbar.direction = Scrollbar.Direction.TopToBottom;
            var item = Node(node, "Viewport/Content/Item").AddComponent<DynamicListItem>();
            item.rectTransform.sizeDelta = new Vector2(300, 20);
            item.gameObject.SetActive(false);
            list.m_ScrollView = scroll;
            list.m_ItemTemplate = item;
            list.m_Padding = new RectOffset(0, 0, 5, 5);
            list.m_Spacing = 10;
            return list;
        }

        static List<DynamicListItem> Shown(DynamicScrollList list) =>
            list.m_ScrollView.content.GetComponentsInChildren<DynamicListItem>().Where(i => i != list.m_ItemTemplate).ToList();

        // GM-3 (console, Obf_sA): shown under the GM manager, it lists the kept log lines of the enabled types that contain the search
        // text; its per-frame refresh runs from GMManager's Update.
        [Fact]
        public void ConsoleFiltersLogsByTypeAndText()
        {
            GS_Debug.InitLogging(true, false, Get.InnerText);
            string token = "probe-" + Guid.NewGuid().ToString("N");
            GameObject template = Template("consolepanel");
            ScrollList(Node(template, "Scroll View"));
            Node(template, "LayoutToggle/Toggle").AddComponent<Toggle>();
            Node(template, "LayoutToggle/Toggle/Label").AddComponent<TextMeshProUGUI>();
            Node(template, "InputKey").AddComponent<InputField>();
            Node(template, "ImgBg/CloseButton").AddComponent<Button>();
            ResetPanel(typeof(Obf_sA));
            var gm = new GameObject("GMManager").AddComponent<GMManager>();
            Obf_sA.Obf_a.Obf_Wi = template;
            Obf_sA.Obf_a.Init(() => Obf_sA.Obf_a.Obf_ubD(gm.transform));
            Assert.True(Obf_sA.Obf_TL());
            GameObject panel = Obf_sA.Obf_a.Obf_xi;
            Assert.Same(gm.transform, panel.transform.parent);
            var list = panel.GetComponentInChildren<DynamicScrollList>();

            Debug.Log(token + " log");
            Debug.LogWarning(token + " warning");
            Debug.LogError(token + " error");
            EngineLoop.Run(2);
            panel.transform.Find("InputKey").GetComponent<InputField>().text = token;
            EngineLoop.Run(2);
            Assert.Equal(3, list.Obf_a);
            Assert.Equal(3, Shown(list).Count(i => i.gameObject.activeSelf));

            Toggle warning = panel.GetComponentsInChildren<Toggle>(true)
                .First(t => t.GetComponentInChildren<TextMeshProUGUI>().text == nameof(LogType.Warning));
            warning.isOn = false;
            EngineLoop.Run(1);
            Assert.Equal(2, list.Obf_a);

            // A new matching line reaches the open console on the next frames.
            Debug.Log(token + " later");
            EngineLoop.Run(2);
            Assert.Equal(3, list.Obf_a);
        }

        // GM-3 (key/value dialog, Obf_TA): one row per key; OK hands the typed values on and closes the dialog.
        [Fact]
        public void KeyValueDialogPassesTypedValues()
        {
            GameObject template = Template("GMKeyAndValuePanel");
            Node(template, "Bg/BtnClose").AddComponent<Button>();
            Node(template, "Bg/BtnOk").AddComponent<Button>();
            GameObject item = Node(template, "Bg/Scroll View/Viewport/Content/Item");
            Node(item, "Label").AddComponent<Text>();
            Node(item, "Input").AddComponent<TMP_InputField>();
            ResetPanel(typeof(Obf_TA));
            Dictionary<string, string> confirmed = null;
            Obf_TA.Obf_a.Obf_Wi = template;
            Obf_TA.Obf_a.Init(() => Obf_TA.Obf_a.Obf_xL(null, d => confirmed = d, "name", "id"));

            GameObject panel = Obf_TA.Obf_a.Obf_xi;
            Assert.True(panel.activeSelf);
            Assert.Equal(30011, panel.GetComponent<Canvas>().sortingOrder);
            List<GameObject> rows = panel.GetComponentsInChildren<TMP_InputField>().Select(f => f.transform.parent.gameObject)
                .Where(r => r.name == "Item(Clone)").ToList();
            Assert.Equal(new[] { "name", "id" }, rows.Select(r => r.GetComponentInChildren<Text>().text));
            rows[0].GetComponentInChildren<TMP_InputField>().text = "city";
            rows[1].GetComponentInChildren<TMP_InputField>().text = "7";
            panel.transform.Find("Bg/BtnOk").GetComponent<Button>().onClick.Invoke();
            Assert.Equal("city", confirmed["name"]);
            Assert.Equal("7", confirmed["id"]);
            Assert.False(panel.activeSelf);
        }

        // GM-3 (senior button, Obf_Bb): set up again, as each time its panel reopens, one click still calls back once.
        [Fact]
        public void SeniorButtonSetUpTwiceCallsBackOncePerClick()
        {
            Directory.CreateDirectory(Application.streamingAssetsPath);
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "GMSBItem.prefab"), "");
            GameObject template = Template("GMSeniorButton");
            Node(template, "Button").AddComponent<Button>();
            Node(template, "Button/Text").AddComponent<Text>();
            var widget = new Obf_Bb { Obf_Wi = template };
            Obf_Bb button = null;
            widget.Init(() => button = widget.Obf_WbD<Obf_Bb>(null, true));
            var calls = new List<int>();
            for (int open = 0; open < 2; open++)
            {
                button.Obf_kM(values => calls.Add(values.Length), "Go");
                EngineLoop.Run(1);
                NewResourceManager.Instance.Update(Time.deltaTime);
                UT_ResourceLoadManager.RunProcessObjectCallBack();
            }
            button.Obf_xi.transform.Find("Button").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(new[] { 0 }, calls);
            Assert.Equal("Go", button.Obf_xi.transform.Find("Button/Text").GetComponent<Text>().text);

            // Set up with no copy made, the template itself is sized and set up.
            widget.Obf_kM(values => calls.Add(values.Length), "Ok");
            EngineLoop.Run(1);
            NewResourceManager.Instance.Update(Time.deltaTime);
            UT_ResourceLoadManager.RunProcessObjectCallBack();
            Assert.Equal("Ok", template.transform.Find("Button/Text").GetComponent<Text>().text);
            Assert.Equal(180f, template.GetComponent<RectTransform>().sizeDelta.x);
        }

        // GM-3/GM-4 (profiler overlay, Obf_xA, ticked by GMManager): every tenth frame it fills one row per figure, a row being a
        // copy of the monitor-row prefab (Obf_YA) under its content.
        [Fact]
        public void ProfilerOverlayFillsRowsFromTheFrame()
        {
            GameObject rowTemplate = Template("gmprofileritem");
            Node(rowTemplate, "TextLabel").AddComponent<TextMeshProUGUI>();
            Node(rowTemplate, "TextValue").AddComponent<TextMeshProUGUI>();
            typeof(Obf_YA).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Obf_YA.Obf_a.Obf_Wi = rowTemplate;
            GameObject template = Template("gmprofilerpanel");
            template.AddComponent<CanvasScaler>();
            Node(template, "ImgBg/Scroll View/Viewport/Content");
            Node(template, "ImgBg/BtnClose").AddComponent<Button>();
            ResetPanel(typeof(Obf_xA));
            new GameObject("GMManager").AddComponent<GMManager>();
            Obf_xA.Obf_a.Obf_Wi = template;
            Obf_xA.Obf_a.Init(() => Obf_xA.Obf_a.Obf_ubD(null));
            Assert.True(Obf_xA.Obf_Nm());

            EngineLoop.Run(10);
            Transform content = Obf_xA.Obf_a.Obf_xi.transform.Find("ImgBg/Scroll View/Viewport/Content");
            var labels = content.GetComponentsInChildren<TextMeshProUGUI>().Where(t => t.name == "TextLabel").Select(t => t.text).ToList();
            Assert.Contains("FPS : ", labels);
            Assert.Contains("unit_npc.prefab :", labels);
            Assert.Equal(labels.Count, labels.Distinct().Count());
            TextMeshProUGUI fps = content.GetComponentsInChildren<TextMeshProUGUI>().First(t => t.name == "TextLabel" && t.text == "FPS : ")
                .transform.parent.Find("TextValue").GetComponent<TextMeshProUGUI>();
            Assert.StartsWith(Singleton<HLQS.QS_ProfilerRecord>.Instance.FPS() + "(", fps.text);
        }

        // GM-5 (DynamicScrollList): 30 entries of height 20 (spacing 10, padding 5/5) make 900 of content; the bar's value picks the
        // window of entries that overlap the 200-high viewport, and only those get a view.
        [Fact]
        public void ScrollListShowsTheWindowTheScrollPositionSelects()
        {
            var root = new GameObject("list root");
            root.AddComponent<RectTransform>();
            DynamicScrollList list = ScrollList(Node(root, "Scroll View"));
            EngineLoop.Run(1);
            list.Obf_qbD(Enumerable.Range(0, 30).Select(i => (object)("line " + i)));
            EngineLoop.Run(1);
            Assert.Equal(900, list.m_ScrollView.content.rect.height);
            Assert.Equal(new[] { -5f, -35f, -65f, -95f, -125f, -155f, -185f }, Shown(list).Where(i => i.gameObject.activeSelf).Select(i => i.rectTransform.anchoredPosition.y));

            // Scrolled half way: the window 350..550 holds entries 11 to 18.
            list.m_ScrollView.verticalScrollbar.value = 0.5f;
            List<float> ys = Shown(list).Where(i => i.gameObject.activeSelf).Select(i => -i.rectTransform.anchoredPosition.y).ToList();
            Assert.Equal(Enumerable.Range(11, 8).Select(i => 5f + i * 30f), ys);
        }

        // GM-5 (TextListItem as the template): each entry is as high as its text's wrapped lines (a 300-wide text of size 20 holds 30
        // characters a line, lines 20 high), and a cell shows its entry's text.
        [Fact]
        public void TextItemsTakeTheHeightOfTheirWrappedText()
        {
            var root = new GameObject("list root");
            root.AddComponent<RectTransform>();
            DynamicScrollList list = ScrollList(Node(root, "Scroll View"));
            GameObject cell = Node(root, "Scroll View/Viewport/Content/TextItem");
            cell.SetActive(false);
            var item = cell.AddComponent<TextListItem>();
            item.text = Node(cell, "Text").AddComponent<Text>();
            item.text.rectTransform.sizeDelta = new Vector2(300, 20);
            item.text.fontSize = 20;
            list.m_ItemTemplate = item;
            EngineLoop.Run(1);
            list.Obf_qbD(new object[] { "short", new string('x', 45), "a\nb\nc" });
            EngineLoop.Run(1);
            Assert.Equal(5 + 20 + 10 + 40 + 10 + 60 + 5, list.m_ScrollView.content.rect.height);
            List<TextListItem> shown = list.m_ScrollView.content.GetComponentsInChildren<TextListItem>().Where(i => i != item).ToList();
            Assert.Equal(new[] { 20f, 40f, 60f }, shown.Select(i => i.rectTransform.rect.height));
            Assert.Equal("a\nb\nc", shown[2].text.text);
        }

        // GM-4 (GMDebugShape): a marker is a pillar standing from the ground up to the point with a sphere on top; a poly node box is
        // moved out of view two seconds after it was last set, and setting it again brings it back.
        [Fact]
        public void DebugShapesMarkPointsAndPolyNodesExpire()
        {
            var shapes = new GameObject("GMDebugShape").AddComponent<GMDebugShape>();
            shapes.AddDebugSphereAndCube(1, 4, 2);
            Transform[] marker = shapes.transform.Cast<Transform>().ToArray();
            Assert.Equal(new Vector3(1, 2, 2), marker.Single(t => t.GetComponent<BoxCollider>() != null).position);
            Assert.Equal(4f, marker.Single(t => t.GetComponent<BoxCollider>() != null).localScale.y);
            Assert.Equal(new Vector3(1, 4, 2), marker.Single(t => t.GetComponent<SphereCollider>() != null).position);

            shapes.AddDebugPolyNodes(3, 0, 3, 0, 1, 2, 1);
            Transform box = shapes.transform.Cast<Transform>().Except(marker).Single();
            // Half extents of 1, 2, 1 make a box 2 by 4 by 2.
            Assert.Equal(new Vector3(2, 4, 2), box.localScale);
            EngineLoop.Run(30);
            Assert.Equal(new Vector3(3, 0, 3), box.position);
            EngineLoop.Run(31);
            Assert.Equal(new Vector3(9999f, 9999f, 9999f), box.position);
            shapes.SetDebugPolyNodesPos(0, 5, 0, 5, 0, 1, 1, 1);
            EngineLoop.Run(30);
            Assert.Equal(new Vector3(5, 0, 5), box.position);
            shapes.ClearDebugSphereAndCube();
            shapes.ClearDebugPolyNodes();
            EngineLoop.Run(1);
            Assert.Equal(0, shapes.transform.childCount);

            shapes.AddFan(0, 0, 0, 2, 0, 90);
            Mesh fan = shapes.transform.GetChild(0).GetComponent<MeshFilter>().mesh;
            Assert.Equal(22, fan.vertices.Length);
            Assert.Equal(60, fan.triangles.Length);
            Assert.Equal(2f, fan.vertices[21].z, 4);
        }

        // GM-4 (GMFxTestPanel): hiding the panel puts away the effect it played and stops forcing the battle UI on.
        [Fact]
        public void FxTestPanelHideStopsTheEffectAndBattleUI()
        {
            LC_WorldManager world = SingletonMonoBehaviour<LC_WorldManager>.Instance;
            world.ForceShowBattleUI(true);
            RD_Gfx fx = new GameObject("fx").AddComponent<RD_Gfx>();
            GMFxTestPanel.ShowPanel();
            GMFxTestPanel.mCurPlayFxRes = fx;
            GMFxTestPanel.HidePanel();
            Assert.False(fx.gameObject.activeSelf);
            Assert.Null(GMFxTestPanel.mCurPlayFxRes);
            Assert.False(world.m_bForceShowBattleUI);
        }
    }
}
