using UnityEngine;

namespace DorbeLix.Managers
{
    public class ScoreManager : MonoBehaviour
    {
        /// <summary>
        /// The AI car's current pace, written by AIManager each Update.
        /// </summary>
        public float speed;

        /// <summary>
        /// Cars that have passed the gantry.
        /// </summary>
        public int vehicles;

        private void OnEnable()
        {
            GantryLight.OnCarStartEvent += OnCarStartEvent;
        }

        private void OnDisable()
        {
            GantryLight.OnCarStartEvent -= OnCarStartEvent;
        }

        private void OnCarStartEvent(int car)
        {
            vehicles++;
        }
    }
}
