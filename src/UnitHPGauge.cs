/*
 * HP bar drawn above a monster. SetUnitObject picks boss or normal materials and scales, makes
 * everything transparent, places the bar at the monster's top position and fills the slider.
 * ShowGauge activates the bar and targets hp/maxHp. Update fades alpha at 6 per second and slides
 * the bar toward its target over 0.1s. A non-boss bar fades out once m_showTimer passes 3s at full
 * alpha, and deactivates 3s after fading. A boss bar stays until HideGauge is called.
 */
using UnityEngine;

public class UnitHPGauge : MonoBehaviour 
{
	public UIMeshSlider slider;
	private MonsterObject m_targetUnit;
	private bool m_isActive = false;
	private bool m_isShow = false;
	private bool m_isShowAlphaAnimate = false;
	private float m_showTime = 3F;
	private float m_alphaSpeed = 6F;
	private float m_valueSpeed = 10F;
	private float m_showTimer = 0F;
	private float m_alpha = 0F;

	private float m_prevSliderValue = 0F;
	private float m_currentSliderValue = 0F;
	private float m_nextSliderValue = 0F;
	private float m_valueTimer = 0F;
	private bool m_isBoss = false;
	public GameObject bossMarkObj;
	public SpriteRenderer bossMark;
	public MeshRenderer[] sliderMeshs;
	public Transform offset;

	public enum SliderMeshType
	{
		Back,
		Basic,
		Front,
		OutOfIndex,
	}

	//몬스터의 HP 갱신
	public void SetUnitObject(MonsterObject unitObject)
	{
		m_targetUnit = unitObject;
		slider.align = UIMeshSlider.Align.Left;
		m_isBoss = unitObject.isBoss;
		m_alpha = 0F;

		for (int i = 0; i < sliderMeshs.Length; i++) 
		{
			// Index 0 is back, 1 basic and 2 front. Any further meshes keep their material but are
			// still scaled and made transparent.
			switch ((SliderMeshType)i) {
			case SliderMeshType.Back:
				sliderMeshs[i].material = ResourcesManager.LoadAsset<Material> (string.Format ("HPGauge/hpGauge_{0}_back", m_isBoss ? "boss" : "monster"));
				break;
			case SliderMeshType.Basic:
				sliderMeshs[i].material = ResourcesManager.LoadAsset<Material> (string.Format ("HPGauge/hpGauge_{0}", m_isBoss ? "boss" : "monster"));
				break;
			case SliderMeshType.Front:
				sliderMeshs[i].material = ResourcesManager.LoadAsset<Material> (string.Format ("HPGauge/hpGauge_frame_{0}", m_isBoss ? "boss" : "monster"));
				break;
			}
			if (m_isBoss) {
					sliderMeshs [i].transform.localScale = new Vector3 (0.174f, 1f, 0.022f);
				}
				else {
					sliderMeshs [i].transform.localScale = new Vector3 (0.058f, 1f, 0.012f);
				}
		
			if (bossMarkObj != null) {
					bossMarkObj.SetActive (false);
				}

				Color c = sliderMeshs [i].material.color;
				c.a = 0f;
				sliderMeshs [i].material.color = c;
			}

		offset.localPosition = unitObject.monsterData.topPosition;
		// Together with slider.Reset, this leaves the bar full at 1 for the next ShowGauge.
		m_prevSliderValue = 1F;
		slider.Reset();
	}
	
	//몬스터 HP 표시 
	public void ShowGauge()
	{
		m_isActive = true;
		// Interpolation restarts from the bar's current value, so a hit during an animation
		// continues from where the bar is. m_showTimer is not reset, so repeated hits don't extend
		// the 3s window.
		m_prevSliderValue = slider.value;
		m_currentSliderValue = slider.value;
		// Negative HP clamps to 0: with hp -20 and maxHp 100 the target is 0.
		m_nextSliderValue = Mathf.Max((float)m_targetUnit.hp / (float)m_targetUnit.maxHp,0f);
		m_valueTimer = 0F;

		if (bossMarkObj != null && m_isBoss) {
			bossMarkObj.SetActive (true);
		}
		m_isShow = true;
	}

	//몬스터 HP 비표시
	public void HideGauge()
	{
		if (bossMarkObj != null) {
			bossMarkObj.SetActive (false);
		}

		m_isShow = false;
		m_showTimer = 0F;
	}
	
	public void Hide()
	{
		m_isActive = false;
	}

	void Update()
	{
		if(m_isActive)
		{
			m_showTimer += Time.deltaTime;
			if(m_isShow)
			{
				// The equality check works because alpha is clamped to exactly 1 below.
				if(m_alpha != 1F)
				{
					m_alpha += Time.deltaTime * m_alphaSpeed;
					if(m_alpha > 1F)
					{
						m_alpha = 1F;
					}

					for (int i = 0; i < sliderMeshs.Length; i++) {
						Color c = sliderMeshs [i].material.color;
						c.a = m_alpha;
						sliderMeshs [i].material.color = c;
					}

					if (bossMarkObj != null && bossMarkObj.activeSelf) {
						Color c = bossMark.material.color;
						c.a = m_alpha;
						bossMark.material.color = c;
					}
				}
				else if(!m_isBoss && m_showTimer > m_showTime)
				{
					m_isShow = false;
					m_showTimer = 0F;
				}
			}
			else
			{
				if(m_alpha != 0F)
				{
					m_alpha -= Time.deltaTime * m_alphaSpeed;
					if(m_alpha < 0F)
					{
						m_alpha=0F;
					}


					for (int i = 0; i < sliderMeshs.Length; i++) {
						Color c = sliderMeshs [i].material.color;
						c.a = m_alpha;
						sliderMeshs [i].material.color = c;
					}

					if (bossMarkObj != null && bossMarkObj.activeSelf) {
						Color c = bossMark.material.color;
						c.a = m_alpha;
						bossMark.material.color = c;
					}
				}
				else if(m_showTimer > m_showTime)
				{
					m_showTimer = 0F;
					Hide();
				}
			}

			//밸류 갱신
			if(m_currentSliderValue != m_nextSliderValue)
			{
				// m_valueTimer rises by 10 per second. Going from 1 to 0.6, after 0.05s the timer
				// is 0.5 and the bar shows 0.8. At a timer of 1, Lerp returns the target exactly,
				// which ends the loop.
				m_valueTimer += Time.deltaTime * m_valueSpeed;
				if(m_valueTimer > 1F)
				{
					m_valueTimer = 1F;
				}

				m_currentSliderValue = Mathf.Lerp(m_prevSliderValue,m_nextSliderValue,m_valueTimer);
				slider.SetValue(m_currentSliderValue);
			}
			
		}
	}
}
