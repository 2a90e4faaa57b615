/*
 * Drives one pooled monster on the field. CreateMonster builds it from a shell prefab and a Spine
 * model, and RespawnMonster loads its stats and a guide line for each new life. Move then steps it
 * toward the next guide point each frame; reaching a point may pause a normal monster or start a
 * boss's timed fight, and passing the final point makes it run away and deactivate. OnDamage
 * lowers hp, plays effects and calls Die, which pays out the scaled drops. Update ticks the shake,
 * hit tint and boss timer while active, and when the boss timer runs out an ad can buy one extra
 * 15-second attempt.
 */
using UnityEngine;
using SA.Common.Pattern;
using Spine;
using UnityEngine.Advertisements;

public class MonsterObject : TObject {

    public UnitHPGauge  hpGauge;    // 공용 HP 포인터 설정
    /// <summary>
    /// Anchor for hits and effects on normal monsters; _Init creates it under the model when
    /// unassigned, following the Spine "body" bone only when the skeleton has one.
    /// </summary>
    public Transform    body;
    public Transform    modelParent;
    public Transform    shadow;

    public Collider2D[] colliders;

    /// <summary>
    /// Chosen by the respawn's appear group; its guidePoints are the waypoints Move travels
    /// between.
    /// </summary>
    private GuideLine   guideLine;
    /// <summary>
    /// Index of the guide point the current segment starts from; the target is always
    /// guidePointIndex + 1.
    /// </summary>
    private int         guidePointIndex;

    /// <summary>
    /// Transform of the guide point being moved toward, refreshed on each Move.
    /// </summary>
    public Transform    nextTransform;
    /// <summary>
    /// currentPosition and nextPosition are the segment ends as Move last computed them, clamped to
    /// the play area except at the first and last points.
    /// </summary>
    public Vector3      currentPosition;
    public Vector3      nextPosition;
    public Vector3      movePosition;

    private float       moveTimer;

    /// <summary>
    /// Drop amounts set by the last Die, after the purchase and lucky multiplier; godStone is not
    /// multiplied.
    /// </summary>
    public long         meet;
    public long         gold;
    public long         godStone;

    [SerializeField]
    protected float     m_damageEffectTime;
    protected float     m_damageEffectTimer;

    protected bool      m_isShowDamageEffect;
    private float       m_playDamageEffectRealTime;

    public bool    isShowDamageEffect {
        get {
            return m_isShowDamageEffect;
        }
    }

    /// <summary>
    /// Level, hp, max hp and boss attempt count live in SGuard.CSecureVar and are read and written
    /// only through Get and Set via the properties below.
    /// </summary>
    private SGuard.CSecureVar<int>      mLv = new SGuard.CSecureVar<int>();
    private SGuard.CSecureVar<double>   mHP = new SGuard.CSecureVar<double>();
    private SGuard.CSecureVar<double>   mMaxHP = new SGuard.CSecureVar<double>();
    private SGuard.CSecureVar<int>      mBossTimeCnt = new SGuard.CSecureVar<int>();

    public MonsterData  monsterData { get; private set; }   // readonly
    public int          lv {
        get {
            return mLv.Get();
        }
        set {
            mLv.Set(value);
        }
    }
    public double      hp {
        get {
            return mHP.Get();
        }
        set {
            mHP.Set(value);
        }
    }
    public double      maxHp {
        get {
            return mMaxHP.Get();
        }
        set {
            mMaxHP.Set(value);
        }
    }

    /// <summary>
    /// True whenever hp differs from maxHp, including after an overkill hit drives hp below zero.
    /// </summary>
    public bool     isHurt { get { return hp != maxHp; } }
    public bool     isBoss { get { return monsterData == null ? false : monsterData.isBoss; } }
    public bool     isDie { get; private set; }
    public bool     isRunAway { get; private set; }

    public bool     xPass { get; private set; }
    public bool     yPass { get; private set; }

    public float    acc { get; private set; }       // 가속도
    public float    moveMaxSpeed { get; private set; }
    public float    moveXSpeed { get; private set; }  // 최종 계산 속도
    public float    moveYSpeed { get; private set; }  // 최종 계산 속도

    /// <summary>
    /// Global multiplier on guide point speed times monster speed, used both for the starting
    /// velocity and for moveMaxSpeed.
    /// </summary>
    private float   fixedSpeed = 0.5f;

    /// <summary>
    /// The ad popup is offered only while bossTimeCnt is below this; each StartBossTime adds one,
    /// so a spawn gets at most one extra attempt.
    /// </summary>
    private const int BOSS_TRY_COUNT = 2;

    // Boss Time ( 제한 시간 안에 몬스터를 해치우지 못하면 종료. 광고보면 15초간 더 제공. )
    public bool     isStartBossTime { get; private set; }
    public float    bossTimer { get; private set; }
    public float    bossTime { get; private set; }
    public int      bossTimeCnt {
        get {
            return mBossTimeCnt.Get();
        }
        set {
            mBossTimeCnt.Set(value);
        }
    }

    /// <summary>
    /// Point above the model: body's x and the top of the model collider's bounds, each offset by
    /// the monster data's topPosition.
    /// </summary>
    public Vector3  headPosition() {
        return new Vector3(body.position.x + monsterData.topPosition.x, modelTransform.GetComponent<Collider2D>().bounds.max.y + monsterData.topPosition.y, 0f);
    }

    /// <summary>
    /// Normal monsters are hit at body; bosses get a random point within one unit of headPosition
    /// on each axis, lowered by 3, so repeated hits spread over the large model.
    /// </summary>
    public Vector3  GetHitPosition() {
        if (!isBoss) {
            return body.transform.position;
        }

        float valueX = Random.Range(1f, -1f);
        float valueY = Random.Range(1f, -1f);

        Vector3 result = headPosition();
        result.x += valueX;
        result.y += valueY - 3f;

        return result;
    }

    /// <summary>
    /// The drop getters ask the monster data for amounts at the current level; Die multiplies meet
    /// and gold afterwards.
    /// </summary>
    public long GetDropMeet() {
        return monsterData.GetDropMeet(lv);
    }

    public long GetDropGold() {
        return monsterData.GetDropGold(lv);
    }

    public long GetDropGodStone() {
        return monsterData.GetDropGodStone(lv);
    }

    /// <summary>
    /// Opens a timed boss attempt. It clears isCheckBossTime so EndBossTime can run again, sets
    /// bossTimeCheck so reaching later guide points does not restart it, resets the timer and
    /// counts the attempt. bossTime is left as is, so the first attempt uses the guide line's time
    /// and the extra one uses the 15 set by OnMoreChance.
    /// </summary>
    public void StartBossTime() {
        isStartBossTime = true;
        isCheckBossTime = false;
        bossTimeCheck = true;
        bossTimer = 0f;
        hpGauge.ShowGauge();
        bossTimeCnt++;
        MainUI.Instance.userInfoUI.ShowBossTimeUI();

        CFSM.SendFSMMessage(this, FSM_INPUT.FSM_INPUT_ID_IDLE, monsterData.attackSpeed, null);
    }

    /// <summary>
    ///  보스 버틸수 있는 기회 추가
    /// </summary>
    public void OnMoreChance()
    {
        // Traced: the first StartBossTime makes the count 1; a finished ad arrives here with 1,
        // sets bossTime to 15, and StartBossTime makes it 2, so the next expiry ends the fight
        // with no popup.
        if (bossTimeCnt > 1) {
            return;
        }
        bossTime = 15;
        MainUI.Instance.userInfoUI.ShowBossTimeUI();
        hpGauge.ShowGauge();
        StartBossTime();
    }

    /// <summary>
    /// Adds frame time while the fight runs and shows the remaining whole seconds clamped to
    /// 0..100; e.g. bossTime 30 and bossTimer 12.6 show 17. Because deltaTime is 0 while timeScale
    /// is 0, the timer stands still under the ad popup.
    /// </summary>
    private void    _UpdateBossTime() {
        if (isStartBossTime) {
            bossTimer += Time.deltaTime;

            MainUI.Instance.userInfoUI.UpdateBossTime(Mathf.Clamp(Mathf.RoundToInt(bossTime - bossTimer), 0, 100));   // UI!

            if (bossTimer >= bossTime) {
                EndBossTime(false);
            }
        }
    }

    /* bool isForce
     * false 일경우 : Time End (시간 다되서 끝에 도달 하는경우)    　          bossFail 사운드 재생 + 광고 보기 유도 팝업 수행
     *  true 일경우 :  isForce (몬스터의 공격을 당해서 체력이 0이 되는 경우)     (No Sound)
     */
    public void EndBossTime(bool force = false) {
 
        // Runs once per attempt: later calls, such as every frame after the timer passes bossTime,
        // return here until StartBossTime clears the flag.
        if (isCheckBossTime) {
            return;
        }

        if (!force) {
            // 보스스테이지에 몹 살아나간 경우에만 Effect 
            SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, SoundManager.effectSoundName.boss_failed.ToString(), false); // 사운드 추가
        }

        isCheckBossTime = true;

        // The retry popup appears only when an ad source is ready, fewer than BOSS_TRY_COUNT
        // attempts are used, the timer ended the fight and the boss is alive; in every other case
        // the fight ends below.
        if (Advertisement.IsReady() || Singleton<GameSystem>.Instance.IsInterstisialsAdReady)
        {
            // 버틸수 있는 기회제공
            if (bossTimeCnt < BOSS_TRY_COUNT && !force && !isDie)
            {
                SoundManager.instance.StopBgm();
                // Pausing time halts the boss timer, movement and effects while the popup and ad
                // are up; each exit path below restores timeScale to 1 and restarts the music.
                Time.timeScale = 0f;
                PopupUI.ShowFailPopup(string.Empty, LangPack.Get("fail_boss"), () =>
                {
                    // Rewarded video is tried first: a finished view grants the extra attempt, a
                    // skipped or failed one ends the fight.
                    if (Advertisement.IsReady())
                    {
                        ShowOptions opt = new ShowOptions();
                        opt.resultCallback = (result) =>
                        {
                            Time.timeScale = 1f;
                            SoundManager.instance.PlayBgm();
                            if (result == ShowResult.Finished)
                            {
                                UserRecord.huntingRecord.adShowCount++;
                                OnMoreChance();
                            }
                            else
                            {// 광고를 건너뛰거나 문제되는경우 
                                isStartBossTime = false;
                                hpGauge.HideGauge();
                            }
                        };
                        Advertisement.Show("rewardedVideoZone", opt);
                    }
                    else if (Singleton<GameSystem>.Instance.IsInterstisialsAdReady)
                    {
                        // The interstitial path grants the extra attempt in its callback without
                        // checking any result.
                        Singleton<GameSystem>.Instance.ShowInterstitialAd(() =>
                        {
                            Time.timeScale = 1f;
                            SoundManager.instance.PlayBgm();
                            UserRecord.huntingRecord.adShowCount++;
                            OnMoreChance();
                        });
                    }
                    else
                    {// Both ad sources went away while the popup was up: the fight ends, as declining it does.
                        Time.timeScale = 1f;
                        SoundManager.instance.PlayBgm();
                        isStartBossTime = false;
                        hpGauge.HideGauge();
                    }
                }, () =>
                {
                    // Declining the popup ends the fight the same way a skipped ad does.
                    Time.timeScale = 1f;
                    SoundManager.instance.PlayBgm();
                    isStartBossTime = false;
                    hpGauge.HideGauge();
                }, Singleton<UIManager>.Instance.transform);
                // isStartBossTime stays true until a popup callback decides, while the
                // isCheckBossTime guard keeps repeated calls out.
                return;
            }
        }
        
        // With isStartBossTime false, OnDamage ignores hits on the boss and isShowMonster reports
        // it hidden.
        isStartBossTime = false;
        hpGauge.HideGauge();

    }

    private bool    bossTimeCheck;  // duration bossTime 체크가 끝났는지
    private bool    isCheckBossTime;    // bossTime 이 완전히 끝났는지 체크

    /// <summary>
    /// Combines the shared shell prefab with a model prefab at Monster/{name}/{name}, e.g. "Orc"
    /// loads Monster/Orc/Orc. The model goes under modelParent at zero with the shell's layer and
    /// tag; modelSkeleton and modelTransform must be set before _Init, which reads both.
    /// </summary>
    public static MonsterObject CreateMonster(string modelName) {
        GameObject prefab = ResourcesManager.LoadAsset<GameObject>("Monster/Monster");
        GameObject obj = Instantiate(prefab);
        prefab = ResourcesManager.LoadAsset<GameObject>(string.Format("Monster/{0}/{0}", modelName));
        var child = Instantiate(prefab);

        var result = obj.GetComponent<MonsterObject>();
        result.modelSkeleton = child.GetComponent<SkeletonAnimation>();
        result.modelTransform = child.transform;
        child.transform.parent = result.modelParent;
        child.transform.localPosition = Vector3.zero;
        child.layer = obj.layer;
        child.tag = obj.tag;

        result._Init();


        return result;
    }

    /// <summary>
    /// One-time setup guarded by mInited. Without a "body" bone the created anchor stays at the
    /// model's origin. The gauge is loaded from UI/HPGauge under the root, 0.1 above the top of the
    /// model collider's bounds. Then the type is set to Monster and a new CFSM_Monster is owned by
    /// this object.
    /// </summary>
    protected override void _Init() {
        if (!mInited) {
            if (body == null) {
                GameObject value = new GameObject("body");
                body = value.transform;
                body.parent = modelTransform;
                body.localPosition = Vector3.zero;
                body.localScale = Vector3.one;

                Bone bone = modelSkeleton.skeleton.FindBone("body");
                if (bone != null) {
                    BoneFollower boneFollower = value.AddComponent<BoneFollower>();
                    boneFollower.skeletonRenderer = modelSkeleton;
                    boneFollower.boneName = "body";
                    boneFollower.followBoneRotation = false;
                    boneFollower.followZPosition = false;
                }
            }

            if (hpGauge == null) {
                GameObject prefab = ResourcesManager.LoadAsset<GameObject>("UI/HPGauge");
                if (prefab) {
                    GameObject gauge = Instantiate(prefab);
                    gauge.transform.parent = cachedTransform;
                    gauge.transform.localPosition = new Vector3(0, modelTransform.GetComponent<Collider2D>().bounds.max.y + 0.1f, 0);
                    gauge.transform.localScale = Vector3.one;
                    hpGauge = gauge.GetComponent<UnitHPGauge>();
                }
            }

            mObjType = ObjectType.Monster;
            mFsm = new CFSM_Monster();
            mFsm.ownerObject = this;

            mInited = true;
        }
    }

    /// <summary>
    /// Readies a pooled monster for a new life: clears death, escape and boss attempt state, loads
    /// data, fills hp for the level and places it on the first guide point. The guide line must be
    /// set first, since bossTime and the depth scale read from it and from the new position. Ends
    /// by registering with ObjectManager, clearing any hit tint, showing the object and sending
    /// MOVE.
    /// </summary>
    public void RespawnMonster(StageData.RespawnInfo respawnInfo) {
        isDie = false;
        isRunAway = false;

        bossTimeCheck = false;
        bossTimeCnt = 0;

        monsterData = respawnInfo.monsterData;
        lv = respawnInfo.level;
        maxHp = monsterData.GetHP(lv);
        hp = maxHp;

        _SetGuideLine(respawnInfo);

        bossTimer = 0f;
        bossTime = guideLine.bossTime;

        modelTransform.localScale = Vector3.one * monsterData.scale;
        shadow.localScale = Vector3.one * monsterData.shadowScale;

        // Scale drops by 0.2 per unit of local y from 1.3 at y = 0: y = 1.5 gives 1.0 and y = -1
        // gives 1.5. Bosses are capped at 1.
        if (isBoss) {
            modelParent.localScale = Vector3.one * Mathf.Min(1.3f - cachedTransform.localPosition.y * 0.2f, 1);
        }
        else {
            modelParent.localScale = Vector3.one * (1.3f - cachedTransform.localPosition.y * 0.2f);
        }
        modelParent.transform.localPosition = Vector3.zero;
        hpGauge.SetUnitObject(this);

        modelSkeleton.skeleton.SetSkin(monsterData.skin);

        Singleton<ObjectManager>.Instance.ActiveMonster(this);
        ChangeSkeletonColor(1, 1, 1, 1);

        base.ShowObject();
        CFSM.SendFSMMessage(this, FSM_INPUT.FSM_INPUT_ID_MOVE, 0, null);
    }

    /// <summary>
    /// Needs at least two guide points. Starting velocity runs along the first segment at start
    /// point speed × monster speed × fixedSpeed, with y at 75%; e.g. speeds 2, 1 and 0.5 with
    /// direction (0.6, -0.8) give (0.6, -0.6).
    /// </summary>
    private void _SetGuideLine(StageData.RespawnInfo respawnInfo) {
        guideLine = Singleton<StageManager>.Instance.GetGuideLine(respawnInfo.appearGroup);

        guidePointIndex = 0;

        Vector3 dir = (guideLine.guidePoints[guidePointIndex + 1].transform.position - guideLine.guidePoints[guidePointIndex].transform.position).normalized;
        float speed = guideLine.guidePoints[guidePointIndex].moveSpeed * monsterData.moveSpeed * fixedSpeed;
        moveXSpeed = dir.x * speed;
        moveYSpeed = dir.y * speed * 0.75f;

        cachedTransform.position = guideLine.guidePoints[guidePointIndex].transform.position;

        _SetMoveInfo();
        _ResetPass();
    }

    /// <summary>
    /// The segment's top speed comes from the target point's speed, and acc is 40% of it, so going
    /// from zero to top speed takes 2.5 seconds at the normal rate. Does nothing when no segment is
    /// left.
    /// </summary>
    private void _SetMoveInfo() {
        if (guideLine.guidePoints.Count <= guidePointIndex + 1) {
            return;
        }

        moveMaxSpeed = guideLine.guidePoints[guidePointIndex + 1].moveSpeed * monsterData.moveSpeed * fixedSpeed;
        acc = moveMaxSpeed * 0.4f;
    }

    /// <summary>
    /// Called once Move judges the target reached. While another segment remains it reloads speed
    /// and clears the pass flags; a boss starts its timed fight at the first point reached after
    /// spawning. A normal monster with no boss on the stage is sent IDLE with Util.Rand(1, 3) when
    /// Util.Rand(0, 9) is below 3. Past the final point it runs away.
    /// </summary>
    private void _IncreaseGuidePointIndex() {
        guidePointIndex++;

        if (guidePointIndex + 1 < guideLine.guidePoints.Count) {
            _SetMoveInfo();
            _ResetPass();

            if (isBoss) {
                if (!bossTimeCheck) {
                    StartBossTime();
                }
            }
            else {
                if (Singleton<StageManager>.Instance.boss != null) {
                    // if boss appeared, no longer stay and attack.
                }
                else {
                    // staytime 3 / 9
                    if (Util.Rand(0, 9) < 3) {
                        CFSM.SendFSMMessage(this, FSM_INPUT.FSM_INPUT_ID_IDLE, Util.Rand(1, 3), null);
                    }
                }
            }
        }
        else {
            RunAway();
        }
    }

    private void _ResetPass() {
        xPass = false;
        yPass = false;
    }

    public void DeactiveMonster() {
        base.HideObject();

        if (hpGauge != null) {
            hpGauge.HideGauge();
        }

        mFsm.Reset();
        currentState = mFsm.currStateID;
        Singleton<ObjectManager>.Instance.DeactiveMonster(this);
    }

    /// <summary>
    /// Per-frame step toward the next guide point; ignored while inactive, and runs away when no
    /// segment is left.
    /// </summary>
    public void Move() {
        if (mIsActive == false) {
            return;
        }

        int guideIndex = guidePointIndex + 1;

        if (guideIndex < guideLine.guidePoints.Count) {
            movePosition = cachedTransform.position;

            currentPosition = guideLine.guidePoints[guidePointIndex].transform.position;
            nextPosition = guideLine.guidePoints[guideIndex].transform.position;

            // Middle points are clamped to x -2.8..2.8 and y -4..3.68; the spawn point and the
            // final point are kept unclamped so entry and exit can lie off screen.
            if (guidePointIndex != 0) {
                currentPosition.x = Mathf.Clamp(currentPosition.x, -2.8f, 2.8f);
                currentPosition.y = Mathf.Clamp(currentPosition.y, -4f, 3.68f);
            }
            if (guideIndex != guideLine.guidePoints.Count - 1) {
                nextPosition.x = Mathf.Clamp(nextPosition.x, -2.8f, 2.8f);
                nextPosition.y = Mathf.Clamp(nextPosition.y, -4f, 3.68f);
            }

            // Direction is taken from the actual position, not the segment start, so drift is
            // corrected each frame.
            Vector3 dir = (nextPosition - movePosition).normalized;
            nextTransform = guideLine.guidePoints[guideIndex].transform;

            float xTarget = dir.x * moveMaxSpeed;
            float yTarget = dir.y * moveMaxSpeed * 0.75f;
            float timeRate = 1f;

			// Once a boss is on the stage, other monsters aim at 16 times their speed, change
			// speed 10 times faster and may advance on x alone (timeRate > 1 below), so they clear
			// out quickly.
			if (!isBoss && Singleton<StageManager>.Instance.boss != null) {	// 보스가 나타나면 
                xTarget *= 16f;
                yTarget *= 16f;
                timeRate = 10f;
            }

            // Each axis speed moves toward its target by acc × deltaTime × timeRate and stops on
            // it; e.g. acc 0.4, deltaTime 0.02 and rate 1 change it by 0.008 per frame.
            if (moveXSpeed > xTarget) {
                moveXSpeed = Mathf.Max(moveXSpeed - acc * Time.deltaTime * timeRate, xTarget);
            }
            else {
                moveXSpeed = Mathf.Min(moveXSpeed + acc * Time.deltaTime * timeRate, xTarget);
            }

            if (moveYSpeed > yTarget) {
                moveYSpeed = Mathf.Max(moveYSpeed - acc * Time.deltaTime * timeRate, yTarget);
            }
            else {
                moveYSpeed = Mathf.Min(moveYSpeed + acc * Time.deltaTime * timeRate, yTarget);
            }

            // The model faces right only while moving right; zero or negative x speed flips it.
            if (moveXSpeed > 0) {
                if (modelSkeleton.skeleton.FlipX) {
                    modelSkeleton.skeleton.FlipX = false;
                }
            }
            else {
                if (!modelSkeleton.skeleton.FlipX) {
                    modelSkeleton.skeleton.FlipX = true;
                }
            }

            // On the first and last segments the step is always taken; on middle ones an axis step
            // is dropped if it would go past x ±2.9 or y -4.1..3.7 in its direction.
            if (guidePointIndex == 0 || guideIndex == guideLine.guidePoints.Count - 1) {
                movePosition.x += moveXSpeed * Time.deltaTime;
                movePosition.y += moveYSpeed * Time.deltaTime;
            }
            else {
                float x = movePosition.x + moveXSpeed * Time.deltaTime;
                float y = movePosition.y + moveYSpeed * Time.deltaTime;

                if ((moveXSpeed < 0 && x > -2.9f) || (moveXSpeed > 0 && x < 2.9f)) {
                    movePosition.x = x;
                }
                if ((moveYSpeed < 0 && y > -4.1f) || (moveYSpeed > 0 && y < 3.7f)) {
                    movePosition.y = y;
                }
            }
            // z follows y by a factor of 0.001, so monsters higher up sit slightly farther back.
            movePosition.z = movePosition.y * 0.001f;

            cachedTransform.position = movePosition;

            // Recomputes the depth scale from the new position with the same rule as
            // RespawnMonster.
            if (isBoss) {
                modelParent.localScale = Vector3.one * Mathf.Min(1.3f - cachedTransform.localPosition.y * 0.2f, 1);
            }
            else {
                modelParent.localScale = Vector3.one * (1.3f - cachedTransform.localPosition.y * 0.2f);
            }

            // A point counts as passed within 0.5 on x and 1 on y, measured from the side the
            // segment comes from; the flags stay set until _ResetPass, so overshooting still
            // counts.
            if (currentPosition.x > nextPosition.x) {
                if (nextPosition.x + 0.5f >= movePosition.x) {
                    xPass = true;
                }
            }
            else {
                if (nextPosition.x - 0.5f <= movePosition.x) {
                    xPass = true;
                }
            }

            if (currentPosition.y > nextPosition.y) {
                if (nextPosition.y + 1f >= movePosition.y) {
                    yPass = true;
                }
            }
            else {
                if (nextPosition.y + -1f <= movePosition.y) {
                    yPass = true;
                }
            }

            // Advancing normally needs both axes; while rushing after a boss appears, x is enough.
            if (xPass) {
                if (yPass || timeRate > 1f) {
                    _IncreaseGuidePointIndex();
                }
            }
        }
        else {
            RunAway();
        }
    }

    /// <summary>
    /// Turns Vector3.Angle's 0..180 into 0..360 around up: a target 90 degrees to the other side
    /// (AngleDir -1) gives 270. Results above 359.9999 have 360 taken off.
    /// </summary>
    public float ContAngle(Vector3 fwd, Vector3 targetDir) {
        float angle = Vector3.Angle(fwd, targetDir);

        if (AngleDir(fwd, targetDir, Vector3.up) == -1) {
            angle = 360.0f - angle;
            if (angle > 359.9999f) {
                angle -= 360.0f;
            }
            return angle;
        }

        return angle;
    }

    /// <summary>
    /// Sign of the cross product's part along up: 1 or -1 by turning side, 0 when the vectors are
    /// parallel or their cross product is perpendicular to up.
    /// </summary>
    public int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0) {
            return 1;
        }
        else if (dir < 0.0) {
            return -1;
        }
        else {
            return 0;
        }

    }

    /// <summary>
    /// Ignored when dead or when a boss is not in its timed fight. A critical hit deals 1.5 ×
    /// damage rounded with Math.Round's default to-even rule: 10 becomes 15, 7 becomes 10.5 and
    /// then 10.
    /// </summary>
    public void OnDamage(long damage, bool isCritical, Vector3 hitPosition) {

        if ((isBoss && !isStartBossTime) || isDie) {
            return;
        }

        if (isCritical) {
            damage = (long)System.Math.Round(damage * 1.5);
        }

        this.hp -= damage;

        DamageEffect(0.2f);

        EffectObject wealthEffect = EffectObjectPool.Instance.ShowObject(EffectType.wealthEffect, null);
        // The damage number appears 0.3 above the hit point on bosses and above headPosition on
        // others.
        Vector3 effectPos = isBoss ? hitPosition : headPosition();
        effectPos.y += 0.3f;
        wealthEffect.transform.position = effectPos;

        ((WealthEffect)wealthEffect).StartWealthEffect((int)damage, 3);

        if (hpGauge != null) {
            hpGauge.ShowGauge();
        }
        // At zero or below, Die runs and the captured effect plays; otherwise a hit effect plays,
        // plus a critical effect on critical hits. Effects go to hitPosition on bosses and to body
        // otherwise.
        if (this.hp <= 0) {
            Die(hitPosition, isCritical);

            var effect = EffectObjectPool.Instance.ShowObject(EffectType.captured, null, "captured");
            if (isBoss) {
                effect.cachedTransform.position = hitPosition;
            }
            else {
                effect.cachedTransform.position = body.transform.position;
            }

        }
        else {

            var effect = EffectObjectPool.Instance.ShowObject(EffectType.captured, null, "hit");
            if (isBoss) {
                effect.cachedTransform.position = hitPosition;
            }
            else {
                effect.cachedTransform.position = body.transform.position;
            }

            if (isCritical) {

                effect = EffectObjectPool.Instance.ShowObject(EffectType.lucky, null, "critical");
                if (isBoss) {
                    effect.cachedTransform.position = hitPosition;
                }
                else {
                    effect.cachedTransform.position = body.transform.position;
                }
            }
        }
    }

    // 이펙트 로직화
    protected virtual void DamageEffect(float time) {
        // A tint already showing is not restarted, so rapid hits don't extend it; the tint lasts
        // the given time and the model shakes for the same time.
        if (m_isShowDamageEffect) {
            return;
        }

        m_isShowDamageEffect = true;
        ChangeSkeletonColor(0.9f, 0.5f, 0.5f, 1f);
        shakeWithDuration(time);

        m_damageEffectTimer = 0f;
        m_damageEffectTime = time;

        m_playDamageEffectRealTime = RealTime.time;
    }

    /// <summary>
    /// Clears the tint once the accumulated frame time reaches m_damageEffectTime.
    /// </summary>
    protected virtual void _UpdateDamageEffect() {
        if (m_isShowDamageEffect) {
            m_damageEffectTimer += Time.deltaTime;

            if (m_damageEffectTimer >= m_damageEffectTime) {
                EndDamageEffect();
            }
        }
    }

    protected virtual void EndDamageEffect() {
        m_isShowDamageEffect = false;
        ChangeSkeletonColor(1f, 1f, 1f, 1f);    // 색상 복귀

        m_damageEffectTimer = 0f;   // 타이머 초기화
    }

    /// <summary>
    /// Tints the whole Spine skeleton; all ones is the normal look.
    /// </summary>
    public void ChangeSkeletonColor(float r = 1f, float g = 1f, float b = 1f, float a = 1f) {
        modelSkeleton.skeleton.R = r;
        modelSkeleton.skeleton.G = g;
        modelSkeleton.skeleton.B = b;
        modelSkeleton.skeleton.A = a;
    }

    /// <summary>
    /// Hidden when dead, when monsterID is zero or negative, when a boss is outside its fight, or
    /// when x is outside -3..3.
    /// </summary>
    public bool isShowMonster() {
        if (isDie || 
            monsterData.monsterID <= 0 || 
            (isBoss && !isStartBossTime) ||
            cachedTransform.position.x < -3 || 
            cachedTransform.position.x > 3)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs once per life. Meet and gold are multiplied by 1, plus one for the "inapp_buster"
    /// purchase and one for a lucky roll: gold 100 with both gives 300. The lucky sound plays on a
    /// lucky roll or, failing that, when monsterID is zero or negative.
    /// </summary>
    public void Die(Vector3 hitPosition, bool isCritical = false) {
        if (isDie) {
            return;
        }

        isDie = true;
        isRunAway = false;

        bool lucky = UserRecord.hunterRecord.CheckLucky();
        meet = GetDropMeet();
        gold = GetDropGold();
        godStone = GetDropGodStone();

        int factor = 1;
        if (UM_InAppPurchaseManager.Instance.IsProductPurchased("inapp_buster"))
        {
            factor++;
        }

        if (lucky) {
            factor++;
            SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, SoundManager.effectSoundName.lucky.ToString(), false); // 사운드 추가
        }
        else if (monsterData.monsterID <= 0) {
            SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, SoundManager.effectSoundName.lucky.ToString(), false); // 사운드 추가
        }


        meet *= factor;
        gold *= factor;

        if (isCritical || lucky) {
            // The label is "double" when critical and lucky, otherwise whichever of the two
            // applies.
            EffectObject luckyObj = EffectObjectPool.Instance.ShowObject(EffectType.lucky, null, (isCritical && lucky) ? "double" : (isCritical ? "critical" : "lucky"));
            if (isBoss) {
                luckyObj.cachedTransform.position = hitPosition;
            }
            else {
                luckyObj.cachedTransform.position = body.transform.position;
            }
        }

        if (!isBoss) {
            SoundManager.instance.PlayUISound(SoundManager.SoundType.weapon, SoundManager.weaponSoundName.hit_gun.ToString(), false); // meet
        }

        // The scaled drops are reported before the DIE message is sent.
        Singleton<GameSystem>.Instance.IncreaseHuntingData(monsterData, meet, gold, godStone);

        CFSM.SendFSMMessage(this, FSM_INPUT.FSM_INPUT_ID_DIE, 0, null);

    }

    public void Attack(WallObject target) {
        target.OnDamage(monsterData.GetAttack(lv));
    }

    /// <summary>
    /// Leaving the guide line: a boss that gets away calls StageClear, then the monster is
    /// deactivated. Die is not called, so no drops are reported.
    /// </summary>
    public void RunAway() {
        isDie = false;
        isRunAway = true;

        if (isBoss) {
            Debug.Log("RunAway Boss");
            Singleton<GameSystem>.Instance.StageClear();
        }

        DeactiveMonster();
    }

    /// <summary>
    /// base.Update steps the FSM; the shake, hit tint and boss timer tick only while active.
    /// </summary>
    public override void Update() {
        base.Update();

        if (mIsActive) {
            _Shake();
            _UpdateDamageEffect();
            _UpdateBossTime();
        }
    }

    /// <summary>
    /// Jitter strength: each frame a random offset within ±shakeAmount is scaled by 80 × deltaTime
    /// × model scale.
    /// </summary>
    [SerializeField]
    private float shakeAmount = 2;
    private float m_shakeDuration;
    private bool m_isShake;
    private Vector3 defaultPosition;



    /// <summary>
    /// When the duration runs out the model snaps back to defaultPosition and the shake stops.
    /// </summary>
    private void _Shake() {
        if (m_isShake) {
            // Each offset of the model's local position is held within 0.03 times model scale of
            // defaultPosition.
            Vector3 defPos = modelTransform.localPosition;
            if (m_shakeDuration > 0) {
                float amountX = Random.Range(shakeAmount, -shakeAmount);
                float amountY = Random.Range(shakeAmount, -shakeAmount);

                defPos.x = Mathf.Clamp(defPos.x + amountX * 80f * Time.deltaTime * modelTransform.localScale.x, defaultPosition.x - 0.03f * modelTransform.localScale.x,
                                                                                                                defaultPosition.x + 0.03f * modelTransform.localScale.x);
                defPos.y = Mathf.Clamp(defPos.y + amountY * 80f * Time.deltaTime * modelTransform.localScale.x, defaultPosition.y - 0.03f * modelTransform.localScale.x,
                                                                                                                defaultPosition.y + 0.03f * modelTransform.localScale.x);
                modelTransform.localPosition = defPos;
                m_shakeDuration -= Time.deltaTime;
            }
            else {
                modelTransform.localPosition = defaultPosition;
                m_isShake = false;
            }
        }
    }
    /// <summary>
    /// Duration grows with speed: 0.2 plus speed/1000, so 300 gives 0.5 seconds. Either method
    /// restarts the countdown.
    /// </summary>
    public void shakeWithSpeed(float speed) {
        m_shakeDuration = 0.2f + (speed / 1000.0f);
        m_isShake = true;
    }
    public void shakeWithDuration(float duration) {
        m_shakeDuration = duration;
        m_isShake = true;
    }
}
