/*
 * Escape-key overlay: releasing Escape flips the active state of each child. Start wires the exit
 * button to the scene's Exit component when both exist.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EscMenu : MonoBehaviour
{
    [SerializeField]
    private Button ExitButton;
    void Start()
    {
        Exit FindExit = FindObjectOfType<Exit>();
        if (ExitButton != null && FindExit != null)
        {
            ExitButton.onClick.AddListener(() => FindExit.ExitGame());
        }
    }

    void Update()
    {

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Each child is toggled on its own, so children in mixed states swap states rather
            // than all showing or all hiding.
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeInHierarchy == false)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

   
}
