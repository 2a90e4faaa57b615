/*
 * Holds one weapon's stats, asset names and prices, read from a JSON record. SetData fills every
 * field from fixed keys, and each integer value is stored through a CSecureVar wrapper that the
 * properties reach with Get and Set. name picks the entry of m_name for the current language, and
 * isLock asks UserRecord about lockoffSkill.
 */
using System;          
using SGuard;            

public class WeaponData : HADataBase
{
  public string[] m_name;
  
  private CSecureVar<int> mWeaponID = new CSecureVar<int>();  
  public int weaponID{
    get { return mWeaponID.Get(); }
    set { mWeaponID.Set(value); }  }
  
  public string name { 
    // m_name stays null until SetData runs, and it then has OutOfIndex entries, so
    // LangPack.langType must be below OutOfIndex.
    get { return m_name[ (int)LangPack.langType ]; }
  }
  
  public string model{
    get; private set;
  }
  
  public string weaponName{
    get; private set;
  }
  
  public string iconName{
    get; private set;
  }
  
  public string attackSound{
    get; private set;
  }
  
  public string hitSound{
    get; private set;
  }
  
  private CSecureVar<int> mAttack = new CSecureVar<int>();  
  public int attack{
    get { return mAttack.Get(); }
    set { mAttack.Set(value); }  }
  
  private CSecureVar<int> mRebound = new CSecureVar<int>();  
  public int rebound{
    get { return mRebound.Get(); }
    set { mRebound.Set(value); }  }
  
  private CSecureVar<int> mCritical = new CSecureVar<int>();  
  public int critical{
    get { return mCritical.Get(); }
    set { mCritical.Set(value); }  }
  
  private CSecureVar<int> mLucky = new CSecureVar<int>();  
  public int lucky{
    get { return mLucky.Get(); }
    set { mLucky.Set(value); }  }
  
  private CSecureVar<int> mLockoffSkill = new CSecureVar<int>();  
  public int lockoffSkill{
    get { return mLockoffSkill.Get(); }
    set { mLockoffSkill.Set(value); }  }
  
  private CSecureVar<int> mPriceMeet = new CSecureVar<int>();  
  public int priceMeet{
    get { return mPriceMeet.Get(); }
    set { mPriceMeet.Set(value); }  }
  
  private CSecureVar<int> mPriceGold = new CSecureVar<int>();  
  public int priceGold{
    get { return mPriceGold.Get(); }
    set { mPriceGold.Set(value); }  }
  
  private CSecureVar<int> mPriceGodStone = new CSecureVar<int>();  
  public int priceGodStone{
    get { return mPriceGodStone.Get(); }
    set { mPriceGodStone.Set(value); }  }
  
	public WeaponData (){}

	public WeaponData ( JSONObject data ){
  SetData( data );
}
  /// <summary>
  /// True when UserRecord.isLockOffWeapon(lockoffSkill) returns false.
  /// </summary>
  public bool isLock{
    get { return !UserRecord.isLockOffWeapon( lockoffSkill ); }
  }

	public override void SetData ( JSONObject data ){
    base.SetData( data );
    
    weaponID = data.GetInt("id");
    // Assigned after base.SetData, so mIndex ends up holding the weapon id.
    mIndex = weaponID;
    // OutOfIndex is used as the array length and skipped in the loop, so each other LangType value
    // must lie below it to fit in the array.
    m_name = new string[(int)LangPack.LangType.OutOfIndex];
    foreach( LangPack.LangType _type in Enum.GetValues(typeof(LangPack.LangType))) {
      if(_type == LangPack.LangType.OutOfIndex) continue;
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      // Each language's key is "name_" plus its lower-cased enum name, so a member named Abc reads
      // "name_abc".
      sb.Append("name_");    
      sb.Append(_type.ToString().ToLower());              
      m_name[(int)_type] = data.GetString(sb.ToString());
    }
    
    model = data.GetString("model_type");
    weaponName = data.GetString("weapon_name");
    iconName = data.GetString("icon_name");
    
    attackSound = data.GetString("attackSound");
    hitSound = data.GetString("hitSound");

    attack = data.GetInt("attack");
    rebound = data.GetInt("rebound");
    critical = data.GetInt("critical");
    lucky = data.GetInt("lucky");
    lockoffSkill = data.GetInt("loockoff_skill");

    priceMeet = data.GetInt("price_meet");
    priceGold = data.GetInt("price_gold");
    priceGodStone = data.GetInt("price_godstone");
  }

}
