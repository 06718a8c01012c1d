/*
 * Quest asset whose StartQuest coroutine goes through its steps in order. For each step it shows
 * the step dialog, waits until the matching scene object exists, and subscribes a handler. The
 * handler unsubscribes itself and raises currentStepIndex, which ends the wait, reports the
 * finished step and moves on. After the last step it shows the end dialog and ends the quest
 * through PlayerDataManager. Progress is kept in fields on the asset, so every run of the same
 * asset shares it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "Quest", menuName = "Quest", order = 2)]
public class Quest : ScriptableObject
{
    public string Title;
    public string Description;
    public int ExpReward;
    public QuestStep[] Steps;
    public string EndDialog;

    protected int currentStepIndex;
    protected int currentStepAmount;

    public IEnumerator StartQuest(DialogBox Dialog)
    {
        currentStepAmount = 0;
        currentStepIndex = 0;
        int stepIdx = 0;

        // The loop ends when the last handler raises currentStepIndex to Steps.Length, and a quest
        // with no steps ends at once.
        while (currentStepIndex < Steps.Length)
        {
            currentStepIndex = stepIdx;
            currentStepAmount = 0;

            if (Steps[currentStepIndex].Dialog != string.Empty)
            {
                Dialog.InitAndShow(Steps[currentStepIndex].Dialog);
            }

            switch (Steps[currentStepIndex].Type)
            {
                case StepType.KillMonster:
                    while (FindObjectOfType<BattleManager>() == null)
                        yield return null; // Waiting that BattleManager is created

                    // Attach callback on enemy death
                    FindObjectOfType<BattleManager>().OnEnnemyDeath += OnMonsterKill;
                    break;

                case StepType.MoveInMap:
                    while (FindObjectOfType<MapPlayer>() == null)
                        yield return null; // Waiting that MapPlayer is created

                    // Attach callback on move complete
                    FindObjectOfType<MapPlayer>().OnMoveComplete += OnPlayerMoved;
                    break;

                case StepType.MoveInZone:
                    while (FindObjectsOfType<MapZone>().Length <= 0)
                        yield return null; // Waiting that MapZones are created

                    // Attach callback on zone enter
                    foreach (MapZone zone in FindObjectsOfType<MapZone>())
                        zone.OnTrigger += OnZoneEnter;
                    break;
            }

            // Only a handler changes currentStepIndex, so this loop waits for the step to be
            // completed.
            while (currentStepIndex == stepIdx)
            {
                yield return null;
            }

            FindObjectOfType<PlayerDataManager>().OnEndStep(this, stepIdx);

            stepIdx++;
        }

        if (EndDialog != string.Empty)
            Dialog.InitAndShow(EndDialog);

        FindObjectOfType<PlayerDataManager>().EndQuest(this);
    }


    private void OnPlayerMoved(MapPlayer player)
    {
        player.OnMoveComplete -= OnPlayerMoved;
        currentStepIndex++;
    }

    private void OnMonsterKill(BattleManager bm)
    {
        currentStepAmount++;
        // With Amount 3 the step completes on the third kill, and an Amount of 0 or 1 completes it
        // on the first kill.
        if (Steps[currentStepIndex].Amount <= currentStepAmount)
        {
            bm.OnEnnemyDeath -= OnMonsterKill;
            currentStepIndex++;
        }
    }

    private void OnZoneEnter(MapZone zone)
    {
        // Unsubscribes from every zone present now, because entering any one of them completes the
        // step.
        foreach (MapZone others in FindObjectsOfType<MapZone>())
            others.OnTrigger -= OnZoneEnter;
        currentStepIndex++;
    }
}
