/*
 * Lazily created single instance holding the scene, ticket and family counters that NextScene
 * advances.
 */
using UnityEngine;

public class GameManager
{
    private static GameManager Istance = null; 
    private int currentScene;
    private int currentMembersFamily;
    private int currentTickets;

    private GameManager() => InitVariables();

    public static GameManager GetIstance()
    {
        if (Istance == null)
        {
            Istance = new GameManager();
        }
        return Istance;
    }

    public void InitVariables()
    {
        currentScene = 6;
        currentTickets = 5;
        currentMembersFamily = 5;
    }

    public void NextScene(int nextTickets)
    {
        currentScene += 1;
        currentTickets = nextTickets;
        // The family shrinks only when tickets are exactly one short: with 5 members, 4 tickets
        // drops to 4 members, while 3 tickets leaves 5.
        if (nextTickets == (currentMembersFamily - 1))
            currentMembersFamily -= 1;


    }
}
