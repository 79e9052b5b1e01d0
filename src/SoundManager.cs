/*
 * Holds the game's audio sources and clips behind a singleton, and handles music volume, pause and
 * several mute switches. Music volume is always scaled from the BGM volume captured in Awake.
 * Muting sets the global AudioListener.volume, and a function mute, set from the main menu or
 * pause screen, blocks SetMuteOff from restoring sound.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	public static SoundManager st;
	
	private AudioListener audListener;


	public tk2dUIToggleButton muteButtonMain;
	public tk2dUIToggleButton muteButtonPause;

	private bool isSoundOff;
	public bool isMusicOff;


	public AudioSource  Die;
	public AudioSource  CountScore;
	public AudioSource  BGM;
	public AudioSource  Flying;
	public AudioSource  PassLine;
	public AudioSource  MeetGirl;
	public AudioSource  MeetGirlVoice;
	public AudioSource  PassLine2;
	public AudioSource  Rain;
	public AudioSource  Surrounding;
	public AudioSource  AttackedBird;
	public AudioSource  AttackedCloud;
	public AudioSource  TimeUp;
	public AudioSource  TickTock;
	public AudioSource  GirlGoodbye;
	public AudioSource  StartTomb;
	public AudioSource  StartShout;
	
	public AudioClip[]  ClipsDie;
	public AudioClip[]  ClipsBgm;
	public AudioClip[]  ClipsSurrounding;
	public AudioClip[]  ClipsMeetGirlVoice;

	/// <summary>
	/// Overwritten in Awake with the BGM source's volume, which is the base that every later volume
	/// change scales from.
	/// </summary>
	public float		startBgmVolume = 1.0f;
	
	private bool isPause;
	
	private bool isMuted;
	private bool isFunctionMuted;


	#region MonoBehaviour Methods

	void Awake()
	{
		st = this;

		audListener = GetComponent<AudioListener>();
	
		startBgmVolume = BGM.volume;
	}

	#endregion

	

	public void SetBgmVolume(float rate)
	{
		if( !isMusicOff )
		{
			// For example, a start volume of 0.8 with rate 0.5 gives 0.4; while music is off the
			// call does nothing, so the muted 0 volume stays.
			BGM.volume = startBgmVolume * rate;
		}
	}


	public void PlayDieOnBottom()
	{
		Die.Play();
	}
	

	public void PlayDieByEnemy()
	{
		Die.Play();
	}
	
	
	public void PlaySurrounding(int _index)
	{
		// The current clip is stopped first, so a null slot leaves the surroundings silent.
		Surrounding.Stop();
		
		if( ClipsSurrounding[_index] == null ) return;
		
		Surrounding.clip = ClipsSurrounding[_index];
		Surrounding.Play();		
	}	


	public void PlayMeetGirlVoiceRandom()
	{
		// Random.Range with int arguments excludes the maximum, so any index from 0 to Length - 1
		// can be picked.
		MeetGirlVoice.clip = ClipsMeetGirlVoice[Random.Range(0, ClipsMeetGirlVoice.Length) ];
		MeetGirlVoice.Play();
	}




	public void SetSoundOnOff()
	{
		isSoundOff = !isSoundOff;
	}
	

	public void SetMusicOnOff()
	{
		// The flag is checked before it flips, so turning music back on restores the start volume
		// and restarts BGM.
		if( isMusicOff )
		{
			BGM.volume = startBgmVolume;
			BGM.Play();
		}
		else
		{
			BGM.volume = 0.0f;
		}

		isMusicOff = !isMusicOff;
	}
	

	public void SetPauseOnOff()
	{
		if( !isMusicOff )
		{
			if( !isPause )
			{
				BGM.Pause();
			}
			else
			{
				BGM.Play();
			}
			
			// While music is off the pause flag does not toggle, so BGM is neither paused nor
			// resumed.
			isPause = !isPause;
		}
	}
	

	public void SetMuteOn()
	{
        AudioListener.volume = 0;
        if (isMuted) return;

        isMuted = true;
    }
	

	public void SetMuteOff()
	{
        if (!isMuted) return;
        // A function mute outranks this call, so sound stays off until the mute toggle clears it.
        if (isFunctionMuted) return;

        AudioListener.volume = 1;
        isMuted = false;
    }



	public void SetFunctionMuteOnOffPauseScreen()
	{
        isFunctionMuted = !isFunctionMuted;
        if (isFunctionMuted)
        {

            // total mute for Audio Listener
            AudioListener.volume = 0;
        }

        // Keeps the main menu toggle in step with the pause screen's choice; the main menu method
        // below does the same for the pause button.
        muteButtonMain.IsOn = !isFunctionMuted;
	}


	public void SetFunctionMuteOnOffMainMenu()
	{
        isFunctionMuted = !isFunctionMuted;
        if (isFunctionMuted)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }

        muteButtonPause.IsOn = !isFunctionMuted;
	}


	public void SetBgmOnOff()
	{
        BGM.mute = !BGM.mute;
    }
}
