using System;
using System.Collections.Generic;
using HappyEngine;
using UnityEngine;

/// <summary>
/// Base of the prefab widgets (the GM panels call it Obf_eb): the prefab is loaded once as the
/// template, copies of it are made for use, and children are bound by a key to their path in the
/// prefab.
/// </summary>
public class UIWidgetBase
{
	/// <summary>
	/// One name for every widget: a widget's constructor sets it just before its template loads.
	/// </summary>
	protected static string _mPrefabName;

	/// <summary>
	/// The loaded prefab (template).
	/// </summary>
	public GameObject Obf_Wi;

	/// <summary>
	/// The copy made from the template by Obf_WbD; null on the template itself.
	/// </summary>
	public GameObject Obf_xi;

	/// <summary>
	/// Key to hierarchy path; copies share their template's map.
	/// </summary>
	protected Dictionary<string, string> m_kChildPathMap = new Dictionary<string, string>();

	/// <summary>
	/// Loads the template and then calls back; a widget whose template is already loaded calls
	/// back at once. A failed load logs and does not call back.
	/// </summary>
	public virtual void Init(Action callback)
	{
		if (Obf_Wi != null)
		{
			callback?.Invoke();
			return;
		}
		string prefabName = _mPrefabName;
		UT_ResourceLoadManager.Instance.LoadUObjectAsync(prefabName, delegate(UnityEngine.Object assetObject)
		{
			Obf_Wi = assetObject as GameObject;
			if (Obf_Wi == null)
			{
				GS_Debug.LogError($"{prefabName} load failed");
				return;
			}
			callback?.Invoke();
		});
	}

	protected void _bindComponenet<T>(string key, string path) where T : Component
	{
		m_kChildPathMap[key] = path;
	}

	/// <summary>
	/// The component on the bound child of the copy, or of the template when there is no copy;
	/// null when the key, the child or the component is missing.
	/// </summary>
	protected T _getComponent<T>(string key) where T : Component
	{
		GameObject root = Obf_xi ? Obf_xi : Obf_Wi;
		if (root == null || !m_kChildPathMap.TryGetValue(key, out string path))
		{
			return null;
		}
		Transform child = root.transform.Find(path);
		if (child == null)
		{
			GS_Debug.LogError($"{root.name} has no {path}");
			return null;
		}
		return child.GetComponent<T>();
	}

	/// <summary>
	/// A new widget of type T over a copy of the template under parent, shown or hidden as asked.
	/// </summary>
	public T Obf_WbD<T>(Transform parent, bool active) where T : UIWidgetBase, new()
	{
		if (Obf_Wi == null)
		{
			return null;
		}
		T widget = new T();
		widget.Obf_Wi = Obf_Wi;
		widget.m_kChildPathMap = m_kChildPathMap;
		widget.Obf_xi = UnityEngine.Object.Instantiate(Obf_Wi, parent, false);
		widget.Obf_xi.SetActive(active);
		return widget;
	}

	/// <summary>
	/// Switches between shown and hidden.
	/// </summary>
	public virtual void Obf_ubD(Transform parent = null)
	{
		if (Obf_xi == null)
		{
			return;
		}
		if (Obf_xi.activeSelf)
		{
			Obf_vbD();
		}
		else
		{
			Obf_UbD(parent);
		}
	}

	/// <summary>
	/// Shows the copy, under parent when one is given.
	/// </summary>
	public virtual void Obf_UbD(Transform parent = null)
	{
		if (Obf_xi == null)
		{
			return;
		}
		Obf_xi.SetActive(true);
		if (parent != null)
		{
			Obf_xi.transform.SetParent(parent, false);
		}
	}

	public virtual void Obf_vbD()
	{
		if (Obf_xi != null)
		{
			Obf_xi.SetActive(false);
		}
	}

	/// <summary>
	/// Width of the copy's rectangle; 0 without a copy.
	/// </summary>
	public virtual float Obf_VbD()
	{
		RectTransform rectTransform = Obf_xi != null ? Obf_xi.transform as RectTransform : null;
		return rectTransform != null ? rectTransform.rect.width : 0f;
	}
}
