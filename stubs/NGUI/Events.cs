// NGUI replacement: clicks (UICamera.Click), buttons, toggles and UIEventListener.
using System.Collections.Generic;
using UnityEngine;

public static class UICamera
{
	// Host-facing: NGUI's click on go. An inactive object or a disabled UIButton takes no click;
	// otherwise "OnClick" goes to every component of go (UIToggle, UIEventListener...). Returns whether it was sent.
	public static bool Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled) return false;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> s_list = new List<UIToggle>();
	public int group;
	bool m_bValue;

	public bool value
	{
		get { return m_bValue; }
		set
		{
			m_bValue = value;
			if (!value || group == 0) return;
			foreach (UIToggle t in s_list.ToArray())
				if (t != this && t != null && t.group == group) t.m_bValue = false;
		}
	}

	void OnEnable() { s_list.RemoveAll(t => t == null); s_list.Add(this); }
	void OnDisable() { s_list.Remove(this); }
	void OnClick() { value = group != 0 || !m_bValue; }
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}
