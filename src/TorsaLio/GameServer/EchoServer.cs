/*
 * Answers some GameServerForHttp requests inside the client through a list of handler delegates.
 * InitMessage clears the list, AddMessage registers handlers, and ReaderDeserialize calls them in
 * registration order and returns the first non-null response. Each handler checks the RmiID and
 * returns null for requests it does not take. Otherwise it reads its command by round-tripping
 * cmd_data through JSON into a typed class and builds the reply with Answer, which copies cmd_seq.
 * Handlers that change state write into LocalData's current user and hero save data and call
 * LocalData.Save before replying.
 */
using System.Collections.Generic;
using JsonFx.Json;
using TorsaLio.UserData;

namespace TorsaLio.GameServer
{
    // 클라이언트 안에서 답하는 요청들. GameServerForHttp 가 보내기 전에 ReaderDeserialize 로 물어보고,
    // 등록된 처리기 중 하나가 답하면 그 답을 받은 것으로 하고 서버로 보내지 않는다. 아무도 답하지 않으면 서버로 간다.
    // 클라이언트가 이미 답을 가진 요청만 여기서 답한다: 요청에 실려 온 값을 되돌려 주거나 로컬 저장 데이터(LocalData)로 답한다.
    public static class EchoServer
    {
        /// <summary>
        /// A handler returns null to pass the request to the next handler and, after the last
        /// handler, to the server.
        /// </summary>
        public delegate ResponseMessage EchoMessage(RmiID rmi_id, GameServerForHttp.Request packet);

        // 요청에서 읽는 값 (GameServerForHttp 안의 private 명령 클래스들과 같은 이름)
        class EchoCommand
        {
            /// <summary>
            /// Only the fields whose names match the request's command data are filled; the rest
            /// stay 0.
            /// </summary>
            public int raid_data_id;
            public int arcade_data_id;
            public int stage_data_id;
            public int clear_level;
            public int difficulty_level;
        }

        /// <summary>
        /// Registration order sets answer priority, since the first non-null reply wins.
        /// </summary>
        static List<EchoMessage> _echo_messages = new List<EchoMessage>();

        public static void InitMessage()
        {
            // Clearing comes before registering again, because AddMessage on its own would add a
            // handler a second time.
            _echo_messages.Clear();
        }

        public static void AddMessage(EchoMessage echo_message)
        {
            _echo_messages.Add(echo_message);
        }

        // 요청에 답할 처리기를 찾는다. 없으면 null (서버로 보낸다).
        public static ResponseMessage ReaderDeserialize(RmiID rmi_id, GameServerForHttp.Request packet)
        {
            for (int i = 0; i < _echo_messages.Count; ++i)
            {
                // Handlers are called until one answers, so a handler that answers an RmiID hides
                // any later handler for that same RmiID.
                ResponseMessage message = _echo_messages[i](rmi_id, packet);
                if (message != null)
                    return message;
            }

            return null;
        }

        static T ReadCommand<T>(GameServerForHttp.Request packet) where T : class, new()
        {
            // Null command data yields a T with every field at its default, such as 0 for an int
            // id.
            if (packet.cmd_data == null)
                return new T();
            // Serializing and then deserializing maps whatever object cmd_data holds onto T by
            // field name.
            return JsonReader.Deserialize<T>(JsonWriter.Serialize(packet.cmd_data));
        }

        static ResponseMessage Answer(GameServerForHttp.Request packet, ResultMessage result, Error error_code = Error.kSuccess)
        {
            ResponseMessage message = new ResponseMessage();
            message.error_code = error_code;
            // cmd_seq is copied so the caller can match the reply to its request.
            message.cmd_seq = packet.cmd_seq;
            message.cmd_result = result;
            return message;
        }

        // 전투력은 클라이언트가 계산해 알리는 값: 답에 실을 것이 없다.
        public static ResponseMessage FakeServer(RmiID rmi_id, GameServerForHttp.Request packet)
        {
            if (rmi_id != RmiID.kChangeBattlePower)
                return null;

            // Replies with success and an empty result; nothing is stored.
            return Answer(packet, new ResultMessage());
        }

        // 로컬 저장 데이터에 거는 치트 (스테이지 열기, 하늘 제단 클리어, 영웅 초기화). 게임 서버로는 가지 않는다.
        public static ResponseMessage CheatServer(RmiID rmi_id, GameServerForHttp.Request packet)
        {
            switch (rmi_id)
            {
                case RmiID.kCheatToOpenStage:
                    {
                        // Without command data the request falls through to later handlers and
                        // then the server.
                        if (packet.cmd_data == null)
                            return null; // 모든 스테이지 열기는 서버가 한다

                        EchoCommand cmd = ReadCommand<EchoCommand>(packet);
                        List<StoryStage> stage_list = LocalData._hero_save_data._stage_inven.story_stage_list;
                        StoryStage stage = stage_list.Find(s => s.data_id == cmd.stage_data_id);
                        if (stage == null)
                        {
                            stage = new StoryStage { data_id = cmd.stage_data_id, clear_level_list = new List<StageClearLevel>() };
                            stage_list.Add(stage);
                        }
                        if (stage.clear_level_list == null)
                            stage.clear_level_list = new List<StageClearLevel>();
                        // Pads the list with NONE up to the difficulty index. A count of 1 with
                        // difficulty 2 adds two entries for a count of 3, and then slot 2 is set.
                        while (stage.clear_level_list.Count <= cmd.difficulty_level)
                            stage.clear_level_list.Add(StageClearLevel.STATE_CLEAR_LEVEL_NONE);
                        // The integer clear_level is cast straight to StageClearLevel.
                        stage.clear_level_list[cmd.difficulty_level] = (StageClearLevel)cmd.clear_level;

                        LocalData.Save();
                        // The reply carries the whole story stage inventory, which is the same
                        // object held in the save data.
                        return Answer(packet, new ResultMessage { story_stage_inventory = LocalData._hero_save_data._stage_inven });
                    }
                case RmiID.kCheatClearSkyAltarStage:
                    {
                        GameServerForHttp.CheatCommand cmd = ReadCommand<GameServerForHttp.CheatCommand>(packet);
                        // Overwrites the single stored sky altar stage id.
                        LocalData._hero_save_data._sky_alter_clear_stage_data_id = cmd.stage_data_id;
                        LocalData.Save();
                        return Answer(packet, new ResultMessage());
                    }
                case RmiID.kCheatToInitHero:
                    {
                        Hero hero = LocalData._hero_save_data._hero;
                        // NewHero builds fresh inventories for the same hero_id and data_id. The
                        // LocalData hero cache therefore keeps matching, and Save writes the reset
                        // hero to the same file.
                        HeroSaveData new_hero = LocalData.NewHero(hero.hero_id, hero.data_id);
                        HeroSaveData save = LocalData._hero_save_data;
                        save._hero = new_hero._hero;
                        save._item_inven = new_hero._item_inven;
                        save._skill_inven = new_hero._skill_inven;
                        save._stage_inven = new_hero._stage_inven;
                        // NewHero leaves story_stage_list unset, so an empty list is put here for
                        // later Find and Add calls.
                        save._stage_inven.story_stage_list = new List<StoryStage>();
                        save._sky_alter_clear_stage_data_id = 0;
                        // These collections are non-null because GetHero fills them in when the
                        // hero is loaded.
                        save._released_model_id_list.Clear();
                        save._hero_integrated_data.Raid_Clear_ID_List.Clear();
                        save._clear_raid_time_data.Clear();
                        LocalData.Save();
                        return Answer(packet, new ResultMessage { hero = save._hero });
                    }
            }

            return null;
        }

        // 아이템 잠금은 클라이언트의 표시: 요청 값을 그대로 돌려주고 로컬 저장 데이터의 아이템에도 건다.
        public static ResponseMessage SmithServer(RmiID rmi_id, GameServerForHttp.Request packet)
        {
            if (rmi_id != RmiID.kToggleItemLock)
                return null;

            GameServerForHttp.ToggleItemLockCommand cmd = ReadCommand<GameServerForHttp.ToggleItemLockCommand>(packet);
            ItemInventory inven = LocalData._hero_save_data._item_inven;
            // The id is looked up in both the equipment list and the pet list, and each match gets
            // the lock.
            EquipmentItem equipment = inven.equipment_item_inventory.item_list.Find(item => item.item_id == cmd.item_id);
            if (equipment != null)
                equipment.is_lock = cmd.is_lock;
            PetItem pet = inven.pet_item_inventory.item_list.Find(item => item.item_id == cmd.item_id);
            if (pet != null)
                pet.is_lock = cmd.is_lock;
            // Saves only when an item changed, but the reply echoes the requested lock either way.
            if (equipment != null || pet != null)
                LocalData.Save();

            return Answer(packet, new ResultMessage { toggle_item_type = cmd.toggle_item_type, is_lock = cmd.is_lock });
        }

        // 풀린 외형(모델) 목록은 로컬 저장 데이터에 있다. 외형을 사면 그 값을 가진 재화에서 치르고 목록에 더한다.
        public static ResponseMessage FashionServer(RmiID rmi_id, GameServerForHttp.Request packet)
        {
            if (rmi_id != RmiID.kEnterFashionStore && rmi_id != RmiID.kRequestItemModelInfo && rmi_id != RmiID.kBuyFashionProduct)
                return null;

            // For entering the store or asking for model info, the reply is only a copy of this
            // list, with user left null.
            List<int> released_model_id_list = LocalData._hero_save_data._released_model_id_list;
            UserInfo user = null;
            if (rmi_id == RmiID.kBuyFashionProduct)
            {
                GameServerForHttp.FashionCommand cmd = ReadCommand<GameServerForHttp.FashionCommand>(packet);
                ExcelSheetData.item_equip_modelData model = Hub.data_mgr.GetEquipModelData(cmd.model_id);
                // Balances are copied from Hub.user into a new UserInfo. Pay deducts from this
                // copy, and the reply's user carries the new balances.
                user = new UserInfo { user_id = Hub.user._user_id, gold = Hub.user.gold, ruby = Hub.user.ruby, topaz = Hub.user.topaz,
                    mileage = Hub.user.mileage, pstone = Hub.user.pstone, stage_id_list = Hub.user._stage_id_list };
                // When Pay fails, the model is not added and the reply has no result, only the
                // error code.
                if (Pay(user, model.RemodelCostType, (uint)model.Price) == false)
                    return Answer(packet, null, (Error)TorsaLio.ErrorCode.ERROR_SHORT_OF_MONEY);

                released_model_id_list.Add(model.ID);
                LocalData.Save();
            }

            // A copy of the list is sent, so later unlocks do not change the reply.
            return Answer(packet, new ResultMessage { user = user, released_model_id_list = new List<int>(released_model_id_list) });
        }

        // 유저 재화에서 값을 치른다. 모자라거나 유저 재화가 아니면 false
        static bool Pay(UserInfo user, ExcelSheetData.CurrencyType currency_type, uint price)
        {
            switch (currency_type)
            {
                // Each currency is checked before it is reduced. Gold 500 with price 300 leaves
                // 200 and returns true; gold 200 with price 300 returns false and leaves gold
                // unchanged.
                case ExcelSheetData.CurrencyType.kGold: if (user.gold < price) return false; user.gold -= price; return true;
                case ExcelSheetData.CurrencyType.kRuby: if (user.ruby < price) return false; user.ruby -= price; return true;
                case ExcelSheetData.CurrencyType.kTopaz: if (user.topaz < price) return false; user.topaz -= price; return true;
                case ExcelSheetData.CurrencyType.kMileage: if (user.mileage < price) return false; user.mileage -= price; return true;
                case ExcelSheetData.CurrencyType.kPstone: if (user.pstone < price) return false; user.pstone -= price; return true;
            }
            // Any other currency type is refused, which FashionServer reports as short of money.
            return false;
        }

        // 스킬 프리셋 장착과 사용 프리셋 선택: 요청의 값을 로컬 스킬 인벤토리에 두고 그 인벤토리로 답한다.
        public static ResponseMessage SkillServer(RmiID rmi_id, GameServerForHttp.Request packet)
        {
            if (rmi_id != RmiID.kEquipSkills && rmi_id != RmiID.kSetSkillActivePresetIdx)
                return null;

            GameServerForHttp.SkillCommand cmd = ReadCommand<GameServerForHttp.SkillCommand>(packet);
            SkillInventory skill_inven = LocalData._hero_save_data._skill_inven;
            if (rmi_id == RmiID.kEquipSkills)
            {
                // The preset is matched by preset_idx and created when missing.
                SkillPreset preset = skill_inven.skill_preset_list.Find(p => p.preset_idx == cmd.preset_idx);
                if (preset == null)
                {
                    preset = new SkillPreset { preset_idx = cmd.preset_idx };
                    skill_inven.skill_preset_list.Add(preset);
                }
                // The list is copied, and a null list from the request becomes an empty preset.
                preset.skill_data_id_list = new List<int>(cmd.equip_skill_data_id_list ?? new List<int>());
            }
            else
            {
                // The active index is stored as sent, without a lookup in skill_preset_list.
                skill_inven.active_preset_idx = cmd.active_preset_idx;
            }

            LocalData.Save();
            return Answer(packet, new ResultMessage { skill_inventory = skill_inven });
        }

        // 현금 주문(예약과 받기)은 게임 서버가 답한다: 상점 요청 중 클라이언트 안에서 답하는 것은 없다.
        public static ResponseMessage StoreServer(RmiID rmi_id, GameServerForHttp.Request packet)
        {
            // Always returns null, so every store request goes to the server.
            return null;
        }

        // 공격대/아케이드 방은 스팀 로비로 만든다: 요청한 그룹은 일정 없이 열려 있다.
        public static ResponseMessage MultiServer(RmiID rmi_id, GameServerForHttp.Request packet)
        {
            if (rmi_id == RmiID.kRequestRaidGroup)
            {
                EchoCommand cmd = ReadCommand<EchoCommand>(packet);
                // Only the requested id is echoed back in a new group; no other group field is
                // set.
                return Answer(packet, new ResultMessage { raid_group = new RaidGroup { raid_data_id = cmd.raid_data_id } });
            }

            if (rmi_id == RmiID.kRequestArcadeGroup)
            {
                EchoCommand cmd = ReadCommand<EchoCommand>(packet);
                return Answer(packet, new ResultMessage { arcade_group = new ArcadeGroup { arcade_data_id = cmd.arcade_data_id } });
            }

            return null;
        }
    }
}
