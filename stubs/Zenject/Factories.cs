// Stand-in for Zenject's factories (dependency-injection library): PlaceholderFactory creates through the container,
// the call's parameters filling constructor parameters by type. The game's factories override Create.
namespace Zenject
{
    public partial interface IFactory
    {
    }

    public partial interface IFactory<TValue> : IFactory
    {
        TValue Create();
    }

    public partial interface IFactory<TParam1, TValue> : IFactory
    {
        TValue Create(TParam1 param1);
    }

    public partial interface IFactory<TParam1, TParam2, TParam3, TValue> : IFactory
    {
        TValue Create(TParam1 param1, TParam2 param2, TParam3 param3);
    }

    public abstract partial class PlaceholderFactoryBase<TValue> : IFactory
    {
        [Inject] private DiContainer _container;

        protected TValue CreateInternal(params object[] args)
        {
            if (_container == null)
                throw new ZenjectException(GetType().Name + " was not created by a container");
            // This stub always builds TValue itself from the container with the call's arguments,
            // unlike Zenject, where the provider bound for the factory decides how the value is
            // made.
            return (TValue)_container.Instantiate(typeof(TValue), args);
        }
    }

    public partial class PlaceholderFactory<TValue> : PlaceholderFactoryBase<TValue>, IFactory<TValue>
    {
        public virtual TValue Create() { return CreateInternal(); }
    }

    public partial class PlaceholderFactory<TParam1, TValue> : PlaceholderFactoryBase<TValue>, IFactory<TParam1, TValue>
    {
        public virtual TValue Create(TParam1 param1) { return CreateInternal(param1); }
    }

    public partial class PlaceholderFactory<TParam1, TParam2, TParam3, TValue> : PlaceholderFactoryBase<TValue>, IFactory<TParam1, TParam2, TParam3, TValue>
    {
        public virtual TValue Create(TParam1 param1, TParam2 param2, TParam3 param3) { return CreateInternal(param1, param2, param3); }
    }
}
