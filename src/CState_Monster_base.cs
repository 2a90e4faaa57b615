/*
 * Shared base for monster states, giving them the owning monster and the wall message UI, each
 * fetched on first use and cached.
 */
using UnityEngine;
using Pattern = SA.Common.Pattern;

public abstract class CState_Monster_base : CState
{
    MonsterObject mOwnerMonster = null;
    protected MonsterObject ownerMonster
    {
        get
        {
            if (mOwnerMonster == null)
                mOwnerMonster = (MonsterObject)(ownerFSM.ownerObject);

            return mOwnerMonster;
        }
    }

    /// <summary>
    /// Static, so one cached lookup serves every monster state.
    /// </summary>
    static MessageUI mMessageUI = null;
    protected MessageUI messageUI
    {
        get
        {
            if (mMessageUI == null)
                mMessageUI = Pattern.Singleton<UIManager>.Instance.wallUI.messageUI;

            return mMessageUI;
        }
    }

}
