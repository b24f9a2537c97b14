-- The static data store (DB/data_lock.db): one table per row class, named exactly as the class
-- (DAO<T>.GetById looks tables up by class name). Rows: what the game's jobs need, not a whole game.
-- The build turns this file into the SQLCipher store (Stores.targets).

CREATE TABLE "Achivement" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "type" INTEGER DEFAULT 0, "param1" INTEGER DEFAULT 0, "param2" INTEGER DEFAULT 0, "title" TEXT DEFAULT '', "unlock_id" INTEGER DEFAULT 0, "item1_id" INTEGER DEFAULT 0, "item1_num" INTEGER DEFAULT 0, "item1_rev_id" INTEGER DEFAULT 0, "item2_id" INTEGER DEFAULT 0, "item2_num" INTEGER DEFAULT 0, "item2_rev_id" INTEGER DEFAULT 0, "item3_id" INTEGER DEFAULT 0, "item3_num" INTEGER DEFAULT 0, "item3_rev_id" INTEGER DEFAULT 0);
CREATE TABLE "ActorLevel" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "lv" INTEGER DEFAULT 0, "ep" INTEGER DEFAULT 0, "atk" INTEGER DEFAULT 0, "hp" INTEGER DEFAULT 0, "def" INTEGER DEFAULT 0);
CREATE TABLE "ActorUpgrade" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "exp" INTEGER DEFAULT 0, "ep" INTEGER DEFAULT 0, "reward" INTEGER DEFAULT 0);
CREATE TABLE "Advertising" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "type" INTEGER DEFAULT 0, "trigger" REAL DEFAULT 0, "cd" REAL DEFAULT 0, "cd1" REAL DEFAULT 0, "viewnum" INTEGER DEFAULT 0, "gem" INTEGER DEFAULT 0, "gold" INTEGER DEFAULT 0, "random" REAL DEFAULT 0, "power" INTEGER DEFAULT 0, "admob_Andriod" TEXT DEFAULT '', "admob_IOS" TEXT DEFAULT '');
CREATE TABLE "Attribute" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "field" TEXT DEFAULT '', "color" INTEGER DEFAULT 0, "max_num" REAL DEFAULT 0, "units" TEXT DEFAULT '');
CREATE TABLE "BotAIConfig" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "fAvoidGrenadeReactionTime" REAL DEFAULT 0, "fAvoidGrenadeProbability" REAL DEFAULT 0, "fAvoidRocketReactionTime" REAL DEFAULT 0, "fAvoidRocketProbability" REAL DEFAULT 0, "fAvoidAimingReactionTime" REAL DEFAULT 0, "fAvoidAimingProbability" REAL DEFAULT 0, "fSeekEnemyTime" REAL DEFAULT 0, "fAvoidShootReactionTime" REAL DEFAULT 0, "fAvoidShootProbability" REAL DEFAULT 0, "fAimmingTime" REAL DEFAULT 0, "fPlayerStandMaxTime" REAL DEFAULT 0, "fPlayerCrouchMaxTime" REAL DEFAULT 0, "fCycleUseSkillInterval" REAL DEFAULT 0, "fFirstUseSkillInterval" REAL DEFAULT 0, "fCrouchTimeMin" REAL DEFAULT 0, "fCrouchTimeMax" REAL DEFAULT 0, "fShootingTime" REAL DEFAULT 0, "fThrowGrenadeInterval" REAL DEFAULT 0, "fLaunchRocketInterval" REAL DEFAULT 0, "fSeekAttackBunkerInterval" REAL DEFAULT 0, "fFireInterval" REAL DEFAULT 0, "fStopFireInterval" REAL DEFAULT 0, "fEntryBehavior" INTEGER DEFAULT 0, "fAttackPriority" INTEGER DEFAULT 0, "fAlwaysLookTarget" INTEGER DEFAULT 0, "fHandleEvent" TEXT DEFAULT '', "fRouteMode" INTEGER DEFAULT 0, "fRunSpeedUp" REAL DEFAULT 0, "fAfterArrival" TEXT DEFAULT '', "fGuardTime" REAL DEFAULT 0, "fRadomGuardTime" REAL DEFAULT 0, "fCanRetreat" INTEGER DEFAULT 0, "fExecutTime" REAL DEFAULT 0, "fCivilianType" INTEGER DEFAULT 0, "fAimingDelay" REAL DEFAULT 0, "fGuardDelay" REAL DEFAULT 0, "fOpenUmbrellaDelay" REAL DEFAULT 0, "fUmbrellaColor" INTEGER DEFAULT 0);
CREATE TABLE "BotBase" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "iLevel" INTEGER DEFAULT 0, "szPrefabPath" TEXT DEFAULT '', "iUnitType" INTEGER DEFAULT 0, "szDisplayName" TEXT DEFAULT '', "icon" TEXT DEFAULT '', "szTitle" TEXT DEFAULT '', "iAttrType" INTEGER DEFAULT 0, "iAIID" INTEGER DEFAULT 0, "fMoveSpeed" REAL DEFAULT 0, "iMainWeaponResId" INTEGER DEFAULT 0, "fHealthFactor" REAL DEFAULT 0, "fDamageFactor" REAL DEFAULT 0, "fHitRateFactor" REAL DEFAULT 0, "fSkillPowerFactor" REAL DEFAULT 0, "fRewardScoreFactor" REAL DEFAULT 0, "fRewardGoldFactor" REAL DEFAULT 0, "fRewardDiamondFactor" REAL DEFAULT 0, "iTag" INTEGER DEFAULT 0, "szRoute" TEXT DEFAULT '', "szActionAttackPos" TEXT DEFAULT '', "iIsShowCamera" INTEGER DEFAULT 0, "fShowCameraTime" REAL DEFAULT 0, "iPlaySpawnAnim" INTEGER DEFAULT 0, "fSpawnAnimDuration" REAL DEFAULT 0, "szIconID" TEXT DEFAULT '', "szHeadIconID" TEXT DEFAULT '', "iDropItemTableID" INTEGER DEFAULT 0, "fHateValue4Mercenary" REAL DEFAULT 0, "iSkillType" INTEGER DEFAULT 0, "iSkillID" INTEGER DEFAULT 0, "iSkillWeight" INTEGER DEFAULT 0, "iSkillType1" INTEGER DEFAULT 0, "iSkillID1" INTEGER DEFAULT 0, "iSkillWeight1" INTEGER DEFAULT 0, "iSkillType2" INTEGER DEFAULT 0, "iSkillID2" INTEGER DEFAULT 0, "iSkillWeight2" INTEGER DEFAULT 0, "iSkillType3" INTEGER DEFAULT 0, "iSkillID3" INTEGER DEFAULT 0, "iSkillWeight3" INTEGER DEFAULT 0, "iStrickType" INTEGER DEFAULT 0, "iStrickValue" INTEGER DEFAULT 0, "iStrickValueFactor" REAL DEFAULT 0, "iStrickDamageFactor" REAL DEFAULT 0, "iStrickDuration" REAL DEFAULT 0, "hit_score" INTEGER DEFAULT 0, "kill_score" INTEGER DEFAULT 0, "headshot_score" INTEGER DEFAULT 0, "execute_score" INTEGER DEFAULT 0, "break_score" INTEGER DEFAULT 0, "fMoveSpeed2" REAL DEFAULT 0, "Speed_HealthFactor" REAL DEFAULT 0, "pkg_id" INTEGER DEFAULT 0, "drop_rate" REAL DEFAULT 0, "pulse_off" INTEGER DEFAULT 0, "heatBeHit" REAL DEFAULT 0, "limbBeHit" REAL DEFAULT 0, "chestBeHit" REAL DEFAULT 0, "shieldBeHit" REAL DEFAULT 0, "stoic_value1" REAL DEFAULT 0, "stoic_value2" REAL DEFAULT 0, "stoic_hurt" REAL DEFAULT 0, "Color" INTEGER DEFAULT 0, "clothes" TEXT DEFAULT '', "number" INTEGER DEFAULT 0, "back" INTEGER DEFAULT 0, "head" INTEGER DEFAULT 0);
CREATE TABLE "BotProp" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "fBaseHP" REAL DEFAULT 0, "fGrowHP" REAL DEFAULT 0, "fBaseDamage" REAL DEFAULT 0, "fGrowDamage" REAL DEFAULT 0, "fBaseArmor" REAL DEFAULT 0, "fGrowArmor" REAL DEFAULT 0, "fBaseSkillDamage" REAL DEFAULT 0, "fGrowSkillDamage" REAL DEFAULT 0, "fHitPercent" REAL DEFAULT 0, "fDamagePercent" REAL DEFAULT 0, "fEnergyFactor" REAL DEFAULT 0);
CREATE TABLE "BotWeapon" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "type" INTEGER DEFAULT 0, "weaponid" INTEGER DEFAULT 0, "power" INTEGER DEFAULT 0);
CREATE TABLE "BunkerConfig" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "iPlayerBunkerHP" INTEGER DEFAULT 0, "iEnemyBunkerHP" INTEGER DEFAULT 0, "iBarrelHP" INTEGER DEFAULT 0, "iBarrelDemage" INTEGER DEFAULT 0);
CREATE TABLE "Chapter" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "name" TEXT DEFAULT '', "atm_gem_max1" INTEGER DEFAULT 0, "atm_gem_max2" INTEGER DEFAULT 0, "atm_gem_max3" INTEGER DEFAULT 0, "atm_gem_max4" INTEGER DEFAULT 0, "atm_gem_max5" INTEGER DEFAULT 0, "atm_gold_max" INTEGER DEFAULT 0);
CREATE TABLE "Clearing" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "K1" REAL DEFAULT 0, "K2" REAL DEFAULT 0, "K3" REAL DEFAULT 0);
CREATE TABLE "DailyTask" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "type" INTEGER DEFAULT 0, "progress_type" INTEGER DEFAULT 0, "param1" INTEGER DEFAULT 0, "param2" INTEGER DEFAULT 0, "icon" TEXT DEFAULT '', "item1_id" INTEGER DEFAULT 0, "item1_num" INTEGER DEFAULT 0, "item1_rev_id" INTEGER DEFAULT 0, "item2_id" INTEGER DEFAULT 0, "item2_num" INTEGER DEFAULT 0, "item2_rev_id" INTEGER DEFAULT 0, "item3_id" INTEGER DEFAULT 0, "item3_num" INTEGER DEFAULT 0, "item3_rev_id" INTEGER DEFAULT 0);
CREATE TABLE "EquipmentLevel" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "user_type" INTEGER DEFAULT 0, "type" INTEGER DEFAULT 0, "lv" INTEGER DEFAULT 0, "hp" INTEGER DEFAULT 0, "def" INTEGER DEFAULT 0, "crit" REAL DEFAULT 0, "reload_speed" REAL DEFAULT 0, "move_speed" REAL DEFAULT 0, "prop_cold" REAL DEFAULT 0, "prop_strength" INTEGER DEFAULT 0, "atk_interval" REAL DEFAULT 0, "hurt_avoid" INTEGER DEFAULT 0, "hit_ratio" REAL DEFAULT 0);
CREATE TABLE "EquipmentUpgrade" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "user_type" INTEGER DEFAULT 0, "type" INTEGER DEFAULT 0, "lv" INTEGER DEFAULT 0, "cost_gold" INTEGER DEFAULT 0, "cost_diamond" INTEGER DEFAULT 0, "mat_id_w" INTEGER DEFAULT 0, "need_w" INTEGER DEFAULT 0, "mat_id_g" INTEGER DEFAULT 0, "need_g" INTEGER DEFAULT 0, "mat_id_b" INTEGER DEFAULT 0, "need_b" INTEGER DEFAULT 0, "mat_id_p" INTEGER DEFAULT 0, "need_p" INTEGER DEFAULT 0, "mat_id_o" INTEGER DEFAULT 0, "need_o" INTEGER DEFAULT 0);
CREATE TABLE "GoldBuy" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "diamond" INTEGER DEFAULT 0, "gold" INTEGER DEFAULT 0);
CREATE TABLE "LeveLScore" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "iSoldierLevel" INTEGER DEFAULT 0, "fKilledScore" INTEGER DEFAULT 0, "fShootHeadScore" INTEGER DEFAULT 0, "fMultiKilledScore" INTEGER DEFAULT 0);
CREATE TABLE "LevelResult" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "level_id" INTEGER DEFAULT 0, "desc" TEXT DEFAULT '', "type" INTEGER DEFAULT 0, "param1" INTEGER DEFAULT 0, "param2" INTEGER DEFAULT 0, "score" INTEGER DEFAULT 0, "exp" INTEGER DEFAULT 0, "gold" INTEGER DEFAULT 0, "ctype" INTEGER DEFAULT 0, "task_phase" INTEGER DEFAULT 0, "desc_prompt" TEXT DEFAULT '');
CREATE TABLE "LootItem" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "pkg_id" INTEGER DEFAULT 0, "item_id" INTEGER DEFAULT 0, "item_rev_id" INTEGER DEFAULT 0, "min" INTEGER DEFAULT 0, "max" INTEGER DEFAULT 0, "mode" INTEGER DEFAULT 0, "chance" INTEGER DEFAULT 0);
CREATE TABLE "NewbieSignAward" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "item1_id" INTEGER DEFAULT 0, "item1_num" INTEGER DEFAULT 0, "item1_rev_id" INTEGER DEFAULT 0, "item2_id" INTEGER DEFAULT 0, "item2_num" INTEGER DEFAULT 0, "item2_rev_id" INTEGER DEFAULT 0, "item3_id" INTEGER DEFAULT 0, "item3_num" INTEGER DEFAULT 0, "item3_rev_id" INTEGER DEFAULT 0, "item4_id" INTEGER DEFAULT 0, "item4_num" INTEGER DEFAULT 0, "item4_rev_id" INTEGER DEFAULT 0, "item5_id" INTEGER DEFAULT 0, "item5_num" INTEGER DEFAULT 0, "item5_rev_id" INTEGER DEFAULT 0, "item6_id" INTEGER DEFAULT 0, "item6_num" INTEGER DEFAULT 0, "item6_rev_id" INTEGER DEFAULT 0);
CREATE TABLE "OnlineReward" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "onlinetime" INTEGER DEFAULT 0, "gold" INTEGER DEFAULT 0, "gem" INTEGER DEFAULT 0, "cd" INTEGER DEFAULT 0);
CREATE TABLE "PropLimit" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "chlg_limit" INTEGER DEFAULT 0, "pvp_limit" INTEGER DEFAULT 0, "pve_limit" INTEGER DEFAULT 0, "pve_h_limit" INTEGER DEFAULT 0, "pve_n_limit" INTEGER DEFAULT 0, "gve_limit" INTEGER DEFAULT 0, "gve_h_limit" INTEGER DEFAULT 0, "gve_n_limit" INTEGER DEFAULT 0, "gve_x_limit" INTEGER DEFAULT 0);
CREATE TABLE "Props" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "type" INTEGER DEFAULT 0, "sub_type" INTEGER DEFAULT 0, "color" INTEGER DEFAULT 0, "icon" TEXT DEFAULT '', "icon_special" TEXT DEFAULT '', "name" TEXT DEFAULT '', "desc" TEXT DEFAULT '', "tname" TEXT DEFAULT '', "stname" TEXT DEFAULT '', "price" INTEGER DEFAULT 0, "condition" INTEGER DEFAULT 0);
CREATE TABLE "PropsRev" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "star" INTEGER DEFAULT 0, "appraise" INTEGER DEFAULT 0, "level" INTEGER DEFAULT 0, "widget_level" INTEGER DEFAULT 0, "lease" INTEGER DEFAULT 0, "bIsDisableUpgrade" INTEGER DEFAULT 0, "bIsDisablePromote" INTEGER DEFAULT 0, "bIsDisableUpgradePart" INTEGER DEFAULT 0, "bIsDisableAsMaterial" INTEGER DEFAULT 0, "bIsDisableSell" INTEGER DEFAULT 0, "bIsDisableMaxAttrInShop" INTEGER DEFAULT 0);
CREATE TABLE "Pulse" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "value" INTEGER DEFAULT 0);
CREATE TABLE "PulseEffect" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "T1" REAL DEFAULT 0, "T2" REAL DEFAULT 0, "T3" REAL DEFAULT 0, "T4" REAL DEFAULT 0, "waggle_speed" REAL DEFAULT 0);
CREATE TABLE "PulseVary" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "value" INTEGER DEFAULT 0, "range" REAL DEFAULT 0);
CREATE TABLE "PurchaseItem" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "name" TEXT DEFAULT '', "desc" TEXT DEFAULT '', "effectdesc" TEXT DEFAULT '', "icon" TEXT DEFAULT '', "price" INTEGER DEFAULT 0, "price_type" INTEGER DEFAULT 0, "discount" REAL DEFAULT 0, "group_price" TEXT DEFAULT '', "limit" INTEGER DEFAULT 0, "start" INTEGER DEFAULT 0, "end" INTEGER DEFAULT 0, "order" INTEGER DEFAULT 0, "shop_type" INTEGER DEFAULT 0, "store_type" INTEGER DEFAULT 0, "unlock_type" INTEGER DEFAULT 0, "unlock_num" INTEGER DEFAULT 0, "item1_id" INTEGER DEFAULT 0, "item1_num" INTEGER DEFAULT 0, "item1_rev_id" INTEGER DEFAULT 0, "item2_id" INTEGER DEFAULT 0, "item2_num" INTEGER DEFAULT 0, "item2_rev_id" INTEGER DEFAULT 0, "item3_id" INTEGER DEFAULT 0, "item3_num" INTEGER DEFAULT 0, "item3_rev_id" INTEGER DEFAULT 0, "item4_id" INTEGER DEFAULT 0, "item4_num" INTEGER DEFAULT 0, "item4_rev_id" INTEGER DEFAULT 0, "item5_id" INTEGER DEFAULT 0, "item5_num" INTEGER DEFAULT 0, "item5_rev_id" INTEGER DEFAULT 0, "item6_id" INTEGER DEFAULT 0, "item6_num" INTEGER DEFAULT 0, "item6_rev_id" INTEGER DEFAULT 0);
CREATE TABLE "Recharge" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "type" INTEGER DEFAULT 0, "group" INTEGER DEFAULT 0, "google_play" TEXT DEFAULT '', "app_store" TEXT DEFAULT '', "price_cn" REAL DEFAULT 0, "price_us" REAL DEFAULT 0, "gold" INTEGER DEFAULT 0, "diamond" INTEGER DEFAULT 0, "promotion" INTEGER DEFAULT 0);
CREATE TABLE "RewardLevel" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "difficulty" REAL DEFAULT 0, "clearing" REAL DEFAULT 0, "levelcd" INTEGER DEFAULT 0);
CREATE TABLE "SignAccAward" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "days" INTEGER DEFAULT 0, "item1_id" INTEGER DEFAULT 0, "item1_num" INTEGER DEFAULT 0, "item1_rev_id" INTEGER DEFAULT 0, "item2_id" INTEGER DEFAULT 0, "item2_num" INTEGER DEFAULT 0, "item2_rev_id" INTEGER DEFAULT 0, "item3_id" INTEGER DEFAULT 0, "item3_num" INTEGER DEFAULT 0, "item3_rev_id" INTEGER DEFAULT 0, "item4_id" INTEGER DEFAULT 0, "item4_num" INTEGER DEFAULT 0, "item4_rev_id" INTEGER DEFAULT 0, "item5_id" INTEGER DEFAULT 0, "item5_num" INTEGER DEFAULT 0, "item5_rev_id" INTEGER DEFAULT 0, "item6_id" INTEGER DEFAULT 0, "item6_num" INTEGER DEFAULT 0, "item6_rev_id" INTEGER DEFAULT 0);
CREATE TABLE "SkillBase" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "type" INTEGER DEFAULT 0, "szPrefab" TEXT DEFAULT '', "szIconName" TEXT DEFAULT '', "iItemResId" INTEGER DEFAULT 0, "fInitCoolDown" REAL DEFAULT 0, "fCoolDown" REAL DEFAULT 0, "fDuration" REAL DEFAULT 0, "iPlayerBaseDamage" INTEGER DEFAULT 0, "fPlayerSkillFactor" REAL DEFAULT 0, "fPlayerSkillFactor2" REAL DEFAULT 0, "iLansquenetBaseDamage" INTEGER DEFAULT 0, "fLansquenetSkillFactor" REAL DEFAULT 0, "iEnemyBaseDamage" INTEGER DEFAULT 0, "fEnemySkillFactor" REAL DEFAULT 0, "fKillCommonSolider" REAL DEFAULT 0, "fKillEliteSolider" REAL DEFAULT 0, "fKillBossSolider" REAL DEFAULT 0, "iUnlimitedCase" INTEGER DEFAULT 0, "iCallUnitEventID" INTEGER DEFAULT 0, "fCallUnitEventDelayTime" REAL DEFAULT 0, "fSkillRange" REAL DEFAULT 0, "fSkillDamageRange" REAL DEFAULT 0, "fSkillDamageAngle" REAL DEFAULT 0, "fStayTime" REAL DEFAULT 0, "fTick" REAL DEFAULT 0, "multi_attack" INTEGER DEFAULT 0, "bulletId" INTEGER DEFAULT 0, "weaponId" INTEGER DEFAULT 0, "skill_attribute" INTEGER DEFAULT 0, "skill_attribute_factor" REAL DEFAULT 0, "effect" REAL DEFAULT 0);
CREATE TABLE "Stage" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "chapter_id" INTEGER DEFAULT 0, "no" INTEGER DEFAULT 0, "is_elite" INTEGER DEFAULT 0, "type" INTEGER DEFAULT 0, "name" TEXT DEFAULT '', "desc" TEXT DEFAULT '', "icon" TEXT DEFAULT '', "mode_enter" INTEGER DEFAULT 0, "mode_leave" INTEGER DEFAULT 0);
CREATE TABLE "StageLevel" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "level_id" INTEGER DEFAULT 0, "chapter_id" INTEGER DEFAULT 0, "stage_no" INTEGER DEFAULT 0, "is_elite" INTEGER DEFAULT 0, "level" INTEGER DEFAULT 0, "series_id" INTEGER DEFAULT 0, "scene_name" TEXT DEFAULT '', "req_stage_level_id" INTEGER DEFAULT 0, "req_lv" INTEGER DEFAULT 0, "req_star" INTEGER DEFAULT 0, "mode_lv" INTEGER DEFAULT 0, "lv_bunker" INTEGER DEFAULT 0, "ep" INTEGER DEFAULT 0, "power" INTEGER DEFAULT 0, "fire" REAL DEFAULT 0, "mode_enter" INTEGER DEFAULT 0, "mode_leave" INTEGER DEFAULT 0, "gold_base" INTEGER DEFAULT 0, "gold_base_mk" INTEGER DEFAULT 0, "gold_mk" INTEGER DEFAULT 0, "gold_hs" INTEGER DEFAULT 0, "gold_max" INTEGER DEFAULT 0, "score_base" INTEGER DEFAULT 0, "score_base_mk" INTEGER DEFAULT 0, "score_mk" INTEGER DEFAULT 0, "score_hs" INTEGER DEFAULT 0, "score_time" INTEGER DEFAULT 0, "time_min" INTEGER DEFAULT 0, "time_max" INTEGER DEFAULT 0, "times" INTEGER DEFAULT 0, "award1" TEXT DEFAULT '', "award2" TEXT DEFAULT '', "award3" TEXT DEFAULT '', "award4" TEXT DEFAULT '', "award5" TEXT DEFAULT '', "award6" TEXT DEFAULT '', "weight" INTEGER DEFAULT 0, "exp" INTEGER DEFAULT 0, "real_fov" REAL DEFAULT 0, "delay" REAL DEFAULT 0, "guardtime" REAL DEFAULT 0, "time_0" REAL DEFAULT 0, "time_1" REAL DEFAULT 0, "time_2" REAL DEFAULT 0, "time_3" REAL DEFAULT 0, "time_4" REAL DEFAULT 0, "time_5" REAL DEFAULT 0, "enemy_0" REAL DEFAULT 0, "enemy_1" REAL DEFAULT 0, "enemy_2" REAL DEFAULT 0, "enemy_3" REAL DEFAULT 0, "power_revise" REAL DEFAULT 0, "rewardlevel" INTEGER DEFAULT 0, "levellimit" INTEGER DEFAULT 0, "music" INTEGER DEFAULT 0, "atm_gem1" INTEGER DEFAULT 0, "atm_gem2" INTEGER DEFAULT 0, "atm_gem3" INTEGER DEFAULT 0, "atm_gem4" INTEGER DEFAULT 0, "atm_gem5" INTEGER DEFAULT 0, "atm_gold" INTEGER DEFAULT 0, "distance" REAL DEFAULT 0, "hitheadnum1" TEXT DEFAULT '', "hitheadnum2" TEXT DEFAULT '', "hitheadnum3" TEXT DEFAULT '', "discount1" REAL DEFAULT 0, "discount2" REAL DEFAULT 0, "discount3" REAL DEFAULT 0, "fGuardFac" REAL DEFAULT 0);
CREATE TABLE "StaticValue" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "value" REAL DEFAULT 0);
CREATE TABLE "VehicleBase" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "fBaseSpeed" REAL DEFAULT 0, "fGrowSpeed" REAL DEFAULT 0, "iBaseHP" INTEGER DEFAULT 0, "iGrowHP" INTEGER DEFAULT 0, "iBaseDamage" INTEGER DEFAULT 0, "iGrowDamage" INTEGER DEFAULT 0, "iBaseArmor" INTEGER DEFAULT 0, "iGrowArmor" INTEGER DEFAULT 0, "iHitRate" INTEGER DEFAULT 0);
CREATE TABLE "VehicleInfo" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "iLevel" INTEGER DEFAULT 0, "szPrefabPath" TEXT DEFAULT '', "iUnitType" INTEGER DEFAULT 0, "szDisplayName" TEXT DEFAULT '', "iAttrType" INTEGER DEFAULT 0, "fMoveSpeed" REAL DEFAULT 0, "iMainWeaponResId" INTEGER DEFAULT 0, "iSkillResId" INTEGER DEFAULT 0, "fHealthFactor" REAL DEFAULT 0, "fDamageFactor" REAL DEFAULT 0, "fHitRateFactor" REAL DEFAULT 0, "fRewardScoreFactor" REAL DEFAULT 0, "fRewardGoldFactor" REAL DEFAULT 0, "fRewardDiamondFactor" REAL DEFAULT 0, "iTag" INTEGER DEFAULT 0, "iIsShowCamera" INTEGER DEFAULT 0, "fShowCameraTime" REAL DEFAULT 0, "szShowCameraText" TEXT DEFAULT '', "iTeamNum" INTEGER DEFAULT 0, "iIsUseIncLevel" INTEGER DEFAULT 0, "iIncLevelDelta" INTEGER DEFAULT 0, "clothes" INTEGER DEFAULT 0, "speedUp" INTEGER DEFAULT 0);
CREATE TABLE "WeaponAppraise" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "appraise" TEXT DEFAULT '', "appraise_ratio" REAL DEFAULT 0, "hurt_factor" REAL DEFAULT 0, "fire_factor" REAL DEFAULT 0, "decrease_Maxstar" INTEGER DEFAULT 0);
CREATE TABLE "WeaponBulletInfo" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "accu_divisor" INTEGER DEFAULT 0, "accu_offset" REAL DEFAULT 0, "accu_max" REAL DEFAULT 0, "up_base" REAL DEFAULT 0, "up_modifier" REAL DEFAULT 0, "up_max" REAL DEFAULT 0, "lateral_base" REAL DEFAULT 0, "lateral_modifier" REAL DEFAULT 0, "lateral_max" REAL DEFAULT 0, "cross_delay" REAL DEFAULT 0, "camera_shake_factor" REAL DEFAULT 0, "fpunch_damping" REAL DEFAULT 0, "fpunch_spring_constant" REAL DEFAULT 0, "dir_change" INTEGER DEFAULT 0, "up_dirchange" INTEGER DEFAULT 0, "crosshair_shrink_speed" REAL DEFAULT 0, "ignore_gunshake" INTEGER DEFAULT 0, "range_atten_factor" REAL DEFAULT 0, "max_hurt_range" INTEGER DEFAULT 0, "min_hurt_range" INTEGER DEFAULT 0, "head_scale" REAL DEFAULT 0, "head_scale_crit" REAL DEFAULT 0, "chest_scale" REAL DEFAULT 0, "chest_scale_crit" REAL DEFAULT 0, "chrunk_scale" REAL DEFAULT 0, "chunk_scale_crit" REAL DEFAULT 0, "limb_scale" REAL DEFAULT 0, "limb_scale_crit" REAL DEFAULT 0, "shield_scale" REAL DEFAULT 0, "shield_scale_crit" REAL DEFAULT 0, "widget_scale" REAL DEFAULT 0, "widget_scale_crit" REAL DEFAULT 0, "fCrosshairResetTime" REAL DEFAULT 0, "energy_factor" REAL DEFAULT 0, "hit_delay" REAL DEFAULT 0);
CREATE TABLE "WeaponInfo" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "type" INTEGER DEFAULT 0, "type_desc" TEXT DEFAULT '', "prefab_name" TEXT DEFAULT '', "name" TEXT DEFAULT '', "desc" TEXT DEFAULT '', "status" INTEGER DEFAULT 0, "star_min" INTEGER DEFAULT 0, "star_max" INTEGER DEFAULT 0, "fire" INTEGER DEFAULT 0, "fire_ratio" REAL DEFAULT 0, "appraise" TEXT DEFAULT '', "buts_per_fire" INTEGER DEFAULT 0, "s_type" INTEGER DEFAULT 0, "gun_length" REAL DEFAULT 0, "gunbarrel_length" REAL DEFAULT 0, "gun_weight" REAL DEFAULT 0, "gunbarrel_caliber" REAL DEFAULT 0, "muzzle_velocity" REAL DEFAULT 0, "effective_range" REAL DEFAULT 0, "sights" REAL DEFAULT 0, "hurt" REAL DEFAULT 0, "hurt_growth" REAL DEFAULT 0, "part_hurt_growth" REAL DEFAULT 0, "crit" REAL DEFAULT 0, "crit_growth" REAL DEFAULT 0, "reload_time" REAL DEFAULT 0, "reload_growth" REAL DEFAULT 0, "accurate" REAL DEFAULT 0, "accurate_growth" REAL DEFAULT 0, "clip" REAL DEFAULT 0, "talclip_factor" REAL DEFAULT 0, "clip_growth" REAL DEFAULT 0, "fire_speed" REAL DEFAULT 0, "fire_speed_growth" REAL DEFAULT 0, "fire_range" REAL DEFAULT 0, "fire_range_growth" REAL DEFAULT 0, "penetrate" REAL DEFAULT 0, "penetrate_growth" REAL DEFAULT 0, "recoil" REAL DEFAULT 0, "recoil_growth" REAL DEFAULT 0, "cd_time" REAL DEFAULT 0, "camera_move_speed" REAL DEFAULT 0, "breath_time" REAL DEFAULT 0, "breath_cd" REAL DEFAULT 0, "realhurt" REAL DEFAULT 0, "skewing_y" REAL DEFAULT 0, "skewing_x" REAL DEFAULT 0, "skewing_k" REAL DEFAULT 0, "isbolt" INTEGER DEFAULT 0, "chapter_id" REAL DEFAULT 0, "colour" TEXT DEFAULT '', "chaptershow" TEXT DEFAULT '', "push" INTEGER DEFAULT 0, "firemax" INTEGER DEFAULT 0);
CREATE TABLE "WeaponPartInfo" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "name" TEXT DEFAULT '', "desc" TEXT DEFAULT '', "icon" TEXT DEFAULT '', "weapon_id" INTEGER DEFAULT 0, "type" INTEGER DEFAULT 0, "Level" INTEGER DEFAULT 0, "cost_type" INTEGER DEFAULT 0, "cost_gold" INTEGER DEFAULT 0, "cost_gem" INTEGER DEFAULT 0, "time" REAL DEFAULT 0, "fire_growth" INTEGER DEFAULT 0, "hurt_growth" REAL DEFAULT 0, "fire_speed_growth" REAL DEFAULT 0, "accurate_growth" REAL DEFAULT 0, "recoil_growth" REAL DEFAULT 0, "clip_growth" REAL DEFAULT 0, "reload_growth" REAL DEFAULT 0, "gun_length" REAL DEFAULT 0, "gunbarrel_length" REAL DEFAULT 0, "gun_weight" REAL DEFAULT 0, "gunbarrel_caliber" REAL DEFAULT 0, "muzzle_velocity" REAL DEFAULT 0, "effective_range" REAL DEFAULT 0, "sights" REAL DEFAULT 0);
CREATE TABLE "WeaponStar" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "weapon_lv_max" INTEGER DEFAULT 0, "lv_add_fire" INTEGER DEFAULT 0, "part_add_fire" INTEGER DEFAULT 0, "fire_factor" REAL DEFAULT 0, "hurt_factor" REAL DEFAULT 0, "part_factor" REAL DEFAULT 0, "exp" INTEGER DEFAULT 0, "star_exp" INTEGER DEFAULT 0, "promote_total_exp" INTEGER DEFAULT 0, "promote_exp" INTEGER DEFAULT 0);
CREATE TABLE "promotion" ("id" INTEGER DEFAULT 0 PRIMARY KEY, "discount" REAL DEFAULT 0, "istrigger" REAL DEFAULT 0, "CNY" INTEGER DEFAULT 0, "USD" REAL DEFAULT 0, "diamond" INTEGER DEFAULT 0, "gold" INTEGER DEFAULT 0, "weapon" INTEGER DEFAULT 0, "prop" INTEGER DEFAULT 0, "login" INTEGER DEFAULT 0, "pass" INTEGER DEFAULT 0, "failure" INTEGER DEFAULT 0, "exstore" TEXT DEFAULT '', "nomoney" REAL DEFAULT 0, "inlevel" TEXT DEFAULT '', "outlevel" TEXT DEFAULT '', "countdown" INTEGER DEFAULT 0, "triggercd" INTEGER DEFAULT 0, "initialprice" INTEGER DEFAULT 0, "name" TEXT DEFAULT '', "gem" INTEGER DEFAULT 0, "google_play" TEXT DEFAULT '', "app_store" TEXT DEFAULT '', "Initial" REAL DEFAULT 0, "level" INTEGER DEFAULT 0);

-- StaticValue ids are StaticType: 1 EnergyMax, 2 WeaponPowerGrow, 3 EnergyRecoveryTime (s), 4 EnegyVipMax, 5 FullEp (diamonds), 6 RepeatPassLevelAwardRate, 7 BountyModeEnergy, 8 DaliTaskMode, 9 DefualtSensitivity, 10 BaseAmplitudePower, 23 RewardMode, 24 BlackList (stage levels), 25 GoldAccelerate, 26 EnegyAccelerate
INSERT INTO "StaticValue" ("id","value") VALUES
(1,30),
(2,50),
(3,300),
(4,50),
(5,30),
(6,0.3),
(7,5),
(8,100105),
(9,0.75),
(10,1),
(23,100103),
(24,100102),
(25,0.2),
(26,0.2);
INSERT INTO "ActorLevel" ("id","lv","ep","atk","hp","def") VALUES
(1,1,30,10,120,5),
(2,2,30,20,140,10),
(3,3,30,30,160,15),
(4,4,30,40,180,20),
(5,5,30,50,200,25),
(6,6,30,60,220,30),
(7,7,30,70,240,35),
(8,8,30,80,260,40),
(9,9,30,90,280,45),
(10,10,30,100,300,50);
INSERT INTO "ActorUpgrade" ("id","exp","ep","reward") VALUES
(1,100,30,5),
(2,200,30,5),
(3,300,30,5),
(4,400,30,5),
(5,500,30,5),
(6,600,30,5),
(7,700,30,5),
(8,800,30,5),
(9,900,30,5),
(10,1000,30,5);
INSERT INTO "Chapter" ("id","name","atm_gem_max1","atm_gem_max2","atm_gem_max3","atm_gem_max4","atm_gem_max5","atm_gold_max") VALUES
(1,'chapter1',10,20,30,40,50,500),
(2,'chapter2',20,40,60,80,100,1000),
(3,'chapter3',30,60,90,120,150,1500);
-- Stage level ids: 100000 + chapter*100 + no (normal; 100001 is the tutorial), 2xxxxx blacklist, 3xxxxx reward, 4xxxxx target range; the story's queries take level 1 and is_elite 0, so blacklist and target range rows are level 0 and the bounty row is_elite 1 (as the reward stage queries take it). Chapters 2 and 3 open when the blacklist stage their first stage requires is won.
INSERT INTO "StageLevel" ("id","level_id","chapter_id","stage_no","is_elite","level","series_id","scene_name","req_stage_level_id","req_lv","ep","power","fire","gold_base","gold_max","score_base","time_max","times","award1","award2","award3","award4","award5","award6","exp","rewardlevel","levellimit","music","atm_gem1","atm_gem2","atm_gem3","atm_gem4","atm_gem5","atm_gold","distance","hitheadnum1","hitheadnum2","hitheadnum3","lv_bunker","real_fov") VALUES
(100001,100001,0,0,0,1,1001,'Level_1',0,1,0,0,0,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(100101,100101,1,1,0,1,1011,'Level_1',0,1,1,10,10,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(100102,100102,1,2,0,1,1011,'Level_1',100101,1,1,15,15,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(100103,100103,1,3,0,1,1011,'Level_1',100102,1,1,20,20,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(100104,100104,1,4,0,1,1011,'Level_1',100103,1,1,25,25,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(100105,100105,1,5,0,1,1011,'Level_1',100104,1,1,30,30,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(100106,100106,1,6,0,1,1011,'Level_1',100105,1,1,35,35,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(100107,100107,1,7,0,1,1011,'Level_1',100106,1,1,40,40,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(100201,100201,2,1,0,1,1021,'Level_1',200102,1,1,40,40,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(100202,100202,2,2,0,1,1021,'Level_1',100201,1,1,45,45,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(100203,100203,2,3,0,1,1021,'Level_1',100202,1,1,50,50,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(100301,100301,3,1,0,1,1031,'Level_1',200201,1,1,60,60,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200101,200101,1,1,0,0,2011,'Level_2',100102,1,2,20,20,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200102,200102,1,2,0,0,2011,'Level_2',200101,1,2,25,25,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200103,200103,1,3,0,0,2011,'Level_2',200102,1,2,30,30,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200104,200104,1,4,0,0,2011,'Level_2',200103,1,2,35,35,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200105,200105,1,5,0,0,2011,'Level_2',200104,1,2,40,40,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200201,200201,2,1,0,0,2021,'Level_2',100202,1,2,45,45,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200202,200202,2,2,0,0,2021,'Level_2',200201,1,2,50,50,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200203,200203,2,3,0,0,2021,'Level_2',200202,1,2,55,55,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200204,200204,2,4,0,0,2021,'Level_2',200203,1,2,60,60,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200205,200205,2,5,0,0,2021,'Level_2',200204,1,2,65,65,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200301,200301,3,1,0,0,2031,'Level_2',100301,1,2,65,65,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200302,200302,3,2,0,0,2031,'Level_2',200301,1,2,70,70,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200303,200303,3,3,0,0,2031,'Level_2',200302,1,2,75,75,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200304,200304,3,4,0,0,2031,'Level_2',200303,1,2,80,80,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(200305,200305,3,5,0,0,2031,'Level_2',200304,1,2,85,85,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50),
(300101,300101,1,1,1,1,3011,'Level_3',100103,1,1,20,20,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'1','2','3',1,50);
-- the target range stage also holds its discount offer: headshot bands and the price in tenths for each
INSERT INTO "StageLevel" ("id","level_id","chapter_id","stage_no","is_elite","level","series_id","scene_name","req_stage_level_id","req_lv","ep","power","fire","gold_base","gold_max","score_base","time_max","times","award1","award2","award3","award4","award5","award6","exp","rewardlevel","levellimit","music","atm_gem1","atm_gem2","atm_gem3","atm_gem4","atm_gem5","atm_gold","distance","hitheadnum1","hitheadnum2","hitheadnum3","lv_bunker","real_fov","discount1","discount2","discount3") VALUES
(400101,400101,1,1,0,0,4011,'Level_4',100101,1,1,10,10,100,1000,100,300,100,'3201;0.5;1','1201;0.3;2','0','0','0','0',20,1,0,1,1,2,3,4,5,50,100,'0_1','1_3','3',1,50,9,8,7);
-- the bots' hit rate (GlobalHitRateManager, from the stage's curve): a flat 50% in every stage, with no guard time
UPDATE "StageLevel" SET "time_3" = 0.5;
INSERT INTO "Stage" ("id","chapter_id","no","is_elite","type","name","desc","icon") VALUES
(100001,0,0,0,1,'stage100001','stage100001_desc','stage_icon'),
(100101,1,1,0,1,'stage100101','stage100101_desc','stage_icon'),
(100102,1,2,0,1,'stage100102','stage100102_desc','stage_icon'),
(100103,1,3,0,1,'stage100103','stage100103_desc','stage_icon'),
(100104,1,4,0,1,'stage100104','stage100104_desc','stage_icon'),
(100105,1,5,0,1,'stage100105','stage100105_desc','stage_icon'),
(100106,1,6,0,1,'stage100106','stage100106_desc','stage_icon'),
(100107,1,7,0,1,'stage100107','stage100107_desc','stage_icon'),
(100201,2,1,0,1,'stage100201','stage100201_desc','stage_icon'),
(100202,2,2,0,1,'stage100202','stage100202_desc','stage_icon'),
(100203,2,3,0,1,'stage100203','stage100203_desc','stage_icon'),
(100301,3,1,0,1,'stage100301','stage100301_desc','stage_icon'),
(200101,1,1,0,2,'stage200101','stage200101_desc','stage_icon'),
(200102,1,2,0,2,'stage200102','stage200102_desc','stage_icon'),
(200103,1,3,0,2,'stage200103','stage200103_desc','stage_icon'),
(200104,1,4,0,2,'stage200104','stage200104_desc','stage_icon'),
(200105,1,5,0,2,'stage200105','stage200105_desc','stage_icon'),
(200201,2,1,0,2,'stage200201','stage200201_desc','stage_icon'),
(200202,2,2,0,2,'stage200202','stage200202_desc','stage_icon'),
(200203,2,3,0,2,'stage200203','stage200203_desc','stage_icon'),
(200204,2,4,0,2,'stage200204','stage200204_desc','stage_icon'),
(200205,2,5,0,2,'stage200205','stage200205_desc','stage_icon'),
(200301,3,1,0,2,'stage200301','stage200301_desc','stage_icon'),
(200302,3,2,0,2,'stage200302','stage200302_desc','stage_icon'),
(200303,3,3,0,2,'stage200303','stage200303_desc','stage_icon'),
(200304,3,4,0,2,'stage200304','stage200304_desc','stage_icon'),
(200305,3,5,0,2,'stage200305','stage200305_desc','stage_icon'),
(300101,1,1,0,3,'stage300101','stage300101_desc','stage_icon'),
(400101,1,1,0,4,'stage400101','stage400101_desc','stage_icon');
INSERT INTO "RewardLevel" ("id","difficulty","clearing","levelcd") VALUES
(1,1.2,0.1,600),
(2,1.4,0.2,600),
(3,1.6,0.30000000000000004,600),
(4,1.8,0.4,600),
(5,2.0,0.5,600);
INSERT INTO "LevelResult" ("id","level_id","desc","type","param1","param2","score","exp","gold","ctype","task_phase","desc_prompt") VALUES
(1,100001,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(2,100001,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(3,100001,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(11,100101,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(12,100101,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(13,100101,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(21,100102,'task1',13,5,1,100,10,50,1,0,'task_prompt1'),
(22,100102,'task2',2,120,0,100,10,50,0,0,'task_prompt2'),
(23,100102,'task3',17,1,1,100,10,50,2,0,'task_prompt3'),
(31,100103,'task1',13,0,1,100,10,50,0,1,'task_prompt1'),
(32,100103,'task2',21,10,0,100,10,50,2,2,'task_prompt2'),
(33,100103,'task3',1,1,1,100,10,50,1,2,'task_prompt3'),
(41,100104,'task1',13,5,1,100,10,50,1,0,'task_prompt1'),
(42,100104,'task2',30,5,1,100,10,50,2,0,'task_prompt2'),
(43,100104,'task3',27,6,1,100,10,50,2,0,'task_prompt3'),
(51,100105,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(52,100105,'task2',4,2,0,100,10,50,0,0,'task_prompt2'),
(53,100105,'task3',32,0,1,100,10,50,0,0,'task_prompt3'),
(54,100105,'task4',28,1,0,100,10,50,0,0,'task_prompt4'),
(55,100105,'task5',3,2,0,100,10,50,0,0,'task_prompt5'),
(56,100105,'task6',29,1,0,100,10,50,0,0,'task_prompt6'),
(1061,100106,'task1',13,5,1,100,10,50,1,0,'task_prompt1'),
(1062,100106,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(1071,100107,'task1',31,0,0,100,10,50,1,0,'task_prompt1'),
(1072,100107,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(61,100201,'task1',5,1,0,100,10,50,1,0,'task_prompt1'),
(62,100201,'task2',6,1,0,100,10,50,0,0,'task_prompt2'),
(63,100201,'task3',17,1,1,100,10,50,2,0,'task_prompt3'),
(71,100202,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(72,100202,'task2',20,1,0,100,10,50,0,0,'task_prompt2'),
(73,100202,'task3',17,1,1,100,10,50,2,0,'task_prompt3'),
(74,100203,'task1',15,1,0,100,10,50,1,0,'task_prompt1'),
(75,100203,'task2',14,1,0,100,10,50,2,0,'task_prompt2'),
(76,100203,'task3',16,1,0,100,10,50,0,0,'task_prompt3'),
(77,100202,'task4',7,1,0,100,10,50,0,0,'task_prompt1'),
(78,100202,'task5',8,1,0,100,10,50,0,0,'task_prompt2'),
(81,100301,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(82,100301,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(83,100301,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(91,200101,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(92,200101,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(93,200101,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(101,200102,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(102,200102,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(103,200102,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(2131,200103,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(2132,200103,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(2133,200103,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(2141,200104,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(2142,200104,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(2143,200104,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(2151,200105,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(2152,200105,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(2153,200105,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(111,200201,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(112,200201,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(113,200201,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(2221,200202,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(2222,200202,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(2223,200202,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(2231,200203,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(2232,200203,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(2233,200203,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(2241,200204,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(2242,200204,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(2243,200204,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(2251,200205,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(2252,200205,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(2253,200205,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(141,200301,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(142,200301,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(143,200301,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(2321,200302,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(2322,200302,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(2323,200302,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(2331,200303,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(2332,200303,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(2333,200303,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(2341,200304,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(2342,200304,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(2343,200304,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(2351,200305,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(2352,200305,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(2353,200305,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(121,300101,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(122,300101,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(123,300101,'task3',3,1,3,100,10,50,0,0,'task_prompt3'),
(131,400101,'task1',1,1,1,100,10,50,1,0,'task_prompt1'),
(132,400101,'task2',17,1,1,100,10,50,2,0,'task_prompt2'),
(133,400101,'task3',3,1,3,100,10,50,0,0,'task_prompt3');
-- skill items are held like weapons (WeaponSkillData) and have a WeaponInfo row too
INSERT INTO "WeaponInfo" ("id","type","type_desc","prefab_name","name","desc","status","star_min","star_max","fire","fire_ratio","appraise","s_type","buts_per_fire","gun_length","gunbarrel_length","gun_weight","gunbarrel_caliber","muzzle_velocity","effective_range","sights","hurt","hurt_growth","part_hurt_growth","crit","crit_growth","reload_time","reload_growth","accurate","accurate_growth","clip","clip_growth","fire_speed","fire_speed_growth","fire_range","fire_range_growth","penetrate","recoil","recoil_growth","cd_time","camera_move_speed","breath_time","breath_cd","realhurt","isbolt","chapter_id","colour","chaptershow","firemax","skewing_y","skewing_x","skewing_k") VALUES
(101031,2,'0','Weapon_101031','weapon101031','weapon101031_desc',1,1,5,10,1,'C',1,1,1.2,0.6,4.5,7.62,800,600,4,60,5,2,0.1,0.01,2.5,-0.1,0.8,0.02,5,1,1,0.05,300,10,1,1,-0.05,1,1,5,3,60,0,1,'white','1',50,0,0,0),
(101021,0,'0','Weapon_101021','weapon101021','weapon101021_desc',1,1,5,12,1,'C',1,1,1.2,0.6,4.5,7.62,800,600,4,62,5,2,0.1,0.01,2.5,-0.1,0.8,0.02,5,1,1,0.05,300,10,1,1,-0.05,1,1,5,3,62,0,1,'white','1',60,0,0,0),
(102022,1,'0','Weapon_102022','weapon102022','weapon102022_desc',1,1,5,15,1,'C',1,1,1.2,0.6,4.5,7.62,800,600,4,65,5,2,0.1,0.01,2.5,-0.1,0.8,0.02,5,1,1,0.05,300,10,1,1,-0.05,1,1,5,3,65,1,1,'white','1',75,0.05,1,0.1),
(103011,1,'0','Weapon_103011','weapon103011','weapon103011_desc',1,1,5,30,1,'C',3,1,1.2,0.6,4.5,7.62,800,600,4,80,5,2,0.1,0.01,2.5,-0.1,0.8,0.02,5,1,1,0.05,300,10,1,1,-0.05,1,1,5,3,80,1,1,'white','1',150,0.05,1,0.1),
(102322,1,'0','Weapon_102322','weapon102322','weapon102322_desc',1,1,5,35,1,'C',1,1,1.2,0.6,4.5,7.62,800,600,4,85,5,2,0.1,0.01,2.5,-0.1,0.8,0.02,5,1,1,0.05,300,10,1,1,-0.05,1,1,5,3,85,1,2,'white','1',175,0.05,1,0.1),
(5101,0,'1','Weapon_5101','skill5101','skill5101_desc',1,1,5,5,1,'C',1,1,1.2,0.6,4.5,7.62,800,600,4,55,5,2,0.1,0.01,2.5,-0.1,0.8,0.02,5,1,1,0.05,300,10,1,1,-0.05,1,1,5,3,55,0,1,'white','1',25,0,0,0);
INSERT INTO "WeaponStar" ("id","weapon_lv_max","lv_add_fire","part_add_fire","fire_factor","hurt_factor","part_factor","exp","star_exp","promote_total_exp","promote_exp") VALUES
(1,10,2,1,1.1,1.1,1,100,50,200,20),
(2,20,2,1,1.2,1.2,1,200,100,400,40),
(3,30,2,1,1.3,1.3,1,300,150,600,60),
(4,40,2,1,1.4,1.4,1,400,200,800,80),
(5,50,2,1,1.5,1.5,1,500,250,1000,100);
INSERT INTO "WeaponAppraise" ("id","appraise","appraise_ratio","hurt_factor","fire_factor","decrease_Maxstar") VALUES
(1,'C',1,1,1,0),
(2,'B',1.1,1.1,1.1,0),
(3,'A',1.2,1.2,1.2,0),
(4,'S',1.3,1.3,1.3,0);
-- parts 1..6 (6 = the part the widgets array ends with) at levels 1..5: id = weapon*100 + part*10 + level
INSERT INTO "WeaponPartInfo" ("id","name","desc","icon","weapon_id","type","Level","cost_type","cost_gold","cost_gem","time","fire_growth","hurt_growth") VALUES
(10103111,'part1','part1_desc','part_icon1',101031,1,1,1,100,5,0,1,0.5),
(10103112,'part1','part1_desc','part_icon1',101031,1,2,1,200,10,0,2,1.0),
(10103113,'part1','part1_desc','part_icon1',101031,1,3,1,300,15,180,3,1.5),
(10103114,'part1','part1_desc','part_icon1',101031,1,4,1,400,20,240,4,2.0),
(10103115,'part1','part1_desc','part_icon1',101031,1,5,1,500,25,300,5,2.5),
(10103121,'part2','part2_desc','part_icon2',101031,2,1,1,100,5,0,1,0.5),
(10103122,'part2','part2_desc','part_icon2',101031,2,2,1,200,10,0,2,1.0),
(10103123,'part2','part2_desc','part_icon2',101031,2,3,1,300,15,180,3,1.5),
(10103124,'part2','part2_desc','part_icon2',101031,2,4,1,400,20,240,4,2.0),
(10103125,'part2','part2_desc','part_icon2',101031,2,5,1,500,25,300,5,2.5),
(10103131,'part3','part3_desc','part_icon3',101031,3,1,1,100,5,0,1,0.5),
(10103132,'part3','part3_desc','part_icon3',101031,3,2,1,200,10,0,2,1.0),
(10103133,'part3','part3_desc','part_icon3',101031,3,3,1,300,15,180,3,1.5),
(10103134,'part3','part3_desc','part_icon3',101031,3,4,1,400,20,240,4,2.0),
(10103135,'part3','part3_desc','part_icon3',101031,3,5,1,500,25,300,5,2.5),
(10103141,'part4','part4_desc','part_icon4',101031,4,1,1,100,5,0,1,0.5),
(10103142,'part4','part4_desc','part_icon4',101031,4,2,1,200,10,0,2,1.0),
(10103143,'part4','part4_desc','part_icon4',101031,4,3,1,300,15,180,3,1.5),
(10103144,'part4','part4_desc','part_icon4',101031,4,4,1,400,20,240,4,2.0),
(10103145,'part4','part4_desc','part_icon4',101031,4,5,1,500,25,300,5,2.5),
(10103151,'part5','part5_desc','part_icon5',101031,5,1,1,100,5,0,1,0.5),
(10103152,'part5','part5_desc','part_icon5',101031,5,2,1,200,10,0,2,1.0),
(10103153,'part5','part5_desc','part_icon5',101031,5,3,1,300,15,180,3,1.5),
(10103154,'part5','part5_desc','part_icon5',101031,5,4,1,400,20,240,4,2.0),
(10103155,'part5','part5_desc','part_icon5',101031,5,5,1,500,25,300,5,2.5),
(10103161,'part6','part6_desc','part_icon6',101031,6,1,1,100,5,0,1,0.5),
(10103162,'part6','part6_desc','part_icon6',101031,6,2,1,200,10,0,2,1.0),
(10103163,'part6','part6_desc','part_icon6',101031,6,3,1,300,15,180,3,1.5),
(10103164,'part6','part6_desc','part_icon6',101031,6,4,1,400,20,240,4,2.0),
(10103165,'part6','part6_desc','part_icon6',101031,6,5,1,500,25,300,5,2.5),
(10102111,'part1','part1_desc','part_icon1',101021,1,1,1,100,5,0,1,0.5),
(10102112,'part1','part1_desc','part_icon1',101021,1,2,1,200,10,0,2,1.0),
(10102113,'part1','part1_desc','part_icon1',101021,1,3,1,300,15,180,3,1.5),
(10102114,'part1','part1_desc','part_icon1',101021,1,4,1,400,20,240,4,2.0),
(10102115,'part1','part1_desc','part_icon1',101021,1,5,1,500,25,300,5,2.5),
(10102121,'part2','part2_desc','part_icon2',101021,2,1,1,100,5,0,1,0.5),
(10102122,'part2','part2_desc','part_icon2',101021,2,2,1,200,10,0,2,1.0),
(10102123,'part2','part2_desc','part_icon2',101021,2,3,1,300,15,180,3,1.5),
(10102124,'part2','part2_desc','part_icon2',101021,2,4,1,400,20,240,4,2.0),
(10102125,'part2','part2_desc','part_icon2',101021,2,5,1,500,25,300,5,2.5),
(10102131,'part3','part3_desc','part_icon3',101021,3,1,1,100,5,0,1,0.5),
(10102132,'part3','part3_desc','part_icon3',101021,3,2,1,200,10,0,2,1.0),
(10102133,'part3','part3_desc','part_icon3',101021,3,3,1,300,15,180,3,1.5),
(10102134,'part3','part3_desc','part_icon3',101021,3,4,1,400,20,240,4,2.0),
(10102135,'part3','part3_desc','part_icon3',101021,3,5,1,500,25,300,5,2.5),
(10102141,'part4','part4_desc','part_icon4',101021,4,1,1,100,5,0,1,0.5),
(10102142,'part4','part4_desc','part_icon4',101021,4,2,1,200,10,0,2,1.0),
(10102143,'part4','part4_desc','part_icon4',101021,4,3,1,300,15,180,3,1.5),
(10102144,'part4','part4_desc','part_icon4',101021,4,4,1,400,20,240,4,2.0),
(10102145,'part4','part4_desc','part_icon4',101021,4,5,1,500,25,300,5,2.5),
(10102151,'part5','part5_desc','part_icon5',101021,5,1,1,100,5,0,1,0.5),
(10102152,'part5','part5_desc','part_icon5',101021,5,2,1,200,10,0,2,1.0),
(10102153,'part5','part5_desc','part_icon5',101021,5,3,1,300,15,180,3,1.5),
(10102154,'part5','part5_desc','part_icon5',101021,5,4,1,400,20,240,4,2.0),
(10102155,'part5','part5_desc','part_icon5',101021,5,5,1,500,25,300,5,2.5),
(10102161,'part6','part6_desc','part_icon6',101021,6,1,1,100,5,0,1,0.5),
(10102162,'part6','part6_desc','part_icon6',101021,6,2,1,200,10,0,2,1.0),
(10102163,'part6','part6_desc','part_icon6',101021,6,3,1,300,15,180,3,1.5),
(10102164,'part6','part6_desc','part_icon6',101021,6,4,1,400,20,240,4,2.0),
(10102165,'part6','part6_desc','part_icon6',101021,6,5,1,500,25,300,5,2.5),
(10202211,'part1','part1_desc','part_icon1',102022,1,1,1,100,5,0,1,0.5),
(10202212,'part1','part1_desc','part_icon1',102022,1,2,1,200,10,0,2,1.0),
(10202213,'part1','part1_desc','part_icon1',102022,1,3,1,300,15,180,3,1.5),
(10202214,'part1','part1_desc','part_icon1',102022,1,4,1,400,20,240,4,2.0),
(10202215,'part1','part1_desc','part_icon1',102022,1,5,1,500,25,300,5,2.5),
(10202221,'part2','part2_desc','part_icon2',102022,2,1,1,100,5,0,1,0.5),
(10202222,'part2','part2_desc','part_icon2',102022,2,2,1,200,10,0,2,1.0),
(10202223,'part2','part2_desc','part_icon2',102022,2,3,1,300,15,180,3,1.5),
(10202224,'part2','part2_desc','part_icon2',102022,2,4,1,400,20,240,4,2.0),
(10202225,'part2','part2_desc','part_icon2',102022,2,5,1,500,25,300,5,2.5),
(10202231,'part3','part3_desc','part_icon3',102022,3,1,1,100,5,0,1,0.5),
(10202232,'part3','part3_desc','part_icon3',102022,3,2,1,200,10,0,2,1.0),
(10202233,'part3','part3_desc','part_icon3',102022,3,3,1,300,15,180,3,1.5),
(10202234,'part3','part3_desc','part_icon3',102022,3,4,1,400,20,240,4,2.0),
(10202235,'part3','part3_desc','part_icon3',102022,3,5,1,500,25,300,5,2.5),
(10202241,'part4','part4_desc','part_icon4',102022,4,1,1,100,5,0,1,0.5),
(10202242,'part4','part4_desc','part_icon4',102022,4,2,1,200,10,0,2,1.0),
(10202243,'part4','part4_desc','part_icon4',102022,4,3,1,300,15,180,3,1.5),
(10202244,'part4','part4_desc','part_icon4',102022,4,4,1,400,20,240,4,2.0),
(10202245,'part4','part4_desc','part_icon4',102022,4,5,1,500,25,300,5,2.5),
(10202251,'part5','part5_desc','part_icon5',102022,5,1,1,100,5,0,1,0.5),
(10202252,'part5','part5_desc','part_icon5',102022,5,2,1,200,10,0,2,1.0),
(10202253,'part5','part5_desc','part_icon5',102022,5,3,1,300,15,180,3,1.5),
(10202254,'part5','part5_desc','part_icon5',102022,5,4,1,400,20,240,4,2.0),
(10202255,'part5','part5_desc','part_icon5',102022,5,5,1,500,25,300,5,2.5),
(10202261,'part6','part6_desc','part_icon6',102022,6,1,1,100,5,0,1,0.5),
(10202262,'part6','part6_desc','part_icon6',102022,6,2,1,200,10,0,2,1.0),
(10202263,'part6','part6_desc','part_icon6',102022,6,3,1,300,15,180,3,1.5),
(10202264,'part6','part6_desc','part_icon6',102022,6,4,1,400,20,240,4,2.0),
(10202265,'part6','part6_desc','part_icon6',102022,6,5,1,500,25,300,5,2.5),
(10301111,'part1','part1_desc','part_icon1',103011,1,1,1,100,5,0,1,0.5),
(10301112,'part1','part1_desc','part_icon1',103011,1,2,1,200,10,0,2,1.0),
(10301113,'part1','part1_desc','part_icon1',103011,1,3,1,300,15,180,3,1.5),
(10301114,'part1','part1_desc','part_icon1',103011,1,4,1,400,20,240,4,2.0),
(10301115,'part1','part1_desc','part_icon1',103011,1,5,1,500,25,300,5,2.5),
(10301121,'part2','part2_desc','part_icon2',103011,2,1,1,100,5,0,1,0.5),
(10301122,'part2','part2_desc','part_icon2',103011,2,2,1,200,10,0,2,1.0),
(10301123,'part2','part2_desc','part_icon2',103011,2,3,1,300,15,180,3,1.5),
(10301124,'part2','part2_desc','part_icon2',103011,2,4,1,400,20,240,4,2.0),
(10301125,'part2','part2_desc','part_icon2',103011,2,5,1,500,25,300,5,2.5),
(10301131,'part3','part3_desc','part_icon3',103011,3,1,1,100,5,0,1,0.5),
(10301132,'part3','part3_desc','part_icon3',103011,3,2,1,200,10,0,2,1.0),
(10301133,'part3','part3_desc','part_icon3',103011,3,3,1,300,15,180,3,1.5),
(10301134,'part3','part3_desc','part_icon3',103011,3,4,1,400,20,240,4,2.0),
(10301135,'part3','part3_desc','part_icon3',103011,3,5,1,500,25,300,5,2.5),
(10301141,'part4','part4_desc','part_icon4',103011,4,1,1,100,5,0,1,0.5),
(10301142,'part4','part4_desc','part_icon4',103011,4,2,1,200,10,0,2,1.0),
(10301143,'part4','part4_desc','part_icon4',103011,4,3,1,300,15,180,3,1.5),
(10301144,'part4','part4_desc','part_icon4',103011,4,4,1,400,20,240,4,2.0),
(10301145,'part4','part4_desc','part_icon4',103011,4,5,1,500,25,300,5,2.5),
(10301151,'part5','part5_desc','part_icon5',103011,5,1,1,100,5,0,1,0.5),
(10301152,'part5','part5_desc','part_icon5',103011,5,2,1,200,10,0,2,1.0),
(10301153,'part5','part5_desc','part_icon5',103011,5,3,1,300,15,180,3,1.5),
(10301154,'part5','part5_desc','part_icon5',103011,5,4,1,400,20,240,4,2.0),
(10301155,'part5','part5_desc','part_icon5',103011,5,5,1,500,25,300,5,2.5),
(10301161,'part6','part6_desc','part_icon6',103011,6,1,1,100,5,0,1,0.5),
(10301162,'part6','part6_desc','part_icon6',103011,6,2,1,200,10,0,2,1.0),
(10301163,'part6','part6_desc','part_icon6',103011,6,3,1,300,15,180,3,1.5),
(10301164,'part6','part6_desc','part_icon6',103011,6,4,1,400,20,240,4,2.0),
(10301165,'part6','part6_desc','part_icon6',103011,6,5,1,500,25,300,5,2.5),
(10232211,'part1','part1_desc','part_icon1',102322,1,1,1,100,5,0,1,0.5),
(10232212,'part1','part1_desc','part_icon1',102322,1,2,1,200,10,0,2,1.0),
(10232213,'part1','part1_desc','part_icon1',102322,1,3,1,300,15,180,3,1.5),
(10232214,'part1','part1_desc','part_icon1',102322,1,4,1,400,20,240,4,2.0),
(10232215,'part1','part1_desc','part_icon1',102322,1,5,1,500,25,300,5,2.5),
(10232221,'part2','part2_desc','part_icon2',102322,2,1,1,100,5,0,1,0.5),
(10232222,'part2','part2_desc','part_icon2',102322,2,2,1,200,10,0,2,1.0),
(10232223,'part2','part2_desc','part_icon2',102322,2,3,1,300,15,180,3,1.5),
(10232224,'part2','part2_desc','part_icon2',102322,2,4,1,400,20,240,4,2.0),
(10232225,'part2','part2_desc','part_icon2',102322,2,5,1,500,25,300,5,2.5),
(10232231,'part3','part3_desc','part_icon3',102322,3,1,1,100,5,0,1,0.5),
(10232232,'part3','part3_desc','part_icon3',102322,3,2,1,200,10,0,2,1.0),
(10232233,'part3','part3_desc','part_icon3',102322,3,3,1,300,15,180,3,1.5),
(10232234,'part3','part3_desc','part_icon3',102322,3,4,1,400,20,240,4,2.0),
(10232235,'part3','part3_desc','part_icon3',102322,3,5,1,500,25,300,5,2.5),
(10232241,'part4','part4_desc','part_icon4',102322,4,1,1,100,5,0,1,0.5),
(10232242,'part4','part4_desc','part_icon4',102322,4,2,1,200,10,0,2,1.0),
(10232243,'part4','part4_desc','part_icon4',102322,4,3,1,300,15,180,3,1.5),
(10232244,'part4','part4_desc','part_icon4',102322,4,4,1,400,20,240,4,2.0),
(10232245,'part4','part4_desc','part_icon4',102322,4,5,1,500,25,300,5,2.5),
(10232251,'part5','part5_desc','part_icon5',102322,5,1,1,100,5,0,1,0.5),
(10232252,'part5','part5_desc','part_icon5',102322,5,2,1,200,10,0,2,1.0),
(10232253,'part5','part5_desc','part_icon5',102322,5,3,1,300,15,180,3,1.5),
(10232254,'part5','part5_desc','part_icon5',102322,5,4,1,400,20,240,4,2.0),
(10232255,'part5','part5_desc','part_icon5',102322,5,5,1,500,25,300,5,2.5),
(10232261,'part6','part6_desc','part_icon6',102322,6,1,1,100,5,0,1,0.5),
(10232262,'part6','part6_desc','part_icon6',102322,6,2,1,200,10,0,2,1.0),
(10232263,'part6','part6_desc','part_icon6',102322,6,3,1,300,15,180,3,1.5),
(10232264,'part6','part6_desc','part_icon6',102322,6,4,1,400,20,240,4,2.0),
(10232265,'part6','part6_desc','part_icon6',102322,6,5,1,500,25,300,5,2.5),
(510111,'part1','part1_desc','part_icon1',5101,1,1,1,100,5,0,1,0.5),
(510112,'part1','part1_desc','part_icon1',5101,1,2,1,200,10,0,2,1.0),
(510113,'part1','part1_desc','part_icon1',5101,1,3,1,300,15,180,3,1.5),
(510114,'part1','part1_desc','part_icon1',5101,1,4,1,400,20,240,4,2.0),
(510115,'part1','part1_desc','part_icon1',5101,1,5,1,500,25,300,5,2.5),
(510121,'part2','part2_desc','part_icon2',5101,2,1,1,100,5,0,1,0.5),
(510122,'part2','part2_desc','part_icon2',5101,2,2,1,200,10,0,2,1.0),
(510123,'part2','part2_desc','part_icon2',5101,2,3,1,300,15,180,3,1.5),
(510124,'part2','part2_desc','part_icon2',5101,2,4,1,400,20,240,4,2.0),
(510125,'part2','part2_desc','part_icon2',5101,2,5,1,500,25,300,5,2.5),
(510131,'part3','part3_desc','part_icon3',5101,3,1,1,100,5,0,1,0.5),
(510132,'part3','part3_desc','part_icon3',5101,3,2,1,200,10,0,2,1.0),
(510133,'part3','part3_desc','part_icon3',5101,3,3,1,300,15,180,3,1.5),
(510134,'part3','part3_desc','part_icon3',5101,3,4,1,400,20,240,4,2.0),
(510135,'part3','part3_desc','part_icon3',5101,3,5,1,500,25,300,5,2.5),
(510141,'part4','part4_desc','part_icon4',5101,4,1,1,100,5,0,1,0.5),
(510142,'part4','part4_desc','part_icon4',5101,4,2,1,200,10,0,2,1.0),
(510143,'part4','part4_desc','part_icon4',5101,4,3,1,300,15,180,3,1.5),
(510144,'part4','part4_desc','part_icon4',5101,4,4,1,400,20,240,4,2.0),
(510145,'part4','part4_desc','part_icon4',5101,4,5,1,500,25,300,5,2.5),
(510151,'part5','part5_desc','part_icon5',5101,5,1,1,100,5,0,1,0.5),
(510152,'part5','part5_desc','part_icon5',5101,5,2,1,200,10,0,2,1.0),
(510153,'part5','part5_desc','part_icon5',5101,5,3,1,300,15,180,3,1.5),
(510154,'part5','part5_desc','part_icon5',5101,5,4,1,400,20,240,4,2.0),
(510155,'part5','part5_desc','part_icon5',5101,5,5,1,500,25,300,5,2.5),
(510161,'part6','part6_desc','part_icon6',5101,6,1,1,100,5,0,1,0.5),
(510162,'part6','part6_desc','part_icon6',5101,6,2,1,200,10,0,2,1.0),
(510163,'part6','part6_desc','part_icon6',5101,6,3,1,300,15,180,3,1.5),
(510164,'part6','part6_desc','part_icon6',5101,6,4,1,400,20,240,4,2.0),
(510165,'part6','part6_desc','part_icon6',5101,6,5,1,500,25,300,5,2.5);
INSERT INTO "WeaponBulletInfo" ("id","accu_divisor","up_base","up_max","max_hurt_range","min_hurt_range","head_scale","chest_scale","limb_scale","widget_scale") VALUES
(101031,200,1,5,500,50,2,1.2,0.8,1),
(101021,1,1,5,500,50,2,1.2,0.8,1),
(102022,1,1,5,500,50,2,1.2,0.8,1),
(103011,1,1,5,500,50,2,1.2,0.8,1),
(102322,1,1,5,500,50,2,1.2,0.8,1);
INSERT INTO "PropsRev" ("id","star","appraise","level","widget_level","lease") VALUES
(1101,1,1,1,1,0),
(1011,1,1,1,1,0),
(1201,2,2,1,1,0);
-- props: currencies (type 0), weapons (1), consumables (3), fragments (4), materials (5), decoration (8), skill items (12), loot packs (22)
INSERT INTO "Props" ("id","type","sub_type","color","icon","icon_special","name","desc","tname","stname","price","condition") VALUES
(900001,0,0,1,'gold','gold','Gold','Gold_desc','Gold','Gold',50,0),
(900002,0,0,4,'diamond','diamond','Diamond','Diamond_desc','Diamond','Diamond',50,0),
(1011,0,0,1,'ep','ep','Energy','Energy_desc','Energy','Energy',50,0),
(1000,0,0,1,'gold','gold','Gold','Gold_desc','Gold','Gold',50,0),
(1001,0,0,4,'diamond','diamond','Diamond','Diamond_desc','Diamond','Diamond',50,0),
(1003,0,0,1,'exp','exp','Exp','Exp_desc','Exp','Exp',50,0),
(101031,1,2,2,'weapon101031','weapon101031','weapon101031','weapon101031_desc','weapon101031','weapon101031',50,0),
(101021,1,0,2,'weapon101021','weapon101021','weapon101021','weapon101021_desc','weapon101021','weapon101021',50,0),
(102022,1,1,2,'weapon102022','weapon102022','weapon102022','weapon102022_desc','weapon102022','weapon102022',50,0),
(103011,1,1,2,'weapon103011','weapon103011','weapon103011','weapon103011_desc','weapon103011','weapon103011',50,0),
(102322,1,1,2,'weapon102322','weapon102322','weapon102322','weapon102322_desc','weapon102322','weapon102322',50,0),
(3201,3,1,2,'revive','revive','Revive','Revive_desc','Revive','Revive',50,0),
(3101,3,2,2,'medkit','medkit','Medkit','Medkit_desc','Medkit','Medkit',50,0),
(3102,3,3,2,'ammobox','ammobox','Ammo box','Ammo box_desc','Ammo box','Ammo box',50,0),
(3021,3,4,2,'rpg','rpg','RPG','RPG_desc','RPG','RPG',50,0),
(3103,3,5,2,'focus','focus','Focus','Focus_desc','Focus','Focus',50,0),
(3104,3,6,2,'plane','plane','Plane','Plane_desc','Plane','Plane',50,0),
(1201,5,1,1,'material1201','material1201','Material','Material_desc','Material','Material',50,0),
(4101,4,1,2,'fragment4101','fragment4101','Fragment','Fragment_desc','Fragment','Fragment',50,0),
(205001,8,1,1,'skin205001','skin205001','Skin','Skin_desc','Skin','Skin',50,0),
(5101,12,1,3,'skill5101','skill5101','Grenade','Grenade_desc','Grenade','Grenade',50,0),
(2201,3,22,3,'box2201','box2201','Box','Box_desc','Box','Box',50,0),
(2202,3,22,3,'box2202','box2202','Box','Box_desc','Box','Box',50,0),
(2301,3,23,3,'box2301','box2301','Star box','Star box_desc','Star box','Star box',50,12);
-- store goods: weapons (shop 1; each sold once, in the weapon grid by order 1..5), gacha 10001-10004 (loot packs, shop 7; a ten-draw rolls pack 2202 ten times, so it holds only stackable items), a gift (6), a consumable (4), the items page's medkit and revive (store 2, shop 10; like a weapon, its good's id is the prop's), a daily sale (8)
INSERT INTO "PurchaseItem" ("id","name","desc","effectdesc","icon","price","price_type","discount","group_price","limit","start","end","order","shop_type","store_type","unlock_type","unlock_num","item1_id","item1_num","item1_rev_id","item2_id","item2_num","item2_rev_id") VALUES
(101031,'weapon101031','weapon101031_desc','weapon101031_effect','weapon101031',500,1,0,'1:1_2:0.9',1,0,0,1,1,1,0,0,101031,1,1101,0,0,0),
(101021,'weapon101021','weapon101021_desc','weapon101021_effect','weapon101021',800,1,0,'1:1_2:0.9',1,0,0,2,1,1,1,100101,101021,1,1101,0,0,0),
(102022,'weapon102022','weapon102022_desc','weapon102022_effect','weapon102022',20,2,0,'1:1_2:0.9',1,0,0,3,1,1,1,100102,102022,1,1101,0,0,0),
(103011,'weapon103011','weapon103011_desc','weapon103011_effect','weapon103011',100,2,0,'1:1_2:0.9',1,0,0,4,1,1,1,100105,103011,1,1101,0,0,0),
(102322,'weapon102322','weapon102322_desc','weapon102322_effect','weapon102322',120,2,0,'1:1_2:0.9',1,0,0,5,1,1,1,100105,102322,1,1101,0,0,0),
(10001,'gold_buy_one','gold_buy_one_desc','gold_buy_one_effect','gold_buy_one',100,1,0,'1:1_2:0.9',0,0,0,4,7,1,0,0,2201,1,0,0,0,0),
(10002,'gold_buy_ten','gold_buy_ten_desc','gold_buy_ten_effect','gold_buy_ten',900,1,0,'1:1_2:0.9',0,0,0,5,7,1,0,0,2202,10,0,0,0,0),
(10003,'diamond_buy_one','diamond_buy_one_desc','diamond_buy_one_effect','diamond_buy_one',10,2,0,'1:1_2:0.9',0,0,0,6,7,1,0,0,2201,1,0,0,0,0),
(10004,'diamond_buy_ten','diamond_buy_ten_desc','diamond_buy_ten_effect','diamond_buy_ten',90,2,0,'1:1_2:0.9',0,0,0,7,7,1,0,0,2202,10,0,0,0,0),
(20001,'gift1','gift1_desc','gift1_effect','gift1',30,2,0,'1:1_2:0.9',0,0,0,8,6,1,0,0,900001,1000,0,3201,2,0),
(30001,'revive_pack','revive_pack_desc','revive_pack_effect','revive_pack',200,1,0,'1:1_2:0.9',0,0,0,9,4,1,0,0,3201,1,0,0,0,0),
(3101,'medkit_pack','medkit_pack_desc','medkit_pack_effect','medkit_pack',150,1,0,'1:1_2:0.9',0,0,0,10,10,2,0,0,3101,1,0,0,0,0),
(3201,'revive_pack','revive_pack_desc','revive_pack_effect','revive_pack',200,1,0,'1:1_2:0.9',0,0,0,12,10,2,0,0,3201,1,0,0,0,0),
(40001,'daily_sale','daily_sale_desc','daily_sale_effect','daily_sale',50,1,0,'1:1_2:0.9',5,0,0,11,8,1,0,0,1201,5,0,0,0,0);
INSERT INTO "LootItem" ("id","pkg_id","item_id","item_rev_id","min","max","mode","chance") VALUES
(1,2201,900001,0,100,300,0,60),
(2,2201,3201,0,1,2,0,30),
(3,2201,101021,1101,1,1,0,10),
(4,2301,900002,0,5,10,1,100),
(5,2301,1201,0,1,3,0,100),
(7,11,3201,0,1,1,0,50),
(8,2202,3201,0,1,2,0,50),
(9,2202,1201,0,1,3,0,50);
INSERT INTO "NewbieSignAward" ("id","item1_id","item1_num","item1_rev_id","item2_id","item2_num","item2_rev_id") VALUES
(1,900001,100,0,3201,1,0),
(2,900001,200,0,900002,10,0),
(3,900001,300,0,3201,1,0),
(4,900001,400,0,900002,20,0),
(5,900001,500,0,3201,1,0),
(6,900001,600,0,900002,30,0),
(7,900001,700,0,3201,1,0);
INSERT INTO "SignAccAward" ("id","days","item1_id","item1_num","item1_rev_id") VALUES
(1,7,900002,50,0),
(2,14,900002,100,0);
INSERT INTO "GoldBuy" ("id","diamond","gold") VALUES
(1,10,1000);
INSERT INTO "Clearing" ("id","K1","K2","K3") VALUES
(1,1,2,0.5),
(2,1,2,0.5),
(3,1,2,0.5),
(4,1,2,0.5),
(5,1,2,0.5),
(6,1,2,0.5);
INSERT INTO "BunkerConfig" ("id","iPlayerBunkerHP","iEnemyBunkerHP","iBarrelHP","iBarrelDemage") VALUES
(1,1000,800,100,200);
-- real-money products: gold packs (type 1), diamond packs (type 2), VIP subscriptions (type 4, groups 1-4), ATM withdrawals 501-505
INSERT INTO "Recharge" ("id","type","group","google_play","app_store","price_cn","price_us","gold","diamond","promotion") VALUES
(101,2,0,'sniper.honor.real3d.shooter.assassin.free.android.d099','com.sniper.diamond1',6,0.99,0,60,0),
(102,2,0,'sniper.honor.real3d.shooter.assassin.free.android.d499','com.sniper.diamond2',30,4.99,0,330,0),
(201,1,0,'sniper.honor.real3d.shooter.assassin.free.android.099','com.sniper.gold1',6,0.99,6000,0,0),
(401,4,1,'com.sniper.vip.week','com.sniper.vip.week',30,4.99,0,0,0),
(402,4,2,'com.sniper.vip.month','com.sniper.vip.month',68,9.99,0,0,0),
(403,4,3,'com.sniper.vip.year','com.sniper.vip.year',388,59.99,0,0,0),
(404,4,4,'com.sniper.vip.test','com.sniper.vip.test',1,0.99,0,0,0),
(501,5,0,'sniper.honor.real3d.shooter.assassin.free.android.bank','com.sniper.atm1',6,0.99,0,0,0),
(502,5,0,'sniper.honor.real3d.shooter.assassin.free.android.bank','com.sniper.atm2',12,1.98,0,0,0),
(503,5,0,'sniper.honor.real3d.shooter.assassin.free.android.bank','com.sniper.atm3',18,2.9699999999999998,0,0,0),
(504,5,0,'sniper.honor.real3d.shooter.assassin.free.android.bank','com.sniper.atm4',24,3.96,0,0,0),
(505,5,0,'sniper.honor.real3d.shooter.assassin.free.android.bank','com.sniper.atm5',30,4.95,0,0,0);
-- Achievements: one per type the services update (Constant.achieve_*); param1 is the target, param2 the stage series for type 11. 13 follows 10 (unlock_id).
INSERT INTO "Achivement" ("id","type","param1","param2","title","unlock_id","item1_id","item1_num","item1_rev_id") VALUES
(1,2,3,0,'achieve1',0,900002,20,0),
(2,4,5,0,'achieve2',0,900002,30,0),
(3,6,1000,0,'achieve3',0,900002,10,0),
(4,7,5,0,'achieve4',0,900002,20,0),
(5,8,5,0,'achieve5',0,900002,30,0),
(6,9,5,0,'achieve6',0,900002,10,0),
(7,10,3,0,'achieve7',0,900002,20,0),
(8,11,3,1011,'achieve8',0,900002,30,0),
(9,13,10,0,'achieve9',0,900002,10,0),
(10,14,20,0,'achieve10',0,900002,20,0),
(11,15,2,0,'achieve11',0,900002,30,0),
(12,16,3,0,'achieve12',0,900002,10,0),
(13,14,100,0,'achieve13',10,900002,20,0);
-- Daily tasks: type is the DailyTaskType the services report (47 stages passed, 49 kills, 50 headshots, 51 best single-game kills, 84 gacha, 40 ads, 85 part upgrades); progress_type 0 keeps the best value, 1 adds up.
INSERT INTO "DailyTask" ("id","type","progress_type","param1","param2","icon","item1_id","item1_num","item1_rev_id") VALUES
(1,47,1,0,3,'task_stage',900001,300,0),
(2,49,1,0,20,'task_kill',900001,200,0),
(3,50,1,0,10,'task_headshot',900002,5,0),
(4,51,0,0,5,'task_single',3201,1,0),
(5,84,1,0,1,'task_gacha',900001,100,0),
(6,40,1,0,1,'task_ad',900002,10,0),
(7,85,1,0,2,'task_part',1201,2,0);
INSERT INTO "EquipmentLevel" ("id","user_type","type","lv","hp","def") VALUES
(10100,1,1,0,0,0),
(10101,1,1,1,10,2),
(10102,1,1,2,20,4),
(10103,1,1,3,30,6),
(10104,1,1,4,40,8),
(10105,1,1,5,50,10),
(10200,1,2,0,0,0),
(10201,1,2,1,10,2),
(10202,1,2,2,20,4),
(10203,1,2,3,30,6),
(10204,1,2,4,40,8),
(10205,1,2,5,50,10),
(10300,1,3,0,0,0),
(10301,1,3,1,10,2),
(10302,1,3,2,20,4),
(10303,1,3,3,30,6),
(10304,1,3,4,40,8),
(10305,1,3,5,50,10),
(10400,1,4,0,0,0),
(10401,1,4,1,10,2),
(10402,1,4,2,20,4),
(10403,1,4,3,30,6),
(10404,1,4,4,40,8),
(10405,1,4,5,50,10),
(10500,1,5,0,0,0),
(10501,1,5,1,10,2),
(10502,1,5,2,20,4),
(10503,1,5,3,30,6),
(10504,1,5,4,40,8),
(10505,1,5,5,50,10);
INSERT INTO "EquipmentUpgrade" ("id","user_type","type","lv","cost_gold") VALUES
(10101,1,1,1,100),
(10102,1,1,2,200),
(10103,1,1,3,300),
(10104,1,1,4,400),
(10105,1,1,5,500),
(10201,1,2,1,100),
(10202,1,2,2,200),
(10203,1,2,3,300),
(10204,1,2,4,400),
(10205,1,2,5,500),
(10301,1,3,1,100),
(10302,1,3,2,200),
(10303,1,3,3,300),
(10304,1,3,4,400),
(10305,1,3,5,500),
(10401,1,4,1,100),
(10402,1,4,2,200),
(10403,1,4,3,300),
(10404,1,4,4,400),
(10405,1,4,5,500),
(10501,1,5,1,100),
(10502,1,5,2,200),
(10503,1,5,3,300),
(10504,1,5,4,400),
(10505,1,5,5,500);
INSERT INTO "OnlineReward" ("id","onlinetime","gold","gem","cd") VALUES
(1,300,100,0,300),
(2,900,200,5,600);
INSERT INTO "PropLimit" ("id","pve_limit") VALUES
(3201,3),
(3101,5);
INSERT INTO "promotion" ("id","discount","istrigger","CNY","USD","diamond","gold","weapon","prop","login","pass","failure","countdown","name","gem","google_play","app_store","level") VALUES
(1,0.5,1,6,0.99,100,1000,101021,3201,1,0,0,86400,'promotion1',100,'sniper.honor.real3d.shooter.assassin.free.android.edpack','com.sniper.promo1',1),
(2,0.5,1,6,0.99,0,0,1,0,0,0,0,86400,'promotion2',0,'sniper.honor.real3d.shooter.assassin.free.android.cweapon','com.sniper.promo2',1),
(5,0.5,1,6,0.99,0,0,2,0,0,0,0,86400,'promotion5',0,'sniper.honor.real3d.shooter.assassin.free.android.dcweapon','com.sniper.promo5',1),
(9,0.5,1,6,0.99,100,1000,101021,3201,1,0,0,86400,'promotion9',100,'sniper.honor.real3d.shooter.assassin.free.android.bweapon','com.sniper.promo9',1),
(11,0.5,1,6,0.99,100,1000,101021,3201,1,0,0,86400,'promotion11',100,'sniper.honor.real3d.shooter.assassin.free.android.ads','com.sniper.promo11',1);
-- the holiday pack's weapon (promotion 9, GameMainPage.BuyShengDan): a pack item, sold in no store
INSERT INTO "WeaponInfo" ("id","type","type_desc","prefab_name","name","desc","status","star_min","star_max","fire","fire_ratio","appraise","s_type","buts_per_fire","gun_length","gunbarrel_length","gun_weight","gunbarrel_caliber","muzzle_velocity","effective_range","sights","hurt","hurt_growth","part_hurt_growth","crit","crit_growth","reload_time","reload_growth","accurate","accurate_growth","clip","clip_growth","fire_speed","fire_speed_growth","fire_range","fire_range_growth","penetrate","recoil","recoil_growth","cd_time","camera_move_speed","breath_time","breath_cd","realhurt","isbolt","chapter_id","colour","chaptershow","firemax","skewing_y","skewing_x","skewing_k") VALUES (103024,1,'0','Weapon_103024','weapon103024','weapon103024_desc',1,1,5,30,1,'C',1,1,1.2,0.6,4.5,7.62,800,600,4,80,5,2,0.1,0.01,2.5,-0.1,0.8,0.02,5,1,1,0.05,300,10,1,1,-0.05,1,1,5,3,80,1,1,'white','1',150,0.05,1,0.1);
INSERT INTO "WeaponBulletInfo" ("id","accu_divisor","up_base","up_max","max_hurt_range","min_hurt_range","head_scale","chest_scale","limb_scale","widget_scale") VALUES (103024,1,1,5,500,50,2,1.2,0.8,1);
INSERT INTO "Props" ("id","type","sub_type","color","icon","icon_special","name","desc","tname","stname","price","condition") VALUES (103024,1,1,2,'weapon103024','weapon103024','weapon103024','weapon103024_desc','weapon103024','weapon103024',50,0);
INSERT INTO "PurchaseItem" ("id","name","desc","effectdesc","icon","price","price_type","discount","group_price","limit","start","end","order","shop_type","store_type","unlock_type","unlock_num","item1_id","item1_num","item1_rev_id","item2_id","item2_num","item2_rev_id") VALUES (103024,'weapon103024','weapon103024_desc','weapon103024_effect','weapon103024',0,2,0,'1:1_2:0.9',0,0,0,0,0,0,0,0,103024,1,1101,0,0,0);
INSERT INTO "Advertising" ("id","type","cd","viewnum","gem","gold","power","admob_Andriod","admob_IOS") VALUES
(1,1,300,5,5,100,0,'',''),
(2,2,600,3,0,200,0,'',''),
(6,6,600,5,10,0,0,'',''),
(7,7,600,5,5,100,0,'',''),
(8,8,600,5,0,0,10,'',''),
(13,13,600,5,0,0,0,'',''),
(5,5,600,5,0,0,0,'',''),
(10,10,600,5,0,0,0,'','');
-- the random video offer (TaskPageRandom): gold when the roll reaches random, else gems
INSERT INTO "Advertising" ("id","type","cd","viewnum","gem","gold","random") VALUES
(9,9,600,5,5,100,0.5);
-- the level-up view's video (LevelUpDouble); its diamonds come from ActorUpgrade
INSERT INTO "Advertising" ("id","type","cd","viewnum") VALUES (17,17,600,5);
INSERT INTO "Attribute" ("id","field","color","max_num","units") VALUES
(1,'attr1',1,100,''),
(2,'attr2',1,100,''),
(3,'attr3',1,100,''),
(4,'attr4',1,100,''),
(5,'attr5',1,100,''),
(6,'attr6',1,100,''),
(7,'attr7',1,100,''),
(8,'attr8',1,100,''),
(9,'attr9',1,100,''),
(10,'attr10',1,100,''),
(11,'attr11',1,100,''),
(12,'attr12',1,100,''),
(13,'attr13',1,100,''),
(14,'attr14',1,100,''),
(15,'attr15',1,100,''),
(16,'attr16',1,100,''),
(17,'attr17',1,100,''),
(18,'attr18',1,100,''),
(19,'attr19',1,100,''),
(20,'attr20',1,100,'');
INSERT INTO "SkillBase" ("id","type","szPrefab","szIconName","iItemResId","fCoolDown","fDuration","iPlayerBaseDamage","fPlayerSkillFactor","fSkillRange","fSkillDamageRange") VALUES
(1,1,'Skill_Grenade','skill5101',5101,10,1,100,1,30,5),
(2,2,'Skill_Medkit','skill3101',3101,10,1,0,1,0,0),
(3,0,'AmmoBox','skill3102',3102,10,2,0,1,0,0),
(5,3,'','skill3021',3021,10,1,100,1,30,5),
(6,6,'','skill3103',3103,10,5,0,1,0,0),
(7,9,'','skill3104',3104,10,1,100,1,30,5);
INSERT INTO "BotProp" ("id","fBaseHP","fGrowHP","fBaseDamage","fGrowDamage","fBaseArmor","fGrowArmor","fHitPercent","fDamagePercent","fEnergyFactor") VALUES
(1,100,10,10,1,0,0,0.5,1,1);
INSERT INTO "BotAIConfig" ("id","fSeekEnemyTime","fAimmingTime","fShootingTime","fFireInterval","fStopFireInterval","fEntryBehavior","fAttackPriority","fGuardTime","fCanRetreat") VALUES
(1,2,1,2,0.5,2,0,0,3,0);
INSERT INTO "BotBase" ("id","iLevel","szPrefabPath","iUnitType","szDisplayName","icon","iAttrType","iAIID","fMoveSpeed","iMainWeaponResId","fHealthFactor","fDamageFactor","fHitRateFactor","fRewardScoreFactor","fRewardGoldFactor","hit_score","kill_score","headshot_score","pkg_id","drop_rate","heatBeHit","chestBeHit","limbBeHit","shieldBeHit") VALUES
(1,1,'Soldier_1',1,'soldier','bot_icon',1,1,3,1,1,1,1,1,1,10,100,150,11,0.5,2,1,0.8,0.5),
(11,1,'Bomb_1',1,'bomb carrier','bot_icon',1,1,3,1,1,1,1,1,1,10,100,150,11,0.5,2,1,0.8,0.5),
(12,1,'Bomber_1',1,'bomber','bot_icon',1,1,3,1,1,1,1,1,1,10,100,150,11,0.5,2,1,0.8,0.5);
INSERT INTO "BotBase" ("id","iLevel","szPrefabPath","iUnitType","szDisplayName","icon","iAttrType","iAIID","fMoveSpeed","iMainWeaponResId","fHealthFactor","fDamageFactor","fHitRateFactor","fRewardScoreFactor","fRewardGoldFactor","hit_score","kill_score","headshot_score","pkg_id","drop_rate","heatBeHit","chestBeHit","limbBeHit","shieldBeHit","iTag") VALUES
(2,1,'Soldier_1',10,'boss','bot_icon',1,1,3,1,3,1,1,1,1,10,100,150,11,0.5,2,1,0.8,0.5,5),
(3,1,'Soldier_1',1,'hostage','bot_icon',1,1,3,1,1,1,1,1,1,10,100,150,0,0,2,1,0.8,0.5,6),
(4,1,'Soldier_1',1,'elite','bot_icon',1,1,3,1,1,1,1,1,1,10,100,150,11,0.5,20,1,0.8,0.5,0);
-- the boss agent of stage 100106: strike type 1 with no strike points, so its shield is down from the first hit
INSERT INTO "BotBase" ("id","iLevel","szPrefabPath","iUnitType","szDisplayName","icon","iAttrType","iAIID","fMoveSpeed","iMainWeaponResId","fHealthFactor","fDamageFactor","fHitRateFactor","fRewardScoreFactor","fRewardGoldFactor","hit_score","kill_score","headshot_score","pkg_id","drop_rate","heatBeHit","chestBeHit","limbBeHit","shieldBeHit","iTag","iStrickType","iStrickValue","iStrickValueFactor","iStrickDamageFactor","iStrickDuration") VALUES
(5,1,'Boss_1',10,'boss','bot_icon',1,1,3,1,3,1,1,1,1,10,100,150,11,0.5,2,1,0.8,0.5,5,1,0,1,2,5);
INSERT INTO "BotWeapon" ("id","type","weaponid","power") VALUES
(1,1,101021,10);
INSERT INTO "LeveLScore" ("id","iSoldierLevel","fKilledScore","fShootHeadScore","fMultiKilledScore") VALUES
(1,1,100,150,50);
INSERT INTO "VehicleBase" ("id","fBaseSpeed","iBaseHP","iBaseDamage") VALUES
(1,5,1000,50);
INSERT INTO "VehicleInfo" ("id","iLevel","szPrefabPath","iUnitType","szDisplayName","iAttrType","fMoveSpeed","fHealthFactor","fDamageFactor") VALUES
(1,1,'Truck_1',2,'truck',1,5,1,1),
(2,1,'Truck_1',2,'truck',1,5,0.1,1);
INSERT INTO "Pulse" ("id","value") VALUES
(1,60),
(2,90),
(3,120);
INSERT INTO "PulseEffect" ("id","T1","T2","T3","T4","waggle_speed") VALUES
(1,0.2,0.4,0.6,0.8,1);
INSERT INTO "PulseVary" ("id","value","range") VALUES
(1,60,5),
(2,90,10);
