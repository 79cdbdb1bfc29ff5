/*
 * Connects an OnOffButtonController to either the music setting or the sound-effect setting,
 * chosen by type. The start delegate reads the saved flag from DataHolder, and the job delegate
 * mutes or unmutes the audio player and saves the new value.
 */
using UnityEngine;

public class BG_MusicDelegates : MonoBehaviour 
{
	
	public Type type;
	public enum Type{SwitchBGMusic,SwitchSounds};
	
	public OnOffButtonController controller;
	
	DataHolder holder;
	
	void Start()
	{
		if (type == Type.SwitchBGMusic)
		{
			controller.jobDelegate  = new OnOffButtonController.doJob(switchMusic);
			controller.startDelegate = new OnOffButtonController.startJob(getOnMusic);
		}
		else
		{
			controller.jobDelegate  = new OnOffButtonController.doJob(switchSounds);
			controller.startDelegate = new OnOffButtonController.startJob(getOnSFX);
		}
	}
	
	void getHolder()
	{
		if (holder == null)
		 holder = DataHolder.getInstance();
	}
	
	public void switchMusic(bool On)
	{
		// Caches DataHolder on first use. On being true means unmute, hence the negation.
		getHolder();
	
		holder.audioPlayer.setMute(!On);
		
		holder.saveSoundSettings("playMusic", On);
	}
	
	public void switchSounds(bool On)
	{
		getHolder();
		
		holder.audioPlayer.setMuteSFX(!On);
		
		holder.saveSoundSettings("playSFX", On);
	}
	public bool getOnMusic()
	{
		if (holder == null)
			holder = DataHolder.getInstance();
	
		return holder.playMusic;
	}
	
	public bool getOnSFX()
	{
		if (holder == null)
			holder = DataHolder.getInstance();
	
		return holder.playSFX;
	}
}
