/*
 * Tracks a ten-pin game one ball at a time. Bowl stores each pin count in a 21-slot array at the
 * 1-based bowl counter and returns what the pinsetter should do next. ScoreCalc totals that same
 * array and relies on Bowl zeroing the unused second slot of each strike in frames 1-9. Bowl must
 * be called once per ball, in order.
 */
using UnityEngine;

public class ActionMaster : MonoBehaviour {
	public enum Action { Tidy, Reset, EndTurn, EndGame, Nothing};

    /// <summary>
    /// Slots 0-17 hold frames 1-9, two each; slots 18-20 hold the tenth frame.
    /// </summary>
    public int[] bowls = new int[21];
    int bowl = 1;

    public Action Bowl (int pins)
    {
        bowls[bowl - 1] = pins;

        // For example, a strike on bowl 1 stores bowls[0]=10 and bowls[1]=0.
        if (pins == 10 && bowl % 2 != 0 && bowl < 18)
        {
            bowls[bowl] = 0;
        }

        if (pins < 0 || pins > 10)
        {
            throw new UnityException("Invalid Pin Count");
        }

        // In the tenth frame, a strike or a spare on bowl 20 resets the pins. Bowl 20 otherwise
        // ends the game unless bowl 19 was a strike, and bowl 21 always ends it.
        if ( bowl >= 19)
        {
            if (bowl == 21)
            {
                return Action.EndGame;
            }
            if (pins == 10)
            {
                bowl += 1;
                return Action.Reset;
            }
            
            if(bowls[bowl - 2] + pins == 10 && bowl == 20 && pins > 0)
            {
                bowl += 1;
                return Action.Reset;
            }

            if (bowl == 20 && bowls[bowl - 2] != 10)
            {
                return Action.EndGame;
            }

            bowl += 1;
            
            return Action.Tidy;
        }

        // A strike skips the zeroed slot, so bowl 3 becomes 5.
        if (pins == 10 && bowl % 2 != 0)
        {
            bowl += 2;
            return Action.EndTurn;
        }

        if(bowl % 2 != 0)
        {
            bowl += 1;

            if(pins == 0)
            {
                return Action.Nothing;
            }
            else
            {
                return Action.Tidy;
            }
        }
        else if(bowl % 2 == 0)
        {
            bowl += 1;
            return Action.EndTurn;
        }

        throw new UnityException("Not sure what action to return!");
    }

    public static int ScoreCalc(int[] pinFalls)
    {
        int totalScore = 0;
        int frameScore = 0;

        for (int i = 0; i<pinFalls.Length; i++)
        {
            if ((i+1) % 2 == 1 && i < 18)
            {
                if (pinFalls[i] == 10)
                {
                    // The ball after a strike at i sits at i+2. After two strikes in frames 1-8
                    // the third ball is at i+4, otherwise at i+3. For example, 10,0,10,0,7 scores
                    // frame one as 27.
                    if (pinFalls[i + 2] == 10 && i < 16)
                    {
                        frameScore = pinFalls[i] + pinFalls[i + 2] + pinFalls[i + 4];
                    }
                    else
                    {
                        frameScore = pinFalls[i] + pinFalls[i + 2] + pinFalls[i + 3];
                    }
                    totalScore += frameScore;
                }
                else
                {
                    totalScore += pinFalls[i];
                }
            }
            else if ((i+1) % 2 == 0 && i < 18)
            {
                // A spare adds the next ball as its bonus, and pins > 0 skips a strike's zeroed
                // slot. For example, 6,4,5 adds 4+5 here, so the frame is 15.
                if(pinFalls[i] > 0 && pinFalls[i] + pinFalls[i-1] == 10)
                {
                    totalScore += pinFalls[i] + pinFalls[i + 1];
                }
                else
                {
                    totalScore += pinFalls[i];
                }
            }
            else if(i >= 18)
            {
                if(i == 20)
                {
                    break;
                }
                else if(i == 18 && pinFalls[i] == 10)
                {
                    totalScore += pinFalls[i] + pinFalls[i + 1] + pinFalls[i + 2];
                    break;
                }
                else if (i == 19 && pinFalls[i] + pinFalls[i-1] == 10)
                {
                    totalScore += pinFalls[i] + pinFalls[i + 1];
                    break;
                }
                else if(i < 20)
                {
                    totalScore += pinFalls[i];
                }
            }
        }
        return totalScore;
    }
}
