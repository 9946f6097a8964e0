/*
 * Lamp that breaks on Interact: it sets the animator's IsBroking flag, waits for the
 * animation-complete callback through a TaskCompletionSource, then hides its root mesh. Undo
 * releases a pending wait, shows the root again and clears the flag. The completion source doubles
 * as the busy state, so an Interact during a running break is ignored.
 */
using System.Threading.Tasks;
using UnityEngine;
using XLog;

namespace XPool.Table
{
    public class LampTableObject : InteractableTableObject
    {
        private static readonly XLog.Logger Logger = LogManager.Default.GetLogger(nameof(LampTableObject));

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        GameObject _root;

        /// <summary>
        /// Pending break-animation wait; a completed task means no animation is in progress.
        /// </summary>
        TaskCompletionSource<bool> _taskCompletionSource;
        static int IsBrokingHash = Animator.StringToHash("IsBroking");

        public override void Interact()
        {
            Play();
        }

        public override void Undo()
        {
            // Resolving with false first makes an awaiting Play skip hiding the root, so the
            // SetActive(true) below is not reversed.
            _taskCompletionSource?.TrySetResult(false);
            _root.SetActive(true);
            Logger.Debug("Back: its root is shown");
            _animator.SetBool(IsBrokingHash, false);
        }

        void Awake()
        {
            // Starts with an already completed source so the first Play passes its IsCompleted
            // check.
            _taskCompletionSource = new TaskCompletionSource<bool>();
            _taskCompletionSource.SetResult(true);

            var filter = _root.GetComponent<MeshFilter>();
            var meshCollider = _root.GetComponent<MeshCollider>();
            // Gives the collider the same mesh the filter renders.
            meshCollider.sharedMesh = filter.mesh;
        }

        void OnDestroy()
        {
            // Releases any awaiting Play with false so it ends without touching the root.
            _taskCompletionSource?.TrySetResult(false);
        }

        void OnAnimationComplited()
        {
            // Resolving with true lets the waiting Play hide the root.
            _taskCompletionSource?.TrySetResult(true);
        }

        async void Play()
        {
            // Ignores the call while a previous break is still waiting for completion.
            if (_taskCompletionSource.Task.IsCompleted) 
            {
                _taskCompletionSource = new TaskCompletionSource<bool>();
                _animator.SetBool(IsBrokingHash, true);
                // True comes from OnAnimationComplited; false comes from Undo or OnDestroy.
                if (await _taskCompletionSource.Task)
                {
                    _root.SetActive(false);
                    Logger.Debug("Broken: its root is hidden");
                }
            }
        }
    }
}
