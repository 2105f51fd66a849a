// Stands in for Unity Addressables (UnityEngine.AddressableAssets, UnityEngine.ResourceManagement.AsyncOperations): assets read by key from a folder.
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.StandIn;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    internal sealed class AssetOperation<TObject>
    {
        public TObject Result;
        public bool IsDone;
        public object Key;
        public readonly List<Action<AsyncOperationHandle<TObject>>> Completed = new List<Action<AsyncOperationHandle<TObject>>>();

        public void Load()
        {
            if (IsDone) return;
            var obj = AssetFiles.Load(Player.s_AddressablesPath, Key?.ToString(), typeof(TObject));
            // A missing asset only logs an error and leaves Result at its default; Addressables
            // would mark the operation as failed with an exception.
            if (obj is TObject t) Result = t;
            else Debug.LogError("Addressables: no " + typeof(TObject).Name + " asset under the key " + Key);
            IsDone = true;
        }

        public void Finish()
        {
            Load();
            var handle = new AsyncOperationHandle<TObject>(this);
            var callbacks = Completed.ToArray();
            Completed.Clear();
            foreach (var c in callbacks) c(handle);
        }
    }

    public struct AsyncOperationHandle<TObject>
    {
        readonly AssetOperation<TObject> m_Op;

        internal AsyncOperationHandle(AssetOperation<TObject> op) { m_Op = op; }

        public TObject Result => m_Op != null ? m_Op.Result : default;

        // A handler added after completion runs on the next frame.
        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                var op = m_Op;
                if (op == null || value == null) return;
                op.Completed.Add(value);
                if (op.IsDone) Player.AtFrameStart(op.Finish);
            }
            remove => m_Op?.Completed.Remove(value);
        }

        // Loads at once and runs the pending Completed handlers.
        public TObject WaitForCompletion()
        {
            if (m_Op == null) return default;
            if (!m_Op.IsDone) m_Op.Finish();
            return m_Op.Result;
        }
    }
}

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            var op = new AssetOperation<TObject> { Key = key };
            Player.AtFrameStart(op.Finish);
            return new AsyncOperationHandle<TObject>(op);
        }
    }
}
