using UnityEngine;

// place here the staemachines of the taccuino-miniGame
public class TaccuinoMGIn : StateMachineBehaviour
{
    /// <summary>
    /// Marks the table as in and enables its inventory button. FindObjectOfType returns null if no
    /// TableGameInfo exists.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        TableGameInfo table = FindObjectOfType<TableGameInfo>();
        table.IsIn = true;
        table.SetInventoryButton(true);
    }
}

// place here the staemachines of the taccuino-miniGame
public class TaccuinoMGOut : StateMachineBehaviour
{
    /// <summary>
    /// Mirrors TaccuinoMGIn: marks the table as out and disables the inventory button.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        TableGameInfo table = FindObjectOfType<TableGameInfo>();
        table.IsIn = false;
        table.SetInventoryButton(false);
    }
}
