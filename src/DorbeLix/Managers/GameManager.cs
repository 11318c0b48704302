/*
 * Keeps the first-run flag in PlayerPrefs, opens the website and loads scenes on request. Awake
 * reads the flag, which is true when it was never saved; SetFirstRun writes and saves it at once.
 * RequestScene raises OnGameManagerEvent with LoadingScene before calling SceneManager.LoadScene
 * with the enum value's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DorbeLix.Managers
{
    public class GameManager : MonoBehaviour
    {
        public delegate void GameManagerEvent(GameActivity activity);
        public static event GameManagerEvent OnGameManagerEvent;

        [SerializeField] private string _websiteURL;

        public bool firstRun { get; private set; }

        private void Awake()
        {
            firstRun = PlayerPrefs.GetInt("firstRun", 1) == 1;
        }

        public void SetFirstRun(bool value)
        {
            firstRun = value;
            PlayerPrefs.SetInt("firstRun", value ? 1 : 0);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Tells the listeners a scene is loading, then loads the scene named after the value.
        /// </summary>
        public void RequestScene(SceneNames scene)
        {
            if (OnGameManagerEvent != null)
            {
                OnGameManagerEvent(GameActivity.LoadingScene);
            }

            SceneManager.LoadScene(scene.ToString());
        }

        public void RequestWebsite()
        {
            Application.OpenURL(_websiteURL);
        }
    }
}
