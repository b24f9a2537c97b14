/*
 * Applies rewards, costs and achievement progress to a player's item records, then packs the
 * changed records into a JSON sync message. Callers pass dictionaries keyed by prop id or instance
 * id that serve as a working set for one batch. addItem, checkMaterialWhenEquipUpgrade and
 * updateAchivement look a record up there first, fall back to a DAO query, change it in place and
 * register it, so later calls in the same batch see the new counts. getItemInfoSyncMap then walks
 * those dictionaries into "update" and "delete" arrays, and the add...ToSync helpers append more
 * rows to that same object. Record changes stay on in-memory objects; getNewId is the one method
 * here that issues SQL of its own.
 */
using UnityEngine;
using System.Collections;
using Outset;
using System.Collections.Generic;
using LitJson;
using System;
using System.Text;

public class ServiceUtil
{
		/// <summary>
		/// Static cache of upgrade-row counts keyed "userType_type", filled lazily by
		/// getMaxLvOfType and kept for the life of the process with no invalidation.
		/// </summary>
		private static Dictionary<string,int> equipSizeOfThisType=new Dictionary<string,int>();
		private static System.Object _lock = new System.Object();
		private static ServiceUtil _instance;
		public ServiceUtil()
		{
		}
		/// <summary>
		/// Lazily creates the shared instance on first access; the class keeps no per-instance
		/// state, so every caller works through the same static cache.
		/// </summary>
		public static ServiceUtil Instance {
				get {	
					if (_instance == null) {
						_instance =  new ServiceUtil();
					}	
					return _instance;
				}
		}

		/// <summary>
		/// Builds the id as decimal text: user_type, a "0", type, then the level zero-padded to
		/// three digits. For example (1, 2, 5) gives "102005" and (1, 2, 12) gives "102012". The
		/// padding only holds for levels below 100; level 100 adds a digit ("1020100").
		/// </summary>
		public int getEquipmentIDByParameter (int user_type, int type, int lv)
		{
				StringBuilder sb = new StringBuilder ();
				if (lv < 10) {
						sb.Append (user_type).Append ("0").Append (type).Append ("00").Append (lv);
				} else {
						sb.Append (user_type).Append ("0").Append (type).Append ("0").Append (lv);
				}
				return Convert.ToInt32 (sb.ToString ());
		}
        /// <summary>
        /// Two-phase check-and-deduct over the five material slots (w, g, b, p, o). Phase one
        /// fetches each needed material and checks the stock. Phase two runs only if every slot
        /// passed, so a failure leaves all counts untouched. Returns true after subtracting the
        /// needed amounts.
        /// </summary>
        public bool checkMaterialWhenEquipUpgrade (int playerId, EquipmentUpgrade equipMent, Dictionary<int,T_PlayerMaterial> haveMat, Dictionary<int,int> cosumeDic)
		{ 
				T_PlayerMaterial w = null;
				T_PlayerMaterial g = null;
				T_PlayerMaterial b = null;
				T_PlayerMaterial p = null;
				T_PlayerMaterial o = null;
                bool result = true;
				bool wflag = false;
				bool gflag = false;
				bool bflag = false;
				bool pflag = false;
				bool oflag = false;
				// A slot with need zero or less is skipped entirely; its flag stays false and it
				// is not deducted. A missing record or a count below the need makes the whole
				// result false, but later slots are still examined.
				if (equipMent.need_w > 0) {
						if (haveMat.ContainsKey (equipMent.mat_id_w)) {
								haveMat.TryGetValue (equipMent.mat_id_w, out w);
						} else {
								w = DAO<T_PlayerMaterial>.GetInfoWithCondition ("player_material", "player_id", playerId, "prop_id", equipMent.mat_id_w);
						}
						if (w == null) {
								result = false;
						} else { 
								if (equipMent.need_w > w.Count) {
										result = false;
								} else {
										wflag = true;
								}
						}
				}
				if (equipMent.need_g > 0) {
						if (haveMat.ContainsKey (equipMent.mat_id_g)) {
								haveMat.TryGetValue (equipMent.mat_id_g, out g);
						} else {
								g = DAO<T_PlayerMaterial>.GetInfoWithCondition ("player_material", "player_id", playerId, "prop_id", equipMent.mat_id_g);
						}
						if (g == null) {
								result = false;
						} else { 
								if (equipMent.need_g > g.Count) {
										result = false;
								} else {
										gflag = true;
								}
						}
				}
				if (equipMent.need_b > 0) {
						if (haveMat.ContainsKey (equipMent.mat_id_b)) {
								haveMat.TryGetValue (equipMent.mat_id_b, out b);
						} else {
								b = DAO<T_PlayerMaterial>.GetInfoWithCondition ("player_material", "player_id", playerId, "prop_id", equipMent.mat_id_b);
						}
						if (b == null) {
								result = false;
						} else { 
								if (equipMent.need_b > b.Count) {
										result = false;
								} else {
										bflag = true;
								}
						}
				}
				if (equipMent.need_p > 0) {
						if (haveMat.ContainsKey (equipMent.mat_id_p)) {
								haveMat.TryGetValue (equipMent.mat_id_p, out p);
						} else {
								p = DAO<T_PlayerMaterial>.GetInfoWithCondition ("player_material", "player_id", playerId, "prop_id", equipMent.mat_id_p);
						}
						if (p == null) {
								result = false;
						} else { 
								if (equipMent.need_p > p.Count) {
										result = false;
								} else {
										pflag = true;
								}
						}
				}
				if (equipMent.need_o > 0) {
						if (haveMat.ContainsKey (equipMent.mat_id_o)) {
								haveMat.TryGetValue (equipMent.mat_id_o, out o);
						} else {
								o = DAO<T_PlayerMaterial>.GetInfoWithCondition ("player_material", "player_id", playerId, "prop_id", equipMent.mat_id_o);
						}
						if (o == null) {
								result = false;
						} else { 
								if (equipMent.need_o > o.Count) {
										result = false;
								} else {
										oflag = true;
								}
						}
				}
				// Commit phase: only flagged slots are deducted, and each count stays zero or more
				// because phase one checked need against count.
				if (!result) {
						return false;
				} else {

						if (wflag) {
								int count = w.Count - equipMent.need_w;
								w.Count = count;
								// Records fetched from the DAO are added to haveMat after
								// deduction, so a later call for the same player reuses the
								// reduced object instead of re-reading the stored count.
								if (!haveMat.ContainsKey (equipMent.mat_id_w)) {
										haveMat.Add (equipMent.mat_id_w, w);
								}
						}
						if (gflag) {
								int count = g.Count - equipMent.need_g;
								g.Count = count;
								if (!haveMat.ContainsKey (equipMent.mat_id_g)) {
										haveMat.Add (equipMent.mat_id_g, g);
								}
						}
						if (bflag) {
								int count = b.Count - equipMent.need_b;
								b.Count = count;
								if (!haveMat.ContainsKey (equipMent.mat_id_b)) {
										haveMat.Add (equipMent.mat_id_b, b);
								}
						}
						if (pflag) {
								int count = p.Count - equipMent.need_p;
								p.Count = count;
								if (!haveMat.ContainsKey (equipMent.mat_id_p)) {
										haveMat.Add (equipMent.mat_id_p, p);
								}
						}
						if (oflag) {
								int count = o.Count - equipMent.need_o;
								o.Count = count;
								if (!haveMat.ContainsKey (equipMent.mat_id_o)) {
										haveMat.Add (equipMent.mat_id_o, o);
								}
						}
						return true;
				}

		}

		/// <summary>
		/// Treats the number of EquipmentUpgrade rows for this user type and type as the maximum
		/// level. The first call per key queries the table; later calls return the cached count,
		/// e.g. key "1_2".
		/// </summary>
		public int getMaxLvOfType (int userType, int type)
		{
				string key = new StringBuilder ().Append (userType).Append ("_").Append (type).ToString ();
				if (equipSizeOfThisType.ContainsKey (key)) {
						int size = 0;
						equipSizeOfThisType.TryGetValue (key, out size);
						return size;
				} else {
						List<EquipmentUpgrade> eqUpgrade = DAO<EquipmentUpgrade>.GetInfosWithCondition ("EquipmentUpgrade", "user_type", userType, "type", type);
						equipSizeOfThisType.Add (key, eqUpgrade.Count);
						return eqUpgrade.Count;
				}
		}

		/// <summary>
		/// Matches on Achive_id and returns the object already queued in the pending list, or null
		/// when the list is null, empty or has no match.
		/// </summary>
		private T_PlayerAchivement checkAchivementIfInList (List<T_PlayerAchivement> updateAchiveList, T_PlayerAchivement pae)
		{
				if (updateAchiveList != null && updateAchiveList.Count > 0) {
						foreach (T_PlayerAchivement pat in updateAchiveList) {
								if (pat.Achive_id == pae.Achive_id) {
										return pat;
								}
						}
				}
				return null;
		}

		/// <summary>
		/// Advances every achievement of the given type for the player, adding changed records to
		/// updateAchiveList. Achievements the player has no record for are skipped, and only
		/// records in the proceed or unlock status change. Reaching the target (achi.param1) clamps
		/// progress to the target and moves proceed to finish. A record in unlock status keeps its
		/// status.
		/// </summary>
		public void updateAchivement (int type, int step, int id, int playerId, List<T_PlayerAchivement> updateAchiveList)
		{
			
				List<Achivement> allAchives = DAO<Achivement>.GetInfosWithCondition ("Achivement", "type", type);
				foreach (Achivement achi in allAchives) {
						T_PlayerAchivement pae = DAO<T_PlayerAchivement>.GetInfoWithCondition ("player_achivement", "player_id", playerId, "achive_id", achi.id);
						if (pae != null) {
								// Using the queued instance instead of the fresh DB copy lets
								// several updates in one batch build on each other rather than
								// each starting from the stored value.
								T_PlayerAchivement existPae = checkAchivementIfInList (updateAchiveList, pae);
								if (existPae != null) {
										pae = existPae;
								}
								// Cumulative types: step is added to current progress. Example:
								// Param1 3, step 4, target 5 gives 7, so Param1 becomes 5 and
								// proceed becomes finish.
								if (type == Constant.achieve_bless || type == Constant.achieve_weapon_collect_num || type == Constant.achieve_headshot || type == Constant.achieve_kill_enemy || type == Constant.achieve_collect_decoration || type == Constant.achieve_view_ads) {
										if (pae.Status == Constant.achieve_proceed || pae.Status == Constant.achieve_unlock) {
												int param1 = pae.Param1 + step;
												if (param1 >= achi.param1) {
														pae.Param1 = achi.param1;
														if (pae.Status == Constant.achieve_proceed) {
																pae.Status = Constant.achieve_finish;
														}
												} else {
														pae.Param1 = param1;
												} 
												// The record is appended on every change, so an
												// achievement updated twice in one batch is listed
												// twice, both entries pointing to the same object.
												updateAchiveList.Add (pae);
										}
								} else if (type == Constant.achieve_challenge_score || type == Constant.achieve_actor_level || type == Constant.achieve_lans_level || type == Constant.achieve_weapon_level || type == Constant.achieve_to_challenge_level) {
										// High-water types: step is an absolute value, used only
										// if it exceeds current progress. Example: Param1 10 and
										// step 8 leaves the record unchanged and unlisted.
										if (pae.Status == Constant.achieve_proceed || pae.Status == Constant.achieve_unlock) {
												if (step > pae.Param1) {
														if (step >= achi.param1) {
																pae.Param1 = achi.param1;
																if (pae.Status == Constant.achieve_proceed) {
																		pae.Status = Constant.achieve_finish;
																}
														} else {
																pae.Param1 = step;
														}
														updateAchiveList.Add (pae);
												}
										}
								} else if (type == Constant.achieve_to_pve_level) {
										// Per-target type: only the achievement whose param2
										// equals id advances, accumulating step the same way as
										// the cumulative types.
										if (pae.Status == Constant.achieve_proceed || pae.Status == Constant.achieve_unlock) {
												if (id == achi.param2) {
														int param1 = pae.Param1 + step;
														if (param1 >= achi.param1) {
																pae.Param1 = achi.param1;
																if (pae.Status == Constant.achieve_proceed) {
																		pae.Status = Constant.achieve_finish;
																}
														} else if (param1 < achi.param1) {
																pae.Param1 = param1;
														}
														updateAchiveList.Add (pae);
												}
										}
								}
						}
				}
		}

		//计算和背包物品相关的成就
		public void updateItemRelatedAchive (Dictionary<string,T_PlayerWeapon> weaponDic, Dictionary<string,T_PlayerSkill> weaponSkillDic, Dictionary<string,T_PlayerDecoration> decoDic, Dictionary<string,T_PlayerLansq> lansDic, int playerId, List<T_PlayerAchivement> updateAchiveList)
		{
				// Derives four values from the passed dictionaries and feeds each to
				// updateAchivement only when it is positive: weapon plus skill count, highest
				// weapon or skill level, decoration record count, and highest lansq level.
				// Example: two weapons at levels 3 and 7 and one skill at level 5 give a count of
				// 3 and a level of 7.
				int wepSkill = weaponDic.Count + weaponSkillDic.Count;
				int lvM = 0;
				if (weaponDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerWeapon> kv in weaponDic) {
								if (kv.Value.level > lvM) {
										lvM = kv.Value.level;
								}
						}
				}
				if (weaponSkillDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerSkill> kv in weaponSkillDic) {
								if (kv.Value.level > lvM) {
										lvM = kv.Value.level;
								}
						}
				}

				int lansLvM = 0;
				if (lansDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerLansq> kv in lansDic) {
								if (kv.Value.Level > lansLvM) {
										lansLvM = kv.Value.Level;
								}
						}
				}
				if (wepSkill > 0) {
						updateAchivement (Constant.achieve_weapon_collect_num, wepSkill, 0, playerId, updateAchiveList);
				}
				if (lvM > 0) {
						updateAchivement (Constant.achieve_weapon_level, lvM, 0, playerId, updateAchiveList);
				}
				if (decoDic.Count > 0) {
						updateAchivement (Constant.achieve_collect_decoration, decoDic.Count, 0, playerId, updateAchiveList);
				}
				if (lansLvM > 0) {
						updateAchivement (Constant.achieve_lans_level, lansLvM, 0, playerId, updateAchiveList);
				}
		}

		/// <summary>
		/// Grants one award. awards_1 holds [prop id, count, PropsRev id], and the Props type of
		/// the prop id picks which record kind and dictionary receive it. Changes are made to the
		/// dictionaries and to pe and pm only; result records which currency flags
		/// getItemInfoSyncMap should act on.
		/// </summary>
		public void addItem (T_Player pe, T_PlayerMoney pm, Dictionary<string,T_PlayerConsumable> consumeDic, Dictionary<string,T_PlayerMaterial> materialDic, Dictionary<string,T_PlayerFragment> fragmentDic, Dictionary<string,T_PlayerWeapon> weaponDic, int[] awards_1, int playerId, Dictionary<string,bool> result, Dictionary<string,T_PlayerSkill> weaponSkillDic, Dictionary<string,T_PlayerDecoration> decorationDic, Dictionary<string,T_PlayerLansq> lansDic, Dictionary<string,T_PlayerLansqForce> lansForceDic)
		{
				// A prop id of 0 means an empty award slot and nothing is granted.
				if (awards_1 [0] == 0) {
						return;
				}
				int awd = awards_1 [0];
				int awdCount = awards_1 [1];
				int awardsRevToUse = awards_1 [2];
				// pr is dereferenced without a null check, so the prop id must exist in the Props
				// table.
				Props pr = DAO<Props>.GetInfoWithCondition ("Props", "id", awd); 
				int propsType = pr.type;
				// Stackable kinds (types 3, 4, 5 and 8) share one pattern: take the batch entry or
				// the stored record, add the count, or create a new record holding the count when
				// neither exists.
				if (propsType == 3) {
						T_PlayerConsumable pcn = null;
						string key = Convert.ToString (awd); 
						if (consumeDic.ContainsKey (key)) {
								consumeDic.TryGetValue (key, out pcn);
						} else {
								pcn = DAO<T_PlayerConsumable>.GetInfoWithCondition ("player_consumable", "player_id", playerId, "prop_id", awd);
						}
						if (pcn != null) {
								pcn.Count = pcn.Count + awdCount;
						} else {
								pcn = new T_PlayerConsumable ();
								pcn.Player_id = playerId;
								pcn.Prop_id = awd;
								pcn.Count = awdCount;
						}
						// Registering the record under its prop id is what makes
						// getItemInfoSyncMap emit it; a record already in the dictionary was
						// changed in place.
						if (!consumeDic.ContainsKey (key)) {
								consumeDic.Add (key, pcn);
						}
				} else if (propsType == 4) {
						T_PlayerFragment pm1 = null;
						string key = Convert.ToString (awd); 
						if (fragmentDic.ContainsKey (key)) {
								fragmentDic.TryGetValue (key, out pm1);
						} else {
								pm1 = DAO<T_PlayerFragment>.GetInfoWithCondition ("player_fragment", "player_id", playerId, "prop_id", awd);
						}
						if (pm1 != null) {
								pm1.Count = pm1.Count + awdCount;
						} else {
								pm1 = new T_PlayerFragment ();
								pm1.Player_id = playerId;
								pm1.Prop_id = awd;
								pm1.Count = awdCount;
						}
						if (!fragmentDic.ContainsKey (key)) {
								fragmentDic.Add (key, pm1);
						}
				} else if (propsType == 5) {
						T_PlayerMaterial pm2 = null;
						string key = Convert.ToString (awd); 
						if (materialDic.ContainsKey (key)) {
								materialDic.TryGetValue (key, out pm2);
						} else {
								pm2 = DAO<T_PlayerMaterial>.GetInfoWithCondition ("player_material", "player_id", playerId, "prop_id", awd);
						}
						if (pm2 != null) {
								pm2.Count = pm2.Count + awdCount;
						} else {
								pm2 = new T_PlayerMaterial ();
								pm2.Player_id = playerId;
								pm2.Prop_id = awd;
								pm2.Count = awdCount;
						}
						if (!materialDic.ContainsKey (key)) {
								materialDic.Add (key, pm2);
						}
						
				} else if (propsType == 1) {
						// Instance-based kinds (1, 12 and 2) take their star, level and widget
						// levels from the PropsRev row named in awards_1[2]; without that row the
						// award is silently dropped.
						PropsRev pv = DAO<PropsRev>.GetInfoWithCondition ("PropsRev", "id", awardsRevToUse);
						if (pv == null) {
								return;
						}
						for (int i =0; i<awards_1[1]; i++) {
								bool duplication = false;
								// If the player's storage already holds a weapon with this id, the
								// loop stops and no weapon is created, including on the first
								// iteration.
								foreach (KeyValuePair<int,WeaponData> item in  StorageManager.Instance.weaponDict) {
										if (awards_1 [0] == item.Value.weaponInfo.id) {
												duplication = true;	
										}
								}
								if (duplication) {
										break;
								}
								T_PlayerWeapon pw = generateWeaponByWeaponIdAndPropsrev (playerId, awards_1 [0], pv);
								// A weapon's instance id equals its weapon id, so repeated
								// iterations overwrite the same key and a count above 1 still
								// yields one entry.
								weaponDic [Convert.ToString (pw.id)] = pw; 
						}

				} else if (propsType == 12) {
						PropsRev pv = DAO<PropsRev>.GetInfoWithCondition ("PropsRev", "id", awardsRevToUse);
						if (pv == null) {
								return;
						}
						// Skill instance ids also equal the skill id, so as with weapons, the
						// count collapses to a single dictionary entry.
						for (int i =0; i<awards_1[1]; i++) {
								T_PlayerSkill pw = generateSkillBySkillIdAndPropsrev (playerId, awd, pv);
								weaponSkillDic [Convert.ToString (pw.id)] = pw;
						}
				} else if (propsType == 0) {
						// Currency awards are keyed by fixed prop ids. Gold passes its amount
						// through StaticVoidCtrl.MaxChapterAwardInt before adding; diamond and ep
						// add the count directly.
						if (awards_1 [0] == 900001) {
								pm.Gold =  pm.Gold + StaticVoidCtrl.MaxChapterAwardInt(awards_1[1]);
								// Dictionary.Add throws on a repeated key, so each currency flag
								// can be set at most once per result dictionary.
								result.Add (Constant.addGold, true);
						} else if (awards_1 [0] == 900002) {
								pm.Diamond = pm.Diamond + awards_1 [1];
								result.Add (Constant.addDiamond, true);
						} else if (awards_1 [0] == 1011) {
								pe.ep = pe.ep + awards_1 [1];
								result.Add (Constant.addEp, true);
						}
				} else if (propsType == 8) {
						T_PlayerDecoration pd = null;
						string key = Convert.ToString (awd); 
						if (decorationDic.ContainsKey (key)) {
								decorationDic.TryGetValue (key, out pd);
						} else {
								pd = DAO<T_PlayerDecoration>.GetInfoWithCondition ("player_decoration", "player_id", playerId, "prop_id", awd);
						}
						if (pd != null) {
								pd.Count = pd.Count + awdCount;
						} else {
								pd = new T_PlayerDecoration ();
								pd.Player_id = playerId;
								pd.Prop_id = awd;
								pd.Count = awdCount;
						}
						if (!decorationDic.ContainsKey (key)) {
								decorationDic.Add (key, pd);
						}
				}else if (propsType == 2) {
						PropsRev pv = DAO<PropsRev>.GetInfoWithCondition ("PropsRev", "id", awardsRevToUse);
						if (pv == null) {
								return;
						}
						// Each lansq copy takes a fresh id from getNewId, which advances the
						// stored counter per iteration; the lansq and its force record share that
						// id as their key.
						for (int i =0; i < awards_1[1]; i++) {
								 
								T_PlayerLansq pw = generateLansqInfo (playerId, awd, pv);
								T_PlayerLansqForce pwf = generateLansqForceInfo (playerId, pw.Id, pv);
								string key = Convert.ToString (pw.Id);
								lansDic.Add (key, pw);
								lansForceDic.Add (key, pwf);
						}
				}
		}
	
		/// <summary>
		/// Builds an unsaved weapon record whose instance id equals weaponId. Star, level and
		/// appraise come from the PropsRev row, all six widget levels are set to its widget_level,
		/// and experience, lock, equip, creation time and expiry start at zero.
		/// </summary>
		public T_PlayerWeapon generateWeaponByWeaponIdAndPropsrev (int playerId, int weaponId, PropsRev propRev)
		{
				T_PlayerWeapon pw = new T_PlayerWeapon ();
				int newId = weaponId;
				pw.id = newId;
				pw.playerId = playerId;
				pw.weaponId = weaponId;
				pw.star = propRev.star;
				pw.level = propRev.level;
				pw.exp = 0;
				pw.starExp = 0;
				pw.appraise = propRev.appraise;

				pw.lvCrit = propRev.widget_level;
				pw.lvRof = propRev.widget_level;
				pw.lvAmmo = propRev.widget_level;
				pw.lvPrecise = propRev.widget_level;
				pw.lvPenetrate = propRev.widget_level;
				pw.lvRecoil = propRev.widget_level;
				pw.revId = propRev.id;
				pw.createTime = 0;
				pw.locked = 0;
				pw.equiped = 0;
				pw.expire = 0;
				return pw;
		}

		//初始化技能
		public T_PlayerSkill generateSkillBySkillIdAndPropsrev (int playerId, int skillId, PropsRev propRev)
		{
				// Same construction as the weapon version, for skills: the instance id equals
				// skillId and every widget level is copied from widget_level.
				T_PlayerSkill pw = new T_PlayerSkill ();
				int newId = skillId;
				pw.id = newId;
				pw.playerId = playerId;
				pw.skillId = skillId;
				pw.star = propRev.star;
				pw.level = propRev.level;
				pw.exp = 0;
				pw.starExp = 0;
				pw.appraise = propRev.appraise;

				pw.lvCrit = propRev.widget_level;
				pw.lvRof = propRev.widget_level;
				pw.lvAmmo = propRev.widget_level;
				pw.lvPrecise = propRev.widget_level;
				pw.lvPenetrate = propRev.widget_level;
				pw.lvRecoil = propRev.widget_level;
				pw.revId = propRev.id;
				pw.createTime = 0;
				pw.locked = 0;
				pw.equiped = 0;
				pw.expire = 0;
				return pw;
		}

		/// <summary>
		/// Unlike weapons and skills, a lansq takes its instance id from getNewId, so building one
		/// has the side effect of advancing the id_generator row.
		/// </summary>
		public T_PlayerLansq generateLansqInfo (int playerId, int lansId, PropsRev propRev)
		{
				T_PlayerLansq pl = new T_PlayerLansq ();
				int newId = getNewId ();
				pl.Id = newId;
				pl.PlayerId = playerId;
				pl.LansqId = lansId;
				pl.Star = propRev.star;
				pl.Level = propRev.level;
				pl.Exp = 0;
				pl.Locked = 0;
				pl.RevId = propRev.id;
				return pl;
		}

		/// <summary>
		/// The force record links to the lansq through id, starts with both weapon slots at 0 and
		/// sets all five gear levels to the PropsRev widget_level.
		/// </summary>
		public T_PlayerLansqForce generateLansqForceInfo (int playerId, int id, PropsRev propRev)
		{
				T_PlayerLansqForce plf = new T_PlayerLansqForce ();
				plf.PlayerLansqId = id;
				plf.PlayerId = playerId;
				plf.PrimaryWeapon = 0;
				plf.SecondaryWeapon = 0;
				plf.LvHelmet = propRev.widget_level;
				plf.LvVest = propRev.widget_level;
				plf.LvUniform = propRev.widget_level;
				plf.LvBoot = propRev.widget_level;
				plf.LvGlove = propRev.widget_level;
				return plf;
		}

		/// <summary>
		/// Reads the first id_generator row, increments it and writes it back with a direct SQL
		/// update. Each call consumes one id even if the caller discards it. The table must hold at
		/// least one row or the index into the list throws.
		/// </summary>
		public int  getNewId ()
		{
				int maxId = 0;
				List<T_IDGenerator> idFeneratorList = DAO<T_IDGenerator>.GetInfosWithSql ("select * from id_generator");
				maxId = idFeneratorList [0].Id;
				maxId++;
				string sql = "update id_generator set id =" + maxId;
				DataStoreSinge.Instance.excuteSql (sql);
				return maxId;
		}

		/// <summary>
		/// Builds {"update": [...], "delete": [...]}. Each entry is {"tbl": table name, "data":
		/// record.ToString()}. The "delete" key appears only when some stackable record's count
		/// dropped to zero or below.
		/// </summary>
		public JsonData getItemInfoSyncMap (T_Player pe, T_PlayerMoney pme, Dictionary<string,T_PlayerConsumable> consumeDic, Dictionary<string,T_PlayerMaterial> materialDic, Dictionary<string,T_PlayerFragment> framentDic, Dictionary<string,T_PlayerWeapon> weaponDic, Dictionary<string,T_PlayerSkill> weaponSkillDic, Dictionary<string,T_PlayerDecoration> decorationDic, Dictionary<string,T_PlayerLansq> lansDic, Dictionary<string,T_PlayerLansqForce> lansForceDic, Dictionary<string,bool> resultDic)
		{
				JsonData json = new JsonData ();
				JsonData updateJson = new JsonData ();
				JsonData deleteJson = new JsonData ();
				bool epFlag = false;
				resultDic.TryGetValue (Constant.addEp, out epFlag);
				// The player row is sent only when addItem granted ep, and the money row below
				// only when gold or diamond was granted; otherwise these rows are left out.
				if(resultDic.ContainsKey(Constant.addEp))
				{
					if(epFlag)
					{
						JsonData js = new JsonData ();
						js ["tbl"] = Constant.tbl_player;
						js ["data"] = pe.ToString ();
						updateJson.Add (js);
					}
				}

				bool moneyFlag = false;
				bool diamondFlag = false;
				resultDic.TryGetValue (Constant.addGold, out moneyFlag);
				resultDic.TryGetValue (Constant.addDiamond, out diamondFlag); //不存在的会返回FALSE
				if ((resultDic.ContainsKey (Constant.addGold) && moneyFlag != false) || (resultDic.ContainsKey (Constant.addDiamond) && diamondFlag != false)) {
						JsonData js = new JsonData ();
						js ["tbl"] = Constant.tbl_player_money;
						js ["data"] = pme.ToString ();
						updateJson.Add (js);
				}

				if (consumeDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerConsumable> kv in consumeDic) {
								T_PlayerConsumable pck = kv.Value;
								JsonData jsn = new JsonData ();
								jsn ["tbl"] = Constant.tbl_player_consumable;
								jsn ["data"] = pck.ToString ();
								// Stackable records with a positive count become updates, and the
								// rest become deletes. Consumables, materials, fragments and
								// decorations follow this rule.
								if (pck.Count > 0) {
										updateJson.Add (jsn);
								} else {
										deleteJson.Add (jsn);
								}
						}
				}

				if (materialDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerMaterial> kv in materialDic) {
								T_PlayerMaterial pmk = kv.Value;
								JsonData jsn = new JsonData ();
								jsn ["tbl"] = Constant.tbl_player_material;
								jsn ["data"] = pmk.ToString ();
								if (pmk.Count > 0) {
										updateJson.Add (jsn);
								} else {
										deleteJson.Add (jsn);
								}
						}
				}

				if (framentDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerFragment> kv in framentDic) {
								T_PlayerFragment pmk = kv.Value;
								JsonData jsn = new JsonData ();
								jsn ["tbl"] = Constant.tbl_player_fragment;
								jsn ["data"] = pmk.ToString ();
								if (pmk.Count > 0) {
										updateJson.Add (jsn);
								} else {
										deleteJson.Add (jsn);
								}
						}
				}

				// Weapons, skills, lansq and lansq force records have no count, so every entry in
				// those dictionaries is sent as an update.
				if (weaponDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerWeapon> kv in weaponDic) {
								T_PlayerWeapon pwe = kv.Value;
								JsonData jsn = new JsonData ();
								jsn ["tbl"] = Constant.tbl_player_weapon;
								jsn ["data"] = pwe.ToString ();
								updateJson.Add (jsn);
						}
				}

				if (weaponSkillDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerSkill> kv in weaponSkillDic) {
								T_PlayerSkill ps = kv.Value;
								JsonData jsn = new JsonData ();
								jsn ["tbl"] = Constant.tbl_player_skill;
								jsn ["data"] = ps.ToString ();
								updateJson.Add (jsn);
						}
				}

				if (decorationDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerDecoration> kv in decorationDic) {
								T_PlayerDecoration pde = kv.Value;
								JsonData jsn = new JsonData ();
								jsn ["tbl"] = Constant.tbl_player_decoration;
								jsn ["data"] = pde.ToString ();
								if (pde.Count > 0) {
										updateJson.Add (jsn);
								} else {
										deleteJson.Add (jsn);
								}
						}
				}

				if (lansDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerLansq> kv in lansDic) {
								T_PlayerLansq pde = kv.Value;
								JsonData jsn = new JsonData ();
								jsn ["tbl"] = Constant.tbl_player_lansq;
								jsn ["data"] = pde.ToString ();
								updateJson.Add (jsn);
						}
				}
				if (lansForceDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerLansqForce> kv in lansForceDic) {
								T_PlayerLansqForce pldf = kv.Value;
								JsonData jsn = new JsonData ();
								jsn ["tbl"] = Constant.tbl_player_lansq_force;
								jsn ["data"] = pldf.ToString ();
								updateJson.Add (jsn);
						}
				}

				json ["update"] = updateJson;
				// Omitting an empty delete array lets addMinusConsumeToSync tell whether it must
				// create one.
				if (deleteJson.IsArray && deleteJson.Count > 0) {
						json ["delete"] = deleteJson;
				}
				return json;
		}
		
		//加入成就数据
		public void addPlayerAchiveToSync (T_PlayerAchivement pae, JsonData sync)
		{
				// Appends the achievement row to the existing "update" array, so sync must already
				// hold one, as produced by getItemInfoSyncMap.
				JsonData jsn = new JsonData ();
				jsn ["tbl"] = Constant.tbl_player_achivement;
				jsn ["data"] = pae.ToString ();
				JsonData updateArr = sync ["update"];
				updateArr.Add (jsn);
		}

		//加入关卡信息
		public void addChallengeModletoSyncMap (T_PlayerChallenge pce, JsonData sync)
		{
				// Same append as the achievement helper, for a challenge record; sync must already
				// contain "update".
				JsonData jsn = new JsonData ();
				jsn ["tbl"] = Constant.tbl_player_challenge;
				jsn ["data"] = pce.ToString ();
				JsonData updateArr = sync ["update"];
				updateArr.Add (jsn);
		}

		/// <summary>
		/// Concatenates the roll results of each package in order; an empty package list gives an
		/// empty list.
		/// </summary>
		public List<LootItem> getpkgLootitem (List<int> pkgList)
		{  
				List<LootItem> resultList = new List<LootItem> ();
				foreach (int pkgid in pkgList) {
						resultList.AddRange (getRateLootitem (pkgid));
				}
				return resultList;
		}

		/// <summary>
		/// Mode 1 loot rows are always granted, and mode 0 rows compete in one weighted roll. Rows
		/// with any other mode are ignored. Example: mode 0 chances 30 and 70 plus one mode 1 row
		/// give the mode 1 row and one of the two others.
		/// </summary>
		public List<LootItem> getRateLootitem (int pkgid)
		{
				List<LootItem> resultList = new List<LootItem> ();
				List<LootItem> lootList = DAO<LootItem>.GetInfosWithSql ("select * from LootItem where pkg_id=" + pkgid);
				List<string> rateList = new List<string> (); 
				foreach (LootItem li in lootList) {
						if (li.mode == 0) {
								rateList.Add (li.chance.ToString ());
						} else if (li.mode == 1) {
								resultList.Add (li);
						}
				}
				string[] rateArr = rateList.ToArray ();
				if (rateList.Count > 0) {
						// The chances go in the same order as the mode 0 rows in lootList, so the
						// returned index selects the matching row from the FindAll subset below.
						int hitLi = ToolUtil.hitRate (rateArr);
						resultList.Add (lootList.FindAll (l => l.mode == 0) [hitLi]);   
				}
				return resultList;
		}

		/// <summary>
		/// Subtracts each requested quantity from the batch consumable records; param maps prop id
		/// text to count text. Counts are not clamped and may go negative. Every key must exist in
		/// cosumeMap, and every value must parse as an int, or the indexer or int.Parse throws.
		/// </summary>
		public void minusConsumabe (Dictionary<string, string> param, Dictionary<string,T_PlayerConsumable> cosumeMap)
		{
				// Sum of all quantities used in this call, reported once to the daily task service
				// as gashapon casts; its callback raises the daily-task UI event.
				int dailyTasksGashaponNum = 0;
				foreach(string propsid in param.Keys)
				{
						int count = int.Parse (param [propsid]);
						dailyTasksGashaponNum+=count;
						T_PlayerConsumable pce = cosumeMap [propsid];
						pce.Count = pce.Count - count;
				
						// A consumable used up to zero or below is also unequipped.
						if (pce.Count <= 0) {
								pce.Equiped = 0;
						}
				}
				//任务相关
				DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.castGashaponTask, dailyTasksGashaponNum,(json)=>{
						EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
				});
		}
	
		/// <summary>
		/// Returns false at the first prop id that is missing from cosumeMap or has fewer than the
		/// requested count. An empty param returns true. This covers the presence and quantity
		/// checks that minusConsumabe itself does not make.
		/// </summary>
		public bool checkNumEnough (Dictionary<string, string> parm, Dictionary<string,T_PlayerConsumable> cosumeMap)
		{
				foreach (string key in parm.Keys) {
						string propsIdC = key;
						string num = parm [key];
						int propsNum = int.Parse (num);
						if (cosumeMap.ContainsKey (propsIdC)) {
								if (cosumeMap [ propsIdC].Count < propsNum) {
										return false;
								}
						} else {
								return false;
						}
				}
				return true;
		}

		//扣除消费品
		public T_PlayerConsumable minusConsume (int playerid, int num, int id)
		{
				// Loads the stored consumable and lowers its count, clamping at 0 (count 3, num 5
				// gives 0). It returns the changed object without saving it, or null when the
				// player has no such record.
				T_PlayerConsumable pce = DAO<T_PlayerConsumable>.GetInfoWithCondition (Constant.tbl_player_consumable, "player_id", playerid, "prop_id", id);
				if (pce != null) {
						int count = pce.Count - num;
						if (count < 0) {
								count = 0;
						}
						pce.Count = count;
						return pce;
				}
				return null;
		}

		//扣除原材料
		public T_PlayerMaterial minusMaterial (int playerid, int num, int id)
		{
				// Same clamp-at-zero deduction as minusConsume, applied to a stored material
				// record.
				T_PlayerMaterial pce = DAO<T_PlayerMaterial>.GetInfoWithCondition (Constant.tbl_player_material, "player_id", playerid, "prop_id", id);
				if (pce != null) {
						int count = pce.Count - num;
						if (count < 0) {
								count = 0;
						}
						pce.Count = count;
						return pce;
				}
				return null;
		}


		/// <summary>
		/// Checks the stored count for consumables (type 3), fragments (type 4) and materials (type
		/// 5); any other prop type, or a missing record, returns false.
		/// </summary>
		public bool checkHasEoughPropNum (int playerid, int num, Props prop)
		{
				int propsId = prop.id;
				int type = prop.type;
				if (type == 3) {
						T_PlayerConsumable pcone = DAO<T_PlayerConsumable>.GetInfoWithCondition (Constant.tbl_player_consumable, "player_id", playerid, "prop_id", propsId);
						if (pcone != null) {
								if (pcone.Count >= num) {
										return true;
								} else {
										return false;
								}
						}else
						{
								return false;
						}			
				} else if (type == 4) {
						T_PlayerFragment pcone = DAO<T_PlayerFragment>.GetInfoWithCondition (Constant.tbl_player_fragment, "player_id", playerid, "prop_id", propsId);
						if (pcone != null) {
								if (pcone.Count >= num) {
										return true;
								} else {
										return false;
								}
						}else
						{
								return false;
						}	
				} else if (type == 5) {
						T_PlayerMaterial pcone = DAO<T_PlayerMaterial>.GetInfoWithCondition (Constant.tbl_player_material, "player_id", playerid, "prop_id", propsId);
						if (pcone != null) {
								if (pcone.Count >= num) {
										return true;
								} else {
										return false;
								}
						}else
						{
								return false;
						}	
				}
				return false;
		}


		/// <summary>
		/// Counts earned stars across all of the player's stage records. Each Stars value is a JSON
		/// object whose values equal 1 for an earned star, so {"a":1,"b":0,"c":1} counts 2. Empty
		/// or null strings contribute nothing.
		/// </summary>
		public int computeStars (int playerid)
		{
				List<T_PlayerStageLevel> pslList = DAO<T_PlayerStageLevel>.GetInfosWithCondition (Constant.tbl_stage_level, "player_id", playerid);
				int totalStars = 0;
				foreach (T_PlayerStageLevel psl in pslList) {
						string starStr = psl.Stars;
						if (!string.IsNullOrEmpty (starStr)) {
								JsonData js = JsonMapper.ToObject (starStr);
								ICollection<string> result = js.Keys;
								foreach (string key in result) {
										int starResult = (int)js [key]; 
										if (starResult == 1) {
												totalStars++;
										}
								}
						}
				}
				return totalStars;
		}


		/// <summary>
		/// Returns pro.id repeated num times, or an empty list when pro is null or either pro.id or
		/// num is zero or below.
		/// </summary>
		public List<int> getItemListFromPropsItem (Props pro, int id, int num)
		{ 
				List<int> propsList = new List<int> ();
				if (pro != null) {
						if(pro.id>0 && num>0)
						{
							for (int i=0; i<num; i++) {
									propsList.Add (pro.id);
							}		
						}		
				}
				return propsList;
		}

		//加入更新或者删除的消费品数据
		public void addMinusConsumeToSync (T_PlayerConsumable pae, JsonData sync)
		{
				// A consumable with a positive count is appended to the existing "update" array;
				// otherwise it goes to "delete", which is created and attached when sync does not
				// have it yet.
				JsonData jsn = new JsonData ();
				jsn ["tbl"] = Constant.tbl_player_consumable;
				jsn ["data"] = pae.ToString ();
				if (pae.Count > 0) {
						JsonData updateArr = sync ["update"];
						updateArr.Add (jsn);
				} else {
						JsonData deleteArr = new JsonData ();
						
						if (sync.Keys.Contains ("delete")) {
								deleteArr = sync ["delete"];
								deleteArr.Add (jsn);
						} else {
								deleteArr.Add (jsn);
								sync ["delete"] = deleteArr;
						}
				}
		}

		/**检查是否拿到最大三星 */
		public bool checkHasFinishAllThreeStarPassLevelAchive (int playerId, int seriesId)
		{
				// True only when every stage in the series has at least three entries equal to 1
				// in its Stars map. A stage the player has no record for counts as zero stars. An
				// empty series returns true, and all stages are queried even after one fails.
				bool result = true;
				List<StageLevel> stageLeveList = DAO<StageLevel>.GetInfosWithCondition ("StageLevel", "series_id", seriesId);
				foreach (StageLevel sl in stageLeveList) {
						int id = sl.id;
						int stars = 0;
						T_PlayerStageLevel psl = DAO<T_PlayerStageLevel>.GetInfoWithCondition ("player_stage_level", "player_id", playerId, "stage_level_id", id);
						if (psl != null) {
								string starStr = psl.Stars;
								if (!string.IsNullOrEmpty (starStr)) {
										Dictionary<string,int> star_map = JsonMapper.ToObject<Dictionary<string, int>> (starStr);
										foreach (KeyValuePair<string, int> kv in star_map) {
												int status = kv.Value;
												if (status == 1) {
														stars++;
												}
										}
								}
						}
						if (stars < 3) {
								result = false;
						}
				}
				return result;
		}

		//加入每日任务变化后的数据
		public void addPlayerDailyTaskToSync (T_PlayerDailyTask pdt, JsonData sync)
		{
				// Appends the daily task row to the existing "update" array, following the same
				// precondition as the other add...ToSync helpers.
				JsonData jsn = new JsonData ();
				jsn ["tbl"] = Constant.tbl_player_daily_task;
				jsn ["data"] = pdt.ToString ();
				JsonData updateArr = sync ["update"];
				updateArr.Add (jsn);
		}
}
