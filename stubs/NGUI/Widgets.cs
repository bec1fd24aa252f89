// NGUI replacement: the widgets the game's scripts use, keeping their state (text, sprite, color, depth, size, texture).
using UnityEngine;

public class UIFont : Object { }

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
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
	float m_fValue = 1f;
	public float value { get { return m_fValue; } set { m_fValue = Mathf.Clamp01(value); } }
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
