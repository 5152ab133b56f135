/*
 * A singleton, found on first use, that resets its progress bar on Awake. Once OnInitialized has
 * been called, it forwards each progress event from GALROREL.I.Screens to that bar.
 */
using SyreRia;
using UnityEngine;
 
namespace SyreRia
{
public class InitializeSceneManager : MonoBehaviour
{
    private static InitializeSceneManager instance;
    public static InitializeSceneManager I
    {
        get
        {
            if (instance == null)
            {
                // The lookup only runs while nothing is cached, and it depends on an object named
                // "Canvas" that carries this component.
                instance = GameObject.Find("Canvas").GetComponent<InitializeSceneManager>();
            }
            return instance;
        }
    }
 
    public ProgressBar progressBar;
 
    private void Awake()
    {
        progressBar.setValue(0);
    }
 
    public void OnInitialized()
    {
        //Subscribe to trigger progress bar
        GALROREL.I.Screens.ProgressEvent += (float progress) =>
        {
            progressBar.setValue(progress, true);
        };
    }
}
}
