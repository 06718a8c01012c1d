/*
 * Fills and shows the end-of-battle score panel, or hides it. InitAndShow instantiates the score
 * prefab under the first child and writes the player name, saved level and xp gain into its
 * children by name. It then shows the overlay and makes the button clickable only for the host.
 * Show and Hide switch the first child and this object's Image together.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleEnded : MonoBehaviour {

    public GameObject scorePrefab;
    public void InitAndShow(int xpGain, bool isHost)
    {
        PlayerDataManager saveFile = FindObjectOfType<PlayerDataManager>();

        GameObject score = Instantiate(scorePrefab);
        score.transform.SetParent(transform.GetChild(0));
        score.GetComponent<RectTransform>().localPosition = Vector3.zero;

        // Children are matched by exact name, and any child not named player, lvl or xp is left as
        // the prefab had it.
        for (int i = 0; i < score.transform.childCount; i++)
        {
            switch (score.transform.GetChild(i).name)
            {
                case "player":
                    score.transform.GetChild(i).GetComponent<Text>().text = DataManager.PlayerName;
                    break;
                case "lvl":
                    score.transform.GetChild(i).GetComponent<Text>().text = saveFile.CurrLvl.ToString();
                    break;
                case "xp":
                    
                    score.transform.GetChild(i).GetComponent<Text>().text = xpGain.ToString();
                    break;
            }
        }
        Show();
        GetComponentInChildren<Button>().interactable = isHost;
    }

    public void Show()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        GetComponent<Image>().enabled = true;
    }

    public void Hide()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        GetComponent<Image>().enabled = false;
    }
}
