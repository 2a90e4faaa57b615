/*
 * Base for field units, hunters and monsters: holds the active flag and cached components, builds
 * units from Unit/ prefabs, and on each Update steps the object's FSM while active. Showing and
 * hiding toggle the flag and the component's enabled state, and hidden objects are parked far
 * away. Spine animation helpers play or queue on track 0.
 */
using SA.Common.Pattern;
using Spine;

public class TObject : UnityEngine.MonoBehaviour {

    public enum ObjectType {
        None,
        Hunter,
        Monster,
    }

    protected bool      mInited;

    protected bool      mIsActive;

    protected ObjectType    mObjType;
    protected int           mSubType;

    protected UnityEngine.Collider2D    mCachedCollider2D;
    protected UnityEngine.Transform     mCachedTransform;
    protected CFSM                      mFsm;

    public FSM_STATE        currentState;
    public STATE_STEP       currentStateStep;

    protected CFSMMsg       mCurrentFSMMsg = new CFSMMsg();



    public bool                 isActive { get { return mIsActive; } }
    public ObjectType           objType { get { return mObjType; } }
    public int                  subType { get { return mSubType; } }
    public UnityEngine.Transform    modelTransform { get; protected set; }
    public SkeletonAnimation    modelSkeleton { get; protected set; }

    /// <summary>
    /// Looks up the model's Collider2D once and adds a BoxCollider2D when none exists; returns null
    /// until modelTransform is set.
    /// </summary>
    public UnityEngine.Collider2D   cachedCollider2D {
        get {
            if (mCachedCollider2D == null && modelTransform != null) {
                mCachedCollider2D = modelTransform.GetComponent<UnityEngine.Collider2D>();
                if (mCachedCollider2D == null) {
                    mCachedCollider2D = modelTransform.gameObject.AddComponent<UnityEngine.BoxCollider2D>();
                }
            }

            return mCachedCollider2D;
        }
    }

    public UnityEngine.Transform    cachedTransform {
        get {
            if (mCachedTransform == null) {
                mCachedTransform = GetComponent<UnityEngine.Transform>();
            }

            return mCachedTransform;
        }
    }
    public CFSM             fsm { get { return mFsm; } }
    public CFSMMsg          currentFSMMsg { get { return mCurrentFSMMsg; } set { mCurrentFSMMsg = value; } }


    /// <summary>
    /// Loads Unit/Hunter or Unit/Monster by enum name and returns its component; None returns null.
    /// </summary>
    public static TObject CreateObject(ObjectType objectType) {
        TObject ret = null;
        UnityEngine.GameObject obj = null;
        switch (objectType) {
            case ObjectType.Hunter: {
                    obj = UnityEngine.GameObject.Instantiate(ResourcesManager.LoadAsset<UnityEngine.GameObject>(string.Format("Unit/{0}", objectType.ToString())));
                    ret = obj.GetComponent<HunterObject>();
                }
                break;
            case ObjectType.Monster: {
                    obj = UnityEngine.GameObject.Instantiate(ResourcesManager.LoadAsset<UnityEngine.GameObject>(string.Format("Unit/{0}", objectType.ToString())));
                    ret = obj.GetComponent<MonsterObject>();
                }
                break;
        }

        if (ret != null) {
            ret.mObjType = objectType;
        }

        return ret;
    }

    /// <summary>
    /// Disabling the component stops Unity calling Update, so hidden objects do no per-frame work.
    /// </summary>
    public virtual void SetActive(bool active) {
        mIsActive = active;

        enabled = active;
    }

    public virtual void ShowObject() {
        SetActive(true);
    }

    public virtual void ShowObject(UnityEngine.Vector3 position) {
        cachedTransform.position = position;

        SetActive(true);
    }

    /// <summary>
    /// Moves to (9999, 9999, 0), far outside the area MonsterObject plays in, before deactivating.
    /// </summary>
    public virtual void HideObject() {
        cachedTransform.position = new UnityEngine.Vector3(9999, 9999, 0);
        SetActive(false);
    }

    /// <summary>
    /// Base setup runs once and starts the object in the HIDE state.
    /// </summary>
    protected virtual void _Init() {
        if (!mInited) {
            mInited = true;

            currentState = FSM_STATE.FSM_STATE_ID_HIDE;
        }
    }

    public virtual void ResetData() {

    }

    public virtual void PushFSMMsg(CFSMMsg msg) {
        if (fsm != null) {
            fsm.AddFSMMsg(msg);
        }
    }

    public void Release() {
        mCurrentFSMMsg = null;

    }

    public virtual void Update() {
        _Update();
    }

    /// <summary>
    /// Returns false while inactive. currentState is read before the FSM update, so it holds the
    /// state from the start of the frame.
    /// </summary>
    protected virtual bool _Update() {
        if (!mIsActive) {
            return false;
        }
        currentState = mFsm.currStateID;
        mFsm.Update();

        return true;
    }

    /// <summary>
    /// True when the skeleton data has an animation by that name.
    /// </summary>
    public virtual bool AvailableAnimtionName(string animationName) {
        if (modelSkeleton.state.Data.skeletonData.FindAnimation(animationName) == null) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// SetAnimation on track 0 replaces the current animation at once; PlayAnimtionQued instead
    /// appends after it with the given delay.
    /// </summary>
    public virtual TrackEntry PlayAnimtion(string animationName, bool loop = false) {
        return modelSkeleton.state.SetAnimation(0, animationName, loop);
    }

    public virtual TrackEntry PlayAnimtionQued(string animationName, bool loop = false, int delayTime = 0) {
        return modelSkeleton.state.AddAnimation(0, animationName, loop, delayTime);
    }
}
