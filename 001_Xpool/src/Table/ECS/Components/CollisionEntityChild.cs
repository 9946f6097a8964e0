/*
 * MonoBehaviour for a child collision object that exposes the GameObjectEntity assigned in the
 * inspector as its parent entity.
 */
namespace XPool.Table.ECS.Components
{
    using UnityEngine;
    using Unity.Entities;

    public class CollisionEntityChild : MonoBehaviour
    {
        [SerializeField] private GameObjectEntity _parent;

        public GameObjectEntity Parent { get { return _parent; } }
    }
}
