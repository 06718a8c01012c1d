/*
 * Quest step kinds, and the serializable step record of kind, amount, description and dialog.
 */
using System;

public enum StepType
{
    KillMonster,
    MoveInMap,
    MoveInZone
}

[Serializable]
public struct QuestStep
{
    public StepType Type;
    public int Amount;
    public string Description;
    public string Dialog;
}
