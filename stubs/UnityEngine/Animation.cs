// Stand-in for the Unity engine: Animator and ParticleSystem. Nothing plays: a state that was played reports
// itself finished (normalizedTime 1), so waits on animations end.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_NormalizedTime;

		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return 0f; } }
		public bool loop { get { return false; } }
		public int fullPathHash { get { return Animator.StringToHash("Base Layer." + (m_Name ?? "")); } }
		public int shortNameHash { get { return Animator.StringToHash(m_Name ?? ""); } }
		public int nameHash { get { return fullPathHash; } }
		/// <summary>True for the state's name or its "Layer.State" path.</summary>
		public bool IsName(string name)
		{
			if (m_Name == null || name == null) return false;
			return name == m_Name || name.EndsWith("." + m_Name, StringComparison.Ordinal);
		}
	}

	public struct AnimatorTransitionInfo
	{
		public float normalizedTime { get { return 1f; } }
		public bool IsName(string name) { return false; }
		public bool IsUserName(string name) { return false; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, string> m_States = new Dictionary<int, string>();
		readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

		public float speed { get; set; } = 1f;
		public AnimatorUpdateMode updateMode { get; set; }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) { m_States[layer < 0 ? 0 : layer] = stateName; }
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
		public void Update(float deltaTime) { }
		public void Stop() { }
		public void Rebind() { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			string n;
			m_States.TryGetValue(layerIndex, out n);
			return new AnimatorStateInfo { m_Name = n, m_NormalizedTime = 1f };
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }
		public bool IsInTransition(int layerIndex) { return false; }

		public void SetInteger(string name, int value) { m_Parameters[name] = value; }
		public int GetInteger(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void SetFloat(string name, float value) { m_Parameters[name] = value; }
		public float GetFloat(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public void SetBool(string name, bool value) { m_Parameters[name] = value; }
		public bool GetBool(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is bool ? (bool)v : false; }
		public void SetTrigger(string name) { m_Parameters[name] = true; }
		public void ResetTrigger(string name) { m_Parameters.Remove(name); }

		/// <summary>The CRC-32 of the name, as the engine hashes state and parameter names.</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}
	}

	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct EmissionModule
		{
			internal ParticleSystem m_System;
			public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
			public MinMaxCurve rate { get { return m_System.m_Rate; } set { m_System.m_Rate = value; } }
		}

		internal bool m_EmissionEnabled = true;
		internal MinMaxCurve m_Rate;

		public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		public float duration { get { return 0f; } }
		public bool loop { get; set; }
		public float time { get; set; }
		public bool isPlaying { get { return false; } }
		public bool isStopped { get { return true; } }
		public bool isPaused { get { return false; } }
		public int particleCount { get { return 0; } }

		public void Play() { }
		public void Play(bool withChildren) { }
		public void Stop() { }
		public void Stop(bool withChildren) { }
		public void Pause() { }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public bool IsAlive() { return false; }
		public bool IsAlive(bool withChildren) { return false; }
	}
}
