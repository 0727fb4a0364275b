/*
 * Plays three fixed sound effects through static calls. Awake stores the instance and its
 * AudioSource in statics, so any code can call PlayTile, PlayLoop or PlayEnd once this component
 * has awoken.
 */
using UnityEngine;

public class AudioClipPlayer:MonoBehaviour{
	[SerializeField]private AudioClip itsTileClip;
	[SerializeField]private float itsTileVolume;
	[SerializeField]private AudioClip itsLoopClip;
	[SerializeField]private float itsLoopVolume;
	[SerializeField]private AudioClip itsEndClip;
	[SerializeField]private float itsEndVolume;
	
	private	static	AudioClipPlayer	itsPlayerInstance;
	private	static	AudioSource		itsAudio;
	
	void Awake(){
		itsPlayerInstance=this;
		itsAudio=GetComponent<AudioSource>();
	}
	/// <summary>
	/// PlayOneShot lets these sounds overlap rather than cut each other off.
	/// </summary>
	public static void PlayTile(){itsAudio.PlayOneShot(itsPlayerInstance.itsTileClip,itsPlayerInstance.itsTileVolume);}
	public static void PlayLoop(){itsAudio.PlayOneShot(itsPlayerInstance.itsLoopClip,itsPlayerInstance.itsLoopVolume);}
	public static void PlayEnd(){itsAudio.PlayOneShot(itsPlayerInstance.itsEndClip,itsPlayerInstance.itsEndVolume);}
}
