// Stand-in for Zenject's DiContainer (dependency-injection library): bindings, resolution with parent fallback,
// constructor injection (public constructor with most parameters), [Inject] fields/properties/methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public partial class DiContainer
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private readonly Dictionary<Type, List<Provider>> _providers = new Dictionary<Type, List<Provider>>();
        private readonly List<Provider> _all = new List<Provider>();
        internal readonly Dictionary<Type, object> Singles = new Dictionary<Type, object>();
        [ThreadStatic] private static List<Type> _building;

        public DiContainer()
        {
        }

        public DiContainer(DiContainer parentContainer)
        {
            ParentContainer = parentContainer;
        }

        public DiContainer ParentContainer { get; private set; }

        // ---- binding ----

        public ConcreteBinder<T> Bind<T>() { return new ConcreteBinder<T>(AddProvider(typeof(T), new[] { typeof(T) })); }

        public ConcreteBinder<object> Bind(Type type) { return new ConcreteBinder<object>(AddProvider(type, new[] { type })); }

        public ConcreteBinder<T> BindInstance<T>(T instance) { return Bind<T>().FromInstance(instance); }

        public ConcreteBinder<T> BindInterfacesTo<T>() { return new ConcreteBinder<T>(AddProvider(typeof(T), typeof(T).GetInterfaces())); }

        public ConcreteBinder<T> BindInterfacesAndSelfTo<T>() { return new ConcreteBinder<T>(AddProvider(typeof(T), InterfacesAndSelf(typeof(T)))); }

        public ConcreteBinder<object> BindInterfacesTo(Type type) { return new ConcreteBinder<object>(AddProvider(type, type.GetInterfaces())); }

        public ConcreteBinder<object> BindInterfacesAndSelfTo(Type type) { return new ConcreteBinder<object>(AddProvider(type, InterfacesAndSelf(type))); }

        private static Type[] InterfacesAndSelf(Type type) { return type.GetInterfaces().Concat(new[] { type }).ToArray(); }

        private Provider AddProvider(Type concrete, Type[] contracts)
        {
            var provider = new Provider { Container = this, Concrete = concrete, Contracts = contracts.ToList() };
            foreach (var contract in contracts)
            {
                List<Provider> list;
                if (!_providers.TryGetValue(contract, out list))
                    _providers[contract] = list = new List<Provider>();
                list.Add(provider);
            }
            _all.Add(provider);
            return provider;
        }

        public bool HasBinding<T>() { return HasBinding(typeof(T)); }

        public bool HasBinding(Type type) { return FindProviders(new InjectContext(this, type)).Count > 0; }

        // Resolves the NonLazy bindings, in binding order (contexts call this after installing).
        public void ResolveRoots()
        {
            foreach (var provider in _all.Where(p => p.NonLazy).ToList())
                provider.GetInstance(new InjectContext(this, provider.Contracts.FirstOrDefault() ?? provider.Concrete, provider.Id));
        }

        // ---- resolving ----

        public T Resolve<T>() { return (T)Resolve(typeof(T)); }

        public object Resolve(Type type) { return Resolve(new InjectContext(this, type)); }

        public T ResolveId<T>(object id) { return (T)Resolve(new InjectContext(this, typeof(T), id)); }

        public T TryResolve<T>() where T : class { return (T)TryResolve(typeof(T)); }

        public object TryResolve(Type type) { return Resolve(new InjectContext(this, type) { Optional = true }); }

        public List<T> ResolveAll<T>() { return ResolveAll(new InjectContext(this, typeof(T))).Cast<T>().ToList(); }

        public IList ResolveAll(Type type) { return ResolveAll(new InjectContext(this, type)); }

        public object Resolve(InjectContext context)
        {
            var type = context.MemberType;
            if (type == typeof(DiContainer))
                return this;
            var matches = FindProviders(context);
            if (matches.Count == 1)
                return matches[0].GetInstance(context);
            if (matches.Count > 1)
                throw new ZenjectException("Found " + matches.Count + " bindings for " + Describe(context) + " where one was expected");
            // No direct binding: collections mean every binding of their element type
            var element = ElementType(type);
            if (element != null)
            {
                var all = ResolveAll(new InjectContext(this, element, context.Identifier) { ObjectType = context.ObjectType });
                if (!type.IsArray)
                    return all;
                var array = Array.CreateInstance(element, all.Count);
                all.CopyTo(array, 0);
                return array;
            }
            if (context.HasFallback)
                return context.Fallback;
            if (context.Optional)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            throw new ZenjectException("Unable to resolve " + Describe(context) + BuildPath());
        }

        // Every binding of the type with the context's id, this container's first, then its parents'.
        private IList ResolveAll(InjectContext context)
        {
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(context.MemberType));
            for (var c = this; c != null; c = c.ParentContainer)
                foreach (var provider in c.Matching(context))
                    list.Add(provider.GetInstance(context));
            return list;
        }

        // The matches of the nearest container (this one, then up the parents) that has any.
        private List<Provider> FindProviders(InjectContext context)
        {
            for (var c = this; c != null; c = c.ParentContainer)
            {
                var matches = c.Matching(context).ToList();
                if (matches.Count > 0)
                    return matches;
            }
            return new List<Provider>();
        }

        private IEnumerable<Provider> Matching(InjectContext context)
        {
            List<Provider> list;
            if (!_providers.TryGetValue(context.MemberType, out list))
                return Enumerable.Empty<Provider>();
            return list.Where(p => Equals(p.Id, context.Identifier)
                                   && (p.WhenInjectedInto == null || (context.ObjectType != null && p.WhenInjectedInto.IsAssignableFrom(context.ObjectType))))
                       .ToList();
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            if (!type.IsGenericType)
                return null;
            var definition = type.GetGenericTypeDefinition();
            return definition == typeof(List<>) || definition == typeof(IList<>) || definition == typeof(IEnumerable<>)
                   || definition == typeof(ICollection<>) || definition == typeof(IReadOnlyList<>) || definition == typeof(IReadOnlyCollection<>)
                ? type.GetGenericArguments()[0]
                : null;
        }

        private static string Describe(InjectContext context)
        {
            var text = "'" + context.MemberType.FullName + "'";
            if (context.Identifier != null)
                text += " with Id '" + context.Identifier + "'";
            if (context.ObjectType != null)
                text += " for " + (context.MemberName != null ? "'" + context.MemberName + "' of " : "") + "'" + context.ObjectType.FullName + "'";
            return text;
        }

        private static string BuildPath()
        {
            return _building == null || _building.Count == 0 ? "" : " (while building " + string.Join(" -> ", _building.Select(t => t.Name)) + ")";
        }

        // ---- instantiating and injecting ----

        public T Instantiate<T>(params object[] extraArgs) { return (T)Instantiate(typeof(T), extraArgs); }

        public object Instantiate(Type type, params object[] extraArgs)
        {
            if (type.IsAbstract || type.IsInterface)
                throw new ZenjectException("Cannot instantiate abstract type or interface '" + type.FullName + "'" + BuildPath());
            if (typeof(Object).IsAssignableFrom(type))
                throw new ZenjectException("Cannot instantiate engine object '" + type.FullName + "' with new; use InstantiateComponent or a From* binding" + BuildPath());
            var args = (extraArgs ?? new object[0]).Where(a => a != null).ToList();
            var constructors = type.GetConstructors();
            // This stub takes a public constructor marked with an inject attribute, else the
            // public one with the most parameters; Zenject, with no marked constructor and more
            // than one public one, takes the one with the fewest parameters.
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttributeBase), true))
                              ?? constructors.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null && !type.IsValueType)
                throw new ZenjectException("'" + type.FullName + "' has no public constructor" + BuildPath());
            return Building(type, () =>
            {
                var instance = constructor == null
                    ? Activator.CreateInstance(type)
                    : constructor.Invoke(constructor.GetParameters().Select(p => ResolveParameter(p, type, args)).ToArray());
                InjectMembers(instance, args);
                return instance;
            });
        }

        public T InstantiateComponent<T>(GameObject gameObject, params object[] extraArgs) where T : Component
        {
            return (T)InstantiateComponent(typeof(T), gameObject, extraArgs);
        }

        public Component InstantiateComponent(Type type, GameObject gameObject, params object[] extraArgs)
        {
            var component = gameObject.AddComponent(type);
            Inject(component, extraArgs);
            return component;
        }

        public GameObject InstantiatePrefab(Object prefab)
        {
            return ((Component)InstantiatePrefabForComponent(typeof(Transform), prefab)).gameObject;
        }

        public T InstantiatePrefabForComponent<T>(Object prefab, params object[] extraArgs)
        {
            return (T)InstantiatePrefabForComponent(typeof(T), prefab, extraArgs);
        }

        // Clones the prefab while it is inactive, injects every MonoBehaviour of the clone (extra args go to the
        // requested component), then restores the active state so Awake sees injected members.
        public object InstantiatePrefabForComponent(Type type, Object prefab, params object[] extraArgs)
        {
            var source = prefab as GameObject ?? ((Component)prefab).gameObject;
            var wasActive = source.activeSelf;
            source.SetActive(false);
            GameObject clone;
            try
            {
                clone = Object.Instantiate(source);
            }
            finally
            {
                source.SetActive(wasActive);
            }
            var target = clone.GetComponentInChildren(type, true);
            if (target == null)
                throw new ZenjectException("Prefab '" + source.name + "' has no " + type.Name + BuildPath());
            foreach (var behaviour in clone.GetComponentsInChildren<MonoBehaviour>(true))
                Inject(behaviour, behaviour == target ? extraArgs : null);
            clone.SetActive(wasActive);
            return target;
        }

        public void Inject(object injectable, params object[] extraArgs)
        {
            // Here, as in Instantiate, null extra arguments are skipped, and any left over after
            // injection are dropped without error; Zenject reports unused extra arguments as an
            // error.
            var args = (extraArgs ?? new object[0]).Where(a => a != null).ToList();
            Building(injectable.GetType(), () => { InjectMembers(injectable, args); return injectable; });
        }

        // Fields and properties, then methods; base classes first, private members included.
        private void InjectMembers(object instance, List<object> args)
        {
            var owner = instance.GetType();
            var chain = new List<Type>();
            for (var t = owner; t != null && t != typeof(object); t = t.BaseType)
                chain.Insert(0, t);
            foreach (var type in chain)
            {
                foreach (var field in type.GetFields(Members))
                {
                    var attribute = field.GetCustomAttribute<InjectAttributeBase>(true);
                    if (attribute != null)
                        field.SetValue(instance, ResolveMember(field.FieldType, field.Name, attribute, owner, args));
                }
                foreach (var property in type.GetProperties(Members))
                {
                    var attribute = property.GetCustomAttribute<InjectAttributeBase>(true);
                    if (attribute != null)
                        property.SetValue(instance, ResolveMember(property.PropertyType, property.Name, attribute, owner, args));
                }
            }
            foreach (var type in chain)
                foreach (var method in type.GetMethods(Members).Where(m => m.IsDefined(typeof(InjectAttributeBase), true)))
                    method.Invoke(instance, method.GetParameters().Select(p => ResolveParameter(p, owner, args)).ToArray());
        }

        private object ResolveParameter(ParameterInfo parameter, Type owner, List<object> args)
        {
            var attribute = parameter.GetCustomAttribute<InjectAttributeBase>(true);
            return ResolveMember(parameter.ParameterType, parameter.Name, attribute, owner, args,
                                 parameter.HasDefaultValue, parameter.HasDefaultValue ? parameter.DefaultValue : null);
        }

        // An unused extra argument of an assignable type wins; otherwise the container resolves it.
        private object ResolveMember(Type type, string name, InjectAttributeBase attribute, Type owner, List<object> args,
                                     bool hasFallback = false, object fallback = null)
        {
            var index = args.FindIndex(type.IsInstanceOfType);
            if (index >= 0)
            {
                var arg = args[index];
                args.RemoveAt(index);
                return arg;
            }
            return Resolve(new InjectContext(this, type, attribute != null ? attribute.Id : null)
            {
                ObjectType = owner,
                MemberName = name,
                Optional = attribute != null && attribute.Optional,
                HasFallback = hasFallback,
                Fallback = fallback
            });
        }

        private static object Building(Type type, Func<object> build)
        {
            if (_building == null)
                _building = new List<Type>();
            if (_building.Contains(type))
                throw new ZenjectException("Circular dependency: " + string.Join(" -> ", _building.SkipWhile(t => t != type).Concat(new[] { type }).Select(t => t.Name)));
            _building.Add(type);
            try
            {
                return build();
            }
            finally
            {
                _building.RemoveAt(_building.Count - 1);
            }
        }
    }
}
