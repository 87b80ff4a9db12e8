using UnityEngine;
using Evlalin;

public class EventAnimeUnlock : MonoBehaviour 
{
	/// <summary>
	/// SE鳴らしてアニメーション開始
	/// </summary>
	public void PlaySEUnlockShineWave()
	{
		// Called by name, likely from an animation event. The sound key string must match exactly.
		SoundManager.PlaySE("SE_TOWN_DUNGEONSELECT_NEW_REREASE");
	}
		
	/// <summary>
	/// <初期化関数(滅多に使わない)>
	/// </summary>
	private void Start () 
	{
		
	}//Start()
	
	
	/// <summary>
	/// <更新関数>
	/// </summary>
	private void Update () 
	{
		
	}//Update()
	
	
}//class EventAnimeUnlock 
