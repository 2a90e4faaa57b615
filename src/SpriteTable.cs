/*
 * Lays out a row of SpriteTableItem children to draw an integer with digit sprites and optional
 * icons. Items are placed leftwards from this object's origin, and the object itself is then
 * shifted according to the alignment. SetNumber chooses each digit sprite and computes positions
 * at once, but records visibility only in IsActive. Update later applies that visibility to the
 * GameObjects and can start a scoring pass that stops each digit's animation in turn. During
 * scoring, positions are recomputed every frame. ShowIcon runs the same layout on icon items and
 * applies visibility immediately.
 */
using UnityEngine;
using System.Collections.Generic;


public class SpriteTable : MonoBehaviour {
	
	public enum Align {
		Left,
		Right,
		Center,
	}

	/// <summary>
	/// List order is right-to-left, so the first Number item gets the ones digit, the next the
	/// tens, and so on.
	/// </summary>
	public List<SpriteTableItem> spriteItemArray= new List<SpriteTableItem>();
	/// <summary>
	/// This holds the Icon-type subset of spriteItemArray, filled by _init.
	/// </summary>
	private List<SpriteTableItem> spriteIconItemArray= new List<SpriteTableItem>();

	/// <summary>
	/// A sprite name is prefix + digit + postfix, so digit 7 gives "score_num_7".
	/// </summary>
	public string strSpriteNumNamePrefix = "score_num_";
	public string strSpriteNumNamePostfix = string.Empty;
		
	public Align align = Align.Center;

	/// <summary>
	/// WidthRate scales each atlas sprite width into a layout width. xScale scales only the
	/// alignment shift applied to this object.
	/// </summary>
	public float WidthRate = 1f;
	public float xScale = 1f;

	private int m_num;
	private float m_totalWidth;


	public int Num{get{return m_num;}}
	public float TotalWidth{get{return m_totalWidth;}}

	/// <summary>
	/// m_isUpdate follows the enabled state. m_isNumberSet marks a layout that Update has yet to
	/// apply to the GameObjects.
	/// </summary>
	private bool m_isUpdate = false;
	private bool m_isNumberSet = false;


	#region Scoring
	
	private bool m_isScoring = false;
	public bool IsScoring{get{return m_isScoring;}}

	public bool IsPlayAnimation = false;
	
	/// <summary>
	/// This is the minimum time, in seconds, a digit must animate before it is allowed to stop.
	/// </summary>
	private float m_scoringTime = 0.4f;
	private float m_scoringTimer = 0;
	private int m_scoringIndex = 0;
	
	#endregion

	#region Unity
	private bool m_isInited = false;
	
	/// <summary>
	/// This is captured once, and every alignment shift is measured from it, so repeated calls do
	/// not accumulate.
	/// </summary>
	private Vector3 defaultLocalPosition = Vector3.zero;
	
	public void Awake(){
		if(m_isInited == false){
			_init();
		}
	}
	
	private void _init(){
		for(int i = 0 ; i < spriteItemArray.Count ; i++){
			// Init hides each item and clears its IsActive.
			spriteItemArray[i].Init();
			
			if(spriteItemArray[i].Type == SpriteTableItem.ItemType.Icon){
				spriteIconItemArray.Add(spriteItemArray[i]);
			}
		}
		defaultLocalPosition = transform.localPosition;
		m_isInited = true;
	}
	
	public void ShowIcon(int n){
		
		if(m_isInited == false){
			_init();
		}

		// n is the count of icons to show, from 0 to the icon count. With 0, all icons are hidden
		// and the width is 0.
		if(n < 0 || n > spriteIconItemArray.Count){
			return;
		}
		
		//icon off
		for(int i = 0 ; i < spriteIconItemArray.Count ; i++){
			spriteIconItemArray[i].IsActive = false;
			spriteIconItemArray[i].gameObject.SetActive(false);
		}
		
		m_totalWidth = 0;
		
		float posX = 0;
		SpriteTableItem lastItem = null;
		float lastItemWidth = 0;
		
		//다시 true
		for(int i = n - 1 ; i >= 0 ; i--){
			spriteIconItemArray[i].Width = spriteIconItemArray[i].SpriteImage.GetAtlasSprite().width * this.WidthRate;
			spriteIconItemArray[i].IsActive = true;
			spriteIconItemArray[i].gameObject.SetActive(true);
			
			if(spriteIconItemArray[i].FixedMargin == false){
				// For widths 20 then 30 without fixed margins, the first center is at -10, the
				// second at -35, and posX ends at 50.
				posX += spriteIconItemArray[i].Width/2f;
			} else {
				posX += spriteIconItemArray[i].RightMargin;
			}
			
			spriteIconItemArray[i].transform.localPosition = new Vector3(-posX, spriteIconItemArray[i].transform.localPosition.y, spriteIconItemArray[i].transform.localPosition.z);
			
			if(spriteIconItemArray[i].FixedMargin == false){
				posX += spriteIconItemArray[i].Width/2f;
			} else {
				posX += spriteIconItemArray[i].LeftMargin;
			}
			
			lastItem = spriteIconItemArray[i];
			
			if(lastItemWidth == 0){
				lastItemWidth = spriteIconItemArray[i].Width;
			}
		}
		
		if(lastItem != null && lastItem.FixedMargin == true){
			// With a fixed margin, the trailing left margin is removed and half of the last item's
			// width is added back.
			m_totalWidth = posX - lastItem.LeftMargin + (lastItem.Width/2f);
		} else {
			m_totalWidth = posX;
		}
		
		float offsetX = 0f;
		// lastItemWidth holds the first placed, rightmost item's width. Right alignment puts that
		// item's center at the default x, Center centers the whole row, and Left puts the leftmost
		// item's center there. For widths 20 and 30, the shifts are 10, 25 and 35, each times
		// xScale.
		switch (align) {
		case Align.Right:
			offsetX = lastItemWidth/2f;
			this.transform.localPosition = new Vector3(offsetX * xScale + defaultLocalPosition.x , this.transform.localPosition.y, this.transform.localPosition.z);
			break;
		case Align.Center:
			this.transform.localPosition = new Vector3(m_totalWidth/2f * xScale + defaultLocalPosition.x, this.transform.localPosition.y, this.transform.localPosition.z);
			break;
		case Align.Left:
			offsetX = (lastItem != null) ? lastItem.Width/2f : 0f;
			this.transform.localPosition = new Vector3((m_totalWidth - offsetX) * xScale + defaultLocalPosition.x , this.transform.localPosition.y, this.transform.localPosition.z);
			break;
		default: break;
		}
	}
	
	public void SetNumber(int n){
		
		if(m_isInited == false){
			_init();
		}
		
		m_num = n;
		
		// A negative value is stored in m_num, but the display is left unchanged.
		if(m_num < 0){
			return;
		}
		
		m_isNumberSet = true;
		
		//숫자 off
		for(int i = 0 ; i < spriteItemArray.Count ; i++){
			spriteItemArray[i].IsActive = false;
		}
		
		m_totalWidth = 0;

		float posX = 0;
		SpriteTableItem lastItem = null;
		float lastItemWidth = 0;
		bool isZero = false;
		
		//다시 true
		for(int i = 0 ; i < spriteItemArray.Count ; i++){
			// Once the remaining quotient reaches zero, later Number and Comma items stay
			// inactive, so no leading zeros appear. For 305, the items show 5, 0, then any comma,
			// then 3. For 0, a single "0" is shown.
			if(isZero && spriteItemArray[i].Type != SpriteTableItem.ItemType.Icon){
				continue;
			}
			
			if(spriteItemArray[i].Type == SpriteTableItem.ItemType.Number){
				spriteItemArray[i].SingleDigit = n%10;
				n = Mathf.FloorToInt(n/10);

				if(n <= 0){
					isZero = true;
				}
				
				spriteItemArray[i].SpriteImage.spriteName = strSpriteNumNamePrefix + spriteItemArray[i].SingleDigit + strSpriteNumNamePostfix;
				
				// The sprite is resized to its atlas size before its width is read below.
				spriteItemArray[i].SpriteImage.MakePixelPerfect();
			}
			
			spriteItemArray[i].Width = spriteItemArray[i].SpriteImage.GetAtlasSprite().width * this.WidthRate;
			spriteItemArray[i].IsActive = true;
			
			if(spriteItemArray[i].FixedMargin == false){
				posX += spriteItemArray[i].Width/2f;
			} else {
				posX += spriteItemArray[i].RightMargin;
			}
			
			spriteItemArray[i].transform.localPosition = new Vector3(-posX, spriteItemArray[i].transform.localPosition.y, spriteItemArray[i].transform.localPosition.z);
			
			if(spriteItemArray[i].FixedMargin == false){
				posX += spriteItemArray[i].Width/2f;
			} else {
				posX += spriteItemArray[i].LeftMargin;
			}
			
			lastItem = spriteItemArray[i];
			
			if(lastItemWidth == 0){
				lastItemWidth = spriteItemArray[i].Width;
			}
		}

		
		if(lastItem != null && lastItem.FixedMargin == true){
			m_totalWidth = posX - lastItem.LeftMargin + (lastItem.Width/2f);
		} else {
			m_totalWidth = posX;
		}

		float offsetX = 0f;
		switch (align) {
		case Align.Right:
			offsetX = lastItemWidth/2f;
			this.transform.localPosition = new Vector3(offsetX * xScale + defaultLocalPosition.x , this.transform.localPosition.y, this.transform.localPosition.z);
			break;
		case Align.Center:
			this.transform.localPosition = new Vector3(m_totalWidth/2f * xScale + defaultLocalPosition.x, this.transform.localPosition.y, this.transform.localPosition.z);
			break;
		case Align.Left:
			offsetX = lastItem.Width/2f;
			this.transform.localPosition = new Vector3((m_totalWidth - offsetX) * xScale + defaultLocalPosition.x , this.transform.localPosition.y, this.transform.localPosition.z);
			break;
		default: break;
		}
	}
	
	public void OnEnable(){
		m_isUpdate = true;
	}
	public void OnDisable(){
		m_isUpdate = false;
	}
	
	public void Update(){
		
		if(m_isInited == false){
			return;
		}
		
		_UpdateNumberListActive();
		
		_UpdateScoring();
		
		_UpdateNumPosition();
	}
	#endregion
	
	
	
	#region Update
	private void _UpdateNumberListActive(){
		// Pending visibility is applied only while the component is enabled. A number set while it
		// is disabled is applied after OnEnable.
		if(m_isUpdate == true && m_isNumberSet == true){
			for(int i = 0 ; i < spriteItemArray.Count ; i++){
				if(spriteItemArray[i].IsActive == true){
					spriteItemArray[i].gameObject.SetActive(true);
				} else {
					spriteItemArray[i].gameObject.SetActive(false);
				}
				
				if(IsPlayAnimation && spriteItemArray[i].IsAnimation){
					spriteItemArray[i].SpriteAnim.currentIndex = spriteItemArray[i].SingleDigit;
				}
			}
			
			m_isNumberSet = false;
			
			// Each new number restarts scoring from the rightmost item.
			if(IsPlayAnimation == true){
				m_isScoring = true;
				m_scoringIndex = 0;
			}
		}
	}
	
	private void _UpdateScoring(){
		if(m_isScoring == true && IsPlayAnimation == true){
			if(m_scoringIndex < spriteItemArray.Count){
				if(spriteItemArray[m_scoringIndex].IsActive == true && spriteItemArray[m_scoringIndex].IsAnimation == true){
					m_scoringTimer += Time.deltaTime;
					
					if(m_scoringTimer > m_scoringTime){
						
						// An item stops only after the time limit has passed and its animation
						// frame equals its digit. Inactive or non-animated items are skipped at
						// once.
						if(spriteItemArray[m_scoringIndex].SpriteAnim.currentIndex == spriteItemArray[m_scoringIndex].SingleDigit){
							spriteItemArray[m_scoringIndex].SpriteAnim.Stop();
							
							m_scoringIndex++;
							m_scoringTimer = 0;
						}
					}
				}else {
					m_scoringIndex++;
				}
			} else {
				m_isScoring = false;
			}
		}
	}
	
	private void _UpdateNumPosition(){
		// While scoring, items are re-placed each frame from their current sprite widths, without
		// reapplying the alignment shift.
		if(m_isScoring == true){
			float posX = 0;
			for(int i = 0 ; i < spriteItemArray.Count ; i++){
				if(spriteItemArray[i].IsActive == true){
					spriteItemArray[i].Width = spriteItemArray[i].SpriteImage.GetAtlasSprite().width * this.WidthRate;
					
					if(spriteItemArray[i].FixedMargin == false){
						posX += spriteItemArray[i].Width/2f;
					} else {
						posX += spriteItemArray[i].RightMargin;
					}
					
					spriteItemArray[i].transform.localPosition = new Vector3(-posX, spriteItemArray[i].transform.localPosition.y, spriteItemArray[i].transform.localPosition.z);
					
					if(spriteItemArray[i].FixedMargin == false){
						posX += spriteItemArray[i].Width/2f;
					} else {
						posX += spriteItemArray[i].LeftMargin;
					}
				}
			}
		}
	}
	#endregion
}
