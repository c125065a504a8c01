/*
 * Keeps lists of background music and sound effects, each found by a type enum, and plays them
 * through the EazyTools sound library. Entries are added up front with AddBgm and AddSound.
 * Playing an entry creates its Audio on first use and caches it on the entry. The sound setting in
 * DataManager gates playback: effects are skipped, while music still starts but is paused at once.
 * Pause and resume tween the library's global volume, which affects every clip.
 */
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

using EazyTools.SoundManager;

//============================================================
/// <summary>
/// BGMの情報.
/// </summary>
[System.Serializable]
public class BgmEntity
{
	public BgmType						Type;

	public AudioClip					Audioclip;

	public Audio						Audio;

	public float						Volume = 1.0f;

	public BgmEntity()
	{
	}

	public static BgmEntity Create(BgmType type, string clipStr, float volume)
	{
		// Loads from Resources under ResourcesPath plus the name, e.g. "Sound/" + "title" gives
		// "Sound/title"; a missing clip yields null.
		AudioClip clip = Resources.Load(ResourcesPath + clipStr, typeof(AudioClip)) as AudioClip;
		return Create(type, clip, volume);
	}

	public static BgmEntity Create(BgmType type, AudioClip clip, float volume)
	{
		BgmEntity et = new BgmEntity();
		et.Type = type;
		et.Audioclip = clip;
		et.Volume = volume;
		return et;
	}

	/// <summary>
	/// Shared prefix for every string-based Create, so it must be set before any clip is loaded.
	/// </summary>
	public static string ResourcesPath = string.Empty;
}
//============================================================
/// <summary>
/// SEの情報.
/// </summary>
[System.Serializable]
public class SoundEntity
{
	public SoundType					Type;

	public AudioClip					Audioclip;

	public Audio						Audio;

	public float						Volume = 1.0f;

	public SoundEntity()
	{
	}

	public static SoundEntity Create(SoundType type, string clipStr, float volume)
	{
		AudioClip clip = Resources.Load(ResourcesPath + clipStr, typeof(AudioClip)) as AudioClip;
		return Create(type, clip, volume);
	}

	public static SoundEntity Create(SoundType type, AudioClip clip, float volume)
	{
		SoundEntity et = new SoundEntity();
		et.Type = type;
		et.Audioclip = clip;
		et.Volume = volume;
		return et;
	}

	public static string ResourcesPath = string.Empty;
}
//============================================================
/// <summary>
/// サウンドの管理クラス.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	private List<BgmEntity>				_bgmEtList;
	private List<SoundEntity>			_soundEtList;

	private BgmEntity					_bgmEt;

	private SoundManager()
	{
		 _bgmEtList = new List<BgmEntity>();
		 _soundEtList = new List<SoundEntity>();
	}

	public void Clear()
	{
		_bgmEtList.Clear();
		_soundEtList.Clear();
	}

	public void AddBgm(BgmEntity et)
	{
		_bgmEtList.Add(et);
	}

	/// <summary>
	/// Linear search that returns the first entry of that type, so a later duplicate type is never
	/// played; returns null when the type is absent.
	/// </summary>
	protected BgmEntity GetBgmEntity(BgmType type)
	{
		for (int i = 0; i < _bgmEtList.Count; i++)
		{
			if (_bgmEtList[i].Type == type)
			{
				return _bgmEtList[i];
			}
		}
		return null;
	}

	public bool IsPlayBgm(BgmType type)
	{
		BgmEntity et = GetBgmEntity(type);
		if (et == null)
		{
			return false;
		}

		if (et.Audio == null)
		{
			return false;
		}

		return et.Audio.playing;
	}

	public void PlayBgm(BgmType type)
	{
		BgmEntity et = GetBgmEntity(type);
		if (et != null)
		{
			if (et.Audio == null)
			{
				// The first play creates the Audio through the library and caches it by the
				// returned id; later calls replay the cached one.
				int id = EazyTools.SoundManager.SoundManager.PlayMusic(et.Audioclip, et.Volume, true, true, 0, 0.01f);
				et.Audio = EazyTools.SoundManager.SoundManager.GetAudio(id);
			}
			else
			{
				et.Audio.Play();
			}

			_bgmEt = et;

			// With sound off, the music is still started and tracked, then paused, so ResumeBgm
			// can continue it later.
			if (!DataManager.Instance.Game.IsSound)
			{
				et.Audio.Pause();
			}
		}
	}

	public void StopBgm()
	{
		for (int i = 0; i < _bgmEtList.Count; i++)
		{
			BgmEntity et = _bgmEtList[i];
			if (et.Audio != null)
			{
				et.Audio.Stop();
			}
			// Clearing Audio on every entry makes the next PlayBgm create a fresh one.
			et.Audio = null;
		}

		_bgmEt = null;
	}

	/// <summary>
	/// BGMを再開します。
	/// </summary>
	/// <param name="isFade">フェードイン処理.</param>
	public void ResumeBgm(bool isFade = true)
	{
		if(_bgmEt != null){
			_bgmEt.Audio.Resume();
		}

		// Volume rises from 0 to 1 over 0.5 seconds even when no music is tracked.
		DOVirtual.Float(0.0f, 1.0f, 0.5f, (float value) => { SetVolume(value); });
	}

	/// <summary>
	/// BGMを停止象します。
	/// </summary>
	/// <param name="isFade">フェードアウト処理.</param>
	public void PauseBgm(bool isFade = true)
	{
		if(_bgmEt != null){
            _bgmEt.Audio.Pause();
		}

		DOVirtual.Float(1.0f, 0.0f, 0.5f, (float value) => { SetVolume(value); });
	}

	/// <summary>
	/// Sets the volume.
	/// </summary>
	/// <param name="vol">Vol.</param>
	protected void SetVolume(float vol)
	{
		// Global volume applies to every clip the library plays, effects included; values are
		// clamped to 0–1.
		EazyTools.SoundManager.SoundManager.globalVolume = Mathf.Clamp(vol, 0.0f, 1.0f);
	}

	public void AddSound(SoundEntity et)
	{
		_soundEtList.Add(et);
	}

	protected SoundEntity GetSoundEntity(SoundType type)
	{
		for (int i = 0; i < _soundEtList.Count; i++)
		{
			if (_soundEtList[i].Type == type)
			{
				return _soundEtList[i];
			}
		}
		return null;
	}

	public void PlaySound(SoundType type)
	{
		// Effects are dropped entirely while sound is off, not paused like music.
		if (!DataManager.Instance.Game.IsSound)
		{
			return;
		}

		SoundEntity et = GetSoundEntity(type);
		if (et != null)
		{
			if (et.Audio == null)
			{
				// As with music, the first play caches the Audio; later calls call Play on that
				// same Audio.
				int id = EazyTools.SoundManager.SoundManager.PlaySound(et.Audioclip, et.Volume);
                et.Audio = EazyTools.SoundManager.SoundManager.GetAudio(id);
			}
			else
			{
				et.Audio.Play();
			}
		}
	}

	/// <summary>
	/// 再生済みのSEを停止させます。
	/// </summary>
	public void StopAll()
	{
		// 再生中のAudioを全て止める。AudioSourceも全て無効にする。
		EazyTools.SoundManager.SoundManager.StopAll();
	}
}
