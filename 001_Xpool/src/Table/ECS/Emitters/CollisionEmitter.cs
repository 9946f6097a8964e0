/*
 * Turns Unity physics contacts on this GameObject into ECS collision-event entities. Start caches
 * the EntityManager, builds a CollisionEvent plus EventLifetime archetype, and reads this object's
 * own entity from the GameObjectEntity that RequireComponent guarantees. Trigger and collision
 * callbacks both go through CreateColission. It finds the other side's entity directly or through
 * a CollisionEntityChild parent, skips contacts without one, and otherwise writes one event
 * entity. That entity holds both layers, both entities, the impact power and the position. The
 * callbacks rely on Start having filled the manager, archetype and entity first.
 */
using Unity.Entities;
using UnityEngine;
using XLog;
using XPool.Table.ECS.Components;

namespace XPool.Table.ECS.Emitters
{
    [RequireComponent(typeof(GameObjectEntity))]
    public class CollisionEmitter : MonoBehaviour
    {
        private static readonly XLog.Logger Logger = LogManager.Default.GetLogger("CollisionEmitter");

        private EntityManager _entityManager;
        private EntityArchetype _collisionArchetype;
        private Entity _entity;
        private EntityArchetype _collisionExitArchetype;

        private void Start()
        {
            _entityManager = World.Active.GetOrCreateManager<EntityManager>();
            _collisionArchetype = _entityManager.CreateArchetype(typeof(CollisionEvent), typeof(EventLifetime));

            _entity = gameObject.GetComponent<GameObjectEntity>().Entity;
        }

        private void OnTriggerEnter(Collider collision)
        {
            // Triggers have no contact data, so power is zero and the position is the other
            // collider's transform position.
            CreateColission(collision, 0, collision.transform.position);
        }

        private void OnCollisionEnter(Collision collision)
        {
            // Power is the relative speed magnitude, and the position is taken from the first
            // contact point only.
            CreateColission(collision.collider, collision.relativeVelocity.magnitude, collision.contacts[0].point);
        }

        private void CreateColission(Collider collisionCollider, float power, Vector3 position)
        {
            var otherEntity = collisionCollider.gameObject.GetComponent<GameObjectEntity>();
            if (otherEntity == null)
            {
                // Colliders on child objects carry a CollisionEntityChild that points to the
                // parent's GameObjectEntity.
                otherEntity = collisionCollider.gameObject.GetComponent<CollisionEntityChild>()?.Parent;
            }
            
            // Neither lookup found an entity, so no event entity is created.
            if (otherEntity == null)
                return;

            
            Logger.Info(XPoolLogGroups.PhysicsInteractions, $"[CreateColission] {gameObject.name} with {collisionCollider.name} frameCount= {Time.frameCount}");

            var collisionEvent = _entityManager.CreateEntity(_collisionArchetype);
            _entityManager.SetComponentData(collisionEvent,
                new CollisionEvent
                {
                    OtherLayer = collisionCollider.gameObject.layer,
                    SelfLayer = gameObject.layer,
                    Power = power,
                    Self = _entity,
                    Other = otherEntity.Entity,
                    Position = position
                });

        }
    }
}
