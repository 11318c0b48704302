using DorbeLix.Managers;
using System.Collections;
using UnityEngine;

public class GantryLight : MonoBehaviour {

    [SerializeField] private Material Green;
    [SerializeField] private Material Red;

    private WaitForSeconds waitTime;
   
    public delegate void GantryLightEvent(int car);
    public static event GantryLightEvent OnCarStartEvent;
    public static event GantryLightEvent OnCarEndEvent;
    GameObject go;

    void Start()
    {

        // The light starts red and turns red again 1.75 s after the last car passes.
        gameObject.GetComponent<Renderer>().material = Red;
        waitTime = new WaitForSeconds(1.75f);

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Car")
        {
            go = other.gameObject;
            // Layer 8 is the player car, so only it plays the gantry sound.
            if (other.gameObject.layer == 8)
            {
                Manager.Audio.PlayGameFx(AudioSoundFx.Gantry);
             }

            // A second car restarts the red timer, so the light stays green for 1.75 s after the
            // most recent car.
            StopAllCoroutines();
            // The car index is the layer minus 8, so car layers must start at 8.
            PublishStartEvent(other.gameObject.layer - 8);
            gameObject.GetComponent<Renderer>().material = Green;
            StartCoroutine(LightToRed());
        }
    }

    IEnumerator LightToRed()
    {
        yield return waitTime;
        gameObject.GetComponent<Renderer>().material = Red;
        // Uses the last car that entered, so when two cars pass close together only the later one
        // gets an end event.
        PublishEndEvent(go.layer - 8);
    }

    void PublishStartEvent(int car)
    {
        if (OnCarStartEvent != null)
        {
            OnCarStartEvent(car);
        }
    }

    void PublishEndEvent(int car)
    {
        if (OnCarEndEvent != null)
        {
            OnCarEndEvent(car);
        }
    }
}
