/*
 * Holds serialized references for the initialize scene. It shows or hides an orientation alert
 * object and, when a SceneLoading reference is assigned, asks it to progress the scene load.
 */
using SyreRia;
using UnityEngine;
 
namespace SyreRia
{
public class InitializeView : MonoBehaviour
{
    [SerializeField]
    private SceneLoading sceneLoading;
 
 
    [SerializeField]
    private BottomMenu bottomMenu;
 
    [SerializeField]
    private GameObject orientation;
 
    public void ShowOrientationAlert()
    {
        // Checking activeSelf first means repeated calls leave the state untouched.
        if (!orientation.activeSelf)
        {
            orientation.SetActive(true);
        }
    }
 
    public void HideOrientationAlert()
    {
        if (orientation.activeSelf)
        {
            orientation.SetActive(false);
        }
    }
 
    public void ShowSceneLoadProgress()
    {
        if (sceneLoading != null)
        {
            sceneLoading.ProgressSceneLoad();
        }
    }
}
}
