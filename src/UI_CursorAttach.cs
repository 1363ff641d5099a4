/*
 * Moves a singleton UI node to the pointer every frame while LC_CursorManager reports its cursor
 * hidden, and can loop that node's image through a list of textures. Init caches the texture count
 * once and guards against running twice. SetupCursorTexture must then turn looping on before
 * Update cycles images, and textures added after Init are not counted.
 */
using System;
using System.Collections.Generic;
using HappyEngine.Base;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[LuaWhiteList]
public class UI_CursorAttach : SingletonMonoBehaviour<UI_CursorAttach>
{
	public RectTransform m_kAttachCursorNodeTrans;
	public RawImage      m_kCursorImage;
	public TMP_Text       m_kCursorText;
	
	public List<Texture2D> m_kCursorTextures = new List<Texture2D>();
	public float m_fDuration = 0.1f;
	
	private bool      m_bHasInit = false;
	private bool      m_bNeedShock;
	private float     m_fTimeAccu;
	private int       m_iCursorCount;
	private int       m_iCurrentCursorIndex;

	[LuaExportWhiteList]
	public override void Init()
	{
		base.Init();
		if(m_bHasInit)
		{
			return;
		}
		m_bHasInit    = true;
		// Cached only here; Update wraps the frame index against this value, not the live list
		// count.
		m_iCursorCount = m_kCursorTextures.Count;
	}

	private void Awake()
	{
		this.Init();
	}

	private void Update()
	{
		if(Singleton<LC_CursorManager>.Instance.m_bHidden)
		{
			// On mobile the position held by MyInput is used as is; elsewhere the mouse position
			// is read instead.
			m_kAttachCursorNodeTrans.position = GetWorldPosiByScreenOrUIPosi(MyInput.Mo_v2fPosition, MyInput.Mo_bIsMobile);
			if(m_bNeedShock == false)
			{
				return;
			}
			// A frame that swaps the texture adds no time: with 0.1s duration and 0.05s frames the
			// timer reads 0.05, then 0.1, and the third frame swaps and resets.
			if(m_fTimeAccu < m_fDuration)
			{
				m_fTimeAccu += Time.deltaTime;
			}
			else
			{
				m_kCursorImage.texture = m_kCursorTextures[m_iCurrentCursorIndex];
				m_fTimeAccu  = 0.0f;
				m_iCurrentCursorIndex += 1;
			}
			// After the last texture (index count-1) the index reaches count and wraps to 0.
			if(m_iCurrentCursorIndex >= m_iCursorCount)
			{
				m_iCurrentCursorIndex = 0;
			}
		}
	}

	public void SetupCursorTexture()
	{
		if(m_kCursorTextures.Count > 1)
		{
			m_bNeedShock = true;
		}
		else
		{
			m_bNeedShock              = false;
			m_kCursorImage.texture = m_kCursorTextures[0];
		}
	}
	[LuaExportWhiteList]
	public void SetContentText(string in_txt)
	{
		m_kCursorText.text = in_txt;
	}

	/// <summary>
	/// 取鼠标的屏幕坐标或传入的界面坐标
	/// </summary>
	/// <param name="vInput">界面坐标</param>
	/// <param name="bISUI">true:界面坐标 false:屏幕坐标</param>
	/// <returns>光标位置</returns>
	[LuaExportWhiteList]
	public Vector2 GetWorldPosiByScreenOrUIPosi(Vector2 vInput, bool bISUI)
	{
		if(!bISUI)
		{
			return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}

		return new Vector2(vInput.x, vInput.y);
	}
}
