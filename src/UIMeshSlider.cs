/*
 * Shows a fill fraction by shifting a mesh's texture offset and local x position. The mesh's
 * starting localScale is taken as full width. SetValue redraws only when the value changes.
 */
using UnityEngine;

public class UIMeshSlider : MonoBehaviour 
{
	private float m_value = 1F;
	public float value{get{return m_value;}}
	private Vector3 m_size;
	private bool m_isInit = false;

	public void SetValue(float v)
	{
		if(m_value != v)
		{
			m_value = v;
			ReDraw();
		}
	}

	public MeshRenderer SliderImg;

	public Align align = Align.Left;
	public enum Align
	{
		Left,
		Right,
	}

	void Awake()
	{
		init();
	}

	private void init()
	{
		if(!m_isInit)
		{
			m_isInit = true;
			m_value = 1F;
			m_size = SliderImg.transform.localScale;
			ReDraw();
		}
	}

	public void Reset()
	{
		m_value = 1F;
		// The scale is read again here, so this must be called while the mesh is at its full-width
		// scale.
		m_size = SliderImg.transform.localScale;
		ReDraw();
	}

	private void ReDraw()
	{
		// The value is clamped before drawing. Left alignment at 0.75 gives pos = -0.25: texture
		// offset x is -0.25 and local x is scale.x × 10 × -0.25. Right alignment gives +0.25 for
		// both.
		m_value = Mathf.Clamp(m_value, 0, 1);

		float pos = (1F - m_value);

		switch (align) 
		{
		case Align.Left:
			pos *= -1F;
			SliderImg.material.mainTextureOffset = new Vector2(pos, 0);
			SliderImg.transform.localPosition = new Vector3(m_size.x * 10F * pos,SliderImg.transform.localPosition.y,SliderImg.transform.localPosition.z);
			break;
		case Align.Right:
			SliderImg.material.mainTextureOffset = new Vector2(pos, 0);
			SliderImg.transform.localPosition = new Vector3(m_size.x * 10F * pos,SliderImg.transform.localPosition.y,SliderImg.transform.localPosition.z);			
			break;
		}
	}
}
