/*
 * Plays the sound effect named by _audioLabel when the UI event selected by _trigger arrives.
 * Hover and press events distinguish their start and end through the bool argument.
 */
using UnityEngine;

namespace Evlalin
{
	[AddComponentMenu("Evlalin/Button Sound Controller")]
	public class ButtonSoundController : MonoBehaviour
	{
		public enum Trigger
		{
			OnClick,
			OnMouseOver,
			OnMouseOut,
			OnPress,
			OnRelease,
		}

		public string _audioLabel;
		public Trigger _trigger;

		private void OnHover(bool isOver)
		{
			// These methods are invoked by name as messages, which also reach disabled components,
			// so enabled is checked here.
			if (enabled)
			{
				if (isOver && _trigger == Trigger.OnMouseOver ||
					!isOver && _trigger == Trigger.OnMouseOut)
				{
					SoundManager.PlaySE(_audioLabel);
				}
			}
		}

		private void OnPress(bool isPressed)
		{
			if (enabled)
			{
				if (isPressed && _trigger == Trigger.OnPress ||
					!isPressed && _trigger == Trigger.OnRelease)
				{
					SoundManager.PlaySE(_audioLabel);
				}
			}
		}

		private void OnClick()
		{
			if (enabled && _trigger == Trigger.OnClick)
			{
				SoundManager.PlaySE(_audioLabel);
			}
		}
	}
}
