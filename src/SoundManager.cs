using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public enum SoundType { bgm, effect, weapon }
	public enum bgmSoundName { main_bgm_1, synopsis }
	public enum effectSoundName { main_btn, btn_buy, btn_fail, boss_captured, boss_failed, lucky, timemachine }
	public enum weaponSoundName { weapon_shotgun, hit_gun }

	public static SoundManager instance;

	public void PlayUISound(SoundType type, string soundName, bool loop = false) { }
	public void PlayBgm() { }
	public void PlayBgm(SoundType type, string soundName, float volume) { }
	public void StopBgm() { }
}
