/*
 * Holds an ATM gem balance, its tier and the cap for that tier. CaculateAtmLevel should run first:
 * it sets the tier, reads the cap from the newest unlocked chapter and looks up a purchase record
 * for the tier. CaculateAtmGem then adds a stage's per-tier gem amount to the balance and clamps
 * the total to that cap.
 */
using UnityEngine;

public class ATM
{
    public int gem;
    public AtmType ATMType;
    public int CurrentMax;
    public string SKU;
    public Outset.Recharge re;

    public ATM(int _gem)
    {
        this.gem = _gem;
    }


    public int CaculateAtmGem(Outset.StageLevel sl)
    {
        int n = 0;
        switch((AtmType)ATMType)
        {
            case AtmType.First:
                n = sl.atm_gem1;
                break;
            case AtmType.Second:
                n = sl.atm_gem2;
                break;
            case AtmType.Third:
                n = sl.atm_gem3;
                break;
            case AtmType.Fourth:
                n = sl.atm_gem4;
                break;
            case AtmType.Fifth:
                n = sl.atm_gem5;
                break;
        }
        // Unmatched tiers leave n at 0, so only the clamp applies. Before CaculateAtmLevel has
        // run, CurrentMax is 0 and any non-negative balance clamps to 0.
        this.gem += n;
        
        // Clamp example: gem 90 plus n 20 with CurrentMax 100 gives 110, which is cut to 100.
        if(this.gem >= this.CurrentMax)
        {
            this.gem = this.CurrentMax;
        }
        
        return this.gem;
    }

    public void CaculateAtmLevel(AtmType atmtye)
    {
        this.ATMType= atmtye;

        int chapterId = StageManager.Instance.GetNewestChapterUnLocked();
        Outset.Chapter chapter = Outset.DAO<Outset.Chapter>.GetById(chapterId);
        switch (this.ATMType)
        {
            case AtmType.First:
                this.CurrentMax = chapter.atm_gem_max1;
                break;
            case AtmType.Second:
                this.CurrentMax = chapter.atm_gem_max2;
                break;
            case AtmType.Third:
                this.CurrentMax = chapter.atm_gem_max3;
                break;
            case AtmType.Fourth:
                this.CurrentMax = chapter.atm_gem_max4;
                break;
            case AtmType.Fifth:
                this.CurrentMax = chapter.atm_gem_max5;
                break;
        }

        // The record id is 500 plus the tier's numeric value, so tier value 2 looks up id 502. SKU
        // keeps its previous value when no record is found.
        this.re = Outset.DAO<Outset.Recharge>.GetById(500 + (int)this.ATMType);
        if (re!=null)
        {
            this.SKU = re.google_play;
        }
    }
}
