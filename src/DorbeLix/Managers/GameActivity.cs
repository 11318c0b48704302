/*
 * Activities GameManager reports; only LoadingScene, raised by RequestScene before loading.
 */
namespace DorbeLix.Managers
{
    public enum GameActivity
    {
        LoadingScene
    }
}
