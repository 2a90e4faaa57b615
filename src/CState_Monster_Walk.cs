/*
 * Walk state for a monster: it loops the walk animation and moves the monster every update until
 * it is dead, then ends so that OnEnd can send die.
 */
using UnityEngine;
using Spine;

public class CState_Monster_Walk : CState_Monster_base
{
    /// <summary>
    /// Walk ends only when the monster has died, so it sends die.
    /// </summary>
    public override void OnEnd()
    {
        CFSM.SendFSMMessage(ownerMonster, FSM_INPUT.FSM_INPUT_ID_DIE);
    }

    public override void OnEnter()
    {
        ownerMonster.PlayAnimtion("walk", true);
        stateStepID = STATE_STEP.STATE_STEP_UPDATE;
    }

    public override void OnUpdate()
    {
        // The death check runs before moving, so a dead monster takes no further step.
        if(ownerMonster.isDie == false)
        {
            ownerMonster.Move();
        }
        else
        {
            SetStateStep(STATE_STEP.STATE_STEP_END);
        }
    }

    public override void SetStateID()
    {
        stateID = FSM_STATE.FSM_STATE_ID_MOVE;
    }

    public override bool Transition(CFSMMsg FSMMsg, out FSM_STATE nextStateID)
    {
        // Blocks a change to idle when no idle animation exists.
        nextStateID = (FSM_STATE)FSMMsg.mInputID;

        if (nextStateID == FSM_STATE.FSM_STATE_ID_IDLE && ownerMonster.AvailableAnimtionName("idle") == false)
        {
            return false;
        }
        else
        {
            return true;
        }

    }
}
