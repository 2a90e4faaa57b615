/*
 * Runs a monster's death. It sets a short or long death timer, shows wealth effects for meet, gold
 * and godStone in a timed order, and pops drop-item effects at jittered gaps until the per-type
 * drop counts run out. Ordinary monsters fade out, while a boss sinks over six seconds and, two
 * seconds before the end, shows a success popup whose ad path may grant the rewards. The popup
 * step sets isEnd on each of its branches, some of them through ad or popup callbacks. OnEnd then
 * deactivates the monster, clearing the stage first for a boss, and Transition lets the machine
 * leave only after OnUpdate has set the end step.
 */
using Spine;
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Pattern = SA.Common.Pattern;

public class CState_Monster_Die : CState_Monster_base
{
    /// <summary>
    /// Counts the wealth effects already started: 1 after meet, 2 after gold, 3 when all are done,
    /// so later effects keep the meet, gold, godStone order.
    /// </summary>
    int effectStep = 0;

    /// <summary>
    /// Remaining drop pops per type; OnEnter derives them from the monster's amounts, and each pop
    /// takes one away.
    /// </summary>
    int dropGoldCount;
    int dropMeetCount;
    int dropGodStoneCount;
    /// <summary>
    /// fixdropItemDelayTime is the base gap between pops, dropItemDelayTime is that gap jittered by
    /// up to 40% either way, and dropItemDelayTimer counts up toward it.
    /// </summary>
    float fixdropItemDelayTime;
    float dropItemDelayTime;
    float dropItemDelayTimer;
    
    Vector3 headPosition;

    /// <summary>
    /// Set once the death is finished, at once for ordinary monsters and after the popup or ad for
    /// a boss; OnEnd acts only when it is set.
    /// </summary>
    bool isEnd = false;
    bool isShowPopupCheck = false;

    public override void OnEnd()
    {
        if (isEnd)
        {
            if(ownerMonster.isBoss)
                Pattern.Singleton<GameSystem>.Instance.StageClear();
            ownerMonster.DeactiveMonster();
        }
    }
    public override void OnEnter()
    {
        // A boss gets a 6 s death with 3 s of drops; other monsters get 0.6 s for both.
        mStateTime = ownerMonster.isBoss ? 6f : 0.6f;
        float dropItemTimeZone = ownerMonster.isBoss ? 3f : 0.6f;

        isEnd = false;
        isShowPopupCheck = false;

        if (ownerMonster.isBoss)
        {
            ownerMonster.shakeWithDuration(mStateTime);
            messageUI.AddMessage(MessageUI.MessageType.Hunter,LangPack.Get(string.Format("huter_boss_message_{0}", Util.Rand(1,6))));

            // The achievement ID is the monster's English name in lower case, and it is only
            // incremented while the game service reports a connection.
            if (Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
                Pattern.Singleton<UM_GameServiceManager>.Instance.IncrementAchievement(ownerMonster.monsterData.m_name[(int)LangPack.LangType.ENG].ToLower(), 100f);
        }

        // Each pop stands for up to 30 meet or gold, or 10 godStone, rounded up: gold 90, meet 45
        // and godStone 5 give 3, 2 and 1 pops.
        dropGoldCount = Mathf.CeilToInt((float)ownerMonster.gold / 30);
        dropMeetCount = Mathf.CeilToInt((float)ownerMonster.meet / 30);
        dropGodStoneCount = Mathf.CeilToInt((float)ownerMonster.godStone / 10);

        // Spreads the pops over the drop window: 6 pops in 0.6 s give a 0.1 s gap, kept between
        // 0.04 s and 1 s. With no pops, the float division gives infinity, which clamps to 1.
        fixdropItemDelayTime = Mathf.Clamp(dropItemTimeZone / (dropGoldCount + dropMeetCount + dropGodStoneCount), 0.04f, 1f);
        dropItemDelayTime = Util.RandFloat(fixdropItemDelayTime - fixdropItemDelayTime*0.4f, fixdropItemDelayTime + fixdropItemDelayTime * 0.4f);
        // Starting the timer at the full delay makes the first pop come on the first update.
        dropItemDelayTimer = dropItemDelayTime;

        effectStep = 0;
        // Wealth effects all start from this cached point, while each drop pop reads the hit
        // position again.
        headPosition = ownerMonster.GetHitPosition();

        stateStepID = STATE_STEP.STATE_STEP_UPDATE;
    }

    public override void OnUpdate()
    {
        // Once the timer reaches the state time it is held there, which keeps the boss's sink at
        // full depth, and the end step lets Transition succeed.
        if (mStateTimer >= mStateTime)
        {
            stateStepID = STATE_STEP.STATE_STEP_END;
            mStateTimer = mStateTime;
        }

        dropItemDelayTimer += Time.deltaTime;

        if (effectStep < 3) {
            // The first wealth effect appears at once for the first nonzero resource in meet,
            // gold, godStone order; the effect kind codes are 0 for meet, 1 for gold and 2 for
            // godStone.
            if (effectStep == 0)
            {
                if (ownerMonster.meet > 0)
                {
                    EffectObject obj = EffectObjectPool.Instance.ShowObject(EffectType.wealthEffect, null);
                    obj.transform.position = headPosition;

                    (obj as WealthEffect).StartWealthEffect((int)ownerMonster.meet, 0);

                    effectStep = 1;
                }
                else if (ownerMonster.gold > 0)
                {
                    EffectObject obj = EffectObjectPool.Instance.ShowObject(EffectType.wealthEffect, null);
                    obj.transform.position = headPosition;

                    (obj as WealthEffect).StartWealthEffect((int)ownerMonster.gold, 1);

                    effectStep = 2;
                }
                else if (ownerMonster.godStone > 0)
                {
                    EffectObject obj = EffectObjectPool.Instance.ShowObject(EffectType.wealthEffect, null);
                    obj.transform.position = headPosition;

                    (obj as WealthEffect).StartWealthEffect((int)ownerMonster.godStone, 2);

                    effectStep = 3;
                }
                else
                {
                    effectStep = 3;
                }
            }
            else if (mStateTimer >= 0.3f * effectStep)
            {
                if (ownerMonster.gold > 0 && effectStep == 1)
                {
                    EffectObject obj = EffectObjectPool.Instance.ShowObject(EffectType.wealthEffect, null);
                    obj.transform.position = headPosition;

                    (obj as WealthEffect).StartWealthEffect((int)ownerMonster.gold, 1);

                    effectStep = 2;

                }
                else if (ownerMonster.godStone > 0 && effectStep <= 2)
                {
                    EffectObject obj = EffectObjectPool.Instance.ShowObject(EffectType.wealthEffect, null);
                    obj.transform.position = headPosition;

                    (obj as WealthEffect).StartWealthEffect((int)ownerMonster.godStone, 2);
                    effectStep = 3;
                }
                else
                {
                    effectStep = 3;
                }
            }
        }

        if (dropMeetCount > 0 || dropGoldCount > 0 || dropGodStoneCount > 0)
        {

            if (dropItemDelayTime <= dropItemDelayTimer)
            {
                
                int dropType = 0; 
                // Picks a type weighted by the remaining counts: with 3 gold, 2 meet and 1
                // godStone, values up to 3 drop gold, 4 to 5 drop meet and 6 drops godStone.
                int rand = Util.Rand(1, dropGoldCount + dropMeetCount + dropGodStoneCount);

                if (rand <= dropGoldCount)
                {
                    dropGoldCount--;
                    dropType = 1;
                }
                else if (rand <= dropGoldCount + dropMeetCount)
                {
                   
                    dropMeetCount--;
                    dropType = 0;
                }
                else if (rand <= dropGoldCount + dropMeetCount + dropGodStoneCount)
                {
                    dropGodStoneCount--;
                    dropType = 2;
                }

                EffectObject obj = EffectObjectPool.Instance.ShowObject(EffectType.dropItem, null);
                // Boss drops are drawn half again as large.
                obj.cachedTransform.localScale = Vector3.one * (ownerMonster.isBoss ? 1.5f : 1f);
                obj.cachedTransform.position = ownerMonster.GetHitPosition();
                (obj as DropItemEffect).StartPopEffect(dropType);

                // Draws a fresh jittered gap and restarts the count, so pops keep coming until all
                // three counts reach zero.
                dropItemDelayTime = Util.RandFloat(fixdropItemDelayTime - fixdropItemDelayTime * 0.4f, fixdropItemDelayTime + fixdropItemDelayTime * 0.4f);
                dropItemDelayTimer = 0f;
            }
        }

        if (!ownerMonster.isBoss)
        {
            // Ordinary monsters fade at 5 alpha per second, so a fully opaque one vanishes in 0.2
            // s.
            if (ownerMonster.modelSkeleton.skeleton.a > 0f)
                ownerMonster.modelSkeleton.skeleton.a = Mathf.Max(ownerMonster.modelSkeleton.skeleton.a - Time.deltaTime * 5f, 0f);
        }
        else
        {
            // The boss model sinks 4 units along an eased curve spread over the whole state time.
            ownerMonster.modelParent.localPosition = new Vector3(0,-4 * Ease.sineOut(mStateTimer / mStateTime),0) ;
        }

        // Runs once, two seconds before the end; for a 0.6 s death that is already true on the
        // first update, so ordinary monsters finish at once.
        if (isShowPopupCheck == false && mStateTimer > mStateTime - 2)
        {

            isShowPopupCheck = true;

            if (ownerMonster.isBoss)
            {
                // The popup appears only when a rewarded or interstitial ad is ready; its confirm
                // action plays one, and its decline action just ends the death.
                if (Advertisement.IsReady() || Pattern.Singleton<GameSystem>.Instance.IsInterstisialsAdReady)
                {
                    PopupUI.ShowSuccessPopup(string.Format("+{0}", ownerMonster.godStone), LangPack.Get("success_boss"), () => {

                        if (Advertisement.IsReady())
                        {
                            var options = new ShowOptions();
                            // Rewards are granted only for a finished rewarded video, but the
                            // death ends whatever the result.
                            options.resultCallback = (result) => {

                                Debug.Log("result : " + result);
                                if (result == ShowResult.Finished)
                                {
                                    UserRecord.huntingRecord.adShowCount++;

                                    UserRecord.wealthRecord.IncreaseWealth(ownerMonster.meet, ownerMonster.gold, ownerMonster.godStone, "1");
                                }
                                isEnd = true;
                            };
                            Advertisement.Show("rewardedVideoZone", options);
                        }
                        else if (Pattern.Singleton<GameSystem>.Instance.IsInterstisialsAdReady)
                        {
                            // The interstitial path grants the rewards in its completion callback,
                            // with no result check.
                            Pattern.Singleton<GameSystem>.Instance.ShowInterstitialAd(() => {
                                UserRecord.huntingRecord.adShowCount++;
                                UserRecord.wealthRecord.IncreaseWealth(ownerMonster.meet, ownerMonster.gold, ownerMonster.godStone, "1");
                                isEnd = true;
                            });
                        }
                        else
                        {
                            // Both ad sources went away while the popup was up: no reward, as declining.
                            isEnd = true;
                        }
                    }, () => {

                        isEnd = true;

                    }, Pattern.Singleton<UIManager>.Instance.transform);
                }
                else
                {

                    // With no ad ready, no popup appears and the stage is cleared and the monster
                    // deactivated here.
                    Pattern.Singleton<GameSystem>.Instance.StageClear();

                    ownerMonster.DeactiveMonster();
                    isEnd = true;
                    Debug.Log("Advertisement is Not Ready");
                }


                SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, SoundManager.effectSoundName.boss_captured.ToString());
            }
            else
            {
                isEnd = true;
            }
        }
    }
                      
    public override void SetStateID()
    {
        stateID = FSM_STATE.FSM_STATE_ID_DIE;    
    }

    public override bool Transition(CFSMMsg FSMMsg, out FSM_STATE nextStateID)
    {
        // The message's input ID is read straight as the next state's ID; leaving is allowed only
        // once OnUpdate has set the end step.
        nextStateID = (FSM_STATE)FSMMsg.mInputID;

        if (stateStepID == STATE_STEP.STATE_STEP_END)
        {
            return true;
        }
      
        return false;
    }
}
