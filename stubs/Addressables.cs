// Stand-in for UnityEngine.AddressableAssets and UnityEngine.ResourceManagement.AsyncOperations
// (Addressables): plain replacement so the game's scripts run without Unity.
// A load completes on the next frame with the asset the host registered under the key
// (Addressables.Register, stand-in only); an unknown key gives a failed handle and a logged error.
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static readonly List<ILoad> loading = new List<ILoad>();

        internal interface ILoad
        {
            bool TryComplete();
        }

        /// <summary>Stand-in only: the asset a load of key gives.</summary>
        public static void Register(string key, Object asset)
        {
            assets[key] = asset;
        }

        /// <summary>
        /// TObject must be an Object here, while Addressables' LoadAssetAsync has no such
        /// constraint and can also load non-Object types.
        /// </summary>
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key) where TObject : Object
        {
            Load<TObject> load = new Load<TObject>(key == null ? "" : key.ToString());
            loading.Add(load);
            return new AsyncOperationHandle<TObject>(load);
        }

        /// <summary>
        /// The body is empty here, so releasing frees nothing and leaves Result in place, while
        /// Addressables releases the operation and may unload the asset once nothing else holds it.
        /// </summary>
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
        {
        }

        internal static bool Lookup(string key, out Object asset)
        {
            return assets.TryGetValue(key, out asset);
        }

        // Step (d) of a frame: the loads asked for in an earlier frame complete.
        internal static void Tick()
        {
            foreach (ILoad load in loading.ToArray())
            {
                if (load.TryComplete())
                {
                    loading.Remove(load);
                }
            }
        }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed
    }

    internal sealed class Load<TObject> : AddressableAssets.Addressables.ILoad
    {
        private readonly string key;
        private readonly int frame = Engine.CurrentFrame;
        private readonly List<Action<AsyncOperationHandle<TObject>>> completed = new List<Action<AsyncOperationHandle<TObject>>>();
        internal TObject result;
        internal AsyncOperationStatus status;

        internal Load(string key)
        {
            this.key = key;
        }

        internal void AddCompleted(Action<AsyncOperationHandle<TObject>> handler)
        {
            if (status == AsyncOperationStatus.None)
            {
                completed.Add(handler);
            }
            else
            {
                handler(new AsyncOperationHandle<TObject>(this));
            }
        }

        internal void RemoveCompleted(Action<AsyncOperationHandle<TObject>> handler)
        {
            completed.Remove(handler);
        }

        public bool TryComplete()
        {
            if (Time.frameCount <= frame)
            {
                return false;
            }
            if (AddressableAssets.Addressables.Lookup(key, out Object asset) && asset is TObject typed)
            {
                result = typed;
                status = AsyncOperationStatus.Succeeded;
            }
            else
            {
                status = AsyncOperationStatus.Failed;
                Debug.LogError("Addressables: no asset of type " + typeof(TObject).Name + " is registered under the key '" + key + "'.");
            }
            foreach (Action<AsyncOperationHandle<TObject>> handler in completed.ToArray())
            {
                try
                {
                    handler(new AsyncOperationHandle<TObject>(this));
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
            }
            completed.Clear();
            return true;
        }
    }

    /// <summary>A load in progress or done; yielding it makes a coroutine wait until it is done.</summary>
    public struct AsyncOperationHandle<TObject> : IStandInWait
    {
        internal readonly Load<TObject> load;

        internal AsyncOperationHandle(Load<TObject> load)
        {
            this.load = load;
        }

        /// <summary>
        /// Only Result and Completed are public here, while Addressables' handle also offers
        /// Status, IsDone and Task.
        /// </summary>
        public TObject Result
        {
            get { return load == null ? default(TObject) : load.result; }
        }

        bool IStandInWait.IsFinished
        {
            get { return load != null && load.status != AsyncOperationStatus.None; }
        }

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                if (load != null)
                {
                    load.AddCompleted(value);
                }
            }
            remove
            {
                if (load != null)
                {
                    load.RemoveCompleted(value);
                }
            }
        }
    }
}
