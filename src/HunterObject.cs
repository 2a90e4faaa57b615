/*
 * A hunter character, either hunter or jeff, whose stats, equipment and health come from the
 * matching UserRecord entry. It builds one Spine model per weapon model in WeaponTable, shows only
 * the one the equipped weapon uses, and drives all of them together for animation. Each attack
 * damages the target, costs health equal to the weapon's rebound and marks the hunter tired at
 * zero, while per-frame recovery refills health up to the total. The HP gauge shows health over
 * total health.
 */
using UnityEngine;
using SGuard;
using Spine;
using System.Collections.Generic;

public class HunterObject : TObject
{
    public enum HunterType
    {
        hunter,
        jeff
    };

    public HunterType hunterType;

    public int sortingOrder;

    public UserRecord.HunterRecord hunterRecord
    {
        get
        {
            return (hunterType == HunterType.hunter) ? UserRecord.hunterRecord : UserRecord.jeffRecord;
        }
    }

    /// <summary>
    /// Keyed by weapon model name and filled by CreateModel, so EquipItem and the animation calls
    /// act on nothing until it has run.
    /// </summary>
    Dictionary<string, SkeletonAnimation> mModels = new Dictionary<string, SkeletonAnimation>();

    public UISprite gauge;
    public GameObject tiredIcon;

    /// <summary>
    /// Health is kept in a CSecureVar and is read and written only through hp.
    /// </summary>
    CSecureVar<double> mHP = new CSecureVar<double>();
    public double hp { get { return mHP.Get(); } set { mHP.Set(value); } }

    public bool isTired = false;
    public bool isFixed = false;

    public void Init()
    {
        _Init();
    }

    protected override void _Init()
    {
        // Runs once per object; SetActive calls Init every time, but later calls do nothing.
        if (mInited == false)
        {
            mObjType = ObjectType.Hunter;
            mFsm = new CFSM_Hunter();
            mFsm.ownerObject = this;

            hp = hunterRecord.GetTotalHealth();
            SetTired(false);

            EquipItem();

            mInited = true;
        }
    }

    public void FullRecovery()
    {
        hp = hunterRecord.GetTotalHealth();
        gauge.fillAmount = Mathf.Clamp01((float)hp / (float)hunterRecord.GetTotalHealth());

        SetTired(false);
    }

    public void UpdateHPGauge()
    {
        gauge.fillAmount = Mathf.Clamp01((float)hp / (float)hunterRecord.GetTotalHealth());
    }

    public void CreateModel()
    {
        // remove previous models
        foreach (var userObj in mModels.Values)
        {
            // DestroyImmediate removes the old models at once, before new ones with the same keys
            // are added.
            if (userObj != null)
                Object.DestroyImmediate(userObj.gameObject);
        }
        mModels.Clear();

        for (int i = 0; i < WeaponTable.modelList.Count; i++)
        {
            // The prefab path repeats the name: jeff with model m loads Hunter/jeff_m/jeff_m.
            string name = string.Format("{0}_{1}", hunterType.ToString(), WeaponTable.modelList[i]);
            GameObject prefab = ResourcesManager.LoadAsset<GameObject>(string.Format("Hunter/{0}/{0}", name));

            GameObject obj = Object.Instantiate(prefab);
            obj.transform.parent = this.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.layer = gameObject.layer;

            SkeletonAnimation ani = obj.GetComponent<SkeletonAnimation>();
            // Each model gets its own sorting order, sortingOrder plus its list index.
            ani.GetComponent<Renderer>().sortingOrder = sortingOrder + i;
            ani.Reset();

            // A model name listed twice would make Add throw, since keys must be unique.
            mModels.Add(WeaponTable.modelList[i], ani);
        }
    }

    public void EquipItem()
    {
        foreach (var obj in mModels)
        {
            SkeletonAnimation ani = obj.Value;
            ani.skeleton.SetSkin(hunterRecord.GetEquipArmor().skin);
            if (obj.Key == hunterRecord.GetEquipWeapon().model)
            {
                ani.skeleton.SetAttachment("weapon", hunterRecord.GetEquipWeapon().weaponName);
            }
            // Scaling to zero hides every model except the one matching the equipped weapon, which
            // alone also gets the weapon attachment.
            ani.transform.localScale = (obj.Key == hunterRecord.GetEquipWeapon().model) ? Vector3.one : Vector3.zero;
        }

    }


    public void Attack(MonsterObject target, Vector3 hitPosition)
    {
        if (target != null)
        {
            SoundManager.instance.PlayUISound(SoundManager.SoundType.weapon, hunterRecord.GetEquipWeapon().hitSound);
            
            target.OnDamage(hunterRecord.GetAttack() + hunterRecord.GetEquipWeapon().attack,hunterRecord.CheckCritiacl(), hitPosition);
        }

        // Rebound is paid even with no target: hp 10 with rebound 12 drops to -2, is clamped to 0,
        // and the hunter becomes tired.
        hp -= hunterRecord.GetEquipWeapon().rebound;

        gauge.fillAmount = Mathf.Clamp01((float)hp / (float)hunterRecord.GetTotalHealth());

        if (hp <= 0)
        {
            hp = 0;
            SetTired(true);
        }

        CFSM.SendFSMMessage(this, FSM_INPUT.FSM_INPUT_ID_ATTACK);
    }

    public void SetTired(bool isTired)
    {
        this.isTired = isTired;
        tiredIcon.SetActive(isTired);
    }

    public void SetFixed(bool isFixed)
    {
        this.isFixed = isFixed;

        if (isFixed)
        {
            CFSM.SendFSMMessage(this, FSM_INPUT.FSM_INPUT_ID_FIX);
        }
        else
        {
            isTired = false;
        }
    }

    public void HPRecoveryForTick()
    {
        // Recovery is per second: 5 per second over a 0.02 s frame adds 0.1, capped at total
        // health.
        hp += hunterRecord.GetTotalRecovery() * Time.deltaTime;
        if (hp > hunterRecord.GetTotalHealth())
            hp = hunterRecord.GetTotalHealth();
        gauge.fillAmount = Mathf.Clamp01((float)hp / (float)hunterRecord.GetTotalHealth());
        
    }

    public void Ready()
    {
        CFSM.SendFSMMessage(this, FSM_INPUT.FSM_INPUT_ID_READY);
    }

    /// <summary>
    /// True only when every model has the animation; with no models built it is true.
    /// </summary>
    public override bool AvailableAnimtionName(string animationName)
    {
        foreach (var obj in mModels)
        {
            var ani = obj.Value;
            if (ani.state.Data.skeletonData.FindAnimation(animationName) == null)
            {
                return false;
            }
        }
        return true;
    }

    public override void SetActive(bool active)
    {
        Init();

        base.SetActive(active);
    }

    protected override bool _Update()
    {
        if (base._Update() == false) return false;

        return true;
    }

    /// <summary>
    /// Starts the animation on track 0 of every model and returns the entry of the last model
    /// enumerated, or null when there are none.
    /// </summary>
    public override TrackEntry PlayAnimtion(string animationName, bool loop = false)
    {
        TrackEntry entry = null;
        foreach (var obj in mModels)
        {
            var Ani = obj.Value;
            entry = Ani.state.SetAnimation(0, animationName, loop);
        }
        return entry;
    }

    /// <summary>
    /// Queues the animation on track 0 of every model after whatever is playing, with the same
    /// return rule.
    /// </summary>
    public override TrackEntry PlayAnimtionQued(string animationName, bool loop = false, int delayTime = 0)
    {
        TrackEntry entry = null;
        foreach (var obj in mModels)
        {
            var Ani = obj.Value;
            entry = Ani.state.AddAnimation(0, animationName, loop, delayTime);
        }
        return entry;
    }
}
