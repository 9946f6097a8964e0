/*
 * Base class for the table's ECS systems. Each instance gets a logger named after the concrete
 * system type, plus helpers for entity changes. AddComponent and RemoveComponent check the
 * entity's current state through EntityManager and queue the change on PostUpdateCommands. They
 * return whether anything was queued. The change is deferred, so two calls in the same update both
 * see the old state. Destroy queues deletions, while DestroyImmediately deletes at once.
 */
using Unity.Collections;
using Unity.Entities;
using XLog;

namespace XPool.Table.ECS.Systems
{
    public abstract class EcsBaseSystem: ComponentSystem
    {
        protected readonly Logger _logger;
        protected readonly LogLevel _maxLogLevel;

        protected EcsBaseSystem(LogLevel maxLogLevel = LogLevel.Error)
        {
            _logger =  LogManager.Default.GetLogger(GetType().Name);
            _maxLogLevel = maxLogLevel;
        }

		protected void LogInfo(string message, object arg = null){
		}
		
		protected void LogError(string message, object arg = null){
            PrintLog(LogLevel.Error, message, arg);
		}
		
		private void PrintLog(LogLevel level, string message, object arg = null){
		}

        /// <summary>
        /// Returns false and queues nothing when the component is already present.
        /// </summary>
        protected bool AddComponent<T>(Entity e, T component) where T : struct, IComponentData
        {
            if (!EntityManager.HasComponent<T>(e))
            {
                PostUpdateCommands.AddComponent(e, component);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false and queues nothing when the component is absent.
        /// </summary>
        protected bool RemoveComponent<T>(Entity e) where T : struct, IComponentData
        {
            if (EntityManager.HasComponent<T>(e))
            {
                PostUpdateCommands.RemoveComponent<T>(e);
                return true;
            }
            return false;
        }

        protected void Destroy(EntityArray entityArray)
        {
            for (int i = 0; i < entityArray.Length; i++)
            {
                PostUpdateCommands.DestroyEntity(entityArray[i]);
            }
        }

        protected void DestroyImmediately(EntityArray entityArray)
        {
            // The EntityManager batch delete used here takes a NativeArray, so the entities are
            // copied into a temporary one that is disposed right after the call.
            var entityList = new NativeArray<Entity>(entityArray.Length, Allocator.Temp);
            entityArray.CopyTo(new NativeSlice<Entity>(entityList));
            EntityManager.DestroyEntity(entityList);
            entityList.Dispose();
        }

        /// <summary>
        /// A missing component is not an exception here: an error is logged and default(T) is
        /// returned, so callers cannot tell a zeroed component from an absent one.
        /// </summary>
        protected T GetComponentDataOrDefault<T>(Entity entity) where T : struct, IComponentData
        {
            if (EntityManager.HasComponent<T>(entity))
            {
                return EntityManager.GetComponentData<T>(entity);    
            }
            else
            {
                LogError("Entity does not contain component: " + typeof(T));
                return default(T);
            }
        }
    }
}
