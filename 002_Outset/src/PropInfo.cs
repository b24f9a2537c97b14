/*
 * Tracks one owned prop: its count and equip state, plus the Props config row looked up by id. The
 * four-argument constructor loads that config, Clone duplicates it through Props.Copy, and the
 * update methods each overwrite a single field.
 */
using Outset;
using FrameWork;
public class PropInfo
{
    //{
    //   "player_id": 21 ,
    //   "prop_id": 4,
    //   "count": 1,
    //  "equiped": 0,
    //  "equipedCount":2
    //  }

    public int id;
    public int count;
    public int equiped;
    public Props propCfg;
    public int equipedCount;

    public PropInfo()
    {

    }

    public PropInfo(int id, int count, int equiped, int equipedcount)
    {
        this.id = id;
        this.count = count;
        this.equiped = equiped;
        this.equipedCount = equipedcount;

        propCfg = DAO<Props>.GetById(id);
    }

    /// <summary>
    /// Copies propCfg through Props.Copy so the clone gets its own config object.
    /// </summary>
    public PropInfo Clone()
    {
        PropInfo pi = new PropInfo();
        pi.id = this.id;
        pi.count = this.count;
        pi.equipedCount = this.equipedCount;
        pi.equiped = this.equiped;
        pi.propCfg = Props.Copy(this.propCfg);
        return pi;
    }
    public void Update(int count)
    {
        this.count = count;
    }
    /// <summary>
    /// Writes its argument into equiped, not equipedCount; UpdateEquipCount sets equipedCount.
    /// </summary>
    public void UpdateEquipState(int count)
    {
        this.equiped = count;
    }
    public void UpdateEquipCount(int count)
    {
        this.equipedCount = count;
    }
    /// <summary>
    /// Add raises count, while Reduce lowers it. Neither checks bounds, so count can fall
    /// below zero.
    /// </summary>
    public void Add(int added)
    {
        this.count += added;
    }
    public void Reduce(int reduced)
    {
        this.count -= reduced;
    }
}
