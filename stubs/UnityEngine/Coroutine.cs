// Stand-in for the Unity engine: coroutines and the things they can wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal Func<bool> m_Done;
		internal AsyncOperation() { }
		public bool isDone { get { return m_Done == null || m_Done(); } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal object m_Wait;
		internal float m_WaitUntil;
		internal int m_YieldFrame;
		internal Coroutine() { }
	}

	internal static class Coroutines
	{
		internal enum Phase { FixedUpdate, Update, EndOfFrame }
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.m_Done = true;
				return c;
			}
			c.m_Stack.Push(routine);
			Run(c);
			if (!c.m_Done) s_Running.Add(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_Running.ToArray())
				if (c.m_Owner == (object)owner && match(c)) { c.m_Done = true; s_Running.Remove(c); }
		}

		static bool Ready(Coroutine c, Phase phase)
		{
			object w = c.m_Wait;
			if (w is WaitForFixedUpdate) return phase == Phase.FixedUpdate && c.m_YieldFrame < Time.frameCount;
			if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
			if (phase != Phase.Update || c.m_YieldFrame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= c.m_WaitUntil;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		internal static void Step(Phase phase)
		{
			foreach (Coroutine c in s_Running.ToArray())
			{
				if (c.m_Done || !Ready(c, phase)) continue;
				Run(c);
				if (c.m_Done) s_Running.Remove(c);
			}
		}

		/// <summary>Runs a coroutine up to its next wait.</summary>
		static void Run(Coroutine c)
		{
			c.m_Wait = null;
			// Here a routine that steps 100000 times in a row without a wait is broken off and
			// resumes at the next frame's Update; Unity sets no such cap.
			for (int guard = 0; guard < 100000; guard++)
			{
				if (c.m_Done) return;
				if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.m_Done = true;
					return;
				}
				if (c.m_Done) return;
				if (!moved) { c.m_Stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is IEnumerator && !(cur is Coroutine))
				{
					// A nested routine (or a custom wait, which polls through MoveNext) runs inside this one.
					c.m_Stack.Push((IEnumerator)cur);
					continue;
				}
				c.m_Wait = cur;
				c.m_YieldFrame = Time.frameCount;
				if (cur is WaitForSeconds) c.m_WaitUntil = Time.time + ((WaitForSeconds)cur).m_Seconds;
				return;
			}
			c.m_Wait = null;
			c.m_YieldFrame = Time.frameCount;
		}
	}
}
