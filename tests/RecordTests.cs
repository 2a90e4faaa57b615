/*
 * Checks the Aes helper and UserRecord persistence. Each cipher type must round-trip, and an
 * altered Default ciphertext must be refused. Every record field must survive two paths: SaveData
 * then LoadData through PlayerPrefs and the data folder, and the ExportData bundle loaded record
 * by record. Both paths use the same Fresh reset and Check values, so they are held to the same
 * result.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// The player's record kept in PlayerPrefs and the encryption it may use.
public class RecordTests
{
	[Fact]
	public void AesRoundTripsAndRefusesATamperedText()
	{
		byte[] plain = Encoding.UTF8.GetBytes("3/1/2/4/5/101");
		// None must return the input bytes unchanged, while Default and Simple must change them.
		// All three must decrypt back to the input.
		foreach (Aes.Type type in new[] { Aes.Type.Default, Aes.Type.Simple, Aes.Type.None }) {
			byte[] enc = Aes.Encrypt(plain, type);
			Assert.Equal(type == Aes.Type.None, enc.SequenceEqual(plain));
			byte[] dec;
			Assert.True(Aes.Decrypt(enc, type, out dec));
			Assert.Equal(plain, dec);
		}
		// Default output reads as text split by ':'. Flipping the first character of the second
		// part between A and B must make Decrypt return false.
		string[] parts = Encoding.UTF8.GetString(Aes.Encrypt(plain, Aes.Type.Default)).Split(':');
		parts[1] = (parts[1][0] == 'A' ? "B" : "A") + parts[1].Substring(1);
		byte[] result;
		Assert.False(Aes.Decrypt(Encoding.UTF8.GetBytes(string.Join(":", parts)), Aes.Type.Default, out result));
	}

	[Fact]
	public void UserRecordSavesAndLoadsThroughPlayerPrefsAndTheBundle()
	{
		string path = Play.NewData();
		Application.persistentDataPath = path;
		PlayerPrefs.DeleteAll();
		Fresh();
		UserRecord.HunterRecord h = UserRecord.hunterRecord;
		h.attackLv = 5; h.healthLv = 3; h.recoveryLv = 2; h.specialLv = 4; h.equipWeapon = 3; h.equipArmor = 102;
		UserRecord.jeffRecord.attackLv = 7; UserRecord.jeffRecord.equipWeapon = 2;
		UserRecord.WealthRecord w = UserRecord.wealthRecord;
		w.meet = 1234; w.gold = 5678; w.godStone = 9; w.totalMeet = 2000; w.totalGold = 6000; w.totalGodStone = 12;
		UserRecord.HuntingRecord r = UserRecord.huntingRecord;
		// Setting stageLv to 31 and then to 27 leaves the current stage at 27. Check expects
		// maxStageLv to stay at 31.
		r.stageLv = 31; r.stageLv = 27; r.huntingPoint = 7; r.totalHuntingPoint = 300;
		// Id 1 is counted twice and id 101 once. Check also reads ids 1000 and 2 from these same
		// counts.
		r.IncreaseHuntingCount(1); r.IncreaseHuntingCount(1); r.IncreaseHuntingCount(101);
		r.IncreaseQuestGrade(4);
		UserRecord.InventoryRecord inv = UserRecord.inventoryRecord;
		inv.weaponSkillLv = 3; inv.armorSkillLv = 2; inv.wallSkillLv = 5;
		// Each purchase is recorded under its own hunter. Check asserts that neither hunter owns
		// the other's item.
		inv.BuyItem_Hunter(3); inv.BuyItem_Jeff(102);
		UserRecord.SaveData();

		Fresh();
		// Fresh does not touch the path, so the path is set again here before LoadData reads back
		// the folder written above.
		Application.persistentDataPath = path; // read back from the file
		UserRecord.LoadData();
		Check();

		// ExportData holds each record as a string under its own key. Loading each string into a
		// fresh record must give the same values as the file path.
		JSONObject bundle = new JSONObject(UserRecord.ExportData());
		Fresh();
		UserRecord.hunterRecord.LoadData(bundle.GetString("Hunter"));
		UserRecord.jeffRecord.LoadData(bundle.GetString("Jeff"));
		UserRecord.wealthRecord.LoadData(bundle.GetString("Wealth"));
		UserRecord.huntingRecord.LoadData(bundle.GetString("Hunting"));
		UserRecord.inventoryRecord.LoadData(bundle.GetString("Inventory"));
		Check();
	}

	static void Fresh()
	{
		UserRecord.hunterRecord = new UserRecord.HunterRecord("Hunter");
		UserRecord.jeffRecord = new UserRecord.HunterRecord("Jeff");
		UserRecord.wealthRecord = new UserRecord.WealthRecord();
		UserRecord.huntingRecord = new UserRecord.HuntingRecord();
		UserRecord.inventoryRecord = new UserRecord.InventoryRecord();
	}

	static void Check()
	{
		UserRecord.HunterRecord h = UserRecord.hunterRecord;
		Assert.Equal((5, 3, 2, 4, 3, 102), (h.attackLv, h.healthLv, h.recoveryLv, h.specialLv, h.equipWeapon, h.equipArmor));
		// Jeff's armor is never set here, so 101 is the value a new "Jeff" record keeps through
		// saving and loading.
		Assert.Equal((7, 2, 101), (UserRecord.jeffRecord.attackLv, UserRecord.jeffRecord.equipWeapon, UserRecord.jeffRecord.equipArmor));
		UserRecord.WealthRecord w = UserRecord.wealthRecord;
		Assert.Equal((1234L, 5678L, 9L, 2000L, 6000L, 12L), (w.meet, w.gold, w.godStone, w.totalMeet, w.totalGold, w.totalGodStone));
		UserRecord.HuntingRecord r = UserRecord.huntingRecord;
		Assert.Equal((27, 31, 7, 300), (r.stageLv, r.maxStageLv, r.huntingPoint, r.totalHuntingPoint));
		Assert.Equal((2L, 1L, 1L, 0L), (r.GetHuntingCount(1), r.GetHuntingCount(101), r.GetHuntingCount(1000), r.GetHuntingCount(2)));
		// One grade raise must also count as one cleared quest.
		Assert.Equal((1, 1), (r.GetQuestGrade(4), r.questClearCount));
		UserRecord.InventoryRecord inv = UserRecord.inventoryRecord;
		Assert.Equal((3, 2, 5), (inv.weaponSkillLv, inv.armorSkillLv, inv.wallSkillLv));
		Assert.True(UserRecord.IsOwnedItem(UserRecord.hunterRecord, 3) && UserRecord.IsOwnedItem(UserRecord.jeffRecord, 102));
		Assert.False(UserRecord.IsOwnedItem(UserRecord.jeffRecord, 3) || UserRecord.IsOwnedItem(UserRecord.hunterRecord, 102));
	}
}
