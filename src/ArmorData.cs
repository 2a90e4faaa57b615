/*
 * Holds one armor entry read from a JSON object: id, per-language names, icon and skin names,
 * stats and three prices. Integer values are stored and read through CSecureVar Get and Set. Names
 * are chosen per language at read time, and isLock asks UserRecord about the unlocking skill.
 */
using UnityEngine;
using SGuard;

public class ArmorData : HADataBase {
	
	public string[] m_name;
	
	/// <summary>
	/// Each property below forwards to its wrapper, so values go only through Get and Set.
	/// </summary>
	CSecureVar<int> mArmorID = new CSecureVar<int>();
	CSecureVar<int> mHitPoint = new CSecureVar<int>();
	CSecureVar<int> mRecovery = new CSecureVar<int>();
	CSecureVar<int> mLockoffSkill = new CSecureVar<int>();
	CSecureVar<int> mPriceMeet = new CSecureVar<int>();
	CSecureVar<int> mPriceGold = new CSecureVar<int>();
	CSecureVar<int> mPriceGodStone = new CSecureVar<int>();
	
	public ArmorData(){ }
	
	public ArmorData(JSONObject data)
	{
		SetData(data);
	}
	
	public int armorID {
		get{return mArmorID.Get();}
		set{mArmorID.Set(value);}
	}
	
	public string name {
		// Indexed by the current LangPack language; m_name is filled only by SetData.
		get{return m_name[(int)LangPack.langType];}
	}
	
	public string iconName {
		get;
		private set;
	}
	
	public string skin {
		get;
		private set;
	}
	
	public int hitPoint {
		get{return mHitPoint.Get();}
		set{mHitPoint.Set(value);}
	}
	
	public int recovery {
		get{return mRecovery.Get();}
		set{mRecovery.Set(value);}
	}
	
	public int lockoffSkill {
		get{return mLockoffSkill.Get();}
		set{mLockoffSkill.Set(value);}
	}
	
	public int priceMeet {
		get{return mPriceMeet.Get();}
		set{mPriceMeet.Set(value);}
	}
	
	public int priceGold {
		get{return mPriceGold.Get();}
		set{mPriceGold.Set(value);}
	}
	
	public int priceGodStone {
		get{return mPriceGodStone.Get();}
		set{mPriceGodStone.Set(value);}
	}
	
	public bool isLock{
		// True when UserRecord does not report the armor's lockoff skill as unlocked.
		get{return !UserRecord.isLockOffArmor(lockoffSkill);}
	}
	
	public override void SetData(JSONObject data)
	{
		base.SetData(data);
		
		armorID = data.GetInt("id");
		// The id is also copied into mIndex.
		mIndex = armorID;
		
		// One slot per language before OutOfIndex.
		m_name = new string[(int)LangPack.LangType.OutOfIndex];
		foreach(LangPack.LangType item in System.Enum.GetValues(typeof(LangPack.LangType))) {
			if(item == LangPack.LangType.OutOfIndex)
				continue;
			
			System.Text.StringBuilder langKey = new System.Text.StringBuilder();
			langKey.Append( "name_" );
			langKey.Append( item.ToString().ToLower() );
			// The key is "name_" plus the lowercased enum name, e.g. ENG reads "name_eng" into
			// slot 1 of the six.
			m_name[(int)item] = data.GetString(langKey.ToString());
		}
		
		skin = data.GetString("skin_type");
		iconName = data.GetString("icon_name");
		hitPoint = data.GetInt("hp");
		recovery = data.GetInt("recovery_hp");
		lockoffSkill = data.GetInt("lockoff_skill");
		priceMeet = data.GetInt("price_meet");
		priceGold = data.GetInt("price_gold");
		priceGodStone = data.GetInt("price_godstone");
	}
}
