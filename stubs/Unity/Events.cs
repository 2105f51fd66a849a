// Stands in for UnityEngine.Events: UnityEvent with a real listener list, and the calls a prefab wires in
// (m_PersistentCalls: {"m_Target": {"$ref": ...}, "m_MethodName": "..."}), run first with the event's arguments
// or with none, as the method takes them, or with the int the call holds ("m_IntArgument").
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    internal class PersistentCall
    {
        public MonoBehaviour m_Target; // here only a script of the prefab
        public string m_MethodName;
        public int? m_IntArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Listeners = new List<Delegate>();
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public void RemoveAllListeners() => m_Listeners.Clear();

        protected void Add(Delegate d) { if (d != null) m_Listeners.Add(d); }

        // Removes every registration of the same method on the same target, as Unity does.
        protected void Remove(Delegate d)
        {
            if (d == null) return;
            m_Listeners.RemoveAll(l => l.Method == d.Method && Equals(l.Target, d.Target));
        }

        // Listeners added or removed while invoking take effect from the next Invoke.
        protected Delegate[] Snapshot() => m_Listeners.ToArray();

        protected void InvokePersistent(params object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.m_IntArgument.HasValue)
                {
                    call.m_Target?.GetType().GetMethod(call.m_MethodName, new[] { typeof(int) })?.Invoke(call.m_Target, new object[] { call.m_IntArgument.Value });
                    continue;
                }
                var method = call.m_Target?.GetType().GetMethods().FirstOrDefault(m => m.Name == call.m_MethodName && (m.GetParameters().Length == 0 || m.GetParameters().Length == args.Length));
                method?.Invoke(call.m_Target, method.GetParameters().Length == 0 ? null : args);
            }
        }

        public override string ToString() => base.ToString() + " " + GetType().FullName;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction d in Snapshot()) d();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> d in Snapshot()) d(arg0);
        }
    }
}
