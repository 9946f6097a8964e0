// Stand-in for Infra.Controllers.Core.ControllerFactory (the maker's controller library): creates controllers
// through the Zenject container, so their constructor arguments are injected.
using Zenject;

namespace Infra.Controllers.Core
{
    public class ControllerFactory
    {
        private readonly DiContainer _container;

        public ControllerFactory(DiContainer container)
        {
            _container = container;
        }

        public T Create<T>() where T : ControllerBase => _container.Instantiate<T>();
    }
}
