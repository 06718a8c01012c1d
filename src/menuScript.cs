/*
 * Main menu controller: its buttons start a host or join as a client. The quit and options
 * canvases each replace the main buttons until NoPress brings them back. Start hides both canvases
 * so only the main buttons show.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class menuScript : MonoBehaviour {

    public Canvas quitMenu;
    public Canvas optionsMenu;
    public Button startText;
    public Button joinText;
    public Button exitText;
    public Button optionsText;

    void Start()
    {
        quitMenu = quitMenu.GetComponent<Canvas>();
        startText = startText.GetComponent<Button>();
        exitText = exitText.GetComponent<Button>();
        joinText = joinText.GetComponent<Button>();
        optionsText = optionsText.GetComponent<Button>();
        quitMenu.enabled = false;
        optionsMenu.enabled = false;
    }

    public void ExitPress()
    {
        // Disabling the Button components stops them reacting to clicks while the quit prompt is
        // open.
        quitMenu.enabled = true;
        optionsMenu.enabled = false;
        startText.enabled = false;
        exitText.enabled = false;
        joinText.enabled = false;
        optionsText.enabled = false;
    }

   public  void OptionsPress()
    {
        optionsMenu.enabled = true;
        quitMenu.enabled = false;
        startText.enabled = false;
        exitText.enabled = false;
        joinText.enabled = false;
        optionsText.enabled = false;
    }

    public void NoPress()
    {
        optionsMenu.enabled = false;
        quitMenu.enabled = false;
        startText.enabled = true;
        exitText.enabled = true;
        joinText.enabled = true;
        optionsText.enabled = true;
    }

    public void StartLevel()
    {
        // StartHost runs a server together with a local client, while JoinGame below connects only
        // as a remote client.
        NetworkManager.singleton.StartHost();
    }

    public void JoinGame ()
    {
        NetworkManager.singleton.StartClient();
    }

    public void ExitGame()
    {
        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }

    public void AudioSlider(float n)
    {
        AudioListener.volume = n;
    }

}
