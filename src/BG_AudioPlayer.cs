/*
 * Plays background music on one AudioSource and sound effects on a pool of AudioSources found on
 * the child named SFX. Start takes the music and effect mute states from DataHolder.
 */
using UnityEngine;

public class BG_AudioPlayer : MonoBehaviour {
	public AudioSource musicSource;
	public AudioClip[] audioClips;
	
	public AudioSource[]  SFXSources;
	public AudioClip[] SFXes;
	
	public bool mute;
	public int nowPlaying;
	
	public bool SFXmute = false;
	
	public void Start () 
	{
	
		if (DataHolder.getInstance().playMusic)
		{
			if (audioClips.Length>0)
				PlayClip(0);
		}
		else
		{
			nowPlaying = 0;
			mute = true;
		}
		
		SFXSources = transform.FindChild("SFX").GetComponents<AudioSource>();
		
		SFXmute = !DataHolder.getInstance().playSFX;
	}
	
	
	public void StopPlay () 
	{
		musicSource.Stop();
		// -1 marks the music as stopped, so a later unmute does not restart it.
		nowPlaying = -1;
	}
	
	public void PlayClip(int index)
	{
		// Recorded even while muted, so setMute(false) can resume this clip later.
		nowPlaying = index;
		if (mute)
			return;
		
		
		musicSource.Stop();
		musicSource.clip = audioClips[index];
		musicSource.Play();
	}
	
	public void PlaySFX(int index)
	{
		if (SFXmute)
			return;
		
		// Takes the first idle source; if every one is busy, the effect is dropped.
		for(int i=0;i<8;i++)
		{
			if (!SFXSources[i].isPlaying)
			{
				SFXSources[i].clip = SFXes[index];
				SFXSources[i].Play();
				break;
			}
		}
	}
	
	public void setMute(bool _mute)
	{
		if (mute != _mute)
		{
			mute = _mute;
		}
		else return;
		
		
		if (mute)
		{
			musicSource.Stop();
		}
		else {
			if (nowPlaying >=0)
				PlayClip(nowPlaying);
		}
	}
	
public void setMuteSFX(bool _SFXmute)
	{
		if (SFXmute != _SFXmute)
		{
			SFXmute = _SFXmute;
		}
		else return;
		
		
		if (SFXmute)
		{
			for(int i=0;i<8;i++)
			{
				if (SFXSources[i].isPlaying)
				{
					SFXSources[i].Stop();
				}
			}
		}
	}

}
