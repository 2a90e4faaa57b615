/*
 * Idle state for a monster. It plays idle, after idle_start when the model has one, for at least
 * the time the message asks for. It ends early when the monster dies, when a boss exists (for
 * ordinary monsters), or when boss time is not running (for a boss). On ending it chooses the next
 * message: die, attack for a boss in boss time, or move, waiting for an idle_end animation first
 * when the model has one.
 */
using UnityEngine;
using SA.Common.Pattern;
using Spine;

public class CState_Monster_Idle : CState_Monster_base
{
    /// <summary>
    /// Guards idle_end, so a second OnEnd neither replays it nor adds another end handler.
    /// </summary>
    bool isEnd = false;

    public override void OnEnd()
    {
        if(ownerMonster.isDie)
        {
            CFSM.SendFSMMessage(ownerMonster, FSM_INPUT.FSM_INPUT_ID_DIE);
        }
        else if (ownerMonster.isBoss)
        {
            if(ownerMonster.isStartBossTime)
            {
                CFSM.SendFSMMessage(ownerMonster, FSM_INPUT.FSM_INPUT_ID_ATTACK);
            }
            else
            {
                if(ownerMonster.AvailableAnimtionName("idle_end"))
                {
                    if (isEnd == false)
                    {
                        TrackEntry entry = ownerMonster.PlayAnimtion("idle_end");
                        // With no entry to wait on, the monster moves at once.
                        if (entry != null)
                        {
                            isEnd = true;
                            entry.End += new AnimationState.StartEndDelegate(trackEntry_End);
                        }
                        else
                        {
                            CFSM.SendFSMMessage(ownerMonster, FSM_INPUT.FSM_INPUT_ID_MOVE);
                        }
                    }
                }
                else
                {
                    CFSM.SendFSMMessage(ownerMonster, FSM_INPUT.FSM_INPUT_ID_MOVE);
                }
            }
        }
        else
        {
            if (ownerMonster.AvailableAnimtionName("idle_end"))
            {
                if (isEnd == false)
                {
                    TrackEntry entry = ownerMonster.PlayAnimtion("idle_end");
                    if (entry != null)
                    {
                        isEnd = true;
                        entry.End += new AnimationState.StartEndDelegate(trackEntry_End);
                    }
                    else
                    {
                        CFSM.SendFSMMessage(ownerMonster, FSM_INPUT.FSM_INPUT_ID_MOVE);
                    }
                }
            }
            else
            {
                CFSM.SendFSMMessage(ownerMonster, FSM_INPUT.FSM_INPUT_ID_MOVE);
            }
        }
    }

    /// <summary>
    /// Moves the monster once idle_end finishes, then detaches itself from the track's current
    /// entry.
    /// </summary>
    void trackEntry_End(AnimationState state, int trackIndex)
    {
        CFSM.SendFSMMessage(ownerMonster, FSM_INPUT.FSM_INPUT_ID_MOVE);
        state.GetCurrent(trackIndex).End -= trackEntry_End;
    }

    public override void OnEnter()
    {
        isEnd = false;

        mStateTimer = 0f;
        // The requested time is stretched to cover the animations: a 2 s request with idle_start
        // at 0.5 s and idle at 1.2 s stays 2 s, while 3 s of animation makes it 3 s.
        mStateTime = ownerFSM.ownerObject.currentFSMMsg.mStateTotalTime;

        float totalAnimationTime = 0f;

        if (ownerMonster.AvailableAnimtionName("idle"))
        {
            if (ownerMonster.AvailableAnimtionName("idle_start"))
            {
                TrackEntry entry = ownerMonster.PlayAnimtion("idle_start");
                totalAnimationTime += entry.endTime;

                entry = ownerMonster.PlayAnimtionQued("idle", true);
                totalAnimationTime += entry.endTime;
            }
            else
            {
                TrackEntry entry = ownerMonster.PlayAnimtion("idle", true);
                totalAnimationTime += entry.endTime;
            }

            mStateTime = Mathf.Max(mStateTime, totalAnimationTime);

            stateStepID = STATE_STEP.STATE_STEP_UPDATE;
        }
        else
        {
            // Without an idle animation the state never reaches the update step and moves on at
            // once.
            CFSM.SendFSMMessage(ownerMonster, FSM_INPUT.FSM_INPUT_ID_MOVE);
        }
    }

    public override void OnUpdate()
    {
        if (ownerMonster.isBoss)
        {
            // A boss leaves idle when boss time is not running, when it is dead, or on timeout.
            if (ownerMonster.isStartBossTime == false || ownerMonster.isDie == true || mStateTimer >= mStateTime)
            {
                SetStateStep(STATE_STEP.STATE_STEP_END);
            }
           
        }
        else
        {
            // Ordinary monsters stop idling as soon as a boss exists in the stage.
            if (Singleton<StageManager>.Instance.boss != null || ownerMonster.isDie == true || mStateTimer >= mStateTime)
            {
                SetStateStep(STATE_STEP.STATE_STEP_END);
            } 
        }

    }

    public override void SetStateID()
    {
        stateID = FSM_STATE.FSM_STATE_ID_IDLE;
    }

    public override bool Transition(CFSMMsg FSMMsg, out FSM_STATE nextStateID)
    {
        nextStateID = (FSM_STATE)FSMMsg.mInputID;

        // Only a change into idle is refused, and only when the model lacks an idle animation.
        if(nextStateID == FSM_STATE.FSM_STATE_ID_IDLE && ownerMonster.AvailableAnimtionName("idle") == false)
        {
            return false;
        }
        else
        {
            return true;
        }

    }
}
