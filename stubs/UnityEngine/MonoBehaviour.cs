// Stand-in for UnityEngine.MonoBehaviour and the coroutine types (the Unity engine is not here): coroutines run to their
// first yield at once and are resumed by the player loop; Invoke by method name; both stop with their object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            Player.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.routine == routine) co.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray()) co.Stop();
        }

        public void Invoke(string methodName, float time) { Player.invokes.Add(new Player.Invocation(this, methodName, Time.time + time, -1f)); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Player.invokes.Add(new Player.Invocation(this, methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke() { Player.invokes.RemoveAll(i => i.target == this); }

        public void CancelInvoke(string methodName) { Player.invokes.RemoveAll(i => i.target == this && i.method == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting { get { return !predicate(); } }
    }


    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        object waiting;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
            Player.coroutines.Remove(this);
            if (waiting is Coroutine inner) inner.Stop();
        }

        /// <summary>Whether it waits on a condition that does not hold yet (a task of another thread, say).</summary>
        internal bool WaitsUntil { get { return !done && waiting is WaitUntil until && until.keepWaiting; } }

        /// <summary>Whether the thing it waits on lets it go on now (<paramref name="endOfFrame"/>: the end-of-frame pass).</summary>
        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (waiting is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (waiting is WaitForSeconds) return Time.time >= resumeAt;
            if (waiting is Coroutine co) return co.done;
            if (waiting is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }

        internal void Step()
        {
            if (done) return;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || done)
            {
                Stop();
                return;
            }
            waiting = routine.Current;
            if (waiting is WaitForSeconds w) resumeAt = Time.time + w.seconds;
            else if (waiting is IEnumerator nested && !(waiting is CustomYieldInstruction)) waiting = owner.StartCoroutine(nested);
        }
    }
}
