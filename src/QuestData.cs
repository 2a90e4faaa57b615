/*
 * Describes one quest loaded from a JSON row: id, type, optional target, localized names, and
 * slash-separated lists of goal values and meet, gold and god stone rewards. SetData sets the base
 * index to the quest id. It clears each list before refilling it, so reloading the same instance
 * replaces the entries rather than appending to them.
 */
using UnityEngine;
using SGuard;
using System;
using System.Collections.Generic;


public class QuestData : HADataBase
{
	public enum QuestType
	{
		hunting,
		collect,
		level_up,
		hunting_boss,
		stage_clear,
		quest_clear,
		ad_show,
		out_of_index,
	}

	#region Variable

	/// <summary>
	/// Localized names indexed by language value, filled only by SetData, so name needs SetData to
	/// have run first.
	/// </summary>
	public string[] m_name;
	private CSecureVar<int> mQuestID = new CSecureVar<int> (); 
	private CSecureVar<int> mQuestType = new CSecureVar<int> ();
	private CSecureVar<int> mTargetID = new CSecureVar<int> ();
	/// <summary>
	/// The goal and reward properties return these lists themselves, so changes made by callers
	/// alter this quest's data.
	/// </summary>
	private List<CSecureVar<int>> mGoal = new List<CSecureVar<int>> ();
	private List<CSecureVar<int>> mRewardMeet = new List<CSecureVar<int>> ();
		private List<CSecureVar<int>> mRewardGold = new List<CSecureVar<int>> ();
			private List<CSecureVar<int>> mRewardGodStone = new List<CSecureVar<int>> ();

	#endregion

	#region Property

	public int questID{ get {return mQuestID.Get();} set{mQuestID.Set(value);} }
	public string name{ get {return m_name [(int)LangPack.langType];} }
	public QuestType questType{ get { return (QuestType)mQuestType.Get ();} set {mQuestType.Set((int)value);}}
	public int targetID{ get { return mTargetID.Get (); } set { mTargetID.Set (value); } }
	public List<CSecureVar<int>> goal{ get { return mGoal; } }
	public List<CSecureVar<int>> rewardMeet { get{ return mRewardMeet; } }
	public List<CSecureVar<int>> rewardGold { get{ return mRewardGold; } }
	public List<CSecureVar<int>> rewardGodStone { get{ return mRewardGodStone; } }

	#endregion

	public QuestData ()
	{
	}

	public QuestData (JSONObject data)
	{
		SetData (data);
	}

	public override void SetData (JSONObject data)
	{
		base.SetData (data);
		questID = data.GetInt ("id");
		mIndex = questID;
		// 이름
		m_name = new string[(int)LangPack.LangType.OutOfIndex];
		foreach (LangPack.LangType type in Enum.GetValues (typeof(LangPack.LangType))) {
			if (type == LangPack.LangType.OutOfIndex) {
				continue;
			}
			System.Text.StringBuilder strField = new System.Text.StringBuilder ();
			strField.Append ("name_");
			strField.Append (type.ToString ().ToLower ());
			this.m_name [(int)type] = data.GetString (strField.ToString ());
		}
		questType = Util.Parse<QuestType>(data.GetString("quest_type"));
		// targetID changes only when the key exists; otherwise it keeps whatever value it held
		// before.
		if (data.Get ("target_id") != null) {
			targetID = data.GetInt ("target_id");
		}
		string text = data.GetString ("goal");
		// A null string would throw at Split, so the goal and the three reward keys must be present.
		string[] values = text.Split (new char[]{ '/' });
		mGoal.Clear ();
		// An empty string splits into one empty element that int.Parse would reject, so empty text
		// leaves the list empty. goal 10/20/30 gives three entries: 10, 20 and 30.
		if (text != string.Empty) {
			for (int i = 0; i < values.Length; i++) {
				mGoal.Add (new CSecureVar<int> ());
				mGoal [i].Set (int.Parse (values [i]));
			}
		}
		text = data.GetString ("reward_meet");
		values = text.Split (new char[]{ '/' });
		mRewardMeet.Clear ();
		// Reward lists follow the same rule as the goal: an empty value means no entries.
		if (text != string.Empty) {
			for (int i = 0; i < values.Length; i++) {
				mRewardMeet.Add (new CSecureVar<int> ());
				mRewardMeet [i].Set (int.Parse (values [i]));
			}
		}
		text = data.GetString ("reward_gold");
		values = text.Split (new char[]{ '/' });
		mRewardGold.Clear ();
		if (text != string.Empty) {
			for (int i = 0; i < values.Length; i++) {
				mRewardGold.Add (new CSecureVar<int> ());
				mRewardGold [i].Set (int.Parse (values [i]));
			}
		}
		text = data.GetString ("reward_godstone");
		values = text.Split (new char[]{ '/' });
		mRewardGodStone.Clear ();
		if (text != string.Empty) {
			for (int i = 0; i < values.Length; i++) {
				mRewardGodStone.Add (new CSecureVar<int> ());
				mRewardGodStone [i].Set (int.Parse (values [i]));
			}
		}
	}
}
