using UnityEngine;

public class PathMovement : MonoBehaviour
{
    /// <summary>
    /// Nodes of the closed track, in driving order.
    /// </summary>
    public Transform[] path2DO;

    public bool isGameStarted { get; private set; }

    public void startGame()
    {
        isGameStarted = true;
    }

    public void stopGame()
    {
        isGameStarted = false;
    }
}
