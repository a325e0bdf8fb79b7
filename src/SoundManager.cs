/*
 * Plays menu and sound effects through one source and background music through two sources that
 * swap roles. channel1 holds the current or next track and channel2 the one being faded out;
 * ChangeChannel flips them, and iTween callbacks, found by their string names, drive the volume of
 * whichever source holds each role. InitializeSoundManager must run first, since every source
 * field is assigned there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	private AudioSource audioSource;
	private AudioSource subAudioSource;
	private AudioSource SEAudioSource;
	private AudioSource channel1;
	private AudioSource channel2;

	public AudioClip[] MenuSE;
    public AudioClip[] BGM;
    public AudioClip[] SE;

	/// <summary>
	/// Decides between a direct start and a crossfade in StartBGM, and whether StopBGM has anything
	/// to stop.
	/// </summary>
	public bool playBGM = false;

	[SerializeField, Range(0f, 1f)]
	public float gameVolume = 1f;

	public enum eUsingCom
	{
		main,
		sub
	}
	public eUsingCom usingCom = eUsingCom.main;

	public void InitializeSoundManager(int i = 0)
	{
		audioSource = GetComponent<AudioSource>();//メップのAudioSource取得
		audioSource.volume = 1f;
		subAudioSource = transform.Find("subAudio").GetComponent<AudioSource>();//subStageのAudioSource取得
		subAudioSource.volume = 1f;
		SEAudioSource = transform.Find("SEAudio").GetComponent<AudioSource>();
		SEAudioSource.volume = 1f;
		channel1 = audioSource;
		channel2 = subAudioSource;
		usingCom = eUsingCom.main;
	}


	//メニューのSE
	public void ButtonSE(int NoOfSE)
    {
		AudioClip sound = MenuSE[NoOfSE];
		SEAudioSource.PlayOneShot(sound);
    }
    //SE・扉等の音
    public void Soundeffect(int NoOfSE)
    {
		SEAudioSource.PlayOneShot(SE[NoOfSE]);
    }

	public IEnumerator SoundeffectCoroutine(int NoOfSE,float waitTime)
    {
		yield return new WaitForSeconds(waitTime);
		SEAudioSource.PlayOneShot(SE[NoOfSE]);
	}

	// メインとサブの再生チャンネルを切り替える
	public void ChangeChannel()
    {
        if (usingCom == eUsingCom.main) 
        {
            channel1 = subAudioSource;
            channel2 = audioSource;
			usingCom = eUsingCom.sub;
		}
        else 
        {
            channel1 = audioSource;
            channel2 = subAudioSource;
			usingCom = eUsingCom.main;
		}
	}
	//BGM再生
	public void StartBGM(int NoOfSE, float time = 0, bool withoutPlaying = false)
	{
		//セーブデータを書き換えてはいけない再生の時はoffにする　アンカーメッセージのときなど
		if (!withoutPlaying)
		{
			// Recorded before playback so saved data knows the track; withoutPlaying skips only
			// this write, not the playback.
			DataManager.sv.readData.LastMusic = NoOfSE;
		}

		if (!playBGM)
		{
			channel1.clip = BGM[NoOfSE];
			channel1.time = time;
			channel1.Play();
			playBGM = true;
		} 
        else  
        {
			// The playing source becomes channel2 to fade out while the new clip waits on
			// channel1; CrossBGM starts it after the fade, so the tracks play one after the other
			// rather than overlapping.
			ChangeChannel();
			channel1.clip = BGM[NoOfSE];
			channel1.time = time;
			StartCoroutine(CrossBGM(1f));
			playBGM = true;

		}

	}


	/// <summary>
	///BGMの停止
	/// </summary>
	/// <param name="fadeTime">  0の時はフェードなしで終了 時間を指定することでフェード開始　0以上指定推奨　</param>
	/// <param name="withoutPlaying">生ガは再生しない(セーブデータをいじらない)場合はtrueを指定</param>
	public void StopBGM(float fadeTime = 0, bool withoutPlaying = false)
    {

		if (!withoutPlaying)
		{
			DataManager.sv.readData.LastMusic = -1;
		}

		if (!playBGM)
		{
			return;
		}

		// A zero fade stops channel1 at once; otherwise the swap makes the playing source
		// channel2, so FadeOutBGM fades and stops it.
		if (fadeTime == 0)
		{
			channel1.Stop();
			playBGM = false;
			return;
		}

		ChangeChannel();

		FadeOutBGM(fadeTime);
		playBGM = false;
	}


	public IEnumerator CrossBGM(float fadeTime)
	{
		// The wait matches the fade length, so channel1 starts at about the time channel2 falls
		// silent.
		FadeOutBGM(fadeTime);
		yield return new WaitForSeconds(fadeTime);
		channel1.Play();

	}

	public void FadeInBGM(float time)
	{
		iTween.ValueTo(gameObject,
	  iTween.Hash(
		 "from", 0f,
		 "to", gameVolume,
		 "time", time,
		 "easeType", "linear",
		 "onupdate", "OnUpdateFadeInBGM"
	  ));
	}

	void OnUpdateFadeInBGM(float volume)
	{
		channel1.volume = volume;
	}

	public void FadeOutBGM(float time)
	{

		iTween.ValueTo(gameObject,
	  iTween.Hash(
		 "from", gameVolume,
		 "to", 0f,
		 "time", time,
		 "easeType", "linear",
		 "onupdate", "OnUpdateFadeOutBGM",
		 "oncomplete", "StopBGMForFadeOut"
	  ));
	}

	void OnUpdateFadeOutBGM(float volume)
    {
		channel2.volume = volume;
	}

	/// <summary>
	/// Volume goes back to gameVolume so this source plays at the player's level when it is next
	/// used as channel1.
	/// </summary>
	void StopBGMForFadeOut()
    {
		channel2.Stop();
		channel2.volume = gameVolume;
	}



	public void SetVolume(float vol)
    {
        gameVolume = vol;
        audioSource.volume = gameVolume;
        subAudioSource.volume = gameVolume;
    }

	/// <summary>
	/// 音量を徐々に変化させる
	/// </summary>
	/// <param name="toVolume">変化後</param>
	/// <param name="forVolume">変化前</param>
	/// <param name="time">経過時間秒</param>
    public void FadeVolume(float toVolume,float time, float forVolume = -1)
    {
		// A forVolume of -1 means start from the current gameVolume; gameVolume takes the target
		// at once, so FadeVolume(0.3f, 2) from 1 ramps channel1 from 1 to 0.3 over two seconds.
		if (forVolume == -1f)
		{
			forVolume = gameVolume;
		}
		this.gameVolume = toVolume;

		//iTweenを使ったフェードイン
		iTween.ValueTo(gameObject,
  iTween.Hash(
	 "from", forVolume,
	 "to", toVolume,
	 "time", time,
	 "easeType", "linear",
	 "onupdate", "OnUpdateFadeInBGM"
  ));
	}

	void OnUpdateFadeVolume(float volume)
	{
		channel1.volume = volume;
	}


	/// <summary>
	/// ポーズ画面時に呼ばれる音声系の一時停止処理
	/// </summary>
	public void Pause()
	{
		// Only the music sources pause; effects on SEAudioSource keep playing.
		audioSource.Pause();
		subAudioSource.Pause();
	}

	/// <summary>
	/// ポーズ画面から戻る場合、再生再開する
	/// </summary>
	public void UnPause()
	{
		audioSource.UnPause();
		subAudioSource.UnPause();
	}


}
