// Stand-in for the Unity engine: Animator and ParticleSystem. Nothing plays: a state that was played reports
// itself finished (normalizedTime 1), so waits on animations end; an animation event that the wiring names for a
// state is sent in the next frame after that state is played; a transition the wiring names at a state's exit is
// taken once the state has been current for a whole frame (a clip plays for a frame at least).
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
		public int fullPathHash { get { return Animator.StringToHash("Base Layer." + (m_Name ?? "")); } }
		/// <summary>True for the state's name or its "Layer.State" path.</summary>
		public bool IsName(string name)
		{
			if (m_Name == null || name == null) return false;
			return name == m_Name || name.EndsWith("." + m_Name, StringComparison.Ordinal);
		}
	}

	public struct AnimatorTransitionInfo { }

	public class Animator : Behaviour
	{
		readonly Dictionary<int, string> m_States = new Dictionary<int, string>();
		readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

		public float speed { get; set; } = 1f;
		/// <summary>The controller's default state (a wiring line "defaultState = Name"): the Animator is in it until a state is played.</summary>
		internal string defaultState { set { m_States[0] = value; } }
		public AnimatorUpdateMode updateMode { get; set; }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (stateName == null) return;
			m_States[layer < 0 ? 0 : layer] = stateName;
			for (int i = 0; i < m_EventStates.Count; i++)
				if (m_EventStates[i] == stateName) s_Events.Add((m_EventTargets[i], m_EventMethods[i]));
			// The state plays through one whole frame: the controller's transition at its exit is taken after it.
			if (m_Next.ContainsKey(stateName)) s_Exits.Add((this, layer < 0 ? 0 : layer, stateName, Time.frameCount));
		}
		static readonly List<(Animator animator, int layer, string state, int frame)> s_Exits = new List<(Animator, int, string, int)>();

		// The wiring's transitions at a state's exit: state, next state.
		internal Dictionary<string, string> m_Next = new Dictionary<string, string>();

		// The wiring's animation events: state, object, message.
		internal List<string> m_EventStates = new List<string>();
		internal List<GameObject> m_EventTargets = new List<GameObject>();
		internal List<string> m_EventMethods = new List<string>();
		static readonly List<(GameObject target, string method)> s_Events = new List<(GameObject, string)>();

		internal static void SendEvents()
		{
			var exits = s_Exits.FindAll(x => Time.frameCount - x.frame >= 2);
			s_Exits.RemoveAll(x => Time.frameCount - x.frame >= 2);
			foreach (var x in exits)
			{
				string now;
				if (x.animator && x.animator.m_States.TryGetValue(x.layer, out now) && now == x.state) x.animator.Play(x.animator.m_Next[x.state], x.layer);
			}
			var events = s_Events.ToArray();
			s_Events.Clear();
			foreach (var e in events) if (e.target) e.target.SendMessage(e.method, SendMessageOptions.DontRequireReceiver);
		}
		public void Update(float deltaTime) { }
		public void Stop() { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			string n;
			m_States.TryGetValue(layerIndex, out n);
			return new AnimatorStateInfo { m_Name = n, m_NormalizedTime = 1f };
		}
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }

		public void SetInteger(string name, int value) { m_Parameters[name] = value; }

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
			public MinMaxCurve rate { get { return m_System.m_Rate; } set { m_System.m_Rate = value; } }
		}

		internal MinMaxCurve m_Rate;

		public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }
		public Color startColor { get; set; } = Color.white;
		public float time { get; set; }
		public bool isPlaying { get { return false; } }

		public void Play() { }
		public void Stop() { }
		public void Stop(bool withChildren) { }
		public void Clear() { }
		public bool IsAlive() { return false; }
	}
}
