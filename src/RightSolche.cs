/*
 * Drives a Solche sprite: PushSolche plays its entry animation and sound, and the touch methods
 * swap the sprite to a random variant and back.
 */
using UnityEngine;

public class RightSolche : MonoBehaviour
{
	[SerializeField] 
	private Animator _animator = null;	
	[SerializeField] 
	private UISprite _sprite = null;	

	/// <summary>
	/// ソルチェポップ時の演出再生
	/// </summary>
	public void PushSolche()
	{
		_animator.Play( "Solche_R_Tex_Timing", 0 );
		Evlalin.SoundManager.PlaySE( "SE_DUNGEON_TUTORIAL_SOLCHE_ENTRY", 0f, -1 );
	}

	/// <summary>
	/// タッチ時のスプライト変更
	/// </summary>
	public void TouchSolcheSpriteChange()
	{
		Evlalin.Debug.Log( "Change" );
		// Integer Random.Range excludes 3, giving Solche_01, Solche_02 or Solche_03.
		_sprite.spriteName = string.Format( "Solche_0{0}", 1 + Random.Range( 0, 3 ) );
	}

	/// <summary>
	/// スプライトを元に戻す
	/// </summary>
	public void TouchSolcheSpriteReturn()
	{
		Evlalin.Debug.Log( "Return" );
		_sprite.spriteName = "Solche_00";
	}
}
