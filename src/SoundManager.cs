/*
 * Plays effects through one AudioSource and background music through another, loading clips from
 * Resources by type and name. The music keeps a wanted-to-play flag. _SyncBgm runs on every Update
 * and starts or stops the BGM source so that it plays only while both that flag and the saved
 * music setting are on.
 */
using UnityEngine;

/// <summary>
/// Plays the Resources clips Sound/&lt;type&gt;/&lt;name&gt;: effects while sound is on, the BGM while music is on.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum SoundType { bgm, effect, weapon }
	public enum bgmSoundName { main_bgm_1, synopsis }
	public enum effectSoundName { main_btn, btn_buy, btn_fail, boss_captured, boss_failed, lucky, timemachine }
	public enum weaponSoundName { weapon_shotgun, hit_gun }

	public static SoundManager instance;

	public AudioSource bgmSource;
	public AudioSource effectSource;

	bool mPlayBgm;

	void Awake()
	{
		instance = this;
	}

	AudioClip _LoadClip(SoundType type, string soundName)
	{
		return ResourcesManager.LoadAsset<AudioClip>(string.Format("Sound/{0}/{1}", type, soundName));
	}

	public void PlayUISound(SoundType type, string soundName, bool loop = false)
	{
		// A bgm type goes to the BGM source at full volume, and the loop argument is ignored
		// because BGM always loops.
		if (type == SoundType.bgm)
		{
			PlayBgm(type, soundName, 1f);
			return;
		}
		if (!PlayerPrefsManager.IsOnSFX() || string.IsNullOrEmpty(soundName))
			return;
		// Each effect replaces the single effect source's clip, which cuts off any effect still
		// playing.
		effectSource.clip = _LoadClip(type, soundName);
		effectSource.loop = loop;
		effectSource.Play();
	}

	/// <summary>Resumes the last BGM.</summary>
	public void PlayBgm()
	{
		// If no clip was ever loaded, the flag stays false and nothing plays.
		mPlayBgm = bgmSource.clip != null;
		_SyncBgm();
	}

	public void PlayBgm(SoundType type, string soundName, float volume)
	{
		bgmSource.clip = _LoadClip(type, soundName);
		bgmSource.volume = volume;
		bgmSource.loop = true;
		// Stopping first makes the new clip start from its beginning when the sync plays it.
		bgmSource.Stop();
		PlayBgm();
	}

	public void StopBgm()
	{
		mPlayBgm = false;
		_SyncBgm();
	}

	// 메뉴에서 음악을 끄고 켜면 바로 따른다.
	void _SyncBgm()
	{
		bool play = mPlayBgm && PlayerPrefsManager.IsOnMusic();
		if (play && !bgmSource.isPlaying)
			bgmSource.Play();
		else if (!play && bgmSource.isPlaying)
			bgmSource.Stop();
	}

	void Update()
	{
		_SyncBgm();
	}
}
