/*
 * Handles a star-upgrade request for a player weapon (weapon_type 0) or skill (weapon_type 1) by
 * consuming duplicate copies of it. It reads the target row id, the consume list and the type from
 * requestParam. It checks that the target exists, has a WeaponInfo entry, and is below its
 * appraise-reduced star cap. It also checks that every consumed row resolves and belongs to the
 * same item and player. It then sums the exp of those rows, charges gold, applies the exp through
 * weaponPromoteUpgrade, and reports an ec code plus sync data through DataManager.handleData.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;

public class WeaponStarUpgradeService
{
    /// <summary>
    /// Created on first access of Instance; the public constructor still lets callers make separate
    /// instances.
    /// </summary>
    private static WeaponStarUpgradeService _instance;

    public WeaponStarUpgradeService() { }

    public static WeaponStarUpgradeService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WeaponStarUpgradeService();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Each early exit sets an error ec, passes the result to handleData with succ, and returns.
    /// </summary>
    public void weaponStarUpgrade(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        JsonData result = new JsonData();

        string wartId = string.Empty;
        // A missing key sets the out variable to null, overriding the string.Empty initializer.
        requestParam.TryGetValue("id", out wartId);

        string starUpgradeConsume = string.Empty;
        requestParam.TryGetValue("consume", out starUpgradeConsume);

        string weaponType = string.Empty;
        requestParam.TryGetValue("weapon_type", out weaponType);

        if (ToolUtil.isEmpty(wartId) ||
            ToolUtil.isEmpty(starUpgradeConsume) ||
            ToolUtil.isEmpty(weaponType))
        {
            result["ec"] = Constant.Code.DATA_WRONG;
            DataManager.Instance.handleData(result, true, false, succ);
            return;
        }

        // Despite its name, weaponTypeProper is the target row id, while consumeWeaponType selects
        // weapon or skill; int.Parse throws on non-numeric text.
        int weaponTypeProper = int.Parse(wartId);
        int consumeWeaponType = int.Parse(weaponType);
        // Only the keys of this map are used, as row ids of the copies to consume.
        Dictionary<string, string> paraMap = ToolUtil.SplitByEquals(starUpgradeConsume);
        T_PlayerWeapon pw = null;
        T_PlayerSkill ps = null;

        int playerId = 0;
        int playerWeaponId = 0;
        int star = 0;

        // A weapon_type other than 0 or 1 leaves both pw and ps null, so it is rejected as
        // USER_WEAPON_NOT_EXIT.
        if (consumeWeaponType == 0)
        {
            pw = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", "id", weaponTypeProper);
        }
        else if (consumeWeaponType == 1)
        {
            ps = DAO<T_PlayerSkill>.GetInfoWithCondition("player_skill", "id", weaponTypeProper);
        }

        if (pw == null && ps == null)
        {
            result["ec"] = Constant.Code.USER_WEAPON_NOT_EXIT;
            DataManager.Instance.handleData(result, true, false, succ);
            return;
        }

        // playerWeaponId is the catalog item id (weaponId or skillId), used below to match
        // consumed copies.
        if (consumeWeaponType == 0)
        {
            playerId = pw.playerId;
            playerWeaponId = pw.weaponId;
            star = pw.star;
        }
        else if (consumeWeaponType == 1)
        {
            playerId = ps.playerId;
            playerWeaponId = ps.skillId;
            star = ps.star;
        }

        WeaponInfo wInfo = DAO<WeaponInfo>.GetById(playerWeaponId);

        if (wInfo == null)
        {
            result["ec"] = Constant.Code.DATA_WRONG;
            DataManager.Instance.handleData(result, true, false, succ);
            return;
        }

        // The appraise lowers the cap: with star_max 10 and decrease_Maxstar 2, a target at star 8
        // or more is rejected.
        WeaponAppraise wAppraise = DAO<WeaponAppraise>.GetInfoWithCondition("WeaponAppraise", "id", consumeWeaponType == 0 ? pw.appraise : ps.appraise);
        int decreaseMaxStar = wAppraise != null ? wAppraise.decrease_Maxstar : 0;

        if (wInfo != null && star >= wInfo.star_max - decreaseMaxStar)
        {
            result["ec"] = Constant.Code.CANNOT_UPGRADE_WEAPON_AS_HAVE_MAX;
            DataManager.Instance.handleData(result, true, false, succ);
            return;
        }

        List<T_PlayerWeapon> pwe = new List<T_PlayerWeapon>();
        List<T_PlayerSkill> pse = new List<T_PlayerSkill>();

        // Ids that resolve to no row are skipped, so a shorter list than paraMap means some
        // consume id was invalid.
        getWeaponList(paraMap, pwe, pse, consumeWeaponType);

        if (consumeWeaponType == 0)
        {
            //玩家武器有代码那么多这不相等
            if (pwe.Count < paraMap.Count)
            {
                result["ec"] = Constant.Code.WEAPON_UPGRADE_CONSUME_NUM_WRONG;
                DataManager.Instance.handleData(result, true, false, succ);
                return;
            }
            else
            {
                //验证，是否是同一个玩家同一把武器
                foreach (T_PlayerWeapon ent in pwe)
                {
                    // Each consumed copy must be the same catalog item and owned by the same
                    // player as the target.
                    if (ent.weaponId != playerWeaponId || ent.playerId != playerId)
                    {
                        result["ec"] = Constant.Code.NOT_SAME_WEAPON_CANNOT_STAR_UPGRADE;
                        DataManager.Instance.handleData(result, true, false, succ);
                        return;
                    }
                }
            }
        }
        else
        {
            if (pse.Count < paraMap.Count)
            {
                result["ec"] = Constant.Code.WEAPON_UPGRADE_CONSUME_NUM_WRONG;
                DataManager.Instance.handleData(result, true, false, succ);
                return;
            }
            else
            {
                foreach (T_PlayerSkill ent in pse)
                {
                    if (ent.skillId != playerWeaponId || ent.playerId != playerId)
                    {
                        result["ec"] = Constant.Code.NOT_SAME_WEAPON_CANNOT_STAR_UPGRADE;
                        DataManager.Instance.handleData(result, true, false, succ);
                        return;
                    }
                }
            }
        }

        int beforeAddExp = computeWeaponProvideExp(pwe, pse, consumeWeaponType);
        // Gold cost is exp × 50; for example, 30 exp costs 1500 gold.
        int consumGold = (beforeAddExp * 100) / 2;

        // The balance looked up is that of the target's owner.
        T_PlayerMoney pm = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, "player_id", playerId);

        if (consumGold > pm.Gold)
        {
            result["ec"] = Constant.Code.NO_GOLD_CANNOT_UPGRADE;
            DataManager.Instance.handleData(result, true, false, succ);
            return;
        }
        else
        {
            // Updates star and starExp on pw or ps in place; its return value is ignored.
            weaponPromoteUpgrade(pw, beforeAddExp, ps, consumeWeaponType);

            int goldAfterBuy = pm.Gold - consumGold;

            pm.Gold = goldAfterBuy;

            result["ec"] = Constant.Code.OK;
            // Sync is built from the same entities just modified, so it carries the new star, exp
            // and consumed rows.
            JsonData sync = getWeaponStarPromoteSyncMap(pw, ps, pwe, pse, consumeWeaponType);
            JsonData moneyEntity = new JsonData();
            moneyEntity["tbl"] = Constant.tbl_player_money;
            moneyEntity["data"] = pm.ToString();
            // The money row is appended to the update list created by getWeaponStarPromoteSyncMap.
            sync["update"].Add(moneyEntity);
            result["sync"] = sync;
            DataManager.Instance.handleData(result, true, false, succ);
        }
    }
    /// <summary>
    /// 获取武器升星的同步数据
    /// </summary>
    /// <param name="pwe"></param>
    /// <param name="pse"></param>
    /// <param name="weaponlist"></param>
    /// <param name="skilllist"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    private JsonData getWeaponStarPromoteSyncMap(T_PlayerWeapon pwe, T_PlayerSkill pse, List<T_PlayerWeapon> weaponlist, List<T_PlayerSkill> skilllist, int type)
    {
        JsonData result = new JsonData();
        JsonData updateList = new JsonData();
        JsonData deleteList = new JsonData();

        if (type == 0)
        {
            JsonData updatAnt = new JsonData();
            updatAnt["tbl"] = Constant.tbl_player_weapon;
            updatAnt["data"] = pwe.ToString();
            updateList.Add(updatAnt);

            if (weaponlist.Count > 0)
            {
                foreach (T_PlayerWeapon ent in weaponlist)
                {
                    JsonData dt = new JsonData();
                    dt["tbl"] = Constant.tbl_player_weapon;
                    dt["data"] = ent.ToString();
                    deleteList.Add(dt);
                }
            }
        }
        else if (type == 1)
        {
            JsonData updatAnt = new JsonData();
            updatAnt["tbl"] = Constant.tbl_player_skill;
            updatAnt["data"] = pse.ToString();
            updateList.Add(updatAnt);

            if (skilllist.Count > 0)
            {
                foreach (T_PlayerSkill ent in skilllist)
                {
                    JsonData dt = new JsonData();
                    dt["tbl"] = Constant.tbl_player_skill;
                    dt["data"] = ent.ToString();
                    deleteList.Add(dt);
                }
            }
        }

        result["update"] = updateList;

        // The delete list is round-tripped through JSON to count its entries, and "delete" is
        // added only when that count is above zero.
        List<JsonData> deleteListProper = JsonMapper.ToObject<List<JsonData>>(deleteList.ToJson());
        if (deleteListProper != null && deleteListProper.Count > 0)
        {
            result["delete"] = deleteList;
        }

        return result;
    }
    /// <summary>
    /// Appends to the lists passed in instead of returning new ones, and fills only the list
    /// matching weaponType.
    /// </summary>
    private void getWeaponList(Dictionary<string, string> paraMap, List<T_PlayerWeapon> weaponlist, List<T_PlayerSkill> skilllist, int weaponType)
    {
        foreach (KeyValuePair<string, string> kvp in paraMap)
        {
            // Each key is parsed as a row id; a non-numeric key makes int.Parse throw.
            int i = int.Parse(kvp.Key);

            if (weaponType == 0)
            {
                T_PlayerWeapon pw = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", "id", i);
                if (pw != null)
                {
                    weaponlist.Add(pw);
                }
            }
            else if (weaponType == 1)
            {
                T_PlayerSkill ps = DAO<T_PlayerSkill>.GetInfoWithCondition("player_skill", "id", i);

                if (ps != null)
                {
                    skilllist.Add(ps);
                }
            }
        }
    }
    /// <summary>
    /// Each consumed row gives star_exp of its star level times its appraise_ratio, truncated per
    /// row; for example, star_exp 100 with ratio 1.5 gives 150, so two such rows give 300.
    /// </summary>
    private int computeWeaponProvideExp(List<T_PlayerWeapon> weaponlist, List<T_PlayerSkill> skilllist, int weaponType)
    {

        int starAllExp = 0;

        if (weaponType == 0)
        {
            // An empty or null list yields zero exp, and therefore zero gold.
            if (weaponlist == null || weaponlist.Count == 0)
            {
                return starAllExp;
            }

            foreach (T_PlayerWeapon pe in weaponlist)
            {
                int starExp = DAO<WeaponStar>.GetInfoWithCondition("WeaponStar", "id", pe.star).star_exp;
                float appraise = DAO<WeaponAppraise>.GetInfoWithCondition("WeaponAppraise", "id", pe.appraise).appraise_ratio;

                starAllExp = starAllExp + (int)(starExp * appraise);
            }

        }
        else if (weaponType == 1)
        {
            if (skilllist == null || skilllist.Count == 0)
            {
                return starAllExp;
            }
            foreach (T_PlayerSkill pe in skilllist)
            {
                int starExp = DAO<WeaponStar>.GetInfoWithCondition("WeaponStar", "id", pe.star).star_exp;
                float appraise = DAO<WeaponAppraise>.GetInfoWithCondition("WeaponAppraise", "id", pe.appraise).appraise_ratio;

                starAllExp = starAllExp + (int)(starExp * appraise);
            }
        }

        return starAllExp;
    }
    /// <summary>
    /// Adds addExp to the target's stored exp and raises its star while the exp covers each level's
    /// threshold, then writes star and starExp back to the entity.
    /// </summary>
    private int weaponPromoteUpgrade(T_PlayerWeapon pw_entity, int addExp, T_PlayerSkill pse, int type)
    {
        int starExp = 0;
        int star = 0;
        int weaponId = 0;
        float appraiseRatio = 0f;
        int decreaseMaxStar = 0;
        WeaponAppraise appraise = null;

        if (type == 0)
        {
            appraise = DAO<WeaponAppraise>.GetInfoWithCondition("WeaponAppraise", "id", pw_entity.appraise);
            starExp = pw_entity.starExp;
            star = pw_entity.star;
            weaponId = pw_entity.weaponId;
        }
        else if (type == 1)
        {
            appraise = DAO<WeaponAppraise>.GetInfoWithCondition("WeaponAppraise", "id", pse.appraise);
            starExp = pse.starExp;
            star = pse.star;
            weaponId = pse.skillId;
        }

        // Without an appraise row, appraiseRatio and decreaseMaxStar stay at 0.
        if (appraise != null)
        {
            appraiseRatio = appraise.appraise_ratio;
            decreaseMaxStar = appraise.decrease_Maxstar;
        }

        WeaponInfo wInfo = DAO<WeaponInfo>.GetById(weaponId);
        // The cap matches the one checked in weaponStarUpgrade.
        int starMax = wInfo.star_max - decreaseMaxStar;
        WeaponStar sInfo = DAO<WeaponStar>.GetById(star);

        // The threshold for the next star is promote_exp of the current star's WeaponStar row,
        // scaled by the appraise ratio.
        int needExp = (int)(sInfo.promote_exp * appraiseRatio);

        starExp = starExp + addExp;

        int addStar = 0;

        // Example: star 2, stored exp 40, addExp 100 gives 140; with a threshold of 100 at star 2,
        // 40 is left and the star becomes 3. If star 3 needs 80, the loop stops with star 3 and
        // exp 40.
        while (starExp >= needExp)
        {
            starExp = starExp - needExp;
            addStar++;

            // On reaching the cap, leftover exp is discarded so the item stays at max with zero
            // exp.
            if ((star + addStar) >= starMax)
            {
                starExp = 0;
                break;
            }
            // Loads the threshold for the newly reached star before testing again.
            sInfo = DAO<WeaponStar>.GetById(star + addStar);
            needExp = (int)(sInfo.promote_exp * appraiseRatio);
        }
        if (type == 0)
        {
            pw_entity.star = star + addStar;
            pw_entity.starExp = starExp;
        }
        else if (type == 1)
        {
            pse.star = star + addStar;
            pse.starExp = starExp;
        }

        // Reports OK once the new star and exp are written.
        return Constant.Code.OK;
    }
}
