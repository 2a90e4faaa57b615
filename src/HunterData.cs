/*
 * Holds one hunter entry read from a JSON object: id, per-language names and five combat stats,
 * each integer kept in a CSecureVar. SetData fills everything, and name picks the current
 * language's entry.
 */
using UnityEngine;
using SGuard;

public class HunterData : HADataBase {
	
	public string[] m_name;
	
	CSecureVar<int> mhunterID = new CSecureVar<int>();
	CSecureVar<int> mAttack = new CSecureVar<int>();
	CSecureVar<int> mAttackSpeed = new CSecureVar<int>();
	CSecureVar<int> mHitPoint = new CSecureVar<int>();
	CSecureVar<int> mRecovery = new CSecureVar<int>();
	CSecureVar<int> mLucky = new CSecureVar<int>();
	
	public HunterData(){ }
	
	public HunterData(JSONObject data)
	{
		SetData(data);
	}
	
	public int hunterID {
		get{return mhunterID.Get();}
		set{mhunterID.Set(value);}
	}
	
	public string name {
		// Indexed by LangPack.langType; m_name is set only in SetData.
		get{return m_name[(int)LangPack.langType];}
	}
	
	public int attack {
		get{return mAttack.Get();}
		set{mAttack.Set(value);}
	}
	
	public int attackSpeed {
		get{return mAttackSpeed.Get();}
		set{mAttackSpeed.Set(value);}
	}
	
	public int hitPoint {
		get{return mHitPoint.Get();}
		set{mHitPoint.Set(value);}
	}
	
	public int recovery {
		get{return mRecovery.Get();}
		set{mRecovery.Set(value);}
	}
	
	public int lucky {
		get{return mLucky.Get();}
		set{mLucky.Set(value);}
	}
	
	public override void SetData(JSONObject data)
	{
		base.SetData(data);
		
		hunterID = data.GetInt("id");
		// The id is also copied into mIndex.
		mIndex = hunterID;
		
		// One slot per language before OutOfIndex.
		m_name = new string[(int)LangPack.LangType.OutOfIndex];
		foreach(LangPack.LangType item in System.Enum.GetValues(typeof(LangPack.LangType))) {
			if(item == LangPack.LangType.OutOfIndex)
				continue;
			
			System.Text.StringBuilder langKey = new System.Text.StringBuilder();
			langKey.Append( "name_" );
			langKey.Append( item.ToString().ToLower() );
			// For example, JPN reads "name_jpn" into slot 4; OutOfIndex has no slot.
			m_name[(int)item] = data.GetString(langKey.ToString());
		}
		
		attack = data.GetInt("attack");
		attackSpeed = data.GetInt("attack_speed");
		hitPoint = data.GetInt("hp");
		recovery = data.GetInt("recovery_hp");
		lucky = data.GetInt("lucky");
	}
}
