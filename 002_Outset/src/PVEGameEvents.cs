/*
 * Holds the game-end events on a singleton and raises them through static helpers.
 * NotifyGameEndWithResult fires the win or lose event, and NotifyGameEnd fires the end event and
 * then drops every subscriber, so listeners must subscribe again for each game.
 */
using FrameWork;

public partial class PVEGameEvents : Singleton<PVEGameEvents>
{
    #region Game Events

    //定义委托  
    public delegate void GameEventHandler(GameEventSender sender, GameEventArgs args);

    public event GameEventHandler OnGameWin;

    public event GameEventHandler OnGameLose;

    public event GameEventHandler OnGameEnd;

    #endregion

    public void Init()
    {
    }

    public static void NotifyGameEndWithResult(bool isWin, GameEventSender sender, GameEventArgs args)
    {
        // Raises OnGameWin or OnGameLose depending on the result, if it has subscribers.
        PVEGameEvents gameEvt = Singleton<PVEGameEvents>.Instance;
        // Nothing is raised when the singleton instance is null.
        if (gameEvt != null)
        {
            if (isWin)
            {
                Outset.Log.D(Outset.Log.Color.red, "!!!!!!!!!!!!!!!!!OnGameWin" + args.ToString());
                if (gameEvt.OnGameWin != null)
                    gameEvt.OnGameWin(sender, args);
                Outset.Log.D(Outset.Log.Color.red, "!!!!!!!!!!!!!!!!!UnRegisterGameEvent");
            }
            else if (gameEvt.OnGameLose != null)
            {
                gameEvt.OnGameLose(sender, args);
            }
        }
    }

    public static void NotifyGameEnd(GameEventSender sender, GameEventArgs args)
    {
        PVEGameEvents gameEvt = Singleton<PVEGameEvents>.Instance;
        if (gameEvt != null && gameEvt.OnGameEnd != null)
        {
            gameEvt.OnGameEnd(sender, args);
        }
        // Win and lose handlers are removed here as well, after the end handlers have run.
        ClearEvents();
    }

    public static void ClearEvents()
    {
        PVEGameEvents gameEvt = Singleton<PVEGameEvents>.Instance;
        if (gameEvt != null)
        {
            gameEvt.OnGameWin = null;
            gameEvt.OnGameLose = null;
            gameEvt.OnGameEnd = null;
        }
    }
}
