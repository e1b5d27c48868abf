using System.Collections.Generic;
using UnityEngine;

public class ScoreMaster : MonoBehaviour {

    /// <summary>
    /// Returns each frame's own score, not a running total; frames still waiting on bonus balls are
    /// left out. For example, rolls 10, 3, 4 give frames of 17 and 7.
    /// </summary>
    public static List<int> ScoreFrames (List<int> rolls)
    {
        List<int> frames = new List<int>();

        // Go through the rolls a frame at a time, up to the tenth frame
        for (int i = 0; i + 1 < rolls.Count && frames.Count < 10; i += 2)
        {
            if (rolls[i] == 10 || rolls[i] + rolls[i + 1] == 10) // Strike or spare: its bonus balls count too
            {
                if (i + 2 >= rolls.Count)
                {
                    break; // Bonus not in yet
                }
                frames.Add(rolls[i] + rolls[i + 1] + rolls[i + 2]);

                if (rolls[i] == 10)
                {
                    // Combined with i += 2, this advances a single roll after a strike.
                    i--; // A strike is one roll
                }
            }
            else
            {
                frames.Add(rolls[i] + rolls[i + 1]);
            }
        }

        return frames;
    }
}
