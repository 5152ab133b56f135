/*
 * Plays jackpot sound effects at the world origin and returns each clip's length in seconds, so
 * callers can time what follows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SyreRia 
{
	public class JackpotSoundManager : MonoBehaviour
	{
		public AudioClip JackpotInSound;
		public AudioClip JackpotOutSound;
		
		public List<AudioClip> jackpotWinSounds;
		public List<AudioClip> jackpotSliceSounds;

		public float PlayJackpotWinSound (int soundIndex)
		{
			// Out-of-range indexes are clamped to the first or last win sound.
			soundIndex = Mathf.Clamp (soundIndex, 0, jackpotWinSounds.Count - 1);
			return playFX (jackpotWinSounds [soundIndex]);
		}
		
		public float PlayJackpotSliceSound ()
		{
			// The integer Random.Range excludes the upper bound, so any slice sound can be picked.
			int pick = Random.Range (0, jackpotSliceSounds.Count);
			return playFX (jackpotSliceSounds [pick]);
		}

		public float PlayJackpotInSound ()
		{
			if(JackpotInSound != null) {
				return playFX (JackpotInSound);
			}
			return 0f;
		}
		
		public float PlayJackpotOutSound ()
		{
			return playFX (JackpotOutSound);
		}

		/// <summary>
		/// A nonzero delay waits in a coroutine and then replays with no delay. The returned length
		/// never includes the delay.
		/// </summary>
		private float playFX (AudioClip clip, float delay = 0f)
		{
			if (delay == 0) {
				AudioSource.PlayClipAtPoint (clip, Vector3.zero);
			} else {
				StartCoroutine (playFXDelay (clip, delay));
			} 
		    
			return clip.length;
		}
		
		IEnumerator playFXDelay (AudioClip clip, float delay)
		{
			yield return new WaitForSeconds (delay);
			playFX (clip);
		}
	}
}
