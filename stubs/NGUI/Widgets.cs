// NGUI replacement: the widgets the game's scripts use, keeping their state (text, sprite, color, depth, size, texture).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIFont : Object { }

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int height = 100;
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont bitmapFont;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIProgressBar : MonoBehaviour
{
	// Wired by the scene (the host), as the inspector would: runs when value changes (e.g. Panel_Option.SensorSliderEvent).
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float m_fValue = 1f;

	public float value
	{
		get { return m_fValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == m_fValue) return;
			m_fValue = v;
			foreach (EventDelegate d in onChange.ToArray()) d.Execute();
		}
	}
}

// A scene-wired call (target and method name), copied and remapped by Instantiate like the scene's own.
[System.Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (target == null) return;
		MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method != null) method.Invoke(target, null);
	}
}

public class UISlider : UIProgressBar { }

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine;
	public bool repositionNow;

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			int line = maxPerLine > 0 ? i / maxPerLine : i, cell = maxPerLine > 0 ? i % maxPerLine : 0;
			child.localPosition = new Vector3(cell * cellWidth, -line * cellHeight, child.localPosition.z);
			i++;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public float scrollStep = 100f;
	Vector3 m_vStart;
	bool m_bStart;

	void Awake() { m_vStart = transform.localPosition; m_bStart = true; }

	public void Scroll(float delta)
	{
		if (!m_bStart) Awake();
		transform.localPosition -= new Vector3(delta * scrollStep, 0f, 0f);
	}

	public void ResetPosition()
	{
		if (m_bStart) transform.localPosition = m_vStart;
	}
}
