/// <summary>
/// What the save file holds: a copy of GameStatus's progress, stats and the player's last launch
/// position.
/// </summary>
[System.Serializable]
public class GameData
{
    public bool[] cInts;
    public int progress;
    public bool tutorialCompleted;
    public int jumps;
    public int falls;
    public float[] playerPos;
    public float playerRot;

    public GameData(GameStatus gameStatus)
    {
        cInts = gameStatus.cInts;
        progress = gameStatus.progress;
        tutorialCompleted = gameStatus.tutorialCompleted;
        jumps = gameStatus.jumps;
        falls = gameStatus.falls;
        playerPos = gameStatus.playerPos;
        playerRot = gameStatus.playerRot;
    }
}
