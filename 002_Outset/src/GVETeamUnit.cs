/*
 * Shows one teammate slot: an HP slider, a score, and a dead state with a revival countdown.
 * DeadAndStartTimmer switches the slot to the dead panel and coin area, and Update then counts
 * duration down once per second into deadTimmer. Revival restores the alive layout with full HP.
 * While the slot is dead, SetHpPercent and SetScore are ignored.
 */
using Outset;
using UnityEngine.UI;
using UnityEngine;

public class GVETeamUnit : MonoBehaviour
{
    public Slider progress;
    public PlayerIconWidget playerIcon;
    public Color hostColor;
    public Color clientColor;
    public Text score;
    public GameObject deadPanel;
    public GameObject offlineIcon;
    public Text deadTimmer;
    
    public bool isDead;
    public GameObject isHost;
    
    public int duration;


    public GameObject coinArea;
    public GameObject scoreArea;

    public Text coinText;

    private float deltaTime;
    private int unitId;
    public void SetHpPercent(float value)
    {
        if (isDead)
            return;
        progress.value = value;
    }

    public void SetScore(int scoreNum)
    {
        if (isDead)
            return;
        score.text = scoreNum + string.Empty;
    }

    public void SetHost(bool host)
    {
    }

    /// <summary>
    /// Shows the offline icon in place of the dead panel but leaves isDead unchanged.
    /// </summary>
    public void MakeOffline()
    {
        deadPanel.SetActive(false);
        offlineIcon.gameObject.SetActive(true);
    }

    public void Revival()
    {
        isDead = false;
        duration = 0;
        deltaTime = 0;

        deadPanel.SetActive(isDead);

        
        progress.value = 1f;

        coinArea.SetActive(false);
        scoreArea.SetActive(true);
        score.gameObject.SetActive(true);
    }

    public void RefreshCoin(int coin)
    {
        coinText.text = coin + string.Empty;
    }

    void Update()
    {
        // Nothing runs while alive or once the countdown reaches 0. deadTimmer is first written on
        // the first tick, so a 5-second death shows 4, 3, 2, 1, 0.
        if (!isDead || duration == 0)
            return;

        deltaTime += Time.deltaTime;
        if (deltaTime >= 1)
        {
            duration--;

            if (duration < 0)
            {
                duration = 0;
            }

            // Resetting to 0 drops the overshoot past one second, so each tick runs slightly
            // longer than a second.
            deltaTime = 0;
            UpdateTimmer();     	
        }
    }

    void UpdateTimmer()
    {
        deadTimmer.text = duration + string.Empty;
    }

    public void OnRevivalBtnClicked()
    {
    }

    public void DeadAndStartTimmer(int seconds, int coins)
    {
        isDead = true;
        duration = seconds;
        coinText.text = coins + string.Empty;
        progress.value = 0.0f;

        deadPanel.SetActive(isDead);

        coinArea.SetActive(true);
        scoreArea.SetActive(false);
        score.gameObject.SetActive(false);
    }
}
