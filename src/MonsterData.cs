/*
 * Holds one monster's stats, loaded from a JSON row by SetData, which also sets the base index to
 * the monster id. Numeric stats sit in CSecureVar wrappers that the properties read and write
 * through Get and Set. The level methods scale these base values linearly. The name property picks
 * from an array that only SetData fills, so SetData must run before name is read.
 */
using UnityEngine;
using SGuard;
using System;


public class MonsterData : HADataBase
{
	#region Variable

	/// <summary>
	/// Localized names indexed by language value; null on an instance built with the empty
	/// constructor until SetData runs.
	/// </summary>
	public string[] m_name;
	private CSecureVar<int> mMonsterID = new CSecureVar<int> (); 
	private CSecureVar<int> mAttack = new CSecureVar<int> (); 
	private CSecureVar<int> mAttackSpeed = new CSecureVar<int> (); 
	private CSecureVar<int> mHitPoint = new CSecureVar<int> (); 
	private CSecureVar<float> mMoveSpeed = new CSecureVar<float> (); 
	private CSecureVar<int> mDropMeet = new CSecureVar<int> ();
	private CSecureVar<int> mDropGold = new CSecureVar<int> ();
	private CSecureVar<int> mDropGodStone = new CSecureVar<int> ();
	private CSecureVar<int> mHuntingPoint = new CSecureVar<int> ();
	/// <summary>
	/// Parsed from the topPosition key; keeps its previous value when that key is missing or empty.
	/// </summary>
	public Vector2 topPosition;

	#endregion

	#region Property

	public int monsterID{ get {return mMonsterID.Get();} set{mMonsterID.Set(value);} }
	/// <summary>
	/// Ids from 100 upward count as bosses, so 99 is a normal monster and 100 a boss.
	/// </summary>
	public bool isBoss{ get {return monsterID >= 100;} }
	public string name{ get {return m_name [(int)LangPack.langType];} }
	public string model{ get; private set; }
	public string skin{ get; private set; }
	public float scale{ get; private set; }
	public float shadowScale{ get; private set; }
	public int attack{ get { return mAttack.Get (); } set { mAttack.Set (value); } }
	/// <summary>
	/// Adds 10% of the base per level above 1, rounded: attack 50 at level 5 gives 50 + round(20) =
	/// 70, and level 1 returns the base.
	/// </summary>
	public int GetAttack (int level)
	{
		return attack + Mathf.RoundToInt (attack * 0.1f * (level - 1)); 
	}
	public int attackSpeed{ get { return mAttackSpeed.Get (); } set { mAttackSpeed.Set (value); } }
	public int hitPoint{ get { return mHitPoint.Get (); } set { mHitPoint.Set (value); } }
	/// <summary>
	/// Same 10% rule as GetAttack: hitPoint 200 at level 3 gives 200 + 40 = 240.
	/// </summary>
	public int GetHP (int level)
	{
		return hitPoint + Mathf.RoundToInt (hitPoint * 0.1f * (level - 1));
	}
	public float moveSpeed{ get { return mMoveSpeed.Get (); } set { mMoveSpeed.Set (value); } }

	public int dropMeet{ get { return mDropMeet.Get (); } set { mDropMeet.Set (value); } }
	/// <summary>
	/// Drops grow by only 2% per level above 1: dropMeet 100 at level 11 gives 100 + round(20) =
	/// 120; GetDropGold uses the same rule.
	/// </summary>
	public int GetDropMeet (int level)
	{
		return dropMeet + Mathf.RoundToInt (dropMeet * 0.02f * (level - 1));
	}
	public int dropGold{ get { return mDropGold.Get (); } set { mDropGold.Set (value); } }
	public int GetDropGold (int level)
	{
		return dropGold + Mathf.RoundToInt (dropGold * 0.02f * (level - 1));
	}
	public int dropGodStone{ get { return mDropGodStone.Get (); } set { mDropGodStone.Set (value); } }
	/// <summary>
	/// Returns the base value at every level; the level argument is not used.
	/// </summary>
	public int GetDropGodStone (int level)
	{
		return dropGodStone;
	}
	public int huntingPoint{ get { return mHuntingPoint.Get (); } set { mHuntingPoint.Set (value); } }
	public string attackSound{ get; private set; }

	#endregion
	public MonsterData ()
	{
	}

	public MonsterData (JSONObject data)
	{
		SetData (data);
	}

	public override void SetData (JSONObject data)
	{
		base.SetData (data);
		monsterID = data.GetInt ("id");
		mIndex = monsterID;
		// A scale key that is missing or holds an empty string falls back to 1 rather than 0.
		if (data.Get ("scale") != null && data.GetString ("scale") != string.Empty)
			scale = data.GetFloat ("scale");
		else
			scale = 1;
		if (data.Get ("shadowScale") != null && data.GetString ("shadowScale") != string.Empty)
			shadowScale = data.GetFloat ("shadowScale");
		else
			shadowScale = 1;
		if (data.Get ("topPosition") != null && data.GetString ("topPosition") != string.Empty) {
			string topPos = data.GetString ("topPosition");
			if (topPos != string.Empty && topPos != null) {
				// The value is x/y, parsed with the invariant culture so a dot is the decimal mark
				// on any device locale: 0.5/1.2 gives (0.5, 1.2). A single part sets only x, and a
				// part that is not a number throws.
				string[] split = topPos.Split (new char[]{ '/' });
				if (split.Length > 0) {
					topPosition.x = float.Parse (split [0], System.Globalization.CultureInfo.InvariantCulture);
				}
				if (split.Length > 1) {
					topPosition.y = float.Parse (split [1], System.Globalization.CultureInfo.InvariantCulture);
				}
			}
		}

		// 이름
		this.m_name = new string[(int)LangPack.LangType.OutOfIndex];
		// Keys are "name_" plus the lower-case language name.
		foreach (LangPack.LangType type in Enum.GetValues (typeof(LangPack.LangType))) {
			// The array is sized by OutOfIndex and that value is skipped, so every other language
			// value must be below OutOfIndex to fit.
			if (type == LangPack.LangType.OutOfIndex) {
				continue;
			}
			System.Text.StringBuilder strField = new System.Text.StringBuilder ();
			strField.Append ("name_");
			strField.Append (type.ToString ().ToLower ());
			this.m_name [(int)type] = data.GetString (strField.ToString ());
		}
		attackSound = data.GetString ("attackSound");
		model = data.GetString ("model_id");
		skin = data.GetString ("skin_type");
		attack = data.GetInt ("attack");
		attackSpeed = data.GetInt ("attack_speed");

		hitPoint = data.GetInt ("hp");
		moveSpeed = data.GetFloat ("move_speed");
		dropMeet = data.GetInt ("drop_meet");
		dropGold = data.GetInt ("drop_gold");
		dropGodStone = data.GetInt ("drop_godstone");
		huntingPoint = data.GetInt ("hunting_point");
	}
}
