/*
 * Wraps a UI prefab loaded asynchronously by asset path, plus a registry of named child components
 * found by hierarchy path. Load fills m_kSourceObject and sets m_bInitialized. AddChild does
 * nothing before that flag is set. CreateInstance clones the source and rebinds each registered
 * child against the clone. Show, Hide, ToggleShow and GetWidth act only on the instance.
 * HotSwapImageCtrl retries binding its image each frame until bound, and the atlas classes are
 * serialized data lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using HappyEngine;

/// <summary>
/// 带有行为代码的UI基类，用于组织子UI对象，避免这样的引用：
/// GameObject a;
/// a.transform.Find("child").GetComponent<Button>()
/// </summary>
public class UIWidget
{
	/// <summary>
	/// 资源路径
	/// </summary>
	public string m_sAssetPath;
	/// <summary>
	/// 源物体
	/// </summary>
	public GameObject m_kSourceObject;
	/// <summary>
	/// 实例化出来的物体
	/// </summary>
	public GameObject m_kInstanceObject;
	/// <summary>
	/// 子物体GameObject的名字到Hierarchy路径的映射列表，用于遍历子物体
	/// </summary>
	protected Dictionary<string, string> m_kChildPathMap;
	/// <summary>
	/// 子物体ComponetName到传进来的组件的映射，用于获取脚本里写好的组件，如  UIButton和UnityEngine.Button都可
	/// </summary>
	protected Dictionary<string, Component> m_kChildComponentMap;
	/// <summary>
	/// 内部状态：是否初始化过
	/// </summary>
	protected bool m_bInitialized;

	/// <summary>
	/// UI基类
	/// </summary>
	public UIWidget()
	{
		m_kChildPathMap = new Dictionary<string, string>();
		m_kChildComponentMap = new Dictionary<string, Component>();
	}

	#region UApi对象

	/// <summary>
	/// 初始化，加载，待加载
	/// </summary>
	/// <param name="onLoaded">加载完成回调</param>
	public virtual void Load(Action onLoaded = null)
	{
		// The flag is set only inside the load callback, so calls made while a load is pending
		// start another load. Calls after completion return without invoking onLoaded.
		if (m_bInitialized)
		{
			return;
		}
		UT_ResourceLoadManager.Instance.LoadUObjectAsync(m_sAssetPath, delegate(UnityEngine.Object assetObject)
		{
			// A non-GameObject asset leaves the source null while still marking the widget
			// initialized; CreateInstance then returns null.
			m_kSourceObject = (assetObject as GameObject);
			m_bInitialized = true;
			onLoaded?.Invoke();
		});
	}

	/// <summary>
	/// 添加子对象路径到字典中
	/// </summary>
	public void AddChild(string
		name, string path, Type componentType)
	{
		if (!m_bInitialized)
		{
			return;
		}
		// The first path for a name is kept. For example, AddChild("btn","A") then
		// AddChild("btn","B") keeps "A" in the path map but stores B's component.
		if (!m_kChildPathMap.ContainsKey(name))
		{
			m_kChildPathMap[name] = path;
		}
		// Uses the live instance when there is one, otherwise the source prefab.
		Transform child = (m_kInstanceObject ? m_kInstanceObject : m_kSourceObject).transform.Find(path);
		if (child == null)
		{
			GS_Debug.LogError($"{m_sAssetPath}中不存在{path}");
			return;
		}
		Component component = child.GetComponent(componentType);
		if (component == null)
		{
			GS_Debug.LogError($"{m_sAssetPath}中的{path}没有{componentType}组件");
		}
		else
		{
			// When the lookup fails, the name stays in the path map without a component, so
			// GetChild returns null for it.
			m_kChildComponentMap[name] = component;
		}
	}

	public void AddChild<T>(string name, string path) where T : Component
	{
		AddChild(name, path, typeof(T));
	}

	/// <summary>
	/// 安全，根据名称，获取子物体的组件, 不存在时返回NULL
	/// </summary>
	/// <returns>The child.</returns>
	/// <param name="name">子类物体名称</param>
	public T GetChild<T>(string name) where T : Component
	{
		if (m_kChildComponentMap.ContainsKey(name))
		{
			// Also null when the stored component is not a T.
			return m_kChildComponentMap[name] as T;
		}
		return null;
	}

	/// <summary>
	/// 获得动态实例化的子UI对象，不必再写一次绑定代码，直接将类型和实例传进来
	/// </summary>
	public virtual UIWidget CreateInstance(Transform insArea = null)
	{
		return CreateInstance<UIWidget>(insArea);
	}

	public virtual T CreateInstance<T>(Transform insArea = null, bool bActive = false) where T : UIWidget, new()
	{
		if (!m_bInitialized)
		{
			return null;
		}
		if (!m_kSourceObject)
		{
			return null;
		}
		T created = new T();
		created.m_kSourceObject = m_kSourceObject;
		// The path map is shared by reference. Because every key is already present, the rebinding
		// loop below never changes it while iterating.
		created.m_kChildPathMap = m_kChildPathMap;
		created.m_bInitialized = true;
		T widget = created;
		// Passing false for worldPositionStays keeps the prefab's local layout under insArea.
		widget.m_kInstanceObject = UnityEngine.Object.Instantiate(widget.m_kSourceObject, insArea, false);
		foreach (KeyValuePair<string, string> item in m_kChildPathMap)
		{
			string key = item.Key;
			string value = item.Value;
			// A key whose component failed to resolve on the source is skipped; the copy binds the
			// rest.
			if (!m_kChildComponentMap.TryGetValue(key, out Component component))
			{
				continue;
			}
			// Uses the source component's runtime type, so the clone binds the same concrete
			// component class.
			widget.AddChild(key, value, component.GetType());
		}
		if (!bActive)
		{
			widget.Hide();
		}
		else
		{
			widget.Show();
		}
		return widget;
	}

	/// <summary>
	/// 激活，显示，挂载到父对象上
	/// </summary>
	/// <param name="parent"></param>
	public virtual void Show(Transform parent = null)
	{
		if (m_kInstanceObject != null)
		{
			m_kInstanceObject.SetActive(value: true);
			if (parent != null)
			{
				// SetParent here keeps the world position.
				m_kInstanceObject.transform.SetParent(parent);
			}
		}
	}

	/// <summary>
	/// 隐藏
	/// </summary>
	public virtual void Hide()
	{
		if (m_kInstanceObject != null)
		{
			m_kInstanceObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// 激活/隐藏切换
	/// </summary>
	public virtual void ToggleShow(Transform parent = null)
	{
		if (m_kInstanceObject != null)
		{
			// activeSelf ignores inactive parents, so an instance hidden only by its parent will
			// still be hidden by this call.
			if (m_kInstanceObject.activeSelf)
			{
				Hide();
			}
			else
			{
				Show(parent);
			}
		}
	}

	/// <summary>
	/// 获取实例化出来的UI宽
	/// </summary>
	public virtual float GetWidth()
	{
		if (m_kInstanceObject != null)
		{
			return m_kInstanceObject.GetComponent<RectTransform>().rect.width;
		}
		// Zero when nothing has been instantiated.
		return 0f;
	}

	#endregion
}
/// <summary>
/// 可CDN图片基类
/// </summary>
public partial class HotSwapImageCtrl : MonoBehaviour
{
	/// <summary>
	/// 自身物体名称，为空时动态获取
	/// </summary>
	[SerializeField]
	public string m_kSelfName;

	/// <summary>
	/// 枚举名称
	/// </summary>
	[SerializeField]
	public HotSwap_Res_Enum m_kImageEnum;

	/// <summary>
	/// 文件名称
	/// </summary>
	[SerializeField]
	public string m_FileName;

	/// <summary>
	/// 图片
	/// </summary>
	[SerializeField]
	public Image m_kImage;

	/// <summary>
	/// Raw图片
	/// </summary>
	[SerializeField]
	public RawImage m_kRawImage;

	/// <summary>
	/// 是否已绑定
	/// </summary>
	private bool m_bBound;

	private void Update()
	{
		// Calls Bind again every frame while m_bBound stays false, but only when not using
		// Resources and an image component exists.
		if (!AppConst.UseResources && HasImage() && !m_bBound)
		{
			Bind(UI_HotSwapAtlasAgent.Obf_aI, GetResName(), m_kImageEnum);
		}
	}

	/// <summary>
	/// 物体销毁时需要强行中断
	/// </summary>
	private void OnDestroy()
	{
		// Runs only in play mode and only when Obf_hI is set.
		if (!AppConst.UseResources && Application.isPlaying && Obf_hI != null)
		{
			Obf_hI.Obf_GcD(null);
		}
	}

	/// <summary>
	/// 是否挂有图片组件
	/// </summary>
	private bool HasImage()
	{
		// Either an Image or a RawImage is enough.
		if (!(m_kImage != null) && !(m_kRawImage != null))
		{
			return false;
		}
		return true;
	}
}
/// <summary>
/// UI界面图片数据列表
/// </summary>
public class UI_LinkAtlasList : ScriptableObject
{
	[Header("UI和图集关联数据")]
	public List<UI_LinkAtlasData> m_kLinkAtlasDatas;

	[Header("运行时才需要加载的图集")]
	public List<string> m_kRuntimeAtlas;

	[Header("单图的图片名称列表")]
	public List<string> m_kOneSpriteNames;
}
/// <summary>
/// UI界面图片数据
/// </summary>
[Serializable]
public class UI_LinkAtlasData
{
	/// <summary>
	/// One UI prefab name and the atlas names linked to it.
	/// </summary>
	public string m_sUIPrefabName;

	public List<string> m_kLinkAtlas;
}
