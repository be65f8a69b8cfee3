using System;

namespace SelbeVel.Gaming.Generic
{
    /// <summary>
    /// The window, renderer, input devices and sound of a machine. The caller of App.Run hands it
    /// in.
    /// </summary>
    public interface ICoreEngine
    {
        event Action OnStart;
        event Action OnClose;
        event Action OnLosesFocus;
        event Action OnRegainFocus;
        event Action OnLostDevice;
        event Updater OnUpdate;
        event Updater OnRender;

        IInputEngine InputEngine { get; }
        IDisplayEngine DisplayEngine { get; }
        IAudioEngine SoundEngine { get; }

        void Initialize(AppDescriptor aDesc);
        void Close();
    }

}
