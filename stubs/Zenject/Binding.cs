// Stand-in for Zenject's fluent binders (Bind<T>().To<U>().FromX().AsSingle()...) and the providers behind them.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    internal enum ProviderKind { New, Instance, Method, NewGameObject, Prefab, Hierarchy }

    internal enum ProviderScope { Transient, Cached, Single }

    // One binding statement: the contract types it answers and how it makes the value.
    internal sealed class Provider
    {
        public DiContainer Container;
        public List<Type> Contracts;
        public Type Concrete;
        public object Id;
        public ProviderKind Kind;
        public ProviderScope Scope;
        public object Instance;
        public Func<InjectContext, object> Method;
        public Object Prefab;
        public object[] Args = new object[0];
        public Type WhenInjectedInto;
        public bool NonLazy;
        private bool _hasCached;
        private object _cached;

        public object GetInstance(InjectContext context)
        {
            if (Kind == ProviderKind.Instance)
                return Instance;
            if (Scope == ProviderScope.Transient)
                return Create(context);
            if (_hasCached)
                return _cached;
            // AsSingle: one instance per container and concrete type, whichever binding asks first
            bool shared = Scope == ProviderScope.Single && Kind != ProviderKind.Method;
            object value;
            if (!shared || !Container.Singles.TryGetValue(Concrete, out value))
            {
                value = Create(context);
                if (shared)
                    Container.Singles[Concrete] = value;
            }
            _cached = value;
            _hasCached = true;
            return value;
        }

        private object Create(InjectContext context)
        {
            switch (Kind)
            {
                case ProviderKind.Method:
                    return Method(context);
                case ProviderKind.NewGameObject:
                    return Container.InstantiateComponent(Concrete, new GameObject(Concrete.Name), Args);
                case ProviderKind.Prefab:
                    return Container.InstantiatePrefabForComponent(Concrete, Prefab, Args);
                case ProviderKind.Hierarchy:
                    // This stub searches the root objects of every loaded scene, inactive objects
                    // included, and returns the first match, whichever context installs the
                    // binding; Zenject's FromComponentInHierarchy searches the hierarchy of the
                    // installing context and of its parent contexts.
                    foreach (var root in EngineHost.AllRootObjects())
                    {
                        var found = root.GetComponentInChildren(Concrete, true);
                        if (found != null)
                            return found;
                    }
                    throw new ZenjectException("FromComponentInHierarchy: no " + Concrete.Name + " in the loaded scenes");
                default:
                    return Container.Instantiate(Concrete, Args);
            }
        }
    }

    // One binder class for every Bind* call; the order of the fluent calls is not checked.
    public partial class ConcreteBinder<TContract>
    {
        private readonly Provider _provider;

        internal ConcreteBinder(Provider provider)
        {
            _provider = provider;
        }

        public ConcreteBinder<TContract> WithId(object id) { _provider.Id = id; return this; }

        public ConcreteBinder<TContract> To<TConcrete>() where TConcrete : TContract { return To(typeof(TConcrete)); }

        public ConcreteBinder<TContract> To(Type concrete)
        {
            foreach (var contract in _provider.Contracts)
                if (!contract.IsAssignableFrom(concrete))
                    throw new ZenjectException("Cannot bind " + contract.Name + " to " + concrete.Name + ": not assignable");
            _provider.Concrete = concrete;
            return this;
        }

        public ConcreteBinder<TContract> FromNew() { _provider.Kind = ProviderKind.New; return this; }

        public ConcreteBinder<TContract> FromInstance(object instance)
        {
            _provider.Kind = ProviderKind.Instance;
            _provider.Instance = instance;
            return this;
        }

        public ConcreteBinder<TContract> FromMethod(Func<InjectContext, TContract> method)
        {
            _provider.Kind = ProviderKind.Method;
            _provider.Method = context => method(context);
            return this;
        }

        public ConcreteBinder<TContract> FromNewComponentOnNewGameObject() { _provider.Kind = ProviderKind.NewGameObject; return this; }

        public ConcreteBinder<TContract> FromComponentInNewPrefab(Object prefab)
        {
            _provider.Kind = ProviderKind.Prefab;
            _provider.Prefab = prefab;
            return this;
        }

        public ConcreteBinder<TContract> FromComponentInHierarchy() { _provider.Kind = ProviderKind.Hierarchy; return this; }

        public ConcreteBinder<TContract> WithArguments(params object[] args) { _provider.Args = args; return this; }

        public ConcreteBinder<TContract> AsSingle() { _provider.Scope = ProviderScope.Single; return this; }

        public ConcreteBinder<TContract> AsCached() { _provider.Scope = ProviderScope.Cached; return this; }

        public ConcreteBinder<TContract> AsTransient() { _provider.Scope = ProviderScope.Transient; return this; }

        public ConcreteBinder<TContract> NonLazy() { _provider.NonLazy = true; return this; }

        public ConcreteBinder<TContract> WhenInjectedInto<T>() { _provider.WhenInjectedInto = typeof(T); return this; }
    }
}
