/*
 * Turns a single touch or mouse press into a moving aim marker and, on release, a player attack.
 * Awake fits the in-game camera viewport to the ManualWidth by ManualHeight aspect. Between
 * StartCameraman and EndCameraman, Update reads input into m_currentTouchInfo and hands it to
 * _ComputeInput. _ComputeInput tracks the aim position while the press lasts and, on release,
 * casts at that spot to choose a monster for ObjectManager's player. _UpdateAnimPosition then
 * eases cachedAnimTransform toward the aim. The last instance to wake is published through
 * Instance and cleared on destroy.
 */
using UnityEngine;
using System.Collections;
using SA.Common.Pattern;

public class AnimController : MonoBehaviour {
	
	/// <summary>
	/// World-space bounds that _ComputeInput clamps the aim position to.
	/// </summary>
	public Rect animArea;
	
	/// <summary>
	/// Set in Awake and nulled in OnDestroy, so Instance is null before the first Awake and after
	/// destruction.
	/// </summary>
	static AnimController s_instance;
	public static AnimController Instance
	{
		get {return s_instance;}
	}
	
	public tk2dCamera ingameCamera;
	public Camera uiCamera;
    
	public Transform cachedAnimTransform;
    
    /// <summary>
    /// Shared by the input readers and _ComputeInput; the code treats visited as meaning a press is
    /// being tracked.
    /// </summary>
    CustomTouchInfo m_currentTouchInfo = new CustomTouchInfo();
    public CustomTouchInfo currentTouchInfo { get{ return m_currentTouchInfo; } }
	
	public float m_moveSpeed = 10.0f;
    
	/// <summary>
	/// Target the marker moves toward; z is copied from the marker, so only x and y give it
	/// distance.
	/// </summary>
	Vector3 m_animPosition = Vector3.zero;
	
	bool m_isStart = false;
	
	int m_objectLayer;
	
	public Transform gamebg;
	
	public float ManualWidth = 740f;
	public float ManualHeight = 1136f;
	
	/// <summary>
	/// Default hit with a null collider, handed out when a cast misses.
	/// </summary>
	RaycastHit2D mEmpty = new RaycastHit2D();
	
	
	void Awake()
	{
		s_instance = this;
		float x = 0.0f;
		float y = 0.0f;
		float width = 1.0f;
		float height = 1.0f;
		
		
		// Narrower screens keep full width and shrink the height, e.g. 1080x1920 gives
		// 1080*(1136/740)/1920 ≈ 0.864, so height 0.864 and y 0.068. Wider screens shrink the
		// width instead.
		if(((float)Screen.width/(float)Screen.height) < ManualWidth/ManualHeight)
		{
            float newHeight = Screen.width * (ManualHeight / ManualWidth);
            newHeight = newHeight / Screen.height;
            // Rounds the fraction to three decimals.
            newHeight = Mathf.RoundToInt(newHeight * 1000f) / 1000f;
            height = newHeight;
			y = (1f - height) / 2f;
		}
		else {
            float newWidth = Screen.height * (ManualWidth / ManualHeight);
            newWidth = newWidth / Screen.width;
            newWidth = Mathf.RoundToInt(newWidth * 1000f) / 1000f;
            width = newWidth;
			x = (1f - width) / 2f;
		}
		
		ingameCamera.CameraSettings.rect = new Rect(x, y, width, height);
	}
	
	void OnDestroy()
	{
		s_instance = null;
	}
	
	void Start() {
		init();
	}
	
	public void init()
	{
        // Also drops any press in progress and hides the marker when called again after Start.
        m_currentTouchInfo.Reset();
		cachedAnimTransform.gameObject.SetActive(false);//초기화 시, 갠츠비움
		m_animPosition = Vector3.zero;
		
		// Raycast2D and BoxCast shift the layer index into a bit mask.
		m_objectLayer = LayerMask.NameToLayer("Object");
	}
	
	public void SetBackColor(Color color)
	{
		// Needs a Camera on this same GameObject.
		GetComponent<Camera>().backgroundColor = color;
	}
	
	public void StartCameraman()
	{
		// Guarded so a repeated start doesn't reset the aim mid-session.
		if(m_isStart == true)
			return;
		
		m_isStart = true;
		m_animPosition = Vector3.zero;
	}
	
	public void EndCameraman()
	{
		if(m_isStart == false)
			return;
		
		m_isStart = false;
        m_currentTouchInfo.Reset();
		cachedAnimTransform.gameObject.SetActive(false);
	}
	
	
	public bool Raycast2D(Vector2 touchPosition, out RaycastHit2D hit)
	{
		Camera camera = ingameCamera.ScreenCamera;
		// Casts a 2-unit ray through ScreenCamera against the Object layer only; a null camera or
		// a miss returns false with mEmpty.
		int layerMask = 1 << m_objectLayer;
		
		if( camera != null )
		{
			Ray ray = camera.ScreenPointToRay(touchPosition);
			hit = Physics2D.Raycast(ray.origin, ray.direction, 2.0f, layerMask);
			if( hit.collider != null )
				return true;
		}
		
		hit = mEmpty;
		return false;
	}
	
	public bool BoxCast(Vector2 touchPosition, out RaycastHit2D hit)
	{
		Camera camera = ingameCamera.ScreenCamera;
		int layerMask = 1 << m_objectLayer;
		
		if( camera != null )
		{
			Ray ray = camera.ScreenPointToRay(touchPosition);
			// Fallback: a 0.7x0.7 box swept up to 10 units, so a near miss of the thin ray can
			// still hit.
			hit = Physics2D.BoxCast(ray.origin, new Vector2(0.7f, 0.7f), 0f, ray.direction, 10f, layerMask);
			if( hit.collider != null )
				return true;
		}
		
		hit = mEmpty;
		return false;
	}
	
	/// <summary>
	/// Returns false when the point is over a non-Object collider within 1 unit of the UI camera,
	/// checking 3D then 2D, so presses on UI don't start aiming; with no uiCamera every touch
	/// counts.
	/// </summary>
	protected virtual bool _AvailableTouch(Vector2 touchPosition)
	{
		if( uiCamera == null )
			return true;
		
		//NGUI와 충돌 방지 (UI Layer 레이어에서 처리한다.)
		Ray ray = uiCamera.ScreenPointToRay(touchPosition);
		RaycastHit hit;
		// -1 has all bits set, so subtracting the Object bit leaves every other layer.
		int mask = (-1) - (1<<LayerMask.NameToLayer("Object"));
		float distance = 1f;
		if (Physics.Raycast( ray, out hit, distance, mask ))
			return false;
		
		if (Physics2D.Raycast(ray.origin, ray.direction, distance, mask))
			return false;
		return true;
	}
    
    void _CheckMultiInput()
    {
        if(Input.touchCount > 0) {
            // Only the first touch is read.
            Touch touch = Input.touches[0];
			
            // Keeps following the tracked finger; another touch is taken only when nothing is
            // tracked, it has just begun and it isn't over UI.
            if(m_currentTouchInfo.fingerId == touch.fingerId){
                m_currentTouchInfo.Set(touch);
            } else if(!m_currentTouchInfo.visited && touch.phase == TouchPhase.Began && _AvailableTouch(touch.position)) {
                m_currentTouchInfo.Set(touch);
            }
        }
    }
    
    void _CheckInput_UnityEditor()
    {
        bool buttonActive = Input.GetMouseButton(0);
        Vector2 mousePos = Input.mousePosition;
        
        // Mouse stands in for touch: a press gives Began once, holding gives Stationary, and
        // release gives Canceled, which _ComputeInput handles like Ended.
        if(!m_currentTouchInfo.visited) {
            if(buttonActive && _AvailableTouch(mousePos))  {
                m_currentTouchInfo.DebugSet(TouchPhase.Began, mousePos);
			}
        } else {
            TouchPhase phase = TouchPhase.Stationary;
            if(!buttonActive) {
                phase = TouchPhase.Canceled;
			}
            m_currentTouchInfo.DebugSet(phase, mousePos);
        }
    }
    
    void _ComputeInput()
    {
        if(m_currentTouchInfo.visited)
        {
            // On release, attack only if ObjectManager allows it; the touch is reset either way.
            if(m_currentTouchInfo.phase == TouchPhase.Ended || m_currentTouchInfo.phase == TouchPhase.Canceled) {
                if(ObjectManager.Instance.isEnableAnimController())
                {
                    RaycastHit2D hitPoint;
                        
                    MonsterObject target = null;
                    Vector3 point = Vector3.zero;
                    
                    // Thin ray first, box as fallback. If neither hits a Monster-tagged collider,
                    // target stays null and point stays zero, and Attack is still called.
                    if(Raycast2D(ingameCamera.GetComponent<Camera>().WorldToScreenPoint(m_animPosition), out hitPoint)
                        || BoxCast(ingameCamera.GetComponent<Camera>().WorldToScreenPoint(m_animPosition), out hitPoint))
                    {
                        if(hitPoint.collider.tag == "Monster") {
                            // The collider may sit on a child, so MonsterObject is searched up the
                            // parents.
                            target = hitPoint.collider.gameObject.GetComponentInParent<MonsterObject>();
                            point = hitPoint.point;
                        } else {
                            //몬스터가 아니고, 오브젝트블럭이면 "땅"이나 "하늘" 판정.
                        }
                    } else {
                        //카메라맨 영역 밖
                    }
                    
                    ObjectManager.Instance.player.Attack(target, point);
                    
                    if(cachedAnimTransform.gameObject.activeSelf) {
                        cachedAnimTransform.gameObject.SetActive(false);
                    }
                }
                
                m_currentTouchInfo.Reset();
            } else {
                // Ready is called only on the frame the marker becomes visible; the marker is
                // hidden again if control is disabled mid-press.
                if(cachedAnimTransform.gameObject.activeSelf == false && ObjectManager.Instance.isEnableAnimController()) {
                    cachedAnimTransform.gameObject.SetActive(true);
                    
                    ObjectManager.Instance.player.Ready();
                }else if(cachedAnimTransform.gameObject.activeSelf && ObjectManager.Instance.isEnableAnimController() == false) {
                    cachedAnimTransform.gameObject.SetActive(false);
                }
                
                m_animPosition = ingameCamera.GetComponent<Camera>().ScreenToWorldPoint(m_currentTouchInfo.endPos);
                m_animPosition.x = Mathf.Clamp(m_animPosition.x, animArea.xMin, animArea.xMax);
                // The aim sits one world unit above the finger, e.g. a touch at y 2.5 aims at 3.5
                // unless animArea.yMax is lower.
                m_animPosition.y = Mathf.Clamp(m_animPosition.y + 1, animArea.yMin, animArea.yMax);
                m_animPosition.z = cachedAnimTransform.position.z;
                
                // On the first frame the marker jumps to the aim; later frames are eased by
                // _UpdateAnimPosition.
                if(m_currentTouchInfo.phase == TouchPhase.Began) {
                    cachedAnimTransform.position = m_animPosition;
                }
            }
        }
	}
    
	void Update() {
        
        // Outside a session the touch is reset and the marker hidden every frame.
        if( m_isStart == true )
        {
            if( Application.isEditor )
                _CheckInput_UnityEditor();
            else
                _CheckMultiInput();
            
            _ComputeInput();
            
            _UpdateAnimPosition();
        }
        else
        {
            m_currentTouchInfo.Reset();
            cachedAnimTransform.gameObject.SetActive(false);
        }
	}
	
	
	void _UpdateAnimPosition()
	{
		if(m_animPosition != cachedAnimTransform.position)
		{
			float distance = Vector3.Distance(m_animPosition, cachedAnimTransform.position);
			if(Mathf.Abs(distance) > 0.001f) {
				// The factor is m_moveSpeed * deltaTime, so at 10 and 60 fps about a sixth of the
				// gap closes each frame. Lerp clamps it at 1, so a long frame lands on the target.
				// Within 0.001 the marker snaps exactly.
				cachedAnimTransform.position = Vector3.Lerp(cachedAnimTransform.position, m_animPosition, m_moveSpeed * Time.deltaTime);
			} else {
				cachedAnimTransform.position = m_animPosition;
			}
		}
	}
	
	/// <summary>
	/// Waits 0.1 s and then 0.3 s, about 0.4 s in all, and does nothing else.
	/// </summary>
	public IEnumerator PlayShotSound()
	{                    
		yield return new WaitForSeconds(0.1f);
        
		yield return new WaitForSeconds(0.3f);
	}

}
