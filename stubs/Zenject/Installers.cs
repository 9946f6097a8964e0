// Stand-in for Zenject's installers (dependency-injection library): plain, MonoBehaviour and ScriptableObject ones.
using System;
using UnityEngine;

namespace Zenject
{
    public abstract partial class InstallerBase
    {
        [Inject] public DiContainer Container { get; set; }

        public abstract void InstallBindings();
    }

    public abstract partial class Installer : InstallerBase
    {
    }

    public abstract partial class Installer<TDerived> : Installer where TDerived : Installer<TDerived>
    {
        public static void Install(DiContainer container)
        {
            container.Instantiate<TDerived>().InstallBindings();
        }
    }

    public partial class MonoInstaller : MonoBehaviour
    {
        [Inject] public DiContainer Container { get; set; }

        public virtual void InstallBindings()
        {
        }
    }

    // The asset is JSON in Resources, read by the engine stand-in's Resources.Load into the serialized fields.
    public partial class ScriptableObjectInstaller : ScriptableObject
    {
        [Inject] public DiContainer Container { get; set; }

        public virtual void InstallBindings()
        {
        }

        public static ScriptableObjectInstaller InstallFromResource(string resourcePath, Type type, DiContainer container)
        {
            var installer = Resources.Load(resourcePath, type) as ScriptableObjectInstaller;
            if (installer == null)
                throw new ZenjectException("No installer asset '" + resourcePath + "' of type " + type.Name + " in Resources");
            // This stub sets only Container, unlike Zenject, which injects the loaded installer
            // through the container and so fills its other [Inject] members too.
            installer.Container = container;
            installer.InstallBindings();
            return installer;
        }
    }

    public partial class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived>
    {
        public static TDerived InstallFromResource(string resourcePath, DiContainer container)
        {
            return (TDerived)InstallFromResource(resourcePath, typeof(TDerived), container);
        }

        public static TDerived InstallFromResource(DiContainer container)
        {
            // Zenject's default path adds an Installers/ folder before the name.
            return InstallFromResource(typeof(TDerived).Name, container);
        }
    }
}
