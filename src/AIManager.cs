/*
 * Moves a parent object along an iTween path while the game has started, advancing a path fraction
 * from 0 to 1 by the current speed and facing a point just ahead. The speed eases toward a target
 * average each frame. velocityHandler gathers 17 reported speeds in Race or Enabler mode and sets
 * the target from them, or holds it fixed in Constant mode. The speed also sets engine pitch and
 * the score speed every frame, and ResetAI restores the start state.
 */
using System.Linq;
using UnityEngine;

public class AIManager : MonoBehaviour {

    /// <summary>
    /// Holds the 17 most recent reported speeds; checkpointCount is the next slot to fill.
    /// </summary>
    private float[] velocity = new float[17];
    private float currentVel;
    private float averageVel;
    private float currPathPercent;
    private int checkpointCount;

    public AIMode mode;

    [SerializeField] private GameObject parent;
    [SerializeField] private PathMovement pathManager;
    [SerializeField] private EngineAudioHandler engineAudioHandler;

    public enum AIMode
    {
        Race,
        Constant,
        Enabler
    }

    private void Start()
    {
        checkpointCount = 0;
        averageVel = 0.5f;
        currentVel = averageVel;
        currPathPercent = 0f;

        iTween.PutOnPath(parent, pathManager.path2DO, currPathPercent);
        // Faces a point 0.01 further along the path, wrapped with % 1 so that near the end it
        // faces the start.
        parent.transform.LookAt(iTween.PointOnPath(pathManager.path2DO, (currPathPercent + 0.01f) % 1f));
    }

    private void Update()
    {
        if (pathManager.isGameStarted)
        {
            moveParentObj();
            currentVel = Mathf.Lerp(currentVel, averageVel, Time.deltaTime * 0.5f);
        }
        // Runs even before the game starts, so pitch and score follow the held speed.
        engineAudioHandler.enginePitch(currentVel);
        DorbeLix.Managers.Manager.Score.speed = currentVel;
    }

    private void moveParentObj()
    {
        // For example, speed 0.5 adds 0.05 per second, so one lap takes 20 seconds.
        currPathPercent = (currPathPercent + currentVel / 10f * Time.deltaTime) % 1f;

        iTween.PutOnPath(parent, pathManager.path2DO, currPathPercent);
        parent.transform.LookAt(iTween.PointOnPath(pathManager.path2DO, (currPathPercent + 0.01f) % 1f));
    }

    public void velocityHandler(float vel)
    {
        switch (mode)
        {
            case AIMode.Race:
                velocity[checkpointCount] = vel;
                checkpointCount++;

                if (checkpointCount >= 17)
                {
                    checkpointCount = 0;
                    // The sum times 0.059 is close to the mean of 17 values; 17 readings of 0.5
                    // give 8.5 × 0.059 × 1.1 ≈ 0.552.
                    averageVel = velocity.Sum() * 0.059f * 1.1f;
                }

                break;


            case AIMode.Constant:

                averageVel = 0.5f;
                break;

            case AIMode.Enabler:
                velocity[checkpointCount] = vel;
                checkpointCount++;
                if (checkpointCount >= 17)
                {
                    checkpointCount = 0;
                    // The same 17 readings of 0.5 give about 0.451 here.
                    averageVel = velocity.Sum() * 0.059f * 0.9f;
                }
                break;
        }
    }

    public void ResetAI()
    {
        StopAllCoroutines();

        checkpointCount = 0;
        averageVel = 0.5f;
        currentVel = averageVel;
        currPathPercent = 0f;

        iTween.PutOnPath(parent, pathManager.path2DO, currPathPercent);
        parent.transform.LookAt(iTween.PointOnPath(pathManager.path2DO, (currPathPercent + 0.01f) % 1f));
    }
}
