/*
 * Shows or hides per-pocket highlight objects. Pocket ids are 1-based, so id 1 maps to the first
 * array entry.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace XPool.Table
{
    public class PocketHighlighter : MonoBehaviour, IPocketHighlighter
    {
        [SerializeField]
        private GameObject[] _pocketHiglight;
        /// <summary>
        /// Only switches objects on, so callers clear earlier highlights with Unhighlight first. An
        /// id of 0 or above the array length throws; an empty id array highlights nothing.
        /// </summary>
        public void Highlight(int[] pocketIds)
        {
            foreach (int i in pocketIds)
            {
                _pocketHiglight[i - 1].SetActive(true);
            }
        }

        /// <summary>
        /// Deactivates every highlight object.
        /// </summary>
        public void Unhighlight()
        {
            foreach (var p in _pocketHiglight)
            {
                p.SetActive(false);
            }
        }
    }
}
