/*
 * Level-up result panel with text fields for the level, HP and SP before and after, plus a stored
 * next-action code. Clicking the panel acts on that code through PVEUIManager: it either returns
 * to level selection or restarts the game.
 */
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Carries one level-up result: whether the level rose, the previous level, and the old and new
/// experience percent values.
/// </summary>
public class LevelUpData
{
    public bool isLevelUp;
    public int oldLevel;
    public float oldExpPercent;
    public float newExpPercent;
}

public class LevelUpPage : MonoBehaviour
{
    [SerializeField]
    private Text CurrentLevel;
    [SerializeField]
    private Text LevelFrom;
    [SerializeField]
    private Text LevelTo;
    [SerializeField]
    private Text HpFrom;
    [SerializeField]
    private Text HpTo;
    [SerializeField]
    private Text SPFrom;
    [SerializeField]
    private Text SPTo;
    [SerializeField]
    private Text LevelFrom1;
    [SerializeField]
    private Text LevelTo1;
    private int _next;

    public void Show(LevelUpData levelUpData, int next)
    {

    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClick()
    {
        // Only 2 restarts the game. 1 and every other value, including 0 when _next was never
        // assigned, go to level selection.
        switch (_next)
        {
            case 1:
                PVEUIManager.Instance.GoSelectLevelPage();
                break;
            case 2:
                PVEUIManager.Instance.RestartGame();
                break;
            default :
                PVEUIManager.Instance.GoSelectLevelPage();
                break;
        }
        
    }
}
