// Stand-in for the Fabric audio event library: events are posted and nothing plays.
using UnityEngine;

namespace Fabric
{
    public enum EventAction { Stop }

    public class VolumeParameter
    {
        public float Value;
    }

    public class InitialiseParameters
    {
        public VolumeParameter _volume = new VolumeParameter();
    }

    public class EventManager
    {
        public static readonly EventManager Instance = new EventManager();

        /// <summary>
        /// Silent and always true; Fabric plays the event.
        /// </summary>
        public bool PostEvent(string eventName, GameObject parentGameObject, InitialiseParameters parameters)
        {
            return true;
        }

        public bool PostEvent(string eventName, EventAction eventAction)
        {
            return true;
        }
    }
}
