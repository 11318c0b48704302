/*
 * Handles animation events for a logo. toMetallic and toSmooth switch the specular and base
 * colours of the main material, and of up to three optional ones, between a grey and black. Other
 * handlers start the logo music, show or hide the replay button and restart the "Take 001"
 * animation from its beginning. The colours are built in Start, so these handlers depend on it
 * having run.
 */
using UnityEngine;
using DorbeLix.Managers;

public class LogoAnimEvents : MonoBehaviour
{
    private Color Metallic;
    private Color Smooth;

    private Color AlbedoMetallic;
    private Color AlbedoSmooth;

    public Material mat;
    public Material mat_red;
    public Material mat_black;
    public Material markerEmpty;
    public GameObject replayBtn;
    
    private void Start()
    {
        Smooth = new Color(0f, 0f, 0f);
        // A grey of (135,135,135) for the metallic specular colour.
        Metallic = new Color(0.5294117f, 0.5294117f, 0.5294117f);

        AlbedoMetallic = new Color(1f, 1f, 1f); //(255,255,255) 
        AlbedoSmooth = new Color(0.698f, 0.698f, 0.698f); //(178,178,178) 

    }

    //Called by Animation
    public void toMetallic()
    {
        mat.SetColor("_SpecColor", Metallic);
        // Only mat and markerEmpty also get a base colour; the red and black materials change
        // their specular colour alone.
        mat.SetColor("_Color", AlbedoMetallic);

        if (mat_red != null)
        {
            mat_red.SetColor("_SpecColor", Metallic);
        }

        if(mat_black != null)
        {
            mat_black.SetColor("_SpecColor", Metallic);
        }

        if (markerEmpty != null)
        {
            markerEmpty.SetColor("_SpecColor", Metallic);
            markerEmpty.SetColor("_Color", AlbedoMetallic);
        }
    }

    //Called by Animation
    public void toSmooth()
    {
        mat.SetColor("_Color", AlbedoSmooth);
        mat.SetColor("_SpecColor", Smooth);

        if (mat_red != null)
        {
            mat_red.SetColor("_SpecColor", Smooth);
        }

        if (mat_black != null)
        {
            mat_black.SetColor("_SpecColor", Smooth);
        }

        if (markerEmpty != null)
        {
            markerEmpty.SetColor("_SpecColor", Smooth);
            markerEmpty.SetColor("_Color", AlbedoSmooth);
        }
    }
     
    public void startMusic()
    {
        Manager.Audio.StartLogoMusic();
    }

    public void showReplayBtn()
    {
        replayBtn.SetActive(true);
    }

    public void hideReplayBtn()
    {
        replayBtn.SetActive(false);
    }

    public void replay()
    {
        // Plays on layer 0 from normalized time 0, so the animation always restarts from its
        // beginning.
        gameObject.GetComponent<Animator>().Play("Take 001", 0, 0f);
    }
}
