// Stand-in for Zenject's contexts and ZenjectBinding (dependency-injection library): a ProjectContext whose container
// is the parent of every SceneContext's; a context installs its bindings, then injects its MonoBehaviours.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public abstract partial class Context : MonoBehaviour
    {
        public List<Type> InstallerTypes = new List<Type>();
        public List<string> ScriptableObjectInstallerNames = new List<string>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        public DiContainer Container { get; protected set; }

        // ZenjectBindings, then installers (plain types, ScriptableObject assets, MonoInstallers), then [Inject]
        // members of every MonoBehaviour under the roots, then NonLazy bindings.
        protected void InstallAndInject(IEnumerable<GameObject> roots)
        {
            var behaviours = roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)).ToList();
            foreach (var binding in behaviours.OfType<ZenjectBinding>())
                binding.BindInto(Container);
            foreach (var type in InstallerTypes)
                ((InstallerBase)Container.Instantiate(type)).InstallBindings();
            foreach (var name in ScriptableObjectInstallerNames)
                ScriptableObjectInstaller.InstallFromResource(name, InstallerType(name), Container);
            foreach (var installer in ScriptableObjectInstallers)
            {
                installer.Container = Container;
                installer.InstallBindings();
            }
            foreach (var installer in Installers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (var behaviour in behaviours.Where(b => !(b is Context) && !(b is MonoInstaller) && b != null))
                Container.Inject(behaviour);
            Container.ResolveRoots();
        }

        // The installer class named like the asset (the last part of its Resources path).
        private static Type InstallerType(string resourcePath)
        {
            var name = resourcePath.Substring(resourcePath.LastIndexOf('/') + 1);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                var found = types.FirstOrDefault(t => t.Name == name && typeof(ScriptableObjectInstaller).IsAssignableFrom(t));
                if (found != null)
                    return found;
            }
            throw new ZenjectException("No ScriptableObjectInstaller class named '" + name + "'");
        }
    }

    // One per run, kept across scene loads. Made by the host (or on first use); it installs on first need.
    public partial class ProjectContext : Context
    {
        private static ProjectContext _instance;

        public static bool HasInstance { get { return _instance != null; } }

        public static ProjectContext Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new GameObject("ProjectContext").AddComponent<ProjectContext>();
                return _instance;
            }
        }

        // Forgets the static state (the instance, the installed scene contexts) so a process can boot again.
        public static void ResetStatics()
        {
            _instance = null;
            SceneContext.ResetStatics();
        }

        private void Awake()
        {
            if (_instance == null)
                _instance = this;
            if (_instance == this)
                DontDestroyOnLoad(gameObject);
        }

        private void OnDestroy()
        {
            if (_instance == this)
                _instance = null;
        }

        public void EnsureIsInstalled()
        {
            if (Container != null)
                return;
            Container = new DiContainer();
            InstallAndInject(new[] { gameObject });
        }
    }

    // Installs on Awake (or on Run): its container's parent is the ProjectContext's; it binds and injects its scene.
    public partial class SceneContext : Context
    {
        private static readonly List<SceneContext> Installed = new List<SceneContext>();
        private static bool _creating;

        // Makes a SceneContext on a new GameObject, lets the caller add installers, then runs it.
        public static SceneContext Create(string name, Action<SceneContext> configure)
        {
            var gameObject = new GameObject(name);
            SceneContext context;
            _creating = true;
            try
            {
                context = gameObject.AddComponent<SceneContext>();
            }
            finally
            {
                _creating = false;
            }
            if (configure != null)
                configure(context);
            context.Run();
            return context;
        }

        internal static SceneContext LastInstalled()
        {
            Installed.RemoveAll(c => c == null);
            return Installed.LastOrDefault();
        }

        internal static void ResetStatics()
        {
            Installed.Clear();
            _creating = false;
        }

        private void Awake()
        {
            if (!_creating)
                Run();
        }

        private void OnDestroy()
        {
            Installed.Remove(this);
        }

        public void Run()
        {
            if (Container != null)
                return;
            var project = ProjectContext.Instance;
            project.EnsureIsInstalled();
            Container = new DiContainer(project.Container);
            InstallAndInject(gameObject.scene.GetRootGameObjects());
            Installed.Add(this);
        }
    }

    // Binds components of its GameObject into the container of the context that installs its scene.
    public partial class ZenjectBinding : MonoBehaviour
    {
        public enum BindTypes { Self, AllInterfaces, AllInterfacesAndSelf }

        public Component[] Components = new Component[0];
        public string Identifier = "";
        public BindTypes BindType = BindTypes.Self;

        internal void BindInto(DiContainer container)
        {
            var components = Components != null && Components.Length > 0 ? Components : null;
            var bindType = BindType;
            if (components == null)
            {
                // No scene data fills Components here: take the other MonoBehaviours of this GameObject, the views
                // that [RequireComponent(typeof(ZenjectBinding))] put it on, bound to their interfaces and themselves.
                components = GetComponents<MonoBehaviour>().Where(c => c != this).ToArray();
                bindType = BindTypes.AllInterfacesAndSelf;
            }
            var id = string.IsNullOrEmpty(Identifier) ? null : Identifier;
            foreach (var component in components.Where(c => c != null))
            {
                var type = component.GetType();
                var binder = bindType == BindTypes.Self ? container.Bind(type)
                    : bindType == BindTypes.AllInterfaces ? container.BindInterfacesTo(type)
                    : container.BindInterfacesAndSelfTo(type);
                binder.FromInstance(component).WithId(id);
            }
        }
    }
}
