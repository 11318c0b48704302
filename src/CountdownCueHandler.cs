/*
 * Plays a countdown beep on each call, the final tone only when passed 2, and starts path movement
 * when the countdown ends.
 */
using DorbeLix.Managers;
using UnityEngine;

public class CountdownCueHandler : MonoBehaviour
{
    [SerializeField] private PathMovement pathMovement;
    
    public void PlayBeeps(int i)
    {
        if(i == 2)
            Manager.Audio.PlayGameFx(AudioSoundFx.CountdownEnd);
        else
            Manager.Audio.PlayGameFx(AudioSoundFx.CountdownOngoing);
    }
    
    public void CountdownEnd()
    {
        pathMovement.startGame();
    }
}
