/*
 * Hides its game object in Start based on the active scene: normally it is hidden in the main menu
 * scene, and with ShowInMenu set it is hidden in every other scene.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class ObjectDeactivator : MonoBehaviour
{
    public bool ShowInMenu = false;

    void Start()
    {
        if (!ShowInMenu)
        {
            if (SceneManager.GetActiveScene().name == "MainMenu_Racer")
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            if (SceneManager.GetActiveScene().name != "MainMenu_Racer")
            {
                gameObject.SetActive(false);
            }
        }
    }
}
