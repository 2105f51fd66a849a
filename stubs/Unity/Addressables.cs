// Stands in for Unity Addressables (UnityEngine.AddressableAssets, UnityEngine.ResourceManagement.AsyncOperations): assets read by key from a folder.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.StandIn;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None = 0, Succeeded = 1, Failed = 2 }

    internal sealed class AssetOperation<TObject>
    {
        public TObject Result;
        public AsyncOperationStatus Status;
        public Exception Exception;
        public bool IsDone;
        public object Key;
        public readonly List<Action<AsyncOperationHandle<TObject>>> Completed = new List<Action<AsyncOperationHandle<TObject>>>();
        public readonly TaskCompletionSource<TObject> Task = new TaskCompletionSource<TObject>();

        public void Load()
        {
            if (IsDone) return;
            var obj = AssetFiles.Load(Player.s_AddressablesPath, Key?.ToString(), typeof(TObject));
            if (obj is TObject t)
            {
                Result = t;
                Status = AsyncOperationStatus.Succeeded;
            }
            else
            {
                Status = AsyncOperationStatus.Failed;
                Exception = new Exception("InvalidKeyException: No Location found for Key=" + Key + ", Type=" + typeof(TObject));
                Debug.LogError(Exception.Message);
            }
            IsDone = true;
            Task.TrySetResult(Result);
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
        public bool IsDone => m_Op != null && m_Op.IsDone;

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

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> obj) => new AsyncOperationHandle(obj.m_Op, () => obj.Result, () => obj.IsDone);
    }

    public struct AsyncOperationHandle
    {
        readonly object m_Op;
        readonly Func<object> m_Result;
        readonly Func<bool> m_Done;

        internal AsyncOperationHandle(object op, Func<object> result, Func<bool> done) { m_Op = op; m_Result = result; m_Done = done; }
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
