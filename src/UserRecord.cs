/*
 * Keeps the player's saved game state in five static records: two hunter records, wealth, hunting
 * progress and inventory. Every numeric field lives in an SGuard.CSecureVar wrapper and is reached
 * only through int or long properties. Each record writes its fields as a slash-separated string,
 * runs it through Aes.Encrypt and Base64, and stores it in PlayerPrefs under a key derived the
 * same way from a fixed name. LoadData reverses these steps and falls back to defaults when the
 * key is absent. ExportData gathers the same value strings into one JSON object, and RestoreData
 * feeds them back through LoadData(string), then saves them locally and starts play.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Text;

using System.Globalization;

/// <summary>
/// The members of this class are all static apart from the nested record types, so the five record
/// instances act as shared state for every caller.
/// </summary>
public class UserRecord
{
	/////////////////////////////////////////////////////////////////
	//					Record Classes								//
	/////////////////////////////////////////////////////////////////

	public class HunterRecord
	{
		/// <summary>
		/// The name selects the stat row in hunterData and the PlayerPrefs key, and the static
		/// BuyItem and IsOwnedItem route on it. Only the exact string "Hunter" maps to the first
		/// table row and the Hunter inventory; any other value maps to the second.
		/// </summary>
		public string name = "";
		/// <summary>
		/// Levels and equipped item IDs are read and written only through the matching properties
		/// below, never directly.
		/// </summary>
		private SGuard.CSecureVar<int> mAttackLv = new SGuard.CSecureVar<int>();
		private SGuard.CSecureVar<int> mHealthLv = new SGuard.CSecureVar<int>();
		private SGuard.CSecureVar<int> mRecoveryLv = new SGuard.CSecureVar<int>();
		private SGuard.CSecureVar<int> mSpecialLv = new SGuard.CSecureVar<int>();
		private SGuard.CSecureVar<int> mEquipWeapon = new SGuard.CSecureVar<int>();
		private SGuard.CSecureVar<int> mEquipArmor = new SGuard.CSecureVar<int>();

		/// <summary>
		/// Weapon 1 and armor 101 follow EquipItem's rule that IDs above 100 are armor.
		/// InventoryRecord pre-owns the same two IDs, so a new hunter starts equipped with items it
		/// owns. LoadData("") repeats these defaults, so keep the two in step.
		/// </summary>
		public HunterRecord(string name = "")
		{
			this.name = name;
			this.attackLv = 1;
			this.healthLv = 1;
			this.recoveryLv = 1;
            this.specialLv = 1;
            this.equipWeapon = 1;
            this.equipArmor = 101;
        }

		#region STATUS

		/// <summary>
		/// Any name other than "Hunter", including the empty default, resolves to hunterList[1].
		/// </summary>
		public HunterData hunterData
		{
			get
			{
				if (name == "Hunter")
					return HunterTable.hunterList[0];
				else
					return HunterTable.hunterList[1];
			}
		}

		/// <summary>
		/// Each level above 1 adds 10% of base attack, rounded once. For example, attack 100 at
		/// attackLv 3 gives 100 + RoundToInt(100 * 0.1 * 2) = 120.
		/// </summary>
		public int GetAttack()
		{
            return hunterData.attack + Mathf.RoundToInt(hunterData.attack * 0.1f * (attackLv-1));
		}

        /// <summary>
        /// specialLv adds one flat point per level above 1, and the same level also feeds GetLucky.
        /// </summary>
        public int GetAttackSpeed()
		{
			return hunterData.attackSpeed + (specialLv - 1);
		}

        /// <summary>
        /// Each attack speed point cuts 0.005 from 1.5. For example, attack speed 60 gives 1.5 -
        /// 0.3 = 1.2, and the result reaches zero at 300 points.
        /// </summary>
        public float GetAttackDelayTime()
		{
			return 1.5f - (GetAttackSpeed() * 0.005f);
		}

		/// <summary>
		/// This is the level-scaled base health without armor, computed the same way as GetAttack.
		/// </summary>
		public int GetHealth()
		{
            return hunterData.hitPoint + Mathf.RoundToInt(hunterData.hitPoint * 0.1f * (healthLv-1));
		}

		/// <summary>
		/// Repeats the GetHealth formula and adds the equipped armor's hitPoint, so a change to
		/// level scaling must be made in both places.
		/// </summary>
		public int GetTotalHealth()
		{
			return hunterData.hitPoint + Mathf.RoundToInt(hunterData.hitPoint * 0.1f * (healthLv-1)) + GetEquipArmor().hitPoint;
		}

		/// <summary>
		/// Recovery grows by one flat point per level above 1, with no percentage scaling.
		/// </summary>
		public int GetRecovery()
		{
			return hunterData.recovery + (recoveryLv - 1);
		}

		/// <summary>
		/// Adds the equipped armor's recovery bonus on top of the GetRecovery value.
		/// </summary>
		public int GetTotalRecovery()
		{
			return hunterData.recovery + (recoveryLv - 1) + GetEquipArmor().recovery;
		}

		/// <summary>
		/// Lucky shares specialLv with attack speed, so one special level raises both.
		/// </summary>
		public int GetLucky()
		{
			return hunterData.lucky + (specialLv - 1);
		}

		/// <summary>
		/// The lucky value is read as a count out of 1000. With lucky 50, the check passes when
		/// Util.Rand(1, 1000) returns 50 or less.
		/// </summary>
		public bool CheckLucky()
		{
			return Util.Rand(1, 1000) <= GetLucky();
		}

		/// <summary>
		/// Returns false when no weapon is found or its critical value is zero or negative.
		/// Otherwise weapon.critical is compared against a roll from 1 to 100.
		/// </summary>
		public bool CheckCritiacl()
		{
			WeaponData weapon = GetEquipWeapon();
			if (weapon == null)
				return false;
			if (weapon.critical <= 0)
				return false;
			return Util.Rand(1, 100) <= weapon.critical;
		}

		#endregion

		#region LEVEL

		public int attackLv
		{
			get { return mAttackLv.Get(); }
			set { mAttackLv.Set(value); }
		}
		/// <summary>
		/// Each level-up method adds one to its level. No cap is applied here.
		/// </summary>
		public void attackLevelUp()
		{
			attackLv++;
		}

		public int healthLv
		{
			get { return mHealthLv.Get(); }
			set { mHealthLv.Set(value); }
		}
		public void healthLevelUp()
		{
			healthLv++;
		}

		public int recoveryLv
		{
			get {return mRecoveryLv.Get();}
			set {mRecoveryLv.Set(value);}
		}
		public void recoveryLevelUp()
		{
			recoveryLv++;
		}

		public int specialLv
		{
			get { return mSpecialLv.Get(); }
			set { mSpecialLv.Set(value); }
		}
		public void specialLevelUp()
		{
			specialLv++;
		}

		/// <summary>
		/// Scales the sum of the four levels by 2003/2000, rounds it, then subtracts 3. With all
		/// four levels at 1, the sum 4 becomes 4.006, which rounds to 4, giving a total of 1.
		/// </summary>
		public int totalLv
		{
			get
			{
				return Mathf.RoundToInt((attackLv + healthLv + recoveryLv + specialLv)/2000f*2003f)-3;
			}
		}
		#endregion

		#region EQUIP
        public int equipWeapon
        {
            get {return mEquipWeapon.Get();}
            set {mEquipWeapon.Set(value);}
        }

		/// <summary>
		/// Looks up the weapon by the stored ID, so equipWeapon must hold a key that
		/// WeaponTable.weaponList contains.
		/// </summary>
		public WeaponData GetEquipWeapon()
		{
			return WeaponTable.weaponList[equipWeapon];
		}

        public int equipArmor
        {
            get {return mEquipArmor.Get();}
            set {mEquipArmor.Set(value);}
        }

		/// <summary>
		/// IDs above 100 go to the armor slot and all others to the weapon slot. The wall UI is
		/// refreshed right after, so the new gear shows without another call.
		/// </summary>
		public void EquipItem(int itemID)
		{
			if (itemID > 100)
				equipArmor = itemID;
			else
				equipWeapon = itemID;
			UIManager.Instance.wallUI.Refresh();
		}

		public ArmorData GetEquipArmor()
		{
			return ArmorTable.armorList[equipArmor];
		}
		#endregion

		#region SAVE
		/// <summary>
		/// Writes attack/health/recovery/special/weapon/armor in that fixed order, the order
		/// LoadData(string) reads back. The key includes the name, so the two hunter records save
		/// under separate PlayerPrefs entries.
		/// </summary>
		public void SaveData()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(attackLv);
			sb.Append('/');
			sb.Append(healthLv);
			sb.Append('/');
			sb.Append(recoveryLv);
			sb.Append('/');
			sb.Append(specialLv);
			sb.Append('/');
			sb.Append(equipWeapon);
			sb.Append('/');
			sb.Append(equipArmor);

			// name
			byte[] keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes(string.Format("{0}_HunterRecord", name)), Aes.Type.None);
			string keyStr = System.Convert.ToBase64String(keyData);

			//value
			keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes(sb.ToString()), Aes.Type.None);
			string valueStr = System.Convert.ToBase64String(keyData);

			PlayerPrefs.SetString(keyStr, valueStr);
		}

		/// <summary>
		/// Builds the same value string SaveData stores but returns it instead of writing to
		/// PlayerPrefs. This lets RestoreData pass it straight to LoadData(string).
		/// </summary>
		public string ExportData()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(attackLv);
			sb.Append('/');
			sb.Append(healthLv);
			sb.Append('/');
			sb.Append(recoveryLv);
			sb.Append('/');
			sb.Append(specialLv);
			sb.Append('/');
			sb.Append(equipWeapon);
			sb.Append('/');
			sb.Append(equipArmor);

			// name
			byte[] keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes(string.Format("{0}_HunterRecord", name)), Aes.Type.None);
			string keyStr = System.Convert.ToBase64String(keyData);

			//value
			keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes(sb.ToString()), Aes.Type.None);
			string valueStr = System.Convert.ToBase64String(keyData);
			
            return valueStr;
		}		
		#endregion

		#region LOAD
		
		/// <summary>
		/// An empty string, which LoadData() receives when the key is missing, resets to the
		/// constructor's defaults. Any other input must be the Base64 form that SaveData or
		/// ExportData produced, and it is parsed by position into the six fields.
		/// </summary>
		public void LoadData(string loadData)
		{
			if (loadData == string.Empty)
			{
				this.attackLv = 1;
				this.healthLv = 1;
				this.recoveryLv = 1;
                this.specialLv = 1;
                this.equipWeapon = 1;
                this.equipArmor = 101;
			}
			else
			{
				byte[] decrypt = null;
				// The decrypted bytes come back through the out parameter, and the next line reads
				// them as UTF-8.
				Aes.Decrypt(System.Convert.FromBase64String(loadData), Aes.Type.None, out decrypt);
				loadData = System.Text.Encoding.UTF8.GetString(decrypt);

				string[] sp = loadData.Split('/');
				this.attackLv = int.Parse(sp[0]);
				this.healthLv = int.Parse(sp[1]);
				this.recoveryLv = int.Parse(sp[2]);
				this.specialLv = int.Parse(sp[3]);
				this.equipWeapon = int.Parse(sp[4]);
				this.equipArmor = int.Parse(sp[5]);
			}
		}
		
		/// <summary>
		/// Rebuilds the key exactly as SaveData does. Any change to the key format must be made in
		/// all three places, or saved data stops being found.
		/// </summary>
		public void LoadData()
		{
			byte[] encrypt = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes(string.Format("{0}_HunterRecord", name)), Aes.Type.None);
			string keyStr = System.Convert.ToBase64String(encrypt);
			string loadData = PlayerPrefs.GetString(keyStr, string.Empty);
			LoadData(loadData);
		}
		#endregion
	}



	/// <summary>
	/// Tracks three currency balances and, beside each, a running total of everything ever added.
	/// </summary>
	public class WealthRecord
	{
		public enum WealthType
		{
			meet,
			gold,
			god_stone,
			out_of_index
		}

		private SGuard.CSecureVar<long> mMeet = new SGuard.CSecureVar<long>();
		private SGuard.CSecureVar<long> mGold = new SGuard.CSecureVar<long>();
		private SGuard.CSecureVar<long> mGodStone = new SGuard.CSecureVar<long>();

		/// <summary>
		/// The totals only grow through IncreaseWealth. SpendWealth never lowers them, so they
		/// record lifetime earnings rather than current funds.
		/// </summary>
		private SGuard.CSecureVar<long> mTotalMeet = new SGuard.CSecureVar<long>();
		private SGuard.CSecureVar<long> mTotalGold = new SGuard.CSecureVar<long>();
		private SGuard.CSecureVar<long> mTotalGodStone = new SGuard.CSecureVar<long>();

		public WealthRecord()
		{
			this.meet = 0;
			this.gold = 0;
			this.godStone = 0;

			this.totalMeet = 0;
			this.totalGold = 0;
			this.totalGodStone = 0;
		}

		public long meet
		{
			get { return mMeet.Get(); }
			set { mMeet.Set(value); }
		}

		public long gold
		{
			get { return mGold.Get(); }
			set { mGold.Set(value); }
		}

		public long godStone
		{
			get { return mGodStone.Get(); }
			set { mGodStone.Set(value); }
		}

		public long totalMeet
		{
			get { return mTotalMeet.Get(); }
			set { mTotalMeet.Set(value); }
		}

		public long totalGold
		{
			get { return mTotalGold.Get(); }
			set { mTotalGold.Set(value); }
		}
		
		public long totalGodStone
		{
			get { return mTotalGodStone.Get(); }
			set { mTotalGodStone.Set(value); }
		}
		
		/// <summary>
		/// Adds each amount to both the balance and its total, then redraws the user info UI.
		/// </summary>
		public void IncreaseWealth(long increaseMeet, long increaseGold, long increaseGodStone, string type = "1")
		{
			this.meet += increaseMeet;
			this.totalMeet += increaseMeet;
			this.gold += increaseGold;
			this.totalGold += increaseGold;
			this.godStone += increaseGodStone;
			this.totalGodStone += increaseGodStone;
			
			UIManager.Instance.mainUI.userInfoUI.UpdateUI(UserInfoUI.UserInfoType.All);
		}

		/// <summary>
		/// Uses the same three tests as SpendWealth but changes nothing, so callers can check that
		/// a purchase is affordable before committing to it.
		/// </summary>
		public bool CheckWealth(long spendMeet, long spendGold, long spendGodStone)
		{
			if (this.meet < spendMeet)
				return false;
			
			if (this.gold < spendGold)
				return false;
			
			if (this.godStone < spendGodStone)
				return false;
			
			return true;
		}


		/// <summary>
		/// All three balances are checked before any is deducted, so a failed check leaves the
		/// balances unchanged. For example, with meet 50 and gold 10, SpendWealth(30, 20, 0) fails
		/// on gold and meet stays 50.
		/// </summary>
		public bool SpendWealth(long spendMeet, long spendGold, long spendGodStone)
		{
			if (this.meet < spendMeet)
				return false;

			if (this.gold < spendGold)
				return false;

			if (this.godStone < spendGodStone)
				return false;

			this.meet -= spendMeet;
			this.gold -= spendGold;
			this.godStone -= spendGodStone;
			
			return true;
		}

		/// <summary>
		/// Field order is meet/gold/godStone/totalMeet/totalGold/totalGodStone, matching the switch
		/// in LoadData(string).
		/// </summary>
		public void SaveData()
		{
			
			StringBuilder sb = new StringBuilder();
			sb.Append(meet); sb.Append('/');
			sb.Append(gold); sb.Append('/');
			sb.Append(godStone); sb.Append('/');
			sb.Append(totalMeet); sb.Append('/');
			sb.Append(totalGold); sb.Append('/');
			sb.Append(totalGodStone);
			
			// key
			byte[] keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes("wealthRecord"), Aes.Type.None);
			string keyStr = System.Convert.ToBase64String(keyData);
			
			// value
			keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes(sb.ToString()), Aes.Type.None);
			string valueStr = System.Convert.ToBase64String(keyData);
			
			PlayerPrefs.SetString(keyStr, valueStr);
		}		

		public string ExportData()
		{
			
			StringBuilder sb = new StringBuilder();
			sb.Append(meet); sb.Append('/');
			sb.Append(gold); sb.Append('/');
			sb.Append(godStone); sb.Append('/');
			sb.Append(totalMeet); sb.Append('/');
			sb.Append(totalGold); sb.Append('/');
			sb.Append(totalGodStone);
			
			// key
			byte[] keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes("wealthRecord"), Aes.Type.None);
			string keyStr = System.Convert.ToBase64String(keyData);
			
			// value
			keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes(sb.ToString()), Aes.Type.None);
			string valueStr = System.Convert.ToBase64String(keyData);

			return valueStr;
		}		

		/// <summary>
		/// Every field is zeroed first, so an empty or short string leaves the unread fields at
		/// zero. Fields past index 5 are still parsed, but the switch ignores them.
		/// </summary>
		public void LoadData(string loadData)
		{

			this.meet = 0L;
			this.gold = 0L;
			this.godStone = 0L;
			this.totalMeet = 0L;
			this.totalGold = 0L;
			this.totalGodStone = 0L;

			if (loadData != string.Empty)
			{
				byte[] decrypt = null;
				Aes.Decrypt(System.Convert.FromBase64String(loadData), Aes.Type.None, out decrypt);
				loadData = System.Text.Encoding.UTF8.GetString(decrypt);
				
				string[] sp = loadData.Split('/');
				for (int i = 0; i < sp.Length; ++i)
				{
					long data = long.Parse(sp[i]);
					
					switch (i)
					{
					case 0: this.meet = data; break;
					case 1: this.gold = data; break;
					case 2: this.godStone = data; break;
					case 3: this.totalMeet = data; break;
					case 4: this.totalGold = data; break;
					case 5: this.totalGodStone = data; break;
					}
				}
			}
		}

		/// <summary>
		/// The key comes from the fixed text "wealthRecord", so only one wealth entry exists in
		/// PlayerPrefs.
		/// </summary>
		public void LoadData()
		{
			byte[] encrypt = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes("wealthRecord"), Aes.Type.None);
			string keyStr = System.Convert.ToBase64String(encrypt);
			string loadData = PlayerPrefs.GetString(keyStr, string.Empty);
			LoadData(loadData);
		}
	}

	/// <summary>
	/// Records kill counts per monster, quest grades, stage progress, hunting points and ad-view
	/// state.
	/// </summary>
	public class HuntingRecord
	{
		/// <summary>
		/// Key 1000 holds a combined counter. SetHuntingCount bumps it by one whenever a monster ID
		/// above 100 is written.
		/// </summary>
		private Dictionary<int, SGuard.CSecureVar<long>> huntingCounts = new Dictionary<int, SGuard.CSecureVar<long>>();
		private SGuard.CSecureVar<int> mStageLv = new SGuard.CSecureVar<int>();
		private SGuard.CSecureVar<int> mMaxStageLv = new SGuard.CSecureVar<int>();
		private SGuard.CSecureVar<int> mQuestClearCount = new SGuard.CSecureVar<int>();

		private SGuard.CSecureVar<int> mAdShowCount = new SGuard.CSecureVar<int>();
		/// <summary>
		/// Kept as a plain DateTime rather than a secure wrapper, and saved with one-second
		/// precision in yyyyMMddHHmmss form.
		/// </summary>
		public System.DateTime adShowTime = System.DateTime.MinValue;
		
		private SGuard.CSecureVar<int> mHuntingPoint = new SGuard.CSecureVar<int>();
		private SGuard.CSecureVar<int> mTotalHuntingPoint = new SGuard.CSecureVar<int>();

		private Dictionary<int, SGuard.CSecureVar<int>> questGradeDic = new Dictionary<int, SGuard.CSecureVar<int>>();

		/// <summary>
		/// Today.AddHours(-1) sets adShowTime to 23:00 on the previous day.
		/// </summary>
		public HuntingRecord()
		{
			this.huntingCounts.Clear();
			this.questGradeDic.Clear();
			this.stageLv = 1;
			this.huntingPoint = 0;
			this.totalHuntingPoint = 0;
			this.questClearCount = 0;

			this.adShowCount = 0;
			this.adShowTime = System.DateTime.Today.AddHours(-1);
		}
		
		public long GetHuntingCount(int monsterID)
		{
			if (this.huntingCounts.ContainsKey(monsterID))
				return this.huntingCounts[monsterID].Get();
			
			return 0L;
		}

		/// <summary>
		/// Creates the entry on first use, then overwrites it. For example, raising monster 205
		/// from 3 to 4 kills also adds one to entry 1000, whatever its previous value.
		/// </summary>
		public void SetHuntingCount(int monsterID, long huntingCount)
		{
			if (this.huntingCounts.ContainsKey(monsterID) == false)
				this.huntingCounts.Add(monsterID, new SGuard.CSecureVar<long>());
			this.huntingCounts[monsterID].Set(huntingCount);

			if (monsterID > 100)
			{
				if (this.huntingCounts.ContainsKey(1000) == false)
					this.huntingCounts.Add(1000, new SGuard.CSecureVar<long>());
				this.huntingCounts[1000].Set(GetHuntingCount(1000) + 1);
			}
		}
		
		/// <summary>
		/// A monster with no entry starts from 0, so its first call stores 1.
		/// </summary>
		public void IncreaseHuntingCount(int monsterID)
		{
			SetHuntingCount(monsterID, GetHuntingCount(monsterID) + 1);
		}
		
		/// <summary>
		/// Values above 3000 wrap to 1. Any stored value higher than maxStageLv also raises it, so
		/// the maximum never drops through this setter.
		/// </summary>
		public int stageLv
		{
			get { return mStageLv.Get(); }
			set 
			{
				if (value > 3000) value = 1;
				mStageLv.Set(value);
				if (value > this.maxStageLv)
					this.maxStageLv = value;
			}
		}

		public int maxStageLv
		{
			get { return mMaxStageLv.Get(); }
			set { mMaxStageLv.Set(value); }
		}

		public int questClearCount
		{
			get { return mQuestClearCount.Get(); }
			set { mQuestClearCount.Set(value); }
		}

		public int adShowCount
		{
			get { return mAdShowCount.Get(); }
			set { mAdShowCount.Set(value); }
		}
		
		public int huntingPoint
		{
			get { return mHuntingPoint.Get(); }
			set { mHuntingPoint.Set(value); }
		}
		
		public int totalHuntingPoint
		{
			get { return mTotalHuntingPoint.Get(); }
			set { mTotalHuntingPoint.Set(value); }
		}
		
		/// <summary>
		/// Adds to both the spendable points and the lifetime total.
		/// </summary>
		public void IncreaseHuntingPoint(int increaseVal)
		{
			this.huntingPoint += increaseVal;
			this.totalHuntingPoint += increaseVal;
		}
		
		public int GetQuestGrade(int questID)
		{
			if (false == this.questGradeDic.ContainsKey(questID))
				return 0;
			return this.questGradeDic[questID].Get();
		}

		/// <summary>
		/// A new quest starts at grade 0 and moves to 1 on its first call. Every call also adds one
		/// to questClearCount.
		/// </summary>
		public void IncreaseQuestGrade(int questID)
		{
			if (false == this.questGradeDic.ContainsKey(questID))
			{
				this.questGradeDic.Add(questID, new SGuard.CSecureVar<int>());
				this.questGradeDic[questID].Set(0);
			}
			this.questGradeDic[questID].Set(this.questGradeDic[questID].Get()+1);
			
			this.questClearCount++;
		}
		
		#region SAVE
		/// <summary>
		/// The layout is the kill pairs, then the quest pairs, then
		/// stage/maxStage/huntingPoint/totalHuntingPoint/questClearCount/adShowCount/adShowTime,
		/// nine slash fields in all. The pairs are written as id,value,id,value, and an empty
		/// dictionary leaves its field empty.
		/// </summary>
		public void SaveData()
		{
			StringBuilder sb = new StringBuilder();
			
			// Hunting Count Description
			bool firstFlag = true;
			foreach(var item in huntingCounts)
			{
				if (firstFlag)
					firstFlag = false;
				else
					sb.Append(',');
				sb.Append(item.Key);
				sb.Append(',');
				sb.Append(item.Value.Get());
			}
			sb.Append('/');
			
			// Quest Grade Description
			firstFlag = true;
			foreach(var item in questGradeDic)
			{
				if (firstFlag)
					firstFlag = false;
				else
					sb.Append(',');
				sb.Append(item.Key);
				sb.Append(',');
				sb.Append(item.Value.Get());
			}
			sb.Append('/');
			
			// StageLv
			sb.Append(stageLv);
			sb.Append('/');
			
			// MaxStageLv
			sb.Append(maxStageLv);
			sb.Append('/');
			
			// HuntingPoint
			sb.Append(this.huntingPoint);
			sb.Append('/');
			
			// TotalHuntingPoint
			sb.Append(this.totalHuntingPoint);
			sb.Append('/');
			
			// QuestClearCount
			sb.Append(this.questClearCount);
			sb.Append('/');

			sb.Append(this.adShowCount);
			sb.Append('/');
			// The invariant culture keeps the digits and format fixed, so LoadData(string) can
			// read the value back with ParseExact using the same pattern.
			sb.Append(this.adShowTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));

			// name
			byte[] keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes("HuntingRecord"), Aes.Type.None);
			string keyStr = System.Convert.ToBase64String(keyData);

			//value
			keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes(sb.ToString()), Aes.Type.None);
			string valueStr = System.Convert.ToBase64String(keyData);
			
			PlayerPrefs.SetString(keyStr, valueStr);
		}

		public string ExportData()
		{
			StringBuilder sb = new StringBuilder();
			
			// Hunting Count Description
			bool firstFlag = true;
			foreach(var item in huntingCounts)
			{
				if (firstFlag)
					firstFlag = false;
				else
					sb.Append(',');
				sb.Append(item.Key);
				sb.Append(',');
				sb.Append(item.Value.Get());
			}
			sb.Append('/');
			
			// Quest Grade Description
			firstFlag = true;
			foreach(var item in questGradeDic)
			{
				if (firstFlag)
					firstFlag = false;
				else
					sb.Append(',');
				sb.Append(item.Key);
				sb.Append(',');
				sb.Append(item.Value.Get());
			}
			sb.Append('/');
			
			// StageLv
			sb.Append(stageLv);
			sb.Append('/');
			
			// MaxStageLv
			sb.Append(maxStageLv);
			sb.Append('/');
			
			// HuntingPoint
			sb.Append(this.huntingPoint);
			sb.Append('/');
			
			// TotalHuntingPoint
			sb.Append(this.totalHuntingPoint);
			sb.Append('/');
			
			// QuestClearCount
			sb.Append(this.questClearCount);
			sb.Append('/');
			
			sb.Append(this.adShowCount);
			sb.Append('/');
			sb.Append(this.adShowTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));

			// name
			byte[] keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes("HuntingRecord"), Aes.Type.None);
			string keyStr = System.Convert.ToBase64String(keyData);

			//value
			keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes(sb.ToString()), Aes.Type.None);
			string valueStr = System.Convert.ToBase64String(keyData);
			
			return valueStr;
		}
		#endregion SAVE
		
		#region LOAD
		
		/// <summary>
		/// Resets the same fields the constructor sets, then fills them from the nine fields
		/// SaveData writes. An empty string leaves only the reset values.
		/// </summary>
		public void LoadData(string loadData)
		{
			this.huntingCounts.Clear();
			this.questGradeDic.Clear();
			this.stageLv = 1;
			this.huntingPoint = 0;
			this.totalHuntingPoint = 0;
			this.questClearCount = 0;

			this.adShowCount = 0;
			this.adShowTime = System.DateTime.Today.AddHours(-1);
			
			if (loadData != string.Empty)
			{
				byte[] decrypt = null;
				Aes.Decrypt(System.Convert.FromBase64String(loadData), Aes.Type.None, out decrypt);
				loadData = System.Text.Encoding.UTF8.GetString(decrypt);
				
				string[] sp = loadData.Split('/');
				
				// Kill Count Record
				if (sp[0] != string.Empty && sp[0] != null)
				{
					string[] countSummery = sp[0].Split(',');
					// A pair list with an odd number of items is skipped entirely rather than read
					// in part.
					if (countSummery.Length % 2 == 0)
					{
						for (int j = 0; j < countSummery.Length; j += 2)
						{
							this.huntingCounts.Add(int.Parse(countSummery[j]), new SGuard.CSecureVar<long>());
							this.huntingCounts[int.Parse(countSummery[j])].Set(long.Parse(countSummery[j+1]));
						}
					}
				}
				
				// Quest Grade
				if (sp[1] != string.Empty && sp[1] != null)
				{
					string[] record = sp[1].Split(',');
					if (record.Length % 2 == 0)
					{
						for (int j = 0; j < record.Length; j += 2)
						{
							this.questGradeDic.Add(int.Parse(record[j]), new SGuard.CSecureVar<int>());
							this.questGradeDic[int.Parse(record[j])].Set(int.Parse(record[j+1]));
						}
					}
				}
				
				// the others
				for (int i = 2; i < sp.Length; ++i)
				{
					// Field 8 holds the timestamp, which int.Parse cannot read, so it gets a
					// placeholder 0 here and is parsed by ParseExact in case 8. Because case 2
					// runs before case 3, the saved maximum overwrites whatever the stageLv setter
					// raised it to.
					int data = i != 8 ? int.Parse(sp[i]) : 0;
					
					switch (i)
					{
					case 2: this.stageLv = data; break;
					case 3: this.maxStageLv = data; break;
					case 4: this.huntingPoint = data; break;
					case 5: this.totalHuntingPoint = data; break;
					case 6: this.questClearCount = data; break;
					case 7: this.adShowCount = data; break;
					case 8: this.adShowTime = System.DateTime.ParseExact(sp[i], "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture); break;
					}
				}
			}
		}
		
		
		/// <summary>
		/// Reads the entry stored under the key derived from "HuntingRecord". A missing entry gives
		/// an empty string, which keeps the reset defaults.
		/// </summary>
		public void LoadData()
		{
			byte[] encrypt = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes("HuntingRecord"), Aes.Type.None);
			string keyStr = System.Convert.ToBase64String(encrypt);
			string loadData = PlayerPrefs.GetString(keyStr, string.Empty);
			LoadData(loadData);
		}
		#endregion LOAD
	}

	/// <summary>
	/// Records purchased items for each hunter, plus the three skill levels that unlock gear and
	/// set the wall tier.
	/// </summary>
	public class InventoryRecord
	{
		/// <summary>
		/// An item counts as owned only when its stored value equals its own ID, as
		/// isOwnedItem_Hunter and isOwnedItem_Jeff test.
		/// </summary>
		private Dictionary<int, SGuard.CSecureVar<int>> itemBuyDic_Hunter = new Dictionary<int, SGuard.CSecureVar<int>>();
        private Dictionary<int, SGuard.CSecureVar<int>> itemBuyDic_Jeff = new Dictionary<int, SGuard.CSecureVar<int>>();
        private SGuard.CSecureVar<int> mWeaponSkillLv = new SGuard.CSecureVar<int>();
        private SGuard.CSecureVar<int> mArmorSkillLv = new SGuard.CSecureVar<int>();
        private SGuard.CSecureVar<int> mWallSkillLv = new SGuard.CSecureVar<int>();

		/// <summary>
		/// Items 1 and 101 are pre-owned by both hunters, matching HunterRecord's default weapon
		/// and armor.
		/// </summary>
		public InventoryRecord()
		{
			this.itemBuyDic_Hunter.Clear();
			this.itemBuyDic_Hunter.Add(1, new SGuard.CSecureVar<int>());
			this.itemBuyDic_Hunter[1].Set(1);
			this.itemBuyDic_Hunter.Add(101, new SGuard.CSecureVar<int>());
			this.itemBuyDic_Hunter[101].Set(101);
			
			this.itemBuyDic_Jeff.Clear();
			this.itemBuyDic_Jeff.Add(1, new SGuard.CSecureVar<int>());
			this.itemBuyDic_Jeff[1].Set(1);
			this.itemBuyDic_Jeff.Add(101, new SGuard.CSecureVar<int>());
			this.itemBuyDic_Jeff[101].Set(101);
			
			this.weaponSkillLv = 1;
			this.armorSkillLv = 1;
			this.wallSkillLv = 1;
		}

		public int weaponSkillLv
		{
			get {return mWeaponSkillLv.Get();}
			set {mWeaponSkillLv.Set(value);}
		}
		
		public int armorSkillLv
		{
			get {return mArmorSkillLv.Get();}
			set {mArmorSkillLv.Set(value);}
		}
		
		public int wallSkillLv
		{
			get {return mWallSkillLv.Get();}
			set {mWallSkillLv.Set(value);}
		}
		
		public void weaponSkillLevelUP()
		{
			weaponSkillLv++;
		}
		
		public void armorSkillLevelUP()
		{
			armorSkillLv++;
		}
		
		public void wallSkillLevelUP()
		{
			wallSkillLv++;
		} 
		
		// SAVE
		public void SaveData()
		{
			// The layout is the Hunter pairs, then the Jeff pairs, then
			// weaponSkillLv/armorSkillLv/wallSkillLv, each pair written as id,value.
			StringBuilder sb = new StringBuilder();

			// Hunter Items
			bool firstFlag = true;
			foreach(var item in this.itemBuyDic_Hunter)
			{
				if (firstFlag)
					firstFlag = false;
				else
					sb.Append(',');
				sb.Append(item.Key);
				sb.Append(',');
				sb.Append(item.Value.Get());
			}
			sb.Append('/');

			firstFlag = true;
			foreach(var item in this.itemBuyDic_Jeff)
			{
				if (firstFlag)
					firstFlag = false;
				else
					sb.Append(',');
				sb.Append(item.Key);
				sb.Append(',');
				sb.Append(item.Value.Get());
			}
			sb.Append('/');


			sb.Append(this.weaponSkillLv);
			sb.Append('/');
			sb.Append(this.armorSkillLv);
			sb.Append('/');
			sb.Append(this.wallSkillLv);

			// name
			byte[] keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes("InventoryRecord"), Aes.Type.None);
			string keyStr = System.Convert.ToBase64String(keyData);
			
			//value
			keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes(sb.ToString()), Aes.Type.None);
			string valueStr = System.Convert.ToBase64String(keyData);
			
			PlayerPrefs.SetString(keyStr, valueStr);
		}

		/// <summary>
		/// Builds the same string SaveData stores and returns it without writing, for use in the
		/// combined export.
		/// </summary>
		public string ExportData()
		{
			StringBuilder sb = new StringBuilder();
			
			// Hunter Items
			bool firstFlag = true;
			foreach(var item in this.itemBuyDic_Hunter)
			{
				if (firstFlag)
					firstFlag = false;
				else
					sb.Append(',');
				sb.Append(item.Key);
				sb.Append(',');
				sb.Append(item.Value.Get());
			}
			sb.Append('/');
			
			firstFlag = true;
			foreach(var item in this.itemBuyDic_Jeff)
			{
				if (firstFlag)
					firstFlag = false;
				else
					sb.Append(',');
				sb.Append(item.Key);
				sb.Append(',');
				sb.Append(item.Value.Get());
			}
			sb.Append('/');
			
			
			sb.Append(this.weaponSkillLv);
			sb.Append('/');
			sb.Append(this.armorSkillLv);
			sb.Append('/');
			sb.Append(this.wallSkillLv);
			
			// name
			byte[] keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes("InventoryRecord"), Aes.Type.None);
			string keyStr = System.Convert.ToBase64String(keyData);
			
			//value
			keyData = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes(sb.ToString()), Aes.Type.None);
			string valueStr = System.Convert.ToBase64String(keyData);
			
			return valueStr;
		}
				
        //LOAD
        public void LoadData(string loadData)
        {
            // The defaults are restored first, then the saved pairs are merged over them.
            // ContainsKey keeps the pre-owned items 1 and 101 from being added twice when the save
            // also lists them.
            this.itemBuyDic_Hunter.Clear();
            this.itemBuyDic_Hunter.Add(1, new SGuard.CSecureVar<int>());
            this.itemBuyDic_Hunter[1].Set(1);
            this.itemBuyDic_Hunter.Add(101, new SGuard.CSecureVar<int>());
            this.itemBuyDic_Hunter[101].Set(101);
            
            this.itemBuyDic_Jeff.Clear();
            this.itemBuyDic_Jeff.Add(1, new SGuard.CSecureVar<int>());
            this.itemBuyDic_Jeff[1].Set(1);
            this.itemBuyDic_Jeff.Add(101, new SGuard.CSecureVar<int>());
            this.itemBuyDic_Jeff[101].Set(101);
            
            this.weaponSkillLv = 1;
            this.armorSkillLv = 1;
            this.wallSkillLv = 1;
            if (loadData != string.Empty)
            {
                byte[] decrypt = null;
                Aes.Decrypt(System.Convert.FromBase64String(loadData), Aes.Type.None, out decrypt);
                loadData = System.Text.Encoding.UTF8.GetString(decrypt);

                string[] sp = loadData.Split('/');
                
                string[] record = sp[0].Split(',');
                for (int i = 0; i < record.Length; i += 2)
                {
                    if(!this.itemBuyDic_Hunter.ContainsKey(int.Parse(record[i])))
                        this.itemBuyDic_Hunter.Add(int.Parse(record[i]), new SGuard.CSecureVar<int>());
                    this.itemBuyDic_Hunter[int.Parse(record[i])].Set(int.Parse(record[i+1]));
                }
                
                record = sp[1].Split(',');
                for (int i = 0; i < record.Length; i += 2)
                {
                    if(!this.itemBuyDic_Jeff.ContainsKey(int.Parse(record[i])))
                        this.itemBuyDic_Jeff.Add(int.Parse(record[i]), new SGuard.CSecureVar<int>());
                    this.itemBuyDic_Jeff[int.Parse(record[i])].Set(int.Parse(record[i+1]));
                }
                
                // Indexes 2 to 4 map to the three skill levels. Any field past index 4 is parsed
                // but ignored by the switch.
                for (int i = 2; i < sp.Length; ++i)
                {
                    int data = int.Parse(sp[i]);
                    
                    switch (i)
                    {
                        case 2: this.weaponSkillLv = data; break;
                        case 3: this.armorSkillLv = data; break;
                        case 4: this.wallSkillLv = data; break;
                    }
                }
            }
        }
		
		
		public void LoadData()
		{
			byte[] encrypt = Aes.Encrypt(System.Text.Encoding.UTF8.GetBytes("InventoryRecord"), Aes.Type.None);
			string keyStr = System.Convert.ToBase64String(encrypt);
			string loadData = PlayerPrefs.GetString(keyStr, string.Empty);
			LoadData(loadData);
		}
        //LOAD

		public bool isOwnedItem_Hunter(int itemID)
		{
			// A key that is present but holds a value other than its own ID does not count as
			// owned.
			return (this.itemBuyDic_Hunter.ContainsKey(itemID) && (this.itemBuyDic_Hunter[itemID].Get() ==  itemID));
		}
		
		/// <summary>
		/// Returns false if the item is already owned. Otherwise it marks the item owned and saves
		/// this inventory record right away; the other records are not saved here.
		/// </summary>
		public bool BuyItem_Hunter(int itemID)
		{
			if (this.isOwnedItem_Hunter(itemID))
				return false;
			
			if (this.itemBuyDic_Hunter.ContainsKey(itemID) == false)
				this.itemBuyDic_Hunter.Add(itemID, new SGuard.CSecureVar<int>());
			this.itemBuyDic_Hunter[itemID].Set(itemID);
			this.SaveData();
			return true;
		}

		public bool isOwnedItem_Jeff(int itemID)
		{
			return (this.itemBuyDic_Jeff.ContainsKey(itemID) && (this.itemBuyDic_Jeff[itemID].Get() ==  itemID));
		}
		
		/// <summary>
		/// Works like BuyItem_Hunter but on the Jeff dictionary.
		/// </summary>
		public bool BuyItem_Jeff(int itemID)
		{
			if (this.isOwnedItem_Jeff(itemID))
				return false;
			
			if (this.itemBuyDic_Jeff.ContainsKey(itemID) == false)
				this.itemBuyDic_Jeff.Add(itemID, new SGuard.CSecureVar<int>());
			
			this.itemBuyDic_Jeff[itemID].Set(itemID);
			this.SaveData();
			return true;
		}

        /// <summary>
        /// Maps wallSkillLv onto bands with uneven widths, where tier 1 covers levels up to 4 and
        /// tier 4 covers 21 to 33. For example, level 15 gives tier 3, and every level above 90
        /// gives 11.
        /// </summary>
        public int GetWallType()
        {
						
			if(wallSkillLv <= 4){
				return 1;
			}
			else if(wallSkillLv <= 10){
				return 2;
			}
			else if(wallSkillLv <= 20){
				return 3;
			}
			else if(wallSkillLv <= 33){
				return 4;
			}
			else if(wallSkillLv <= 40){
				return 5;
			}
			else if(wallSkillLv <= 50){
				return 6;
			}
			else if(wallSkillLv <= 60){
				return 7;
			}
			else if(wallSkillLv <= 70){
				return 8;
			}
			else if(wallSkillLv <= 80){
				return 9;
			}
			else if(wallSkillLv <= 90){
				return 10;
			}
			else if(wallSkillLv <= 100){
				return 11;
			}                       
			else
			{
				// 최고 등급
				return 11;
			}
        }

	}

	// Save all records
	public static void SaveData()
	{
		// Writes all five records to PlayerPrefs. The order is not significant, because each
		// record uses its own key.
		hunterRecord.SaveData();
		jeffRecord.SaveData();
		wealthRecord.SaveData();
		huntingRecord.SaveData();
		inventoryRecord.SaveData();
	}

    //전체 데이터 파일
    public static string ExportData()
    {
        // Each value is the Base64 string its record would store in PlayerPrefs, collected into
        // one JSON object under a fixed name.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("Hunter", hunterRecord.ExportData());
        dict.Add("Jeff", jeffRecord.ExportData());
        dict.Add("Wealth", wealthRecord.ExportData());
        dict.Add("Hunting", huntingRecord.ExportData());
        dict.Add("Inventory", inventoryRecord.ExportData());
        JSONObject jsonData = new JSONObject(dict);

        return jsonData.ToString();
    }

    /// <summary>
    /// On success the data is read as that JSON object and each record is loaded from its named
    /// field. On failure, data is shown as the popup message.
    /// </summary>
    public static void RestoreData(bool success, string data)
    {
        if(success)
        {
            JSONObject jsonData = new JSONObject(data);
            hunterRecord.LoadData(jsonData.GetString("Hunter"));
            jeffRecord.LoadData(jsonData.GetString("Jeff"));
            wealthRecord.LoadData(jsonData.GetString("Wealth"));
            huntingRecord.LoadData(jsonData.GetString("Hunting"));
            inventoryRecord.LoadData(jsonData.GetString("Inventory"));
    
            // Saving straight after loading writes the restored state into PlayerPrefs, so the
            // next plain LoadData() call finds it. The game then starts, the UI refreshes, and
            // play moves to the restored stage.
            UserRecord.SaveData();
            UIManager.Instance.StartGame();
            UIManager.Instance.UpdateUI();
            GameSystem.Instance.MoveStage(huntingRecord.stageLv);
        }
        else
        {
            PopupUI.ShowInfoPopup(string.Empty, data, null, null, UIManager.Instance.transform);
        }
    }

	// Instance
	public static HunterRecord hunterRecord = new HunterRecord("Hunter");
	/// <summary>
	/// The name "Hunter" binds hunterRecord to the first stat row and the Hunter inventory.
	/// jeffRecord falls through to the second row and the Jeff inventory.
	/// </summary>
	public static HunterRecord jeffRecord = new  HunterRecord("Jeff");
	public static WealthRecord wealthRecord = new WealthRecord();
	public static HuntingRecord huntingRecord = new HuntingRecord();
	public static InventoryRecord inventoryRecord = new InventoryRecord();

	/// <summary>
	/// Loads every record from PlayerPrefs. A record with no saved entry gets its defaults.
	/// </summary>
	public static void LoadData()
	{
		hunterRecord.LoadData();
		jeffRecord.LoadData();
		wealthRecord.LoadData();
		huntingRecord.LoadData();
		inventoryRecord.LoadData();
	}

    /// <summary>
    /// A requirement counts as unlocked when it is at or below the current skill level. For
    /// example, with weaponSkillLv 3, requirements of 1 to 3 return true.
    /// </summary>
    public static bool isLockOffWeapon(int weaponSkillLv)
    {
        return weaponSkillLv <= inventoryRecord.weaponSkillLv;
    }

    public static bool isLockOffArmor(int armorSkillLv)
    {
        return armorSkillLv <= inventoryRecord.armorSkillLv;
    }

    /// <summary>
    /// Compares the given stage level against weaponSkillLv, not against any stage field in
    /// huntingRecord.
    /// </summary>
    public static bool isLockOffWeaponSkill(int stageLv)
    {
        return stageLv <= inventoryRecord.weaponSkillLv;
    }

	/// <summary>
	/// Chooses the inventory list by record name. The item is equipped only when the purchase
	/// succeeds, and an item already owned returns false without equipping.
	/// </summary>
	public static bool BuyItem(HunterRecord record, int itemID)
	{

		if (record.name == "Hunter")
		{
			if (inventoryRecord.BuyItem_Hunter(itemID))
			{
				record.EquipItem(itemID);
				return true;
			}
			else
				return false;
		}
		else
		{
			if (inventoryRecord.BuyItem_Jeff(itemID))
			{
				record.EquipItem(itemID);
				return true;
			}
			else
				return false;
		}
	}

	/// <summary>
	/// Uses the same name routing as BuyItem, so any record not named "Hunter" checks the Jeff
	/// list.
	/// </summary>
	public static bool IsOwnedItem(HunterRecord record, int itemID)
	{
		if (record.name == "Hunter")
			return inventoryRecord.isOwnedItem_Hunter(itemID);
		else
			return inventoryRecord.isOwnedItem_Jeff(itemID);

	}

	/// <summary>
	/// Both attack speed and lucky purchases raise specialLv, so either one raises both stats.
	/// </summary>
	public static void UpgradeHunter(HunterRecord record, ProductData.ProductID productID)
	{
		switch (productID)
		{
		case ProductData.ProductID.upgrade_attack: 			record.attackLevelUp();		break;
		case ProductData.ProductID.upgrade_attack_speed: 	record.specialLevelUp();	break;
		// Raising health changes GetTotalHealth, so the player and npc HP gauges are refreshed
		// here to show it.
		case ProductData.ProductID.upgrade_hp: 				record.healthLevelUp();
			ObjectManager.Instance.player.UpdateHPGauge();
			ObjectManager.Instance.npc.UpdateHPGauge();
			break;
		case ProductData.ProductID.upgrade_recovery_hp: 	record.recoveryLevelUp();	break;
		case ProductData.ProductID.upgrade_lucky: 			record.specialLevelUp();	break;
		}
	}

	public static void UpgradeSkill(ProductData.ProductID productID)
	{
		switch (productID)
		{
		case ProductData.ProductID.upgrade_weapon:			inventoryRecord.weaponSkillLevelUP();	break;
		case ProductData.ProductID.upgrade_armor:			inventoryRecord.armorSkillLevelUP();	break;
		// Refreshes the wall after the level rises, since GetWallType can now return a higher
		// tier.
		case ProductData.ProductID.upgrade_wall:			inventoryRecord.wallSkillLevelUP();
			ObjectManager.Instance.wall.UpdateInfo();			break;
		}
	}
}
