using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioClip goatMoveSound;
	public AudioClip explosionSound;
	public AudioClip deerSound;
	public AudioClip woodSound;
	public AudioClip treeSound;
	public AudioClip audienceSound;
	public AudioClip femaleSound;
	public AudioClip cowSound;
	public AudioClip metalSound;
	public AudioClip shockClip;
	public AudioClip snowClip;
	public AudioClip fallingLeavesClip;
	public AudioClip fireRainClip;
	public AudioClip vortexClip;
	public AudioClip carHitClip;
	public AudioClip pumpkinClip;
	
	private static SoundManager		sharedInstance = null;
	
	void Awake()
	{
		// Only the first SoundManager to wake becomes shared; later ones keep working but
		// SharedController never returns them. It returns null until one has woken.
		if (sharedInstance == null)
		{
			sharedInstance = this;
		}
	}
	
	public static SoundManager SharedController()
	{
		return sharedInstance;
	}
	
	// The move sound loops until StopGoatMove; every other sound plays once.
	public void PlayGoatMove()
	{
		// The clip and loop are set before Play, because Play starts whatever clip the source
		// holds.
		audio.clip = goatMoveSound;
		audio.loop = true;
		audio.Play();
	}
	
	public void StopGoatMove()
	{
		audio.Stop();
	}
	
	/// <summary>
	/// PlayOneShot leaves the source's clip and loop untouched, so a looping move sound keeps
	/// playing under these.
	/// </summary>
	public void PlayExplosionSound()		{ audio.PlayOneShot(explosionSound); }
	public void PlayDeerSound()				{ audio.PlayOneShot(deerSound); }
	public void PlayWoodSound()				{ audio.PlayOneShot(woodSound); }
	public void PlayTreeSound()				{ audio.PlayOneShot(treeSound); }
	public void PlayAudienceSound()			{ audio.PlayOneShot(audienceSound); }
	public void PlayFemaleSound()			{ audio.PlayOneShot(femaleSound); }
	public void PlayCowSound()				{ audio.PlayOneShot(cowSound); }
	public void PlayMetalSound()			{ audio.PlayOneShot(metalSound); }
	public void PlayShockClip()				{ audio.PlayOneShot(shockClip); }
	public void PlaySnowClip()				{ audio.PlayOneShot(snowClip); }
	public void PlayFallingLeavesClip()		{ audio.PlayOneShot(fallingLeavesClip); }
	public void PlayFireRainClip()			{ audio.PlayOneShot(fireRainClip); }
	public void PlayVortexClip()			{ audio.PlayOneShot(vortexClip); }
	public void PlayCarHitClip()			{ audio.PlayOneShot(carHitClip); }
	public void PlayPumpkinClip()			{ audio.PlayOneShot(pumpkinClip); }
}
