/*
 * Shows a fill fraction by cropping a UITexture horizontally. The value sets the UV width and the
 * x scale, and the image is shifted so the filled part stays at the left or right edge. Values set
 * before Start are stored and drawn when init runs.
 */
using UnityEngine;

public class UITextureSlider : MonoBehaviour {

	public enum Align{
		Left = 0,
		Right = 1,
	}

	public UITexture SliderImg;

	public Align align = Align.Left;

	private float m_value = 1f;

	private Rect uvRect = new Rect(0, 0, 1, 1);

	private Vector3 m_sliderImgPosition = Vector3.zero;


	private float m_size;
	private Vector3 m_scale;

	private bool m_isInit = false;

	private Transform sliderImgTransform;

	//0 ~ 1
	public void SetValue(float v){
		// The comparison uses the raw value before clamping, so 1.5 is stored as 1.
		if(m_value != v){
			m_value = Mathf.Clamp01(v);
			ReDraw();
		}
	}

	public float GetValue(){
		return m_value;
	}

	void Start () {
		init();
	}

	private void init(){
		if(m_isInit == false){
			m_isInit = true;

			m_size = SliderImg.width;
			m_scale = Vector3.one;

			sliderImgTransform = SliderImg.transform;
			m_sliderImgPosition = sliderImgTransform.localPosition;
			ReDraw();
		}
	}

	private void ReDraw(){
		if(m_isInit == false){
			return;
		}

		m_value = Mathf.Clamp(m_value, 0, 1f);

		// A value of exactly 0.5 is drawn as 0.51.
		if(m_value == 0.5f){
			m_value = 0.51f;
		}

		switch (align) {
		case Align.Left:
			uvRect.x = 0f;
			uvRect.width = m_value;
			m_scale.x = m_value;
			// With width 200 and value 0.25, x becomes ceil(-75) = -75. This replaces the original
			// x, keeping only its y and z.
			m_sliderImgPosition.x = Mathf.CeilToInt(m_size * (m_value - 1f) / 2f);
			break;
		case Align.Right:
			// For Right alignment, the UV window starts at -value. For width 200 and value 0.25, x
			// becomes floor(75) = 75.
			uvRect.x = -m_value;
			uvRect.width = m_value;
			m_scale.x = m_value;
			m_sliderImgPosition.x = Mathf.FloorToInt(-m_size * (m_value - 1f) / 2f);
			break;
		}

		SliderImg.uvRect = uvRect;
		sliderImgTransform.localPosition = m_sliderImgPosition;
		sliderImgTransform.localScale = m_scale;
	}
}
