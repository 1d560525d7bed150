// Stand-in for Zenject, the dependency-injection library: bindings with scopes and conditions,
// factories, injection, signals and the scene context that runs the installers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public class InjectAttribute : Attribute { }

    public interface IInitializable
    {
        void Initialize();
    }

    public interface IFactory<T>
    {
        T Create();
    }

    public interface IInstaller
    {
        void InstallBindings();
    }

    public class InjectContext { }

    public class SignalManager { }

    public class Binding
    {
        internal Type[] Contracts;
        internal Type Concrete;
        internal Func<object> Make;
        internal Type WhenInto;
        internal bool Single;
        internal bool Eager;
        internal object Instance;
    }

    public class BindInfo<T> : Binding
    {
        private readonly DiContainer _container;

        internal BindInfo(DiContainer container, params Type[] contracts)
        {
            _container = container;
            Contracts = contracts;
            Concrete = typeof(T);
        }

        public BindInfo<T> To<TConcrete>() where TConcrete : T => With(() => Concrete = typeof(TConcrete));
        public BindInfo<T> FromInstance(T instance) => With(() => Make = () => instance);
        public BindInfo<T> FromMethod(Func<InjectContext, T> method) => With(() => Make = () => method(new InjectContext()));
        public BindInfo<T> FromComponentInHierarchy() => With(() => Make = () => Scene.Components<T>().First());
        public BindInfo<T> AsSingle() => With(() => Single = true);
        public BindInfo<T> NonLazy() => With(() => Eager = true);
        public BindInfo<T> WhenInjectedInto<TTarget>() => With(() => WhenInto = typeof(TTarget));

        public BindInfo<T> FromFactory<TFactory>() where TFactory : IFactory<T>
        {
            return With(() => Make = () => ((TFactory)_container.Instantiate(typeof(TFactory))).Create());
        }

        private BindInfo<T> With(Action set)
        {
            set();
            return this;
        }
    }

    public class DiContainer
    {
        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly Stack<Type> _building = new Stack<Type>();

        public DiContainer() => BindInstance(this);

        public BindInfo<T> Bind<T>() => Add(new BindInfo<T>(this, typeof(T)));
        public BindInfo<T> BindInterfacesAndSelfTo<T>() => Add(new BindInfo<T>(this, typeof(T).GetInterfaces().Append(typeof(T)).ToArray()));
        public BindInfo<T> BindInstance<T>(T instance) => Bind<T>().FromInstance(instance);
        public void DeclareSignal<T>() => Bind<T>().AsSingle();
        public T Resolve<T>() => (T)Resolve(typeof(T));

        public void Inject(object target)
        {
            _building.Push(target.GetType());
            var types = new List<Type>();
            for (var type = target.GetType(); type != null; type = type.BaseType) types.Insert(0, type);
            var members = types.SelectMany(t => t.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            foreach (var member in members.Where(m => m.IsDefined(typeof(InjectAttribute))).OrderBy(m => m is MethodInfo))
            {
                if (member is FieldInfo field) field.SetValue(target, Resolve(field.FieldType));
                if (member is PropertyInfo property) property.SetValue(target, Resolve(property.PropertyType));
                if (member is MethodInfo method) method.Invoke(target, Arguments(method));
            }
            _building.Pop();
        }

        public GameObject InstantiatePrefab(UnityEngine.Object prefab, Transform parent)
        {
            var clone = UnityEngine.Object.Instantiate(prefab, parent);
            var go = clone as GameObject ?? ((Component)clone).gameObject;
            foreach (var component in go.transform.GetComponentsInChildren<MonoBehaviour>()) Inject(component);
            return go;
        }

        internal object Instantiate(Type type)
        {
            // There is no check for circular dependencies: a cycle recurses until the stack
            // overflows, whereas Zenject reports it.
            _building.Push(type);
            var constructor = type.GetConstructors().OrderBy(c => !c.IsDefined(typeof(InjectAttribute))).First();
            var instance = constructor.Invoke(Arguments(constructor));
            _building.Pop();
            Inject(instance);
            return instance;
        }

        internal void Start()
        {
            foreach (var binding in _bindings.Where(b => b.Eager).ToList()) Get(binding);
            foreach (var binding in _bindings.Where(b => b.Contracts.Contains(typeof(IInitializable))).ToList())
            {
                ((IInitializable)Get(binding)).Initialize();
            }
        }

        private BindInfo<T> Add<T>(BindInfo<T> binding)
        {
            _bindings.Add(binding);
            return binding;
        }

        /// <summary>
        /// A binding whose WhenInjectedInto holds wins over the unconditional ones.
        /// </summary>
        private object Resolve(Type type)
        {
            // A List<T> is looked up as a binding of List<T> itself; Zenject instead fills such
            // lists from all bindings of T.
            var matches = _bindings.Where(b => b.Contracts.Contains(type)
                && (b.WhenInto == null || _building.Count > 0 && _building.Peek() == b.WhenInto)).ToList();
            // When several unconditional bindings match, the first one added wins, whereas Zenject
            // throws on such an ambiguous lookup.
            return Get(matches.FirstOrDefault(b => b.WhenInto != null) ?? matches.First());
        }

        private object Get(Binding binding)
        {
            if (binding.Instance != null) return binding.Instance;
            var instance = binding.Make != null ? binding.Make() : Instantiate(binding.Concrete);
            if (binding.Single) binding.Instance = instance;
            return instance;
        }

        private object[] Arguments(MethodBase method) => method.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
    }

    public class MonoInstaller : MonoBehaviour, IInstaller
    {
        [Inject] protected DiContainer Container { get; private set; }

        public virtual void InstallBindings() { }
    }

    public class ScriptableObjectInstaller : ScriptableObject, IInstaller
    {
        [Inject] protected DiContainer Container { get; private set; }

        public virtual void InstallBindings() { }
    }

    /// <summary>
    /// Run() does what the engine's Awake would: runs the installers, settings first, injects the
    /// scene, builds the NonLazy bindings and initializes each IInitializable once.
    /// </summary>
    public class SceneContext : MonoBehaviour
    {
        [SerializeField] private ScriptableObjectInstaller[] _scriptableObjectInstallers;
        [SerializeField] private MonoInstaller[] _monoInstallers;

        public void Run()
        {
            var container = new DiContainer();
            foreach (IInstaller installer in _scriptableObjectInstallers.Concat<IInstaller>(_monoInstallers))
            {
                container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (var behaviour in Scene.Components<MonoBehaviour>()) container.Inject(behaviour);
            container.Start();
        }
    }

    public class Signal<TDerived>
    {
        private readonly List<Action> _listeners = new List<Action>();

        public void Fire() => _listeners.ToList().ForEach(listener => listener());
        public void Listen(Action listener) => _listeners.Add(listener);
        public void Unlisten(Action listener) => _listeners.Remove(listener);
    }

    public class Signal<TParam1, TDerived>
    {
        private readonly List<Action<TParam1>> _listeners = new List<Action<TParam1>>();

        public void Fire(TParam1 param) => _listeners.ToList().ForEach(listener => listener(param));
        public void Listen(Action<TParam1> listener) => _listeners.Add(listener);
        public void Unlisten(Action<TParam1> listener) => _listeners.Remove(listener);
    }
}
