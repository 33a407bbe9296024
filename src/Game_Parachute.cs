/*
 * Works out what a parachute is worth to the defender and whether one may appear, using the shared
 * game details reached through Game.m_pInstance.MainGame. CalculateBonus changes lives, time or
 * score there, while the two check methods only read them; the mole argument is not used.
 */
using UnityEngine;

public class Game_Parachute
{
    public Game_Parachute()
    {
    }

    public void CalculateBonus(Game_MainGame.MoleData _mole)
    {
        // With two lives or fewer the whole reward is one extra life, and the lives display is
        // then refreshed.
        if (Game.m_pInstance.MainGame.GameDetails.LivesDefender <= 2)
        {
            Game.m_pInstance.MainGame.GameDetails.LivesDefender++;
            Game.m_pInstance.MainGame.GameDetails.UpdateLives();
        }
        else
        {
            int level = Game.m_pInstance.MainGame.GameDetails.Level;
            // Up to level 5, Random.Range(0, 100) gives 0..99, so 75..99 is a one-in-four chance
            // to add time instead of score and return early.
            if (level <= 5)
            {
                if (Random.Range(0, 100) >= 75)
                {
                    Game.m_pInstance.MainGame.GameDetails.ModifyTime(1.0);
                    return;
                }
            }
            // Otherwise score rises with each pair of levels. For example, level 3 gives 5, level
            // 8 gives 30, and any level from 10 up gives 50.
            switch (level)
            {
                case 0:
                case 1:
                    Game.m_pInstance.MainGame.GameDetails.Score += 2;
                    break;
                case 2:
                case 3:
                    Game.m_pInstance.MainGame.GameDetails.Score += 5;
                    break;
                case 4:
                case 5:
                    Game.m_pInstance.MainGame.GameDetails.Score += 10;
                    break;
                case 6:
                case 7:
                    Game.m_pInstance.MainGame.GameDetails.Score += 20;
                    break;
                case 8:
                case 9:
                    Game.m_pInstance.MainGame.GameDetails.Score += 30;
                    break;
                default:
                    Game.m_pInstance.MainGame.GameDetails.Score += 50;
                    break;
            }
        }
    }

    public bool CheckIfWeShouldChangeToParachute()
    {
        return false;
    }

    public bool CheckIfParachuteAllowed()
    {
        // Fewer than 3 lives is the same test as the extra-life branch of CalculateBonus (at most
        // 2), so a permitted parachute always yields a life.
        if (Game.m_pInstance.MainGame.GameDetails.LivesDefender < 3)
        {
            return true;
        }
        return false;
    }
}
