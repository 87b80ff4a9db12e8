/*
 * Plays one fixed sound effect through the sound manager when its method is called.
 */
using UnityEngine;

namespace OrderConfirmChefScene
{
	public class PlaySound : MonoBehaviour
	{
		void PlaySENewMarkInEnd()
		{
            Evlalin.SoundManager.PlaySE("SE_TOWN_GACHA_NEW_FIT");
		}
	}
}
