using System.Collections.Generic;
using UnityEngine;

public class ScoreMaster : MonoBehaviour {

    public static List<int> ScoreFrames (List<int> rolls)
    {
        List<int> frames = new List<int>();

        return frames;
    }
}
