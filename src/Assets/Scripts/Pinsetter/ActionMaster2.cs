using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Replays the whole roll list on each call and returns the action for its last roll.
/// </summary>
static public class ActionMaster2 {
    // Enum for setting actions
	public enum Action {Tidy, Reset, EndTurn, EndGame, Undefined};

    // Method to determine the next action
    public static Action NextAction(List<int> rolls) {
        Action action = Action.Undefined;

        // Go through each roll to see what needs to be done
        for (int i = 0; i < rolls.Count; i++) {
            // Handle last bowl
            if (i == 20) {
                action = Action.EndGame;
            }
            // Handle second-to-last bowl
            else if (i >= 18  &&  rolls[i] == 10) {
                action = Action.Reset;
            }
            // Handle last bowl in case of spare or nothing
            else if (i == 19) {
                // Strike on first bonus roll
                if (rolls[18] == 10  &&  rolls[19] == 0) {
                    action = Action.Tidy;
                }
                // Spare
                else if ((rolls[18] + rolls[19]) == 10) {
                    action = Action.Reset;
                }
                // Strike
                else if ((rolls[18] + rolls[19]) >= 10) {
                    action = Action.Tidy;
                }
                // None
                else {
                    action = Action.EndGame;
                }
            }
            // Every other bowl
            else if (i % 2 == 0) {
                // Strike
                if (rolls[i] == 10) {
                    // Inserting at i moves the 10 to i + 1, which the next pass reads as a frame's
                    // second ball, keeping two slots per frame. The caller's list is changed.
                    rolls.Insert(i, 0);
                    action = Action.EndTurn;
                }
                // No strike
                else {
                    action = Action.Tidy;
                }
            }
            // The other bowl in the frame
            else {
                action = Action.EndTurn;
            }
        }

        return action;
    }
}
