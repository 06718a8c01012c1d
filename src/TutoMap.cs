/*
 * On scene start, offers its quest only if the player has neither finished it nor already started
 * it.
 */
using UnityEngine;
using UnityEngine.Networking;

public class TutoMap : NetworkBehaviour
{
    [SerializeField]
    protected Quest quest;

    void Start ()
    {
        PlayerDataManager dataManager = FindObjectOfType<PlayerDataManager>();
        if (!dataManager.DoneQuests.Contains(quest) && !dataManager.CurrentQuests.Contains(quest))
            dataManager.NewQuest(quest);
    }
}
