/*
 * Prefab is the base of the window views: Show activates the object, and Hide first drops the
 * view's click handlers through Unlisten, then deactivates it. PrefabsFactory instantiates a
 * prefab under the UIRoot through the container. WindowsViewFactory<T> uses it to make a view that
 * starts inactive and returns that view's T component.
 */
using UnityEngine;
using Zenject;

namespace Acme.Gui
{
    public abstract class Prefab : MonoBehaviour
    {
        public void Show() => gameObject.SetActive(true);

        public void Hide()
        {
            Unlisten();
            gameObject.SetActive(false);
        }

        public abstract void Unlisten();
    }

    public class PrefabsFactory
    {
        [Inject] private DiContainer _container;
        [Inject] private UIRoot _root;

        public GameObject Create(Object prefab) => _container.InstantiatePrefab(prefab, _root.transform);
    }

    public class WindowsViewFactory<T> : IFactory<T> where T : Object
    {
        private readonly T _prefab;
        private readonly PrefabsFactory _factory;

        public WindowsViewFactory(T prefab, PrefabsFactory factory)
        {
            _prefab = prefab;
            _factory = factory;
        }

        public T Create()
        {
            var view = _factory.Create(_prefab);
            view.SetActive(false);
            return view.GetComponent(typeof(T)) as T;
        }
    }
}
