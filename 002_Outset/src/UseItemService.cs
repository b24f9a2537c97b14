/*
 * Uses one or more items for a player. The id parameter is split into prop id to count pairs, and
 * the matching Props rows are loaded and checked. Openable package items are rolled into a list of
 * granted items, then grants and consumable deductions are applied through ServiceUtil. One reply
 * carrying ec, data and sync goes to DataManager.handleData. Every check runs in a first pass
 * before any addItem or minusConsume call, so a rejected request (ec 701, 702 or 705) returns
 * before anything is granted or deducted.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;

public class UseItemService
	{
		private static UseItemService _instance;

		public static UseItemService Instance
		{
			get
			{
				bool flag = UseItemService._instance == null;
				if (flag)
				{
					UseItemService._instance = new UseItemService();
				}
				return UseItemService._instance;
			}
		}

		public void useItem(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
		{
			JsonData jsonData = new JsonData();
			string text;
			requestParam.TryGetValue("id", out text);
			string text2;
			requestParam.TryGetValue("pid", out text2);
			// Both pid and id must be non-empty, else ec 10000.
			bool flag = string.IsNullOrEmpty(text2) || string.IsNullOrEmpty(text);
			if (flag)
			{
				jsonData["ec"] = 10000;
				DataManager.Instance.handleData(jsonData, true, false, succ, null);
			}
			else
			{
				// Keys are later matched against Props ids written as text, and values are parsed
				// as the use counts.
				Dictionary<string, string> dictionary = ToolUtil.SplitByEquals(text);
				int num = Convert.ToInt32(text2);
				T_Player infoWithCondition = DAO<T_Player>.GetInfoWithCondition("player", new object[]
				{
					"id",
					num
				});
				bool flag2 = infoWithCondition == null;
				if (flag2)
				{
					jsonData["ec"] = 2;
					DataManager.Instance.handleData(jsonData, true, false, succ, null);
				}
				else
				{
					bool flag3 = false;
					// The money row is found by the raw pid string and is handed to addItem and
					// getItemInfoSyncMap along with the player.
					T_PlayerMoney infoWithCondition2 = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", new object[]
					{
						"player_id",
						text2
					});
					string[] array = new string[dictionary.Keys.Count];
					dictionary.Keys.CopyTo(array, 0);
					// Only keys that parse as int enter the SQL, each rewritten from the parsed
					// int. For example, keys "501" and "abc" give "... where id in(501)".
					List<string> safeIds = new List<string>();
					foreach (string key in array)
					{
						int idValue;
						if (int.TryParse(key, out idValue))
						{
							safeIds.Add(idValue.ToString());
						}
					}
					string text3 = "select * from Props where id in(" + string.Join(",", safeIds.ToArray()) + ")";
					// A requested id with no returned row gets no check, no loot and no deduction.
					List<Props> infosWithSql = DAO<Props>.GetInfosWithSql(text3);
					List<int[]> list = new List<int[]>();
					bool flag4 = infosWithSql != null && infosWithSql.Count > 0;
					if (flag4)
					{
						foreach (Props props in infosWithSql)
						{
							bool flag5 = props == null;
							if (flag5)
							{
								jsonData["ec"] = 701;
								DataManager.Instance.handleData(jsonData, true, false, succ, null);
								return;
							}
							// checkHasEoughPropNum(player id, count, prop) must return true, else
							// the reply is ec 702.
							int num2 = int.Parse(dictionary[props.id.ToString()]);
							bool flag6 = !ServiceUtil.Instance.checkHasEoughPropNum(num, num2, props);
							if (flag6)
							{
								jsonData["ec"] = 702;
								DataManager.Instance.handleData(jsonData, true, false, succ, null);
								return;
							}
							int type = props.type;
							int sub_type = props.sub_type;
							// Loot comes only from type 3 props with sub_type 22 or 23. For
							// sub_type 23, the star total from computeStars must also reach
							// props.condition, else ec 705; for example, condition 30 with 28
							// stars rejects the request.
							bool flag7 = type == 3;
							if (flag7)
							{
								bool flag8 = sub_type == 22 || sub_type == 23;
								if (flag8)
								{
									bool flag9 = sub_type == 23;
									if (flag9)
									{
										int num3 = ServiceUtil.Instance.computeStars(num);
										bool flag10 = num3 < props.condition;
										if (flag10)
										{
											jsonData["ec"] = 705;
											DataManager.Instance.handleData(jsonData, true, false, succ, null);
											return;
										}
									}
									// Each LootItem draws its count from getRateInRange(min, max)
									// and is stored as the triple {item_id, count, item_rev_id}.
									List<int> itemListFromPropsItem = ServiceUtil.Instance.getItemListFromPropsItem(props, props.id, num2);
									List<LootItem> list2 = ServiceUtil.Instance.getpkgLootitem(itemListFromPropsItem);
									for (int i = 0; i < list2.Count; i++)
									{
										LootItem lootItem = list2[i];
										int rateInRange = ToolUtil.getRateInRange(lootItem.min, lootItem.max);
										int[] array2 = new int[]
										{
											lootItem.item_id,
											rateInRange,
											lootItem.item_rev_id
										};
										list.Add(array2);
									}
								}
							}
						}
					}
					jsonData["ec"] = 0;
					JsonData jsonData2 = new JsonData();
					JsonData jsonData3 = new JsonData();
					Dictionary<string, T_PlayerConsumable> dictionary2 = new Dictionary<string, T_PlayerConsumable>();
					Dictionary<string, T_PlayerMaterial> dictionary3 = new Dictionary<string, T_PlayerMaterial>();
					Dictionary<string, T_PlayerFragment> dictionary4 = new Dictionary<string, T_PlayerFragment>();
					Dictionary<string, T_PlayerWeapon> dictionary5 = new Dictionary<string, T_PlayerWeapon>();
					Dictionary<string, bool> dictionary6 = new Dictionary<string, bool>();
					Dictionary<string, T_PlayerSkill> dictionary7 = new Dictionary<string, T_PlayerSkill>();
					Dictionary<string, T_PlayerDecoration> dictionary8 = new Dictionary<string, T_PlayerDecoration>();
					Dictionary<string, T_PlayerLansq> dictionary9 = new Dictionary<string, T_PlayerLansq>();
					Dictionary<string, T_PlayerLansqForce> dictionary10 = new Dictionary<string, T_PlayerLansqForce>();
					// getItemInfoSyncMap builds the sync object from the same dictionaries addItem
					// fills, so every triple must go through addItem first.
					foreach (int[] array3 in list)
					{
						ServiceUtil.Instance.addItem(infoWithCondition, infoWithCondition2, dictionary2, dictionary3, dictionary4, dictionary5, array3, num, dictionary6, dictionary7, dictionary8, dictionary9, dictionary10);
					}
					jsonData3 = ServiceUtil.Instance.getItemInfoSyncMap(infoWithCondition, infoWithCondition2, dictionary2, dictionary3, dictionary4, dictionary5, dictionary7, dictionary8, dictionary9, dictionary10, dictionary6);
					List<T_PlayerAchivement> list3 = new List<T_PlayerAchivement>();
					// Achievements that updateItemRelatedAchive puts in list3, drawn from the
					// weapon, skill, decoration and lansq dictionaries, are appended to the same
					// sync object.
					ServiceUtil.Instance.updateItemRelatedAchive(dictionary5, dictionary7, dictionary8, dictionary9, num, list3);
					foreach (T_PlayerAchivement pinfo in list3)
					{
						ServiceUtil.Instance.addPlayerAchiveToSync(pinfo, jsonData3);
					}
					bool flag11 = infosWithSql != null && infosWithSql.Count > 0;
					if (flag11)
					{
						// Deduction runs after the grants. Every type 3 prop is deducted by its
						// requested count, including one that opened no package; props of other
						// types are checked but never deducted. A null result adds nothing to
						// sync.
						foreach (Props props2 in infosWithSql)
						{
							int num4 = int.Parse(dictionary[props2.id.ToString()]);
							int type2 = props2.type;
							bool flag12 = type2 == 3;
							if (flag12)
							{
								T_PlayerConsumable t_PlayerConsumable = ServiceUtil.Instance.minusConsume(num, num4, props2.id);
								bool flag13 = t_PlayerConsumable != null;
								if (flag13)
								{
									ServiceUtil.Instance.addMinusConsumeToSync(t_PlayerConsumable, jsonData3);
								}
							}
						}
					}
					// The data array lists each granted triple, in roll order, as {id, count,
					// rev}.
					JsonData jsonData4 = new JsonData();
					foreach (int[] array4 in list)
					{
						JsonData jsonData5 = new JsonData();
						jsonData5["id"] = array4[0];
						jsonData5["count"] = array4[1];
						jsonData5["rev"] = array4[2];
						jsonData4.Add(jsonData5);
					}
					jsonData["data"] = jsonData4;
					jsonData["sync"] = jsonData3;
					DataManager.Instance.handleData(jsonData, true, false, succ, null);
				}
			}
		}

		/// <summary>
		/// Adds up to six triples, one per item slot of the PurchaseItem, skipping slots whose id
		/// is 0 or less. Each count is the slot's count times num; for example, item1_num 5 with
		/// num 3 gives 15.
		/// </summary>
		private void setItemVal(List<int[]> itemList, PurchaseItem pinfo, int num)
		{
			bool flag = pinfo.item1_id > 0;
			if (flag)
			{
				int[] array = new int[]
				{
					pinfo.item1_id,
					pinfo.item1_num * num,
					pinfo.item1_rev_id
				};
				itemList.Add(array);
			}
			bool flag2 = pinfo.item2_id > 0;
			if (flag2)
			{
				int[] array2 = new int[]
				{
					pinfo.item2_id,
					pinfo.item2_num * num,
					pinfo.item2_rev_id
				};
				itemList.Add(array2);
			}
			bool flag3 = pinfo.item3_id > 0;
			if (flag3)
			{
				int[] array3 = new int[]
				{
					pinfo.item3_id,
					pinfo.item3_num * num,
					pinfo.item3_rev_id
				};
				itemList.Add(array3);
			}
			bool flag4 = pinfo.item4_id > 0;
			if (flag4)
			{
				int[] array4 = new int[]
				{
					pinfo.item4_id,
					pinfo.item4_num * num,
					pinfo.item4_rev_id
				};
				itemList.Add(array4);
			}
			bool flag5 = pinfo.item5_id > 0;
			if (flag5)
			{
				int[] array5 = new int[]
				{
					pinfo.item5_id,
					pinfo.item5_num * num,
					pinfo.item5_rev_id
				};
				itemList.Add(array5);
			}
			bool flag6 = pinfo.item6_id > 0;
			if (flag6)
			{
				int[] array6 = new int[]
				{
					pinfo.item6_id,
					pinfo.item6_num * num,
					pinfo.item6_rev_id
				};
				itemList.Add(array6);
			}
		}
	}
