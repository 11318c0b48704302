/*
 * Restarts the sibling Animator's "Take 001" from its beginning, or returns it to "Idle".
 */
using UnityEngine;

public class MarkerAnimHandler : MonoBehaviour
{
    public void BeginAnim()
    {
        GetComponent<Animator>().Play("Take 001", 0, 0f);
    }

    public void ResetAnim()
    {
        GetComponent<Animator>().Play("Idle");
    }
}
