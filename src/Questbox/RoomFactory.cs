/*
 * Spawns a room prefab under the scene's GameRoom and returns its RoomScene component;
 * RoomController calls it for each room it loads.
 */
using Questbox.Gameplay;
using Questbox.Helpers;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace Questbox
{
    public class RoomFactory 
    {
        private readonly DiContainer _container;
        private readonly GameRoom _parent;

        [Inject]
        public RoomFactory(DiContainer container, GameRoom parent)
        {
            _container = container;
            _parent = parent;
        }

        public RoomScene Create(RoomScene roomScene)
        {
            // Instantiating through the container injects the spawned components' dependencies,
            // and the room is parented under GameRoom.
            GameObject obj = _container.InstantiatePrefab(roomScene, _parent.transform);
            return obj.GetComponent<RoomScene>();
        }
    }
}
