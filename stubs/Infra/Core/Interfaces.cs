// Stand-in for Infra.Core (the maker's core interfaces), written from the game's implementations and callers.
using System;
using System.Threading;

namespace Infra.Core
{
    // A service the root controller initializes at start-up with its stop token.
    public interface IService
    {
        void Initialize(CancellationToken stopToken);
    }

    // The game's entry: run once by the composition root.
    public interface IGameInitializer
    {
        void Run();
    }

    // A view (MonoBehaviour) that its controller disposes.
    public interface IUnityDisposable : IDisposable
    {
    }
}
