/*
 * One slot in a SpriteTable row. It holds its layout settings and the per-number state that
 * SpriteTable writes: digit, width and active flag. Init finds the UISprite and the optional
 * AutoNguiSpriteAnim on targetTransform, or on itself when that is unset, only once. Every Init
 * call then hides the object.
 */
using UnityEngine;

public class SpriteTableItem : MonoBehaviour {
	
	public enum ItemType {
		Number,
		Comma,
		Icon,
		None,
	};
	
	public ItemType Type = ItemType.Number;
	/// <summary>
	/// With a fixed margin, layout uses RightMargin before the item and LeftMargin after it instead
	/// of half its width.
	/// </summary>
	public bool FixedMargin = false;
	public float LeftMargin = 0;
	public float RightMargin = 0;
	
	private bool m_isAnimation;
	/// <summary>
	/// This is true only when Init found an AutoNguiSpriteAnim.
	/// </summary>
	public bool IsAnimation{get{return m_isAnimation;}}
	
	private UISprite spriteImage;
	public UISprite SpriteImage{
		get{
			return spriteImage;
		} 
		set{
			spriteImage = value;
		}
	}
	
	private AutoNguiSpriteAnim spriteAnim;
	public AutoNguiSpriteAnim SpriteAnim{
		get{
			return spriteAnim;
		} 
		set{
			spriteAnim = value;
		}
	}
	
	
	private bool m_isActive = false;
	public bool IsActive{get{return m_isActive;} set{m_isActive = value;}}
	private int m_singleDigit = 0;
	public int SingleDigit{get{return m_singleDigit;} set{m_singleDigit = value;}}
	private float m_width = 0;
	public float Width{get{return m_width;} set{m_width = value;}}
	
	public Transform targetTransform;
	
	
	private bool m_isInit = false;
	public void Init(){
		if(m_isInit == false){
			if(!targetTransform){
				targetTransform = this.transform;
			}
			spriteImage = targetTransform.GetComponent<UISprite>();
			spriteAnim = targetTransform.GetComponent<AutoNguiSpriteAnim>();
			if(spriteAnim){
				m_isAnimation = true;
			}
			
			m_isInit = true;
		}
		
		// This reset runs on every call, so Init also works as a hide.
		m_isActive = false;
		gameObject.SetActive(false);
	}
}
