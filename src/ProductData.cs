/*
 * Describes one shop product loaded from a JSON row: id and type, localized names and
 * descriptions, prices in several currencies, and level ranges that gate purchase by stage.
 * SetData fills all of it and sets the base index to the product id's integer value. The price
 * methods grow a base price with level. isLockOff and lockoffStage both look up the first range
 * that holds a product level, so they depend on the ranges SetData builds.
 */
using UnityEngine;
using SGuard;
using System;
using System.Collections.Generic;


public class ProductData : HADataBase
{
	/// <summary>
	/// SetData stores the integer value of the member as the base index, so reordering members
	/// changes each product's index.
	/// </summary>
	public enum ProductID
	{
		upgrade_attack,
		upgrade_hp,
		upgrade_recovery_hp,
		upgrade_lucky,
		upgrade_attack_speed,
		upgrade_weapon,
		upgrade_armor,
		upgrade_wall,
		time_machine,
		ad_gold,
		product_godstone,
		inapp_buster,
		inapp_gold_10000,
		inapp_gold_120000,
		inapp_meat_5000,
		inapp_meat_70000,
		out_of_index,
	}

	public enum ProductType
	{
		item_upgrade,
		skill_upgrade,
		Inapp,
		ad,
	}

	#region Variable

	public string[] m_name;
	public string[] mDesc;
	private CSecureVar<int> mProductID = new CSecureVar<int> ();
	private CSecureVar<int> mProductType = new CSecureVar<int> ();
	private CSecureVar<int> mTakeValue = new CSecureVar<int> ();
	private CSecureVar<int> mBuyCount = new CSecureVar<int> ();
	private CSecureVar<int> mPriceMeet = new CSecureVar<int> ();
	private CSecureVar<int> mPriceGold = new CSecureVar<int> ();
	private CSecureVar<int> mPriceGodStone = new CSecureVar<int> ();
	private CSecureVar<int> mPriceKRW = new CSecureVar<int> ();
	private CSecureVar<float> mPriceUSD = new CSecureVar<float> ();
	/// <summary>
	/// Level ranges with their required stage, cleared and rebuilt from lv_group and lockoff_stage
	/// on each SetData call.
	/// </summary>
	public List<SkillLevelInfo> lockoffStages = new List<SkillLevelInfo> ();

	#endregion

	#region Property

	public ProductID productID{ get {return (ProductID)mProductID.Get();} set{ mProductID.Set((int)value); } }
	public string name{ get {return m_name [(int)LangPack.langType];} }
	public string desc{ get {return mDesc [(int)LangPack.langType];} }
	public ProductType productType{ get { return (ProductType)mProductType.Get (); } set { mProductType.Set ((int)value); } }
	public int takeValue{ get { return mTakeValue.Get (); } set { mTakeValue.Set (value); } }
	public int buyCount{ get { return mBuyCount.Get (); } set { mBuyCount.Set (value); } }

	public int priceMeet{ get { return mPriceMeet.Get (); } set { mPriceMeet.Set (value); } }

	/// <summary>
	/// Up to level 50 the base grows 5% per level above 1. Past 50 the factor stays at 1.05^49 and
	/// adds 2% per extra level, so levels 50 and 51 differ by 2%. priceMeet 100 at level 3 gives
	/// 100 × 1.1025 = 110.25, cut to 110 by the cast. The math runs in float, so high levels lose
	/// precision before the cast to long.
	/// </summary>
	public long GetPriceMeet (int level)
	{
		if (level > 50) {
			return (long)(priceMeet * Mathf.Pow (1.05f, 49) * Mathf.Pow (1.02f, level - 50));
		} else {
			return (long)(priceMeet * Mathf.Pow (1.05f, (level - 1)));
		}

	}

	public int priceGold{ get { return mPriceGold.Get (); } set { mPriceGold.Set (value); } }

	/// <summary>
	/// Same curve as GetPriceMeet, applied to the gold base price.
	/// </summary>
	public long GetPriceGold (int level)
	{
		if (level > 50) {
			return (long)(priceGold * Mathf.Pow (1.05f, 49) * Mathf.Pow (1.02f, level - 50));
		} else {
			return (long)(priceGold * Mathf.Pow (1.05f, (level - 1)));
		}
	}

	public int priceGodStone{ get { return mPriceGodStone.Get (); } set { mPriceGodStone.Set (value); } }

	/// <summary>
	/// Same curve again, applied to the god stone base price.
	/// </summary>
	public long GetPriceGodStone (int level)
	{
		if (level > 50) {
			return (long)(priceGodStone * Mathf.Pow (1.05f, 49) * Mathf.Pow (1.02f, level - 50));
		} else {
			return (long)(priceGodStone * Mathf.Pow (1.05f, (level - 1)));
		}
	}

	public int priceKRW{ get { return mPriceKRW.Get (); } set { mPriceKRW.Set (value); } }

	public float priceUSD{ get { return mPriceUSD.Get (); } set { mPriceUSD.Set (value); } }

	#endregion


	/// <summary>
	/// One inclusive range of product levels, minLv to maxLv, and the stage that must be reached to
	/// unlock them.
	/// </summary>
	public class SkillLevelInfo
	{
		private CSecureVar<int> mMinLv = new CSecureVar<int> ();
		private CSecureVar<int> mMaxLv = new CSecureVar<int> ();
		private CSecureVar<int> mStageLv = new CSecureVar<int> ();

		public SkillLevelInfo ()
		{
		}

		public SkillLevelInfo (int minLv, int maxLv, int stageLv)
		{
			this.minLv = minLv;
			this.maxLv = maxLv;
			this.stageLv = stageLv;
		}

		public int minLv{ get { return mMinLv.Get (); } set { mMinLv.Set (value); } }

		public int maxLv{ get { return mMaxLv.Get (); } set { mMaxLv.Set (value); } }

		public int stageLv{ get { return mStageLv.Get (); } set { mStageLv.Set (value); } }
	}

	/// <summary>
	/// The first range containing productLv decides, so overlapping ranges resolve by list order. A
	/// level that no range covers, or an empty list, counts as unlocked. With a range 11..20 at
	/// stage 8, level 15 is unlocked from stage 8 on.
	/// </summary>
	public bool isLockOff (int productLv, int stageLv)
	{
		for (int i = 0; i < lockoffStages.Count; i++) {
			if (lockoffStages [i].minLv <= productLv && lockoffStages [i].maxLv >= productLv)
				return lockoffStages [i].stageLv <= stageLv;
		}
		return true;
	}

	/// <summary>
	/// Returns the required stage of the first range holding productLv, or 0 when none does.
	/// </summary>
	public int lockoffStage (int productLv)
	{
		for (int i = 0; i < lockoffStages.Count; i++) {
			if (lockoffStages [i].minLv <= productLv && lockoffStages [i].maxLv >= productLv)
				return lockoffStages [i].stageLv;
		}
		return 0;
	}

	public ProductData ()
	{
	}

	public ProductData (JSONObject data)
	{
		SetData (data);
	}

	public override void SetData (JSONObject data)
	{
		base.SetData (data);
		productID = Util.Parse<ProductID> (data.GetString ("id"));
		mIndex = (int)productID;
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

		mDesc = new string[(int)LangPack.LangType.OutOfIndex];
		foreach (LangPack.LangType type in Enum.GetValues (typeof(LangPack.LangType))) {
			if (type == LangPack.LangType.OutOfIndex) {
				continue;
			}
			System.Text.StringBuilder strField = new System.Text.StringBuilder ();
			strField.Append ("desc_");
			strField.Append (type.ToString ().ToLower ());
			this.mDesc [(int)type] = data.GetString (strField.ToString ());
		}
		productType = Util.Parse<ProductType> (data.GetString ("product_type"));
		lockoffStages.Clear ();
		// buyCount is read before the level groups because the default range built below ends at
		// it.
		buyCount = data.GetInt ("buy_count");
		string lvGroup = data.GetString ("lv_group");
		// When GetString yields null, the integer form of the same key is formatted instead, so a
		// numeric cell still gives text to split.
		if (lvGroup == null) {
			lvGroup = string.Format ("{0}", data.GetInt ("lv_group"));
		}
		string lockoff = data.GetString ("lockoff_stage");

		if (lockoff == null) {
			lockoff = string.Format ("{0}", data.GetInt ("lockoff_stage"));
		}

		// Groups and stages are slash-separated lists matched by position. lv_group 1,10/11,20
		// with lockoff_stage 3/8 gives ranges 1..10 at stage 3 and 11..20 at stage 8. If the two
		// counts differ, no range is added, and every range must be written as min,max.
		if (lvGroup != string.Empty && lockoff != string.Empty) {
			string[] lv = null;
			if (lvGroup != string.Empty && lvGroup != null) {
				lv = lvGroup.Split (new char[]{ '/' });
			}
			// A group that holds no range stands for one range, levels 1 to buyCount.
			if (lv == null || (lv.Length < 2 && !lv [0].Contains (","))) {
				// With buyCount 30 this yields the single range 1..30.
				lv = new string[]{ string.Format("1,{0}",buyCount)};
			}
			string[] split = lockoff.Split (new char[]{ '/' });
			if (lv.Length == split.Length) {
				for (int i = 0; i < split.Length; i++) {
					
					string[] lvSplit = lv [i].Split (new char[]{ ',' });
					lockoffStages.Add (new SkillLevelInfo (int.Parse (lvSplit [0]), int.Parse (lvSplit [1]), int.Parse (split [i])));
				}
			}
		}
		takeValue = data.GetInt ("take_value");
		priceMeet = data.GetInt ("price_meet");
		priceGold = data.GetInt ("price_gold");
		priceGodStone = data.GetInt ("price_god_stone");
		priceKRW = data.GetInt ("price_krw");
		priceUSD = data.GetFloat ("price_usd");
	}
}
