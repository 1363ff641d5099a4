/*
 * Loops a RawImage through a list of textures at a fixed interval, with the same timer and wrap
 * steps as UI_CursorAttach but without following the pointer, and sets a text label. The texture
 * count is cached in Awake. Looping runs only after SetupCursorTexture has seen two or more
 * textures; with one texture it shows that texture once.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class UI_CursorNode : MonoBehaviour
{
	public RawImage m_kCursorImage;
	public TextMeshPro m_kCursorText;

	public List<Texture2D> m_kCursorTextures = new List<Texture2D>();
	public float m_fDuration = 0.1f;

	bool  m_bNeedShock;
	float m_fTimeAccu;
	int  m_iCursorCount;
	int  m_iCurrentCursorIndex;


	void Awake()
	{
		m_iCursorCount = m_kCursorTextures.Count;
	}

	void Update()
	{
		if(m_bNeedShock == false)
		{
			return;
		}
		if(m_fTimeAccu < m_fDuration)
		{
			m_fTimeAccu += Time.deltaTime;
		}
		else
		{
			m_kCursorImage.texture = m_kCursorTextures[m_iCurrentCursorIndex];
			m_fTimeAccu            = 0.0f;
			m_iCurrentCursorIndex += 1;
		}
		if(m_iCurrentCursorIndex >= m_iCursorCount)
		{
			m_iCurrentCursorIndex = 0;
		}
	}

	void SetupCursorTexture()
	{
		if(m_kCursorTextures.Count > 1)
		{
			m_bNeedShock = true;
		}
		else
		{
			m_bNeedShock       = false;
			m_kCursorImage.texture = m_kCursorTextures[0];
		}
	}

	public void SetContentText(string in_txt)
	{
		m_kCursorText.text = in_txt;
	}

}
