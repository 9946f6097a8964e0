/*
 * Serializable pair that links a tag to an atlas Resources path; AtlasManagerFactory reads these
 * pairs.
 */
using System;
using UnityEngine;

namespace XPool.Services
{
    [Serializable]
    public class AtlasMap
    {
        [SerializeField] public string Tag;
        [SerializeField] public string Path;
    }
}
