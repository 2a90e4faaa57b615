/*
 * Plays both hunters through the game host, starting from saved progress. Jeff attacks and earns
 * meat and points without any touch. Each of the player's shots costs hp equal to the weapon's
 * rebound until he is tired, and rest brings him back to full. When the wall falls below a quarter
 * of its hp, both hunters are fixed. They are freed in turn as the wall is repaired: the player at
 * a quarter, Jeff at full. Waits are bounded in game seconds by the limits given to Play.WaitFor.
 */
using UnityEngine;
using Xunit;

public class HunterTests
{
	[Fact]
	public void JeffShootsAndKillsOnHisOwn()
	{
		GameHost host = Play.Game(Play.Saved(2));
		HunterObject jeff = Play.Objects.npc;
		// The player never touches the screen here, so the attack state and the meat must come
		// from Jeff alone, within 10 s and 20 s.
		Assert.True(Play.WaitFor(host, () => jeff.fsm.currStateID == FSM_STATE.FSM_STATE_ID_ATTACK, 10f));
		Assert.True(Play.WaitFor(host, () => UserRecord.wealthRecord.meet > 0, 20f));
		Assert.True(UserRecord.huntingRecord.huntingPoint > 0);
		Assert.Equal(FSM_STATE.FSM_STATE_ID_IDLE, Play.Objects.player.fsm.currStateID);
	}

	[Fact]
	public void ShotsDrainTheReboundUntilTiredAndRestRecoversHim()
	{
		GameHost host = Play.Game(Play.Saved(2));
		HunterObject player = Play.Objects.player;
		int full = UserRecord.hunterRecord.GetTotalHealth();
		int rebound = UserRecord.hunterRecord.GetEquipWeapon().rebound;
		Play.Shoot(host, 370f, 300f);
		// A single shot costs exactly the equipped weapon's rebound, compared with precision 0.
		Assert.Equal(full - rebound, player.hp, 0);
		// The loop stops as soon as the player is tired, after at most 20 more shots.
		for (int shot = 0; shot < 20 && !player.isTired; shot++)
		{
			Play.Shoot(host, 370f, 300f);
		}
		Assert.True(player.isTired);
		Assert.Contains("Hunter: HP 0/", host.Run("show"));
		// A touch while tired must not turn on the aim animation.
		host.Run("touch 370 300");
		host.Run("frames 2");
		Assert.False(AnimController.Instance.cachedAnimTransform.gameObject.activeSelf);
		host.Run("release");
		// Rest must bring hp back to full within 40 s. After that a touch shows the animation
		// again, and one shot costs the rebound again.
		Assert.True(Play.WaitFor(host, () => !player.isTired, 40f));
		Assert.Equal(full, player.hp, 0);
		host.Run("touch 370 300");
		host.Run("frames 2");
		Assert.True(AnimController.Instance.cachedAnimTransform.gameObject.activeSelf);
		host.Run("release");
		host.Run("frames 1");
		Assert.Equal(full - rebound, player.hp, 0);
	}

	[Fact]
	public void TheWallIsFixedBelowAQuarterThePlayerFreedAtAQuarterAndJeffAtFull()
	{
		// Stage 10 is used so that monsters get the wall below a quarter within the 40 s wait.
		GameHost host = Play.Game(Play.Saved(10));
		WallObject wall = Play.Objects.wall;
		HunterObject player = Play.Objects.player, jeff = Play.Objects.npc;
		Assert.True(Play.WaitFor(host, () => jeff.isFixed, 40f));
		Assert.True(wall.hp < wall.GetFullHP() * 0.25f);
		Assert.True(player.isFixed);
		// While the hunters are fixed, the animation controller must not be enabled.
		Assert.False(Play.Objects.isEnableAnimController());
		host.Frames(1);
		Assert.Contains("Jeff: HP", host.Run("show"));
		Assert.Contains("fix fixing", host.Run("show"));
		Assert.True(Play.WaitFor(host, () => !player.isFixed));
		Assert.True(jeff.isFixed);
		// The player is freed once the wall reaches a quarter of its hp and before it reaches 30%.
		// Jeff stays fixed until the wall is back to full.
		Assert.True(wall.hp >= wall.GetFullHP() * 0.25f && wall.hp < wall.GetFullHP() * 0.3f);
		Assert.True(Play.WaitFor(host, () => !jeff.isFixed));
		Assert.Equal(wall.GetFullHP(), wall.hp, 0);
		Assert.True(Play.WaitFor(host, () => jeff.fsm.currStateID == FSM_STATE.FSM_STATE_ID_ATTACK, 10f));
	}
}
