/*
 * Builds the scene's Zenject container. InstallBindings declares the quest signals, binds shared
 * services and helpers, puts every window prefab behind a factory, and binds the UX controllers
 * with their transitions. Last, it names Menu as the starting UX. The window prefabs come from the
 * injected Windows set. The room controller and UI root come from fields assigned in the scene.
 */
using System;
using Acme.Gui;
using Cola;
using Hundred;
using Common;
using Questbox.Gameplay;
using Questbox.Helpers;
using Questbox.Ui;
using Questbox.Ui.Codelock;
using UnityEngine;
using Widgets.SliderElements;
using Zenject;
using Ux = Questbox.Ux;
using QuestSignal = Questbox.Signals.QuestSignal;
using Questbox.Signals;

namespace Questbox.Installers
{
    public class QuestboxInstaller : MonoInstaller
    {
        /// <summary>
        /// Field-injected before InstallBindings runs; it expects a Windows instance such as the
        /// one QuestboxSettings binds.
        /// </summary>
        [Inject] private Windows _windows;

        [SerializeField] private RoomController _roomController;
        [SerializeField] private UIRoot _interface;

        public override void InstallBindings()
        {
            InstallSignals();
            InstallHelpers();
            InstallViews();
            InstallUx();

            // Makes Ux.Menu the entry screen through the CodePoint that EnterTo creates.
            EnterTo<Ux.Menu>();
        }

        private void InstallSignals()
        {
            // Each declared signal type becomes injectable; for example, RoomController receives
            // LevelStart and LevelEnd this way and fires them.
            Container.BindInterfacesAndSelfTo<SignalManager>().AsSingle();
            Container.DeclareSignal<NavigationSignal.OnBack>();
            Container.DeclareSignal<QuestSignal.OpenLock>();
            Container.DeclareSignal<QuestSignal.SetPassword>();
            Container.DeclareSignal<QuestSignal.LockInitialization>();
            Container.DeclareSignal<QuestSignal.LevelEnd>();
            Container.DeclareSignal<QuestSignal.LevelStart>();
            Container.DeclareSignal<QuestSignal.GetLock>();
        }

        private void InstallHelpers()
        {
            Container.BindInterfacesAndSelfTo<RoomFactory>().AsSingle();
            // FromComponentInHierarchy reuses components already in the scene rather than creating
            // new ones, and AsSingle shares one instance with all consumers.
            Container.Bind<AudioPlayer>().FromComponentInHierarchy().AsSingle();
            Container.Bind<MusicPlayer>().FromComponentInHierarchy().AsSingle();
            Container.Bind<UIRoot>().FromInstance(_interface).AsSingle();
            Container.BindInterfacesAndSelfTo<PrefabsFactory>().AsSingle();
            Container.BindInterfacesAndSelfTo<NavigationStackNoRoot>().AsSingle();
            Container.BindInterfacesAndSelfTo<WindowManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<InteractManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<InputHelper>().AsSingle();
            Container.BindInterfacesAndSelfTo<InputController>().AsSingle();
            // A single shared backpack, so RoomController's RemoveAll empties the same inventory
            // that any other consumer receives.
            Container.Bind<Backpack.StackContainer>().AsSingle();
            Container.Bind<Acme.Advertise.PaidAdvertise>().AsSingle();
        }

        private void InstallViews()
        {
            BindWindow(_windows.Menu);
            BindWindow(_windows.Game);
            BindWindow(_windows.Pause);
            BindWindow(_windows.Levels);
            BindWindow(_windows.LevelEnd);
            BindWindow(_windows.Options);
            BindWindow(_windows.CodelockView);
            BindWindow(_windows.RingLock);
            BindWindow(_windows.DoorLock);
            BindWindow(_windows.WiresLock);
            BindWindow(_windows.CompassLock);
            BindWindow(_windows.BarleyBreakLock);
            BindWindow(_windows.Tips);
        }

        private void InstallUx()
        {
            Container.BindInterfacesAndSelfTo<Ux.Menu.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.Menu>().AsSingle();
            Container.Bind<GameRoom>().FromComponentInHierarchy().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.Game.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.Game>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.Levels.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.Levels>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.LevelEnd.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.LevelEnd>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.Options.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.Options>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.Pause.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.Pause>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.Tips>().AsSingle();
            Container.BindInterfacesAndSelfTo<DialogOpener>().AsSingle();
            Container.BindInterfacesAndSelfTo<DialogOpener.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.CodeLockController>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.CodeLockControllerOther>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.CurbstoneLockController>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.RingLockController>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.DoorLockController>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.WiresLockController>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.CompassLockController>().AsSingle();
            Container.BindInterfacesAndSelfTo<Ux.BarleyBreakLockController>().AsSingle();
            // Registers the RoomController assigned in the scene so other classes can inject it;
            // its Transitions is bound right after for its InjectDependencies call.
            Container.BindInstance(_roomController).AsSingle();
            Container.BindInterfacesAndSelfTo<RoomController.Transitions>().AsSingle();
        }

        /// <summary>
        /// Binds IUx to T only where it is injected into CodePoint&lt;T&gt;. NonLazy makes the
        /// container create that CodePoint at startup rather than on request, so the entry UX is
        /// built even though nothing asks for it.
        /// </summary>
        private void EnterTo<T>() where T : IUx
        {
            Container.Bind<IUx>().To<T>().WhenInjectedInto<CodePoint<T>>();
            Container.Bind<CodePoint<T>>().To<CodePoint<T>>().AsSingle().NonLazy();
        }

        /// <summary>
        /// The raw prefab is visible only to WindowsViewFactory&lt;T&gt;. Everywhere else, T
        /// resolves to the factory's single product, so consumers get the created window, not the
        /// prefab asset.
        /// </summary>
        private void BindWindow<T>(T prefab) where T : UnityEngine.Object
        {
            Container.Bind<T>().FromMethod(x => prefab).WhenInjectedInto<WindowsViewFactory<T>>();
            Container.Bind<T>().FromFactory<WindowsViewFactory<T>>().AsSingle();
        }
    }
}
