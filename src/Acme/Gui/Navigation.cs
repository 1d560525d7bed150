using System.Collections.Generic;
using Zenject;

namespace Acme.Gui
{
    public interface IUx
    {
        void Open();
        void Close();
    }

    public class NavigationSignal
    {
        public class OnBack : Signal<OnBack> { }
    }

    /// <summary>
    /// The open controllers, top last; the bottom one is never closed by Back.
    /// </summary>
    public class NavigationStackNoRoot : IInitializable
    {
        [Inject] private NavigationSignal.OnBack _onBack;
        private readonly List<IUx> _stack = new List<IUx>();

        public void Initialize() => _onBack.Listen(Back);

        /// <summary>
        /// Closes the top one; one of the same type already in the stack is opened again with
        /// those above it popped.
        /// </summary>
        public void Open(IUx ux)
        {
            if (_stack.Count > 0) _stack[_stack.Count - 1].Close();
            int index = _stack.FindIndex(x => x.GetType() == ux.GetType());
            if (index >= 0) _stack.RemoveRange(index, _stack.Count - index);
            _stack.Add(ux);
            ux.Open();
        }

        public void Back()
        {
            if (_stack.Count < 2) return;
            _stack[_stack.Count - 1].Close();
            _stack.RemoveAt(_stack.Count - 1);
            _stack[_stack.Count - 1].Open();
        }
    }

    public class OpenSignal<T> where T : IUx
    {
        private readonly DiContainer _container;

        public OpenSignal(DiContainer container) => _container = container;

        public void Fire() => _container.Resolve<NavigationStackNoRoot>().Open(_container.Resolve<T>());
    }

    public class WindowManager
    {
        [Inject] private DiContainer _container;

        public OpenSignal<T> Window<T>() where T : IUx => new OpenSignal<T>(_container);
    }

    public class CodePoint<T> where T : IUx
    {
        public CodePoint(IUx ux, NavigationStackNoRoot stack) => stack.Open(ux);
    }

    public class InteractManager { }

    public class InputHelper { }

    public class InputController { }
}
