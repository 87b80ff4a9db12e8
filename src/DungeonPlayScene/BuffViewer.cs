/*
 * Shows the buffs of a party or a monster in a fixed row of icons, paging through them when there
 * are more buffs than icons. The sorted _buffList holds every buff, while the icons show only one
 * page of it; Refresh copies a page into the icons. Update runs a small state machine: in Wait it
 * counts down and, with more than one page, fades out, advances the page, fades in and waits
 * again. In Remove it holds until the removed icon has finished hiding, then recomputes the page
 * count. Long presses on any icon are forwarded through this viewer's own events.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin.Extensions;

namespace DungeonPlayScene
{
	public class BuffViewer : MonoBehaviour
	{
		public enum BuffType
		{
			Party,
			Monster,
		}

		public BuffViewer.BuffType _buffType;
		public Animator _baseAnimator;
		public BuffIcon[] _buffIcons;
		public BuffIcon[] buffIcons{
			get
			{
				return _buffIcons;
			}
		}

		private enum State
		{
			Wait = 0,
			FadeOut,
			FadeIn,
			Add,
			Remove,
		}
		private const float waitTimeDefault = 4.0f;
		/// <summary>
		/// Rows are indexed by BuffType and columns by State; Add and Remove have no base
		/// animation, and SetState plays none for them.
		/// </summary>
		private readonly string[][] animationLabels = new string[][] {
			new string[] { "Buff_Loot_Wait",		"Buff_Loot_Out",		"Buff_Loot_In",			string.Empty,		string.Empty },
			new string[] { "Enemy_Buff_Loot_Wait",	"Enemy_Buff_Loot_Out",	"Enemy_Buff_Loot_In",	string.Empty,		string.Empty },
		};
		private State _state;
		private int _page;
		private int _pageMax;
		private List<BuffBase> _buffList = new List<BuffBase>();
		private BuffIcon _removeIcon;
		private float _waitTime = waitTimeDefault;
		private float _waitCount = waitTimeDefault;

		private void Awake()
		{
			for( int i = 0; i < _buffIcons.Length; ++i )
			{
				var buffIcon = _buffIcons[i];
				buffIcon.Clear();
				buffIcon.LongPressStarting += OnLongPressStartBuffIcon;
				buffIcon.LongPressReleased += OnLongPressReleaseBuffIcon;
			}
			// _state is still Wait here, so the wait animation of the chosen type starts from its
			// beginning.
			_baseAnimator.Play(animationLabels[(int)_buffType][(int)_state], -1, 0.0f);
		}

		private void Update()
		{
			switch( _state )
			{
			case State.Wait:
				// With one page or none there is nothing to flip through, so the viewer stays in
				// Wait.
				if( _pageMax > 1 )
				{
					_waitCount -= Time.deltaTime;
					if( _waitCount < 0.0f )
					{
						SetState(State.FadeOut);
					}
				}
				break;
			case State.FadeOut:
				if( !_baseAnimator.IsPlaying(1.0f) )
				{
					++_page;
					if( _page >= _pageMax ) _page = 0;
					Refresh(_page);
					SetState(State.FadeIn);
				}
				break;
			case State.FadeIn:
				if( !_baseAnimator.IsPlaying(1.0f) )
				{
					SetState(State.Wait);
				}
				break;
			case State.Remove:
				if( _removeIcon == null || !_removeIcon.IsShow() )
				{
					// Ceiling division: with 4 icons and 9 buffs left, (9 + 3) / 4 gives 3 pages.
					_pageMax = (_buffList.Count + _buffIcons.Length - 1) / _buffIcons.Length;
					if( _page >= _pageMax ) _page = 0;
					Refresh(_page);
					SetState(State.Wait);
				}
				break;
			}
		}

		private void SetState(State state)
		{
			switch( state )
			{
			case State.Wait:
				_baseAnimator.Play(animationLabels[(int)_buffType][(int)state], -1, 0.0f);
				_waitCount = _waitTime;
				break;
			case State.FadeOut:
				_baseAnimator.Play(animationLabels[(int)_buffType][(int)state],-1,0.0f);
				break;
			case State.FadeIn:
				_baseAnimator.Play(animationLabels[(int)_buffType][(int)state],-1,0.0f);
				break;
			}
			_state = state;
		}

		public BuffIcon AddBuff(BuffBase buff, bool enter)
		{
			_buffList.Add(buff);
			_pageMax = ( _buffList.Count + _buffIcons.Length - 1 ) / _buffIcons.Length;
			_buffList.Sort(BuffBase.CompareBuffByShowPriority);
			// Sorting can move the new buff anywhere, so the page that now holds it is shown and
			// the page timer restarts.
			_page = Refresh(buff);
			SetState(State.Wait);
			BuffIcon icon = GetBuffIcon(buff);
			if(icon != null)
			{
				if(enter)
				{
					icon.In();
				}
				else
				{
					icon.Hide();
				}
			}
			return icon;
		}

		public void RemoveBuff(BuffBase buff)
		{
			if(_state != State.Remove)
			{
				// Shows the page holding the buff before it leaves the list, so GetBuffIcon below
				// can still find its icon; this is skipped while an earlier removal is still
				// animating.
				_page = Refresh(buff);
				SetState(State.Wait);
			}
			_buffList.Remove(buff);
			var icon = GetBuffIcon(buff);
			if(icon != null)
			{
				_removeIcon = icon;
				_removeIcon.RemoveBuff();
				if(gameObject.activeSelf)
				{
					SetState(State.Remove);
				}
				else
				{
					// An inactive object gets no Update calls, so the page count is fixed here at
					// once instead of in the Remove state.
					_pageMax = ( _buffList.Count + _buffIcons.Length - 1 ) / _buffIcons.Length;
					if( _page >= _pageMax ) _page = 0;
				}
			}
		}

		public void SetVisible(bool visible)
		{
			gameObject.SetActive(visible);
			if(visible == true)
			{
				SetState(State.Wait);
				Refresh(_page);
			}
		}

		public void SetEnable(bool enable)
		{
			for( int i = 0; i < _buffIcons.Length; ++i )
			{
				_buffIcons[i].SetEnable(enable);
			}
		}

		public bool IsEnable()
		{
			for( int i = 0; i < _buffIcons.Length; ++i )
			{
				if( _buffIcons[i].IsEnable() ) return true;
			}
			return false;
		}

		public void SetPageWait(float wait)
		{
			_waitTime = wait;
		}

		public BuffIcon GetBuffIcon(BuffBase buff)
		{
			for( int i = 0; i < _buffIcons.Length; ++i )
			{
				if( _buffIcons[i].buff == buff )
				{
					return _buffIcons[i];
				}
			}
			return null;
		}

		public void Refresh(int page = 0)
		{
			for( int i = 0; i < _buffIcons.Length; ++i )
			{
				_buffIcons[i].Clear();
			}
			int head = _buffIcons.Length * page;
			int num = _buffIcons.Length;
			if( _buffList.Count == 0 )
			{
				num = 0;
			}
			else if(page >= _pageMax - 1 && _buffList.Count % _buffIcons.Length != 0 )
			{
				num = _buffList.Count % _buffIcons.Length;
			}
			for( int i = 0; i < num; ++i )
			{
				_buffIcons[i].SetBuff(_buffList[head + i], true);
			}
		}

		public int Refresh(BuffBase buff)
		{
			int index = _buffList.IndexOf(buff);
			int page = index / _buffIcons.Length;
			Refresh(page);
			return page;
		}

		public event BuffIcon.LongPressStartEventHandler LongPressStarting;
		private void OnLongPressStartBuffIcon(BuffIcon buffIcon)
		{
			if(LongPressStarting != null)
			{
				LongPressStarting(buffIcon);
			}
		}
		public event BuffIcon.LongPressReleaseEventHandler LongPressReleased;
		private void OnLongPressReleaseBuffIcon(BuffIcon buffIcon)
		{
			if(LongPressReleased != null)
			{
				LongPressReleased(buffIcon);
			}
		}
	}
}
