/*
 * Persistent, single-instance record of the player's active and finished quests. NewQuest
 * registers a quest, starts its step coroutine and adds it to the quest canvas. The quest later
 * calls OnEndStep and EndQuest, which pass its progress to the canvas and move it to the done
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
    
public class PlayerDataManager : MonoBehaviour
{
    public static PlayerDataManager singleton;

    public string PlayerName
    { 
        get
        {
            return "Name";
        }
    }

    public List<Quest> CurrentQuests;
    public List<Quest> DoneQuests;
    public int CurrLvl = 1;
    public int CurrExp;
    [SerializeField]
    protected Transform DialogBox;

    void Awake()
    {
        if (singleton != null)
        {
            Destroy(gameObject);
            return;
        }

        singleton = this;

        DontDestroyOnLoad(gameObject);

        CurrentQuests = new List<Quest>();
        DoneQuests = new List<Quest>();

    }

    public void NewQuest(Quest quest)
    {
        CurrentQuests.Add(quest);
        // The quest coroutine runs on this persistent object, so it keeps running across scene
        // loads.
        StartCoroutine(quest.StartQuest(DialogBox.GetComponent<DialogBox>()));

        FindObjectOfType<QuestCanvas>().AddQuest(quest, CurrentQuests.Count());
    }
    
    public void EndQuest(Quest quest)
    {
        CurrentQuests.Remove(quest);
        DoneQuests.Add(quest);

        FindObjectOfType<QuestCanvas>().RemoveQuest(quest);
    }

    public void OnEndStep(Quest quest, int stepIdx)
    {
        FindObjectOfType<QuestCanvas>().EndStep(quest, stepIdx);
    }
}
