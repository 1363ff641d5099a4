/*
 * Drives a manual navigation test scene. On Awake it wires four buttons, sets up the shared
 * GridAllocator, records the start position, spawns marker objects and starts copying the map
 * files out of StreamingAssets. The Load button hands those copied files to the PF_AStar
 * singleton, and the Stop button releases that data again. Whenever a PF_AStar instance exists,
 * Update recentres it on StartTrans and advances its dynamic state every frame. The frame loop and
 * the buttons share state only through that singleton.
 */
using System.Collections;
using System.Collections.Generic;
using BlockNav;
using HappyEngine.Base;
using UnityEngine;
using Debug = UnityEngine.Debug;
using TMPro;
using Obf_I;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.Profiling;
using UnityEngine.UI;

namespace BlockNav
{
    public partial class NavPerformanceTest : MonoBehaviour
    {
        public Button TestBtn;
        
        /// <summary>
        /// Passed as the second argument of InitSceneMapInfo when Load is clicked.
        /// </summary>
        public bool isLoadAll;
        /// <summary>
        /// When set, Load also calls OldTest after the new map and way-point data have been
        /// initialised.
        /// </summary>
        public bool IsUesOld;
        public Transform StartTrans;
        public Transform TargetTrans;
        public Transform SelfTrans;
        /// <summary>
        /// Template that CreatePoints clones; the template itself is left as is, and each clone is
        /// activated explicitly.
        /// </summary>
        public GameObject PointGo;
        public GameObject OldPointGo;
        /// <summary>
        /// Base name without extension: CopyMapFiles appends ".bytes" to find the source in
        /// StreamingAssets, and OnLoadClick passes the bare name to InitSceneMapInfo.
        /// </summary>
        public string DynamicMapDataFileName;
        public string OldMapDataFileName;
        /// <summary>
        /// Base name of the way-point map, handled the same way: copied as name plus ".bytes", then
        /// given to TryInitMonsterMap.
        /// </summary>
        public string WayPointMapName;
        

        
        //新测试
        
        public Button LoadBtn;
        public Button StartNavBtn;
        public Button StopNavBtn;

        public float MoveSpeed = 10;
        
        private void Awake()
        {
            TestBtn.onClick.AddListener(OnTestClick);
            LoadBtn.onClick.AddListener(OnLoadClick);
            StartNavBtn.onClick.AddListener(OnStartNavClick);
            StopNavBtn.onClick.AddListener(OnStopNavClick);
            // The allocator is a process-wide singleton, so its capacity is set here, before the
            // Load button can initialise any map.
            Singleton<GridAllocator>.Instance.Init(50000);
            
            //移动起点
            _mStart = StartTrans.position;

            CreatePoints();
            
            // Runs across frames, so the copies may not exist yet when Load is clicked; loading
            // early reads whatever is in the target directory at that moment.
            StartCoroutine(CopyMapFiles());
        }

        /// <summary>
        /// Holds every marker made by CreatePoints in creation order, so index n is the object
        /// named Point:n.
        /// </summary>
        private List<GameObject> _pointGos = new List<GameObject>();
        private List<GameObject> _oldPointGos = new List<GameObject>();

        public void CreatePoints()
        {
            // Creates exactly 100 markers, all placed at the world origin.
            for (var index = 0; index < 100; index++)
            {
                var go = GameObject.Instantiate(PointGo);
                go.name = $"Point:{index}";
                go.transform.position = Vector3.zero;
                go.SetActive(true);
                _pointGos.Add(go);
            }
        }
        #region Update
        private void Update()
        {
            if (SingletonMonoBehaviour<PF_AStar>.Instance != null)
            {
                // 移动目标点
                ChangeTarget();
                
                Vector3 tempPos = StartTrans.position;
                // Only x and z are passed, so the pathfinder is recentred in the horizontal plane
                // and the height of StartTrans is ignored.
                SingletonMonoBehaviour<PF_AStar>.Instance.ResetServerIndexCenterPos(tempPos.x, tempPos.z);
                // Uses the frame's delta time, so dynamic updates follow real elapsed time rather
                // than frame count.
                SingletonMonoBehaviour<PF_AStar>.Instance.UpdateDynamicInfo(Time.deltaTime);
            }
        }

        #endregion
        
        #region 按钮照璨
        public void OnTestClick()
        {
        }

        public void OnLoadClick()
        {
            // Loads by the same names that CopyMapFiles copied into DynamicMapConst.ResRootPath.
            SingletonMonoBehaviour<PF_AStar>.Instance.InitSceneMapInfo(DynamicMapDataFileName, isLoadAll);
            SingletonMonoBehaviour<PF_AStar>.Instance.TryInitMonsterMap(WayPointMapName);
            
            //老的
            if (IsUesOld)
            {
                OldTest();
            }
        }

        public void OldTest()
        {
            
        }

        public void OnStopNavClick()
        {
            // Releases the pathfinder's map data; Update keeps calling into the singleton
            // afterwards, since it checks only that the instance exists.
            SingletonMonoBehaviour<PF_AStar>.Instance.UninitData();
        }

        #endregion
        
        
        
        
        #region 新测试代码
        Vector3 _mStart;
        private PF_AStar _aStar;
        private GridAllocator _indexPool;
        private int _counter;
        
        public IEnumerator CopyMapFiles()
        {
            // StreamingAssets is read through UnityWebRequest below because on some platforms,
            // such as Android, it lives inside the package and cannot be opened with System.IO.
            string path = Application.streamingAssetsPath;
            string targetDir = DynamicMapConst.ResRootPath;

            // 确保目标目录存在
            if (!System.IO.Directory.Exists(targetDir))
            {
                System.IO.Directory.CreateDirectory(targetDir);
                Debug.Log($"Created target directory: {targetDir}");
            }
            
            // 定义需要处理的文件列表
            string[] filePaths = new string[]
            {
                System.IO.Path.Combine(path, DynamicMapDataFileName + ".bytes"),
                System.IO.Path.Combine(path, WayPointMapName + ".bytes"),
            };
            
            // Each file is copied on its own; a failed request is logged and skipped, so one
            // missing file does not stop the other.
            foreach (string originalPath in filePaths)
            {
                // 自动提取文件名并构建目标路径
                string fileName = System.IO.Path.GetFileName(originalPath);
                string targetPath = System.IO.Path.Combine(targetDir, fileName);
                
                Debug.Log($"Copying: {originalPath} -> {targetPath}");
                
                // 使用UnityWebRequest读取文件
                UnityWebRequest webRequest = UnityWebRequest.Get(originalPath);
                yield return webRequest.SendWebRequest();
                // Extra guard after the yield; it only spins if the request still reports not
                // done.
                while (!webRequest.isDone)
                {
                    yield return null;
                }
                
                if (webRequest.result != UnityWebRequest.Result.Success)
                {
                    Debug.LogError($"Failed to copy {originalPath}: {webRequest.error}");
                    continue;
                }
                
                // 获取文件数据并写出
                byte[] fileData = webRequest.downloadHandler.data;
                // Overwrites any existing file of the same name in the target directory.
                System.IO.File.WriteAllBytes(targetPath, fileData);
                Debug.Log($"Successfully copied: {fileName}");
            }
            
            Debug.Log("All assets copied successfully!");
        }
        #endregion
    }
}
