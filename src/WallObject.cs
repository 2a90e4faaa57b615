/*
 * Tracks the wall's hit points and runs its repair cycle. Damage that takes HP below a quarter
 * starts a fix that marks player and npc as fixed. Update then regenerates HP every frame, frees
 * the player when HP is back at a quarter, and frees both when it is full.
 */
using UnityEngine;

public class WallObject : MonoBehaviour {
	
	public GameObject hpObj;
	public UILabel	hpLabel;
	public GameObject gauge;
	public GameObject tiredIcon;
	public UISprite	gaugeSprite;
	public UITexture wallTexture;

	private bool isFix;
	private SGuard.CSecureVar<double> mHP = new SGuard.CSecureVar<double>();
	/// <summary>
	/// Starts at 1, so while the wall type is 1 the texture already assigned is kept and none is
	/// loaded.
	/// </summary>
	private int currentWallNum = 1;

	public double hp {
		get{ 
			return mHP.Get();
		}
		set{
			mHP.Set (value);
		}
	}

	public void UpdateInfo ()
	{
		if (currentWallNum != UserRecord.inventoryRecord.GetWallType ()) {
			wallTexture.mainTexture = ResourcesManager.LoadAsset<Texture>(string.Format("wall/wall_{0}", UserRecord.inventoryRecord.GetWallType()));
			currentWallNum = UserRecord.inventoryRecord.GetWallType ();
		}

		hpLabel.text = string.Format ("{0} / {1}", Mathf.RoundToInt ((float)hp), Mathf.RoundToInt((float)GetFullHP()));
		gaugeSprite.fillAmount = Mathf.Clamp ((float)(hp / GetFullHP ()), 0f, 1f);
	}

	public void Init () {
		FullRecovery ();
	}

	public long GetFullHP ()
	{
		// 1000 plus 100 for each wallSkillLv above 1, so level 3 gives 1200.
		return 1000 + 100 * (UserRecord.inventoryRecord.wallSkillLv - 1);
	}

	public double GetRecovery ()
	{
		// One tenth of full HP per second, so level 3 regains 120 per second.
		return (1000 + 100 * (UserRecord.inventoryRecord.wallSkillLv - 1)) * 0.1f;
	}

	public void FullRecovery () 
	{
		hp = GetFullHP ();
        EndFix();
	}

	public void OnDamage (long damage) 
	{
		hp -= damage;

		if (hp <= 0) {
			hp = 0;
		} 

		UpdateInfo ();

		// Below 25% of full HP the fix starts; at a full HP of 1200, that means under 300.
		if (hp < GetFullHP() * 0.25f) {
			StartFix ();
		}
	}
	
	public void StartFix ()
	{
		isFix = true;
		tiredIcon.SetActive (true);
		ObjectManager.Instance.player.SetFixed(isFix);
		ObjectManager.Instance.npc.SetFixed(isFix);
	}

	public void EndFix ()
	{
		isFix = false;
		tiredIcon.SetActive (false);
		ObjectManager.Instance.player.SetFixed(isFix);
		ObjectManager.Instance.npc.SetFixed(isFix);

	}

	private void _Fix () 
	{
		if (isFix) {
			hp += GetRecovery ()  * Time.deltaTime;

			if (hp >= GetFullHP()) {
				hp = GetFullHP ();
				EndFix();
			} else if (ObjectManager.Instance.player.isFixed && hp >= GetFullHP () * 0.25f) {
				ObjectManager.Instance.player.SetFixed (false);
				tiredIcon.SetActive (false);
			}
			UpdateInfo ();
		}
	}

	public void Update () {
		_Fix ();
	}
}
