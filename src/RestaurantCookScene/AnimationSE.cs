/*
 * Lets an animation event play a sound effect by name with a zero second argument.
 */
using UnityEngine;
using Evlalin;

namespace RestaurantCookScene
{
#pragma warning disable 0168		// 変数宣言の警告非表示
#pragma warning disable 0219		// 変数代入の警告非表示
#pragma warning disable 0414		// 変数使用の警告非表示

public class AnimationSE : MonoBehaviour {
	private void PlaySE(string seName)
	{
		SoundManager.PlaySE(seName,0);
	}
}
}
