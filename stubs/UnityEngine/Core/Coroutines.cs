// Stand-in for the Unity engine: coroutines and the yield instructions, resumed by the player loop on the simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Func<bool> ready;
		internal StandIn.Coroutines.Phase phase;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			root = routine;
			stack.Push(routine);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float waitUntil = -1f;

		public float waitTime { get; set; }

		public WaitForSecondsRealtime(float time)
		{
			waitTime = time;
		}

		/// <summary>
		/// The end time is set on first use and never cleared, so yielding the same instance a
		/// second time ends at once; Unity's version resets it when the wait ends, so one instance
		/// can be yielded again.
		/// </summary>
		public override bool keepWaiting
		{
			get
			{
				if (waitUntil < 0f)
					waitUntil = Time.realtimeSinceStartup + waitTime;
				return Time.realtimeSinceStartup < waitUntil;
			}
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !predicate(); }
		}
	}
}

namespace UnityEngine.StandIn
{
	internal static class Coroutines
	{
		internal enum Phase
		{
			Update,
			EndOfFrame
		}

		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			running.Add(co);
			Advance(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in running.Where(c => c.owner == owner && c.root == routine).ToArray())
				Finish(co);
		}

		internal static void Stop(MonoBehaviour owner, Coroutine routine)
		{
			if (routine != null && routine.owner == owner)
				Finish(routine);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in running.Where(c => c.owner == owner).ToArray())
				Finish(co);
		}

		internal static void Clear()
		{
			running.Clear();
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			running.Remove(co);
		}

		internal static void Resume(Phase phase)
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done || co.phase != phase)
					continue;
				if (co.owner.destroyed)
				{
					Finish(co);
					continue;
				}
				bool isReady;
				try
				{
					isReady = co.ready == null || co.ready();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					continue;
				}
				if (isReady)
					Advance(co);
			}
		}

		/// <summary>Runs the coroutine until it yields something that waits, or ends.</summary>
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co.done)
					return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						Finish(co);
						return;
					}
					continue;
				}
				object yielded = top.Current;
				co.phase = Phase.Update;
				switch (yielded)
				{
					case null:
						co.ready = null;
						return;
					case WaitForSeconds wait:
						float until = Time.time + wait.seconds;
						co.ready = () => Time.time >= until;
						return;
					case WaitForEndOfFrame _:
						co.ready = null;
						co.phase = Phase.EndOfFrame;
						return;
					case Coroutine other:
						co.ready = () => other.done;
						if (other.done)
							continue;
						return;
					case AsyncOperation op:
						co.ready = () => op.isDone;
						if (op.isDone)
							continue;
						return;
					case IEnumerator nested:
						co.stack.Push(nested);
						continue;
					default:
						co.ready = null;
						return;
				}
			}
		}
	}
}
