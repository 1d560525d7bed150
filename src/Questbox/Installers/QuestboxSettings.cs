/*
 * Editor asset holding the window prefabs, room and tip data, button settings, and music and audio
 * settings. It binds each one as an instance in the container, so RoomController can inject
 * RoomsData and QuestboxInstaller can inject the Windows set.
 */
using Questbox.Settings;
using Questbox.Ui;
using UnityEngine;
using Widgets.SliderElements;
using Zenject;
using ButtonSettings = Widgets.Button.Settings;

namespace Questbox.Installers
{
    /// <summary>
    /// Lets the asset be created from the editor's Create menu under Installers.
    /// </summary>
    [CreateAssetMenu(fileName = "QuestboxSettings", menuName = "Installers/QuestboxSettings")]
    public class QuestboxSettings : ScriptableObjectInstaller
    {
        [Header("Windows")]
        [SerializeField] private Windows _windows;

        [Header("Datas")]
        [SerializeField] private RoomsData _roomsData;
        [SerializeField] private TipsData _tipsData;

        [Header("Widgets")]
        [SerializeField] private ButtonSettings _buttonSettings;

        [Header("Sound")]
        [SerializeField] private Common.MusicPlayer.Settings _musicSettings;
        [SerializeField] private Common.AudioPlayer.Settings _audioSettings;

        public override void InstallBindings()
        {
            Container.BindInstance(_roomsData);
            Container.BindInstance(_tipsData); 

            Container.BindInstance(_windows);
            Container.BindInstance(_buttonSettings);
            Container.BindInstance(_musicSettings);
            Container.BindInstance(_audioSettings);
        }
    }
}
