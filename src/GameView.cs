/*
 * On Awake, copies the game instance from SM into the public Game field.
 */
using LogicEngine;
using Sirenix.OdinInspector;

public class GameView : SerializedMonoBehaviour
{
    public Game Game;

    void Awake()
    {
        Game = SM.Game;
    }
}
