using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

/// <summary>
/// Runs the current stage: spawns its monsters along the guide lines (children of this object), or on
/// every tenth stage its boss, and tells when its hunting points are reached.
/// </summary>
public class StageManager : Singleton<StageManager>
{
	public List<GuideLine> guideLines = new List<GuideLine>();

	bool mIsStart;
	MonsterObject mBoss;
	StageData mStageData;
	float mRespawnTimer;

	public bool isStart { get { return mIsStart; } }

	/// <summary>The boss of this stage while it is on the field.</summary>
	public MonsterObject boss { get { return (mBoss != null && mBoss.isActive) ? mBoss : null; } }

	public StageData currentStageData { get { return mStageData; } }

	bool _IsBossStage { get { return UserRecord.huntingRecord.stageLv % 10 == 0; } }

	/// <summary>Takes the stage data of the saved stage; clear also empties the field.</summary>
	public void Init(bool clear)
	{
		mStageData = StageTable.GetStageData(UserRecord.huntingRecord.stageLv);
		mRespawnTimer = 0f;
		if (clear)
		{
			Singleton<ObjectManager>.Instance.ClearMonsters();
			mBoss = null;
		}
	}

	public void StartStage()
	{
		mIsStart = true;
		mRespawnTimer = 0f;
		if (_IsBossStage && boss == null)
		{
			StageData.RespawnInfo info = mStageData.GetBossRespawnInfo(UserRecord.huntingRecord.stageLv);
			mBoss = Singleton<ObjectManager>.Instance.GetMonster(info.monsterData.model);
			mBoss.RespawnMonster(info);
		}
	}

	public void StopStage()
	{
		mIsStart = false;
	}

	public bool CheckClearStage()
	{
		return !_IsBossStage && UserRecord.huntingRecord.huntingPoint >= mStageData.GetHuntingPoint(UserRecord.huntingRecord.stageLv);
	}

	public GuideLine GetGuideLine(int appearGroup)
	{
		return guideLines[appearGroup];
	}

	void Update()
	{
		if (!mIsStart || _IsBossStage)
			return;
		mRespawnTimer += Time.deltaTime;
		if (mRespawnTimer < mStageData.respawnTime)
			return;
		mRespawnTimer = 0f;
		if (Singleton<ObjectManager>.Instance.monsters.Count < mStageData.maxMonster)
		{
			StageData.RespawnInfo info = mStageData.GetRespawnInfo(UserRecord.huntingRecord.stageLv);
			Singleton<ObjectManager>.Instance.GetMonster(info.monsterData.model).RespawnMonster(info);
		}
	}
}
