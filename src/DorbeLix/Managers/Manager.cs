using UnityEngine;

namespace DorbeLix.Managers
{
    /// <summary>
    /// Sits on the kept manager object and hands out the managers beside it.
    /// </summary>
    public class Manager : MonoBehaviour
    {
        public static AudioManager Audio { get; private set; }
        public static GameManager Game { get; private set; }
        public static UIManager UI { get; private set; }
        public static ScoreManager Score { get; private set; }

        private void Awake()
        {
            Audio = GetComponent<AudioManager>();
            Game = GetComponent<GameManager>();
            UI = GetComponent<UIManager>();
            Score = GetComponent<ScoreManager>();

            DontDestroyOnLoad(gameObject);
        }
    }
}
