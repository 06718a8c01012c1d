/*
 * Keeps a single quest canvas alive across scenes, hidden in scenes whose name contains "Menu" and
 * shown elsewhere. Quests become prefab rows placed by a caller-given count, and rows are later
 * found by quest title to remove them or strike a step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuestCanvas : MonoBehaviour {

    [SerializeField]
    protected GameObject questPrefab;

    public static QuestCanvas singleton;
    private void Awake()
    {
        // A later duplicate destroys itself, leaving the first DontDestroyOnLoad instance as the
        // singleton.
        if (singleton != null)
        {
            Destroy(gameObject);
            return;
        }
        singleton = this;
        DontDestroyOnLoad(this.gameObject);
        SceneManager.activeSceneChanged += delegate(Scene a, Scene b) {
            if(b.name.Contains("Menu"))
            {
                Hide();
            }
            else
            {
                Show();
            }
        };
    }

    public void AddQuest(Quest quest, int count)
    {
        // Rows go under the first child of the object named QuestCanvas, looked up by name on each
        // call.
        Transform panel = GameObject.Find("QuestCanvas").transform.GetChild(0);
        GameObject qUI = Instantiate(questPrefab);
        qUI.transform.SetParent(panel.transform);
        qUI.GetComponent<RectTransform>().pivot = new Vector2(0f, 1f);
        qUI.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 1f);
        qUI.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 1f);
        // Top-left anchored; each count step moves the row 25 units down, so count 2 sits at y
        // -50.
        qUI.GetComponent<RectTransform>().localPosition = new Vector3(-200f, -25 * count, 0f);
        qUI.GetComponent<QuestUI>().Init(quest);
    }

    public void RemoveQuest(Quest quest)
    {
        foreach(QuestUI qui in GetComponentsInChildren<QuestUI>())
        {
            if(quest.Title == qui.title) {
                Destroy(qui.gameObject);
                break;
            }
        }
    }

    public void EndStep(Quest quest, int stepIdx)
    {
        foreach(QuestUI qui in GetComponentsInChildren<QuestUI>())
        {
            if (quest.Title == qui.title)
            {
                qui.StrikeStep(stepIdx);
                break;
            }
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

}
