/*
 * Plays the solche entry sound for one slot, but only while that slot's root object is active.
 */
using UnityEngine;

public class Solche : MonoBehaviour
{
	public GameObject[] _gameObjectSolcheRoots = new GameObject[3];

	protected void PlaySolchePopSE( int index )
	{
		if( _gameObjectSolcheRoots[index].activeSelf == true )
		{
			Evlalin.SoundManager.PlaySE("SE_DUNGEON_TUTORIAL_SOLCHE_ENTRY");
		}
	}
}
