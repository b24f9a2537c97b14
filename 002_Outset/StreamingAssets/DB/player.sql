-- The player store (DB/player_lock.db, attached as 'player'): the tables of player 39, the only
-- player of this local game. Columns are in the order of PlayerTableSchame and of each row class's
-- ToString, primary key first. The build turns this file into the SQLCipher store (Stores.targets).

CREATE TABLE "user" ("id" INTEGER DEFAULT 0, "icon" TEXT DEFAULT '', "tz" INTEGER DEFAULT 0, PRIMARY KEY ("id"));
CREATE TABLE "player" ("id" INTEGER DEFAULT 0, "uid" INTEGER DEFAULT 0, "gid" INTEGER DEFAULT 0, "ot" INTEGER DEFAULT 0, "name" TEXT DEFAULT '', "skin" INTEGER DEFAULT 0, "hat" INTEGER DEFAULT 0, "mask" INTEGER DEFAULT 0, "level" INTEGER DEFAULT 0, "exp" INTEGER DEFAULT 0, "ep" INTEGER DEFAULT 0, "ep_update" INTEGER DEFAULT 0, "vip" INTEGER DEFAULT 0, "diamond_acc" INTEGER DEFAULT 0, "create_time" INTEGER DEFAULT 0, "status" INTEGER DEFAULT 0, "token" TEXT DEFAULT '', "blocked" INTEGER DEFAULT 0, "last_login" INTEGER DEFAULT 0, PRIMARY KEY ("id"));
CREATE TABLE "player_money" ("player_id" INTEGER DEFAULT 0, "gold" INTEGER DEFAULT 0, "diamond" INTEGER DEFAULT 0, "pvp_gold" INTEGER DEFAULT 0, "clg_gold" INTEGER DEFAULT 0, PRIMARY KEY ("player_id"));
CREATE TABLE "player_force" ("player_id" INTEGER DEFAULT 0, "primary" INTEGER DEFAULT 0, "secondary" INTEGER DEFAULT 0, "tertiary" INTEGER DEFAULT 0, "primaryskill" INTEGER DEFAULT 0, "secondaryskill" INTEGER DEFAULT 0, "tertiaryskill" INTEGER DEFAULT 0, "lv_helmet" INTEGER DEFAULT 0, "lv_vest" INTEGER DEFAULT 0, "lv_uniform" INTEGER DEFAULT 0, "lv_boot" INTEGER DEFAULT 0, "lv_glove" INTEGER DEFAULT 0, PRIMARY KEY ("player_id"));
CREATE TABLE "player_team" ("player_id" INTEGER DEFAULT 0, "slot1" INTEGER DEFAULT 0, "slot2" INTEGER DEFAULT 0, "slot3" INTEGER DEFAULT 0, "slot4" INTEGER DEFAULT 0, "slot5" INTEGER DEFAULT 0, "slot6" INTEGER DEFAULT 0, PRIMARY KEY ("player_id"));
CREATE TABLE "player_pvp_rank" ("player_id" INTEGER DEFAULT 0, "pvp_xp" INTEGER DEFAULT 0, "pvp_rank" INTEGER DEFAULT 0, "rank_xp" INTEGER DEFAULT 0, "rank_level" INTEGER DEFAULT 0, "today_rank_xp" INTEGER DEFAULT 0, "today_pvp_xp" INTEGER DEFAULT 0, "today_gold_match_count" INTEGER DEFAULT 0, "won_count" INTEGER DEFAULT 0, "kills" INTEGER DEFAULT 0, "death" INTEGER DEFAULT 0, "last20" TEXT DEFAULT '', PRIMARY KEY ("player_id"));
CREATE TABLE "player_weapon" ("id" INTEGER DEFAULT 0, "player_id" INTEGER DEFAULT 0, "weapon_id" INTEGER DEFAULT 0, "star" INTEGER DEFAULT 0, "level" INTEGER DEFAULT 0, "exp" INTEGER DEFAULT 0, "star_exp" INTEGER DEFAULT 0, "appraise" INTEGER DEFAULT 0, "lv_crit" INTEGER DEFAULT 0, "lv_rof" INTEGER DEFAULT 0, "lv_ammo" INTEGER DEFAULT 0, "lv_precise" INTEGER DEFAULT 0, "lv_penetrate" INTEGER DEFAULT 0, "lv_recoil" INTEGER DEFAULT 0, "rev_id" INTEGER DEFAULT 0, "create_time" INTEGER DEFAULT 0, "locked" INTEGER DEFAULT 0, "equiped" INTEGER DEFAULT 0, "expire" INTEGER DEFAULT 0, "crit_time" INTEGER DEFAULT 0, "rof_time" INTEGER DEFAULT 0, "ammo_time" INTEGER DEFAULT 0, "precise_time" INTEGER DEFAULT 0, "penetrate_time" INTEGER DEFAULT 0, "recoil_time" INTEGER DEFAULT 0, PRIMARY KEY ("id"));
CREATE TABLE "player_skill" ("id" INTEGER DEFAULT 0, "player_id" INTEGER DEFAULT 0, "skill_id" INTEGER DEFAULT 0, "star" INTEGER DEFAULT 0, "level" INTEGER DEFAULT 0, "exp" INTEGER DEFAULT 0, "star_exp" INTEGER DEFAULT 0, "appraise" INTEGER DEFAULT 0, "lv_crit" INTEGER DEFAULT 0, "lv_rof" INTEGER DEFAULT 0, "lv_ammo" INTEGER DEFAULT 0, "lv_precise" INTEGER DEFAULT 0, "lv_penetrate" INTEGER DEFAULT 0, "lv_recoil" INTEGER DEFAULT 0, "rev_id" INTEGER DEFAULT 0, "create_time" INTEGER DEFAULT 0, "locked" INTEGER DEFAULT 0, "equiped" INTEGER DEFAULT 0, "expire" INTEGER DEFAULT 0, PRIMARY KEY ("id"));
CREATE TABLE "player_consumable" ("player_id" INTEGER DEFAULT 0, "prop_id" INTEGER DEFAULT 0, "count" INTEGER DEFAULT 0, "equiped" INTEGER DEFAULT 0, "equiped_count" INTEGER DEFAULT 0, PRIMARY KEY ("player_id","prop_id"));
CREATE TABLE "player_material" ("player_id" INTEGER DEFAULT 0, "prop_id" INTEGER DEFAULT 0, "count" INTEGER DEFAULT 0, PRIMARY KEY ("player_id","prop_id"));
CREATE TABLE "player_fragment" ("player_id" INTEGER DEFAULT 0, "prop_id" INTEGER DEFAULT 0, "count" INTEGER DEFAULT 0, PRIMARY KEY ("player_id","prop_id"));
CREATE TABLE "player_decoration" ("player_id" INTEGER DEFAULT 0, "prop_id" INTEGER DEFAULT 0, "count" INTEGER DEFAULT 0, PRIMARY KEY ("player_id","prop_id"));
CREATE TABLE "player_lansq" ("id" INTEGER DEFAULT 0, "player_id" INTEGER DEFAULT 0, "lansq_id" INTEGER DEFAULT 0, "star" INTEGER DEFAULT 0, "level" INTEGER DEFAULT 0, "exp" INTEGER DEFAULT 0, "locked" INTEGER DEFAULT 0, "rev_id" INTEGER DEFAULT 0, PRIMARY KEY ("id"));
CREATE TABLE "player_lansq_force" ("player_lansq_id" INTEGER DEFAULT 0, "player_id" INTEGER DEFAULT 0, "primary" INTEGER DEFAULT 0, "secondary" INTEGER DEFAULT 0, "lv_helmet" INTEGER DEFAULT 0, "lv_vest" INTEGER DEFAULT 0, "lv_uniform" INTEGER DEFAULT 0, "lv_boot" INTEGER DEFAULT 0, "lv_glove" INTEGER DEFAULT 0, PRIMARY KEY ("player_lansq_id"));
CREATE TABLE "player_stage_level" ("player_id" INTEGER DEFAULT 0, "stage_level_id" INTEGER DEFAULT 0, "status" INTEGER DEFAULT 0, "stars" TEXT DEFAULT '', "times" INTEGER DEFAULT 0, "score" INTEGER DEFAULT 0, "day" INTEGER DEFAULT 0, "reset" INTEGER DEFAULT 0, "sc" INTEGER DEFAULT 0, PRIMARY KEY ("player_id","stage_level_id"));
CREATE TABLE "player_gve_stage" ("player_id" INTEGER DEFAULT 0, "stage_id" INTEGER DEFAULT 0, "count" INTEGER DEFAULT 0, "score" INTEGER DEFAULT 0, PRIMARY KEY ("player_id","stage_id"));
CREATE TABLE "player_multiple_stage" ("stage_level_id" INTEGER DEFAULT 0, "player_id" INTEGER DEFAULT 0, "win" INTEGER DEFAULT 0, "lose" INTEGER DEFAULT 0, "count" INTEGER DEFAULT 0, PRIMARY KEY ("stage_level_id"));
CREATE TABLE "player_module_status" ("player_id" INTEGER DEFAULT 0, "type" INTEGER DEFAULT 0, "int1" INTEGER DEFAULT 0, "int2" INTEGER DEFAULT 0, "int3" INTEGER DEFAULT 0, "int4" INTEGER DEFAULT 0, "int5" INTEGER DEFAULT 0, "int6" INTEGER DEFAULT 0, PRIMARY KEY ("player_id","type"));
CREATE TABLE "player_daily_task" ("player_id" INTEGER DEFAULT 0, "task_id" INTEGER DEFAULT 0, "series" INTEGER DEFAULT 0, "degree" INTEGER DEFAULT 0, "day" INTEGER DEFAULT 0, "param1" INTEGER DEFAULT 0, "param2" INTEGER DEFAULT 0, "param3" INTEGER DEFAULT 0, "status" INTEGER DEFAULT 0, PRIMARY KEY ("player_id","task_id"));
CREATE TABLE "player_daily_stats" ("player_id" INTEGER DEFAULT 0, "ggacha_time" INTEGER DEFAULT 0, "ggacha_count" INTEGER DEFAULT 0, "dgacha_time" INTEGER DEFAULT 0, "dgacha_count" INTEGER DEFAULT 0, PRIMARY KEY ("player_id"));
CREATE TABLE "player_achivement" ("player_id" INTEGER DEFAULT 0, "achive_id" INTEGER DEFAULT 0, "status" INTEGER DEFAULT 0, "param1" INTEGER DEFAULT 0, "param2" INTEGER DEFAULT 0, "param3" INTEGER DEFAULT 0, PRIMARY KEY ("player_id","achive_id"));
CREATE TABLE "player_puchase_limit_record" ("player_id" INTEGER DEFAULT 0, "prop_id" INTEGER DEFAULT 0, "total_num" INTEGER DEFAULT 0, "buy_time" INTEGER DEFAULT 0, PRIMARY KEY ("player_id","prop_id"));
CREATE TABLE "player_tutorial" ("tutorial_id" INTEGER DEFAULT 0, "tutorialphase_id" INTEGER DEFAULT 0, PRIMARY KEY ("tutorial_id"));
CREATE TABLE "player_challenge" ("player_id" INTEGER DEFAULT 0, "challenge_id" INTEGER DEFAULT 0, "count" INTEGER DEFAULT 0, PRIMARY KEY ("player_id","challenge_id"));
CREATE TABLE "id_generator" ("id" INTEGER DEFAULT 0, PRIMARY KEY ("id"));

INSERT INTO "user" (id,icon,tz) VALUES (1,'',0);
INSERT INTO "player" (id,uid,name,skin,level,ep,ep_update) VALUES (39,1,'Player',205001,1,30,0);
INSERT INTO "player_money" (player_id,gold,diamond) VALUES (39,1000,50);
INSERT INTO "player_force" (player_id,"primary") VALUES (39,101031);
INSERT INTO "player_team" (player_id) VALUES (39);
INSERT INTO "player_pvp_rank" (player_id) VALUES (39);
INSERT INTO "player_weapon" (id,player_id,weapon_id,star,level,appraise,lv_crit,lv_rof,lv_ammo,lv_precise,lv_penetrate,lv_recoil,rev_id,equiped) VALUES (101031,39,101031,1,1,1,1,1,1,1,1,1,1101,1);
INSERT INTO "player_consumable" (player_id,prop_id,count) VALUES (39,3201,1);
INSERT INTO "player_decoration" (player_id,prop_id,count) VALUES (39,205001,1);
INSERT INTO "player_daily_stats" (player_id) VALUES (39);
INSERT INTO "player_achivement" (player_id,achive_id,status) VALUES (39,1,1),(39,2,1),(39,3,1),(39,4,1),(39,5,1),(39,6,1),(39,7,1),(39,8,1),(39,9,1),(39,10,1),(39,11,1),(39,12,1),(39,13,0);
INSERT INTO "player_gve_stage" (player_id,stage_id) VALUES (39,200101),(39,200102),(39,200201);
INSERT INTO "player_module_status" (player_id,type,int1) VALUES (39,305,1);
INSERT INTO "player_module_status" (player_id,type,int1) VALUES (39,300,0);
INSERT INTO "player_daily_task" (player_id,task_id,series,degree,day,status) VALUES (39,1,1,1,1,1),(39,2,1,1,1,1),(39,3,1,1,1,1),(39,4,1,1,1,1),(39,5,1,1,1,1),(39,6,1,1,1,1),(39,7,1,1,1,1);
INSERT INTO "id_generator" (id) VALUES (1000);
