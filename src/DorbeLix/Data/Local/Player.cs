/*
 * Holds a name, empty by default, and a sound-effects flag; setting the flag raises the shared
 * change event through Notify.
 */
using System;
using UnityEngine.Events;

namespace DorbeLix.Data.Local
{
    [Serializable]
    public class Player : NotifyPropertyChanged
    {
        public string name { get; private set; }

        public bool appSoundFx { get; private set; }
        
        public Player()
        {
            name = string.Empty;
        }       

        public void SetMenuSounds(bool active)
        {
            appSoundFx = active;
            Notify();
        }
    }
}
