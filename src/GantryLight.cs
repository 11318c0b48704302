using DorbeLix.Managers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GantryLight : MonoBehaviour {

    [SerializeField] private Material Green;
    [SerializeField] private Material Red;

    private WaitForSeconds waitTime;
   
    public delegate void GantryLightEvent(int car);
    public static event GantryLightEvent OnCarStartEvent;
    public static event GantryLightEvent OnCarEndEvent;
    // The cars that entered since the light last turned red; each gets its end event then.
    List<GameObject> cars = new List<GameObject>();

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
            if (!cars.Contains(other.gameObject)) cars.Add(other.gameObject);
            // Layer 8 is the player car, so only it plays the gantry sound.
            if (other.gameObject.layer == 8)
            {
                Manager.Audio.PlayGameFx(AudioSoundFx.Gantry);
             }

            // A second car restarts the red timer, so the light stays green for 1.75 s after the
            // most recent car; the earlier car still waits in cars for its end event.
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
        // Every car that entered while the light was green gets its end event.
        foreach (GameObject car in cars) PublishEndEvent(car.layer - 8);
        cars.Clear();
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
