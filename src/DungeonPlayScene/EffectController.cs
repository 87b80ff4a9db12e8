/*
 * Keeps a pool of instances of one effect prefab under a root transform. Play takes a free
 * instance, or reuses the oldest busy one, and starts it now or after a delay. Update counts
 * delays down and moves finished instances back to the unused list. ChangeMax grows or trims the
 * pool, and ChangeEffect rebuilds it from another prefab. The pool is filled in Start; with no
 * instances at all, Use indexes an empty list and throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	public class EffectController : MonoBehaviour
	{
		public EffectBase _effectBasePrefab;
		public int _effectMax;
		public Transform _effectRootTransform;
		protected class EffectInfo
		{
			public EffectBase _effect;
			public float _delay;
			public Vector3 _position;

			public EffectInfo(EffectBase effect)
			{
				_effect = effect;
			}
		}
		private List<EffectInfo> _unusedEffectList = new List<EffectInfo>();
		private List<EffectInfo> _usedEffectList = new List<EffectInfo>();

		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
			Load(_effectBasePrefab, _effectMax);
		}

		protected virtual void Update()
		{
			// Walks backwards so that RemoveAt does not shift the next entry to be checked.
			for (int index = _usedEffectList.Count - 1; index >= 0; index--)
			{
				EffectInfo info = _usedEffectList[index];
				// A positive delay means the effect is waiting. It plays on the frame the delay
				// crosses zero and is checked for completion from the next frame on.
				if (info._delay > 0.0f)
				{
					info._delay -= Time.deltaTime;
					if (info._delay <= 0.0f)
					{
						info._effect.Play(info._position);
					}
				}
				else
				{
					if (!info._effect.IsPlaying())
					{
						info._effect.SetEnable(false);
						_usedEffectList.RemoveAt(index);
						_unusedEffectList.Add(info);
					}
				}
			}
		}

		public EffectBase Play(Vector3 position, float delay = 0)
		{
			EffectInfo info = Use();
			if (info._effect != null)
			{
				info._delay = delay;
				info._position = position;
				// Only a delay of exactly zero plays at once. A negative delay is never counted
				// down or played, so Update reclaims that instance on its next check because it is
				// not playing.
				if (info._delay == 0.0f)
				{
					info._effect.Play(info._position);
				}
			}
			return info._effect;
		}

		private EffectInfo Use()
		{
			EffectInfo info = null;
			// 使われていないエフェクトがないときは間引く
			if (_unusedEffectList.Count == 0)
			{
				// With every instance busy, the oldest one, at the front of the used list, moves
				// to the back and is restarted for the new request.
				info = _usedEffectList[0];
				_usedEffectList.Remove(info);
				_usedEffectList.Add(info);
			}
			else
			{
				info = _unusedEffectList[0];
				_unusedEffectList.Remove(info);
				_usedEffectList.Add(info);
			}
			return info;
		}

		public bool IsPlaying()
		{
			foreach (EffectInfo info in _usedEffectList)
			{
				if (info._effect.IsEnable() && info._effect.IsPlaying())
				{
					return true;
				}
			}
			return false;
		}

		public virtual void ChangeMax(int max)
		{
			// Growing instantiates only the difference; for example, going from 5 to 8 adds 3
			// instances.
			if (max > _effectMax)
			{
				Load(_effectBasePrefab, max - _effectMax);
			}
			else if (max < _effectMax)
			{
				// Shrinking destroys only idle instances, keeping the first max of them. If there
				// are fewer idle instances than max, none is destroyed and the recorded max drops
				// to the idle count.
				if (max > _unusedEffectList.Count)
				{
					max = _unusedEffectList.Count;
				}
				
				for (int i = _unusedEffectList.Count - 1; i >= max; i--)
				{
					Destroy(_unusedEffectList[i]._effect.gameObject);
					_unusedEffectList.RemoveAt(i);
				}
			}
			_effectMax = max;
		}

		public void ChangeEffect(EffectBase effectBase)
		{
			foreach (var effect in _unusedEffectList)
			{
				Destroy(effect._effect.gameObject);
			}
			_unusedEffectList.Clear();
			foreach (var effect in _usedEffectList)
			{
				Destroy(effect._effect.gameObject);
			}
			_usedEffectList.Clear();
			// The new pool keeps the current size, and effects still playing are destroyed along
			// with the rest.
			Load(effectBase, _effectMax);
		}

		protected void Load(EffectBase effectBase, int max)
		{
			for (int i = 0; i < max; i++)
			{
				GameObject effect = Instantiate(effectBase.gameObject);
				effect.transform.SetParent(_effectRootTransform, false);
				// GetComponent looks only on the instance's root, so the prefab's root must carry
				// the EffectBase.
				EffectBase effectController = effect.GetComponent<EffectBase>();
				_unusedEffectList.Add(new EffectInfo(effectController));
			}
		}
	}
}
