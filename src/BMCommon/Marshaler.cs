/*
 * Converts enums, DTOs, Vector2 values and collections to and from Nettention.Proud.Message
 * streams through paired static Write and Read overloads. Each Write appends fields in a fixed
 * order, and its Read must consume exactly the same sequence of types, since the stream carries no
 * field names. Composite types call the overloads for their parts: HeroInfoDto pulls in the item,
 * skill and servant encoders, and the reliable and unreliable records pull in the player, monster,
 * damage and Vector2 encoders. Collections are prefixed by an element count written with
 * WriteScalar and read back with ReadScalar. Some Read methods fold field results into their
 * return value with &=, while others return true whatever the reads yield.
 */
using System.Collections.Generic;

namespace BMCommon
{
    /// <summary>
    /// Unqualified Write and Read calls on int, float, long and string elements bind to overloads
    /// of the base Nettention.Proud.Marshaler, because this class declares none for those types.
    /// </summary>
    public class Marshaler : Nettention.Proud.Marshaler
    {
        /// <summary>
        /// Sends the enum as its underlying int, so renumbering or reordering RaidLobbyMenu members
        /// changes what both ends decode for the same menu.
        /// </summary>
        public static bool Write(Nettention.Proud.Message msg, RaidLobbyMenu info)
        {
            msg.Write((int)info);
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out RaidLobbyMenu info)
        {
            info = RaidLobbyMenu.None;

            int raid_lobby_menu;
            msg.Read(out raid_lobby_menu);
            // The cast accepts any int without checking that it names a defined member, so an
            // unknown number arrives as an undefined RaidLobbyMenu value rather than as a failure.
            info = (RaidLobbyMenu)raid_lobby_menu;
            return true;
        }

        public static bool Write(Nettention.Proud.Message msg, SocketErrorCode error_code)
        {
            msg.Write((int)error_code);
            return true;
        }
        
        /// <summary>
        /// SocketErrorCode uses the same int encoding and unchecked cast as RaidLobbyMenu, and the
        /// method returns true whichever number arrives.
        /// </summary>
        public static bool Read(Nettention.Proud.Message msg, out SocketErrorCode error_code)
        {
            int socket_error_code;
            msg.Read(out socket_error_code);
            error_code = (SocketErrorCode)socket_error_code;
            return true;
        }

        /// <summary>
        /// Eleven fields go out in this order, from _is_public to _super_peer_unique_id; the reader
        /// below must list them identically, because a swapped pair would land each value in the
        /// other field.
        /// </summary>
        public static bool Write(Nettention.Proud.Message msg, RoomInfoDto room_info_dto)
        {
            msg.Write(room_info_dto._is_public);
            msg.Write(room_info_dto._is_ring_bell);
            msg.Write(room_info_dto._raid_stage_uid);
            msg.Write(room_info_dto._remaining_expired_time);
            msg.Write(room_info_dto._room_number);
            msg.Write(room_info_dto._super_peer_host_id);
            msg.Write(room_info_dto._stage_data_id);
            msg.Write(room_info_dto._super_peer_hero_id);
            msg.Write(room_info_dto._raid_timeout_expired_time);
            msg.Write(room_info_dto._p2p_group_id);
            msg.Write(room_info_dto._super_peer_unique_id);        
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out RoomInfoDto room_info_dto)
        {
            // Starts from a fresh RoomInfoDto and fills each field in place through out arguments;
            // the per-field results are not combined, and the method returns true.
            room_info_dto = new RoomInfoDto();
            msg.Read(out room_info_dto._is_public);
            msg.Read(out room_info_dto._is_ring_bell);
            msg.Read(out room_info_dto._raid_stage_uid);
            msg.Read(out room_info_dto._remaining_expired_time);
            msg.Read(out room_info_dto._room_number);
            msg.Read(out room_info_dto._super_peer_host_id);
            msg.Read(out room_info_dto._stage_data_id);
            msg.Read(out room_info_dto._super_peer_hero_id);
            msg.Read(out room_info_dto._raid_timeout_expired_time);
            msg.Read(out room_info_dto._p2p_group_id);
            msg.Read(out room_info_dto._super_peer_unique_id);
            return true;
        }

        public static bool Write(Nettention.Proud.Message msg, RoomDto room_dto)
        {
            // Four fields, room number first; the same block is repeated for every entry of the
            // List<RoomDto> encoding further down.
            msg.Write(room_dto._room_number);
            msg.Write(room_dto._stage_data_id);
            msg.Write(room_dto._p2p_group_id);
            msg.Write(room_dto._super_peer_nickname);
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out RoomDto room_dto)
        {
            room_dto = new RoomDto();
            // &= does not short-circuit, so every later field is still read after a failed one,
            // and ok ends false if any single read failed.
            bool ok = msg.Read(out room_dto._room_number);
            ok &= msg.Read(out room_dto._stage_data_id);
            ok &= msg.Read(out room_dto._p2p_group_id);
            ok &= msg.Read(out room_dto._super_peer_nickname);
            return ok;
        }

        public static bool Write(Nettention.Proud.Message msg, ItemInfoDto info)
        {
            // Layout is: count of _random_option_id_list and its ints, count of _orb_list and its
            // ints, then seven fixed fields. For example, options [5, 7] and no orbs produce 2, 5,
            // 7, 0, then _data_id through _is_transcendence. Both lists must be non-null, since
            // Count is read directly.
            int size = 0;

            size = info._random_option_id_list.Count;
            // The count comes before the elements so the reader knows how many ints to take; it is
            // an int here, matched by the int ReadScalar in the reader.
            msg.WriteScalar(size);
            foreach (int item in info._random_option_id_list)
            {
                Write(msg, item);
            }
            
            size = info._orb_list.Count;
            msg.WriteScalar(size);
            foreach (int item in info._orb_list)
            {
                Write(msg, item);
            }
            
            msg.Write(info._data_id);
            msg.Write(info._level);
            msg.Write(info._set_option_id);
            msg.Write(info._wrapped_model_id);
            msg.Write(info._grade);
            msg.Write(info._orb_slot_num);
            msg.Write(info._is_transcendence);

            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out ItemInfoDto info)
        {
            info = new ItemInfoDto();
            bool ok = true;
            // Initialised because ReadScalar takes it by ref, which needs a definitely assigned
            // variable; a count of zero or below leaves the list empty.
            int size = 0;
            msg.ReadScalar(ref size);
            info._random_option_id_list = new List<int>();

            for (int i = 0; i < size; i++)
            {
                int temp;
                // A failed element marks the whole result false and ends this list early, but the
                // orb count and fixed fields are still read afterwards from wherever the stream
                // stopped.
                if (!Read(msg, out temp))
                {
                    ok = false;
                    break;
                }
                info._random_option_id_list.Add(temp);
            }
            
            // Reset so that, if ReadScalar leaves its ref argument untouched, the orb loop sees 0
            // rather than the option count.
            size = 0;
            msg.ReadScalar(ref size);
            info._orb_list = new List<int>();

            for (int i = 0; i < size; i++)
            {
                int temp;
                if (!Read(msg, out temp))
                {
                    ok = false;
                    break;
                }
                info._orb_list.Add(temp);
            }

            // The seven fixed fields follow both lists, in the writer's order.
            ok &= msg.Read(out info._data_id);
            ok &= msg.Read(out info._level);
            ok &= msg.Read(out info._set_option_id);
            ok &= msg.Read(out info._wrapped_model_id);
            ok &= msg.Read(out info._grade);
            ok &= msg.Read(out info._orb_slot_num);
            ok &= msg.Read(out info._is_transcendence);
            return ok;
        }

        public static bool Write(Nettention.Proud.Message msg, SkillInfoDto info)
        {
            // The rune list, as a count and its ints, comes before _data_id; for example, runes
            // [3] with data id 9 go out as 1, 3, 9.
            int size = 0;

            size = info._rune_data_id_list.Count;
            msg.WriteScalar(size);
            foreach (int item in info._rune_data_id_list)
            {
                Write(msg, item);
            }

            msg.Write(info._data_id);
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out SkillInfoDto info)
        {
            info = new SkillInfoDto();
            bool ok = true;
            int size = 0;
            msg.ReadScalar(ref size);
            info._rune_data_id_list = new List<int>();

            for (int i = 0; i < size; i++)
            {
                int temp;
                if (!Read(msg, out temp))
                {
                    ok = false;
                    break;
                }
                info._rune_data_id_list.Add(temp);
            }
            // _data_id sits after the rune list on the wire, so it can only be read once every
            // rune has been consumed.
            ok &= msg.Read(out info._data_id);

            return ok;
        }

        public static bool Write(Nettention.Proud.Message msg, ServantInfoDto info)
        {
            // The two lists are sent independently with their own counts, so nothing here requires
            // them to have equal length; the four fixed fields follow in the order _data_id,
            // _set_option_id, _level, _grade.
            int size = 0;
            size = info._enchant_item_data_id_list.Count;
            msg.WriteScalar(size);
            foreach (int item in info._enchant_item_data_id_list)
            {
                Write(msg, item);
            }

            size = info._enchant_item_grade_list.Count;
            msg.WriteScalar(size);
            foreach (int item in info._enchant_item_grade_list)
            {
                Write(msg, item);
            }
            
            msg.Write(info._data_id);
            msg.Write(info._set_option_id);
            msg.Write(info._level);
            msg.Write(info._grade);

            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out ServantInfoDto info)
        {
            info = new ServantInfoDto();
            int size = 0;
            msg.ReadScalar(ref size);
            info._enchant_item_data_id_list = new List<int>();

            for (int i = 0; i < size; i++)
            {
                int temp;
                // Unlike the item and skill readers, a failed element here only ends the loop; no
                // flag records it, and the method returns true.
                if (!Read(msg, out temp))
                    break;
                info._enchant_item_data_id_list.Add(temp);
            }

            size = 0;
            msg.ReadScalar(ref size);
            info._enchant_item_grade_list = new List<int>();

            for (int i = 0; i < size; i++)
            {
                int temp;
                if (!Read(msg, out temp))
                    break;
                info._enchant_item_grade_list.Add(temp);
            }

            msg.Read(out info._data_id);
            msg.Read(out info._set_option_id);
            msg.Read(out info._level);
            msg.Read(out info._grade);

            return true;
        }

        public static bool Write(Nettention.Proud.Message msg, HeroInfoDto hero_info_dto)
        {
            // Nested layout is: the equipped item count with each ItemInfoDto in full, the
            // equipped skill count with each SkillInfoDto, the servant, then fourteen plain fields
            // from _account_id to _exp. _equip_item_list, _equip_skill_list and _servant must be
            // non-null.
            int size = 0;

            size = hero_info_dto._equip_item_list.Count;
            msg.WriteScalar(size);
            foreach (ItemInfoDto item in hero_info_dto._equip_item_list)
            {
                Write(msg, item);
            }
            size = hero_info_dto._equip_skill_list.Count;
            msg.WriteScalar(size);
            foreach (SkillInfoDto item in hero_info_dto._equip_skill_list)
            {
                Write(msg, item);
            }

            Write(msg, hero_info_dto._servant);
            msg.Write(hero_info_dto._account_id);
            msg.Write(hero_info_dto._user_id);
            msg.Write(hero_info_dto._hero_id);
            msg.Write(hero_info_dto._data_id);
            msg.Write(hero_info_dto._level);
            msg.Write(hero_info_dto._nickname);
            msg.Write(hero_info_dto._max_hp);
            msg.Write(hero_info_dto._hp);
            msg.Write(hero_info_dto._max_mp);
            msg.Write(hero_info_dto._mp);
            msg.Write(hero_info_dto._guild_id);
            msg.Write(hero_info_dto._host_id);
            msg.Write(hero_info_dto._unique_id);
            msg.Write(hero_info_dto._exp);
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out HeroInfoDto hero_info_dto)
        {
            hero_info_dto = new HeroInfoDto();
            int size = 0;

            msg.ReadScalar(ref size);
            hero_info_dto._equip_item_list = new List<ItemInfoDto>();
            for (int i = 0; i < size; i++)
            {
                ItemInfoDto id = new ItemInfoDto();
                // A failed element read ends its loop, and the list keeps the entries read so far;
                // decoding then moves on to the next section.
                if (!Read(msg, out id))
                    break;
                hero_info_dto._equip_item_list.Add(id);
            }

            size = 0;
            msg.ReadScalar(ref size);
            hero_info_dto._equip_skill_list = new List<SkillInfoDto>();
            for (int i = 0; i < size; i++)
            {
                SkillInfoDto si = new SkillInfoDto();
                if (!Read(msg, out si))
                    break;
                hero_info_dto._equip_skill_list.Add(si);
            }

            hero_info_dto._servant = new ServantInfoDto();
          
            // The servant lies between the skill list and _account_id on the wire, so it has to be
            // decoded at this point.
            ServantInfoDto temp_servant = new ServantInfoDto();
            Read(msg, out temp_servant);
            hero_info_dto._servant = temp_servant;

            msg.Read(out hero_info_dto._account_id);
            msg.Read(out hero_info_dto._user_id);
            msg.Read(out hero_info_dto._hero_id);
            msg.Read(out hero_info_dto._data_id);
            msg.Read(out hero_info_dto._level);
            msg.Read(out hero_info_dto._nickname);
            msg.Read(out hero_info_dto._max_hp);
            msg.Read(out hero_info_dto._hp);
            msg.Read(out hero_info_dto._max_mp);
            msg.Read(out hero_info_dto._mp);
            msg.Read(out hero_info_dto._guild_id);
            msg.Read(out hero_info_dto._host_id);
            msg.Read(out hero_info_dto._unique_id);
            msg.Read(out hero_info_dto._exp);
            return true;
        }

        public static bool Write(Nettention.Proud.Message msg, PlayerInfoDto player_info_dto)
        {
            // Wire order is hero id, hp, max hp, contribution, mp, max mp, unique id, which
            // differs from the declaration order in PlayerInfoDto; only this order and the
            // reader's need to agree.
            msg.Write(player_info_dto._hero_id);
            msg.Write(player_info_dto._hp);
            msg.Write(player_info_dto._max_hp);
            msg.Write(player_info_dto._contribution);
            msg.Write(player_info_dto._mp);
            msg.Write(player_info_dto._max_mp);
            msg.Write(player_info_dto._unique_id);
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out PlayerInfoDto player_info_dto)
        {
            player_info_dto = new PlayerInfoDto();
            bool ok = msg.Read(out player_info_dto._hero_id);
            ok &= msg.Read(out player_info_dto._hp);
            ok &= msg.Read(out player_info_dto._max_hp);
            ok &= msg.Read(out player_info_dto._contribution);
            ok &= msg.Read(out player_info_dto._mp);
            ok &= msg.Read(out player_info_dto._max_mp);
            ok &= msg.Read(out player_info_dto._unique_id);
            return ok;
        }

        public static bool Write(Nettention.Proud.Message msg, MonsterInfoDto monster_info_dto)
        {
            // Three fields: entity id, hp, max hp. This block is also embedded in
            // UnreliableDataDto and ReliableDataDto records.
            msg.Write(monster_info_dto._entity_id);
            msg.Write(monster_info_dto._hp);
            msg.Write(monster_info_dto._max_hp);
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out MonsterInfoDto monster_info_dto)
        {
            monster_info_dto = new MonsterInfoDto();
            bool ok = msg.Read(out monster_info_dto._entity_id);
            ok &= msg.Read(out monster_info_dto._hp);
            ok &= msg.Read(out monster_info_dto._max_hp);
            return ok;
        }

        public static bool Write(Nettention.Proud.Message msg, UnityEngine.Vector2 vector)
        {
            // A Vector2 is two floats, x then y; positions in the damage, monster-creation and
            // reliable and unreliable records all use this pair.
            msg.Write(vector.x);
            msg.Write(vector.y);
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out UnityEngine.Vector2 vector)
        {
            vector = new UnityEngine.Vector2();
            // Vector2 is a struct, so the x and y fields of the local can be passed directly as
            // out arguments.
            bool ok = msg.Read(out vector.x);
            ok &= msg.Read(out vector.y);
            return ok;
        }

        public static bool Write(Nettention.Proud.Message msg, DamageInfoDto damage_info_dto)
        {
            // The position Vector2 sits in the middle, after _height and before _spell_power, and
            // takes two float slots there; moving it requires the same move in the reader.
            msg.Write(damage_info_dto._attack_power);
            msg.Write(damage_info_dto._be_hit_state);
            msg.Write(damage_info_dto._direction);
            msg.Write(damage_info_dto._force);
            msg.Write(damage_info_dto._height);
            Write(msg, damage_info_dto._position);
            msg.Write(damage_info_dto._spell_power);
            msg.Write(damage_info_dto._critical);
            msg.Write(damage_info_dto._attack_view_power);
            msg.Write(damage_info_dto._spell_view_power);
            msg.Write(damage_info_dto._skill_id);
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out DamageInfoDto damage_info_dto)
        {
            damage_info_dto = new DamageInfoDto();
            bool ok = msg.Read(out damage_info_dto._attack_power);
            ok &= msg.Read(out damage_info_dto._be_hit_state);
            ok &= msg.Read(out damage_info_dto._direction);
            ok &= msg.Read(out damage_info_dto._force);
            ok &= msg.Read(out damage_info_dto._height);
            // The nested Vector2 result is folded into ok like any plain field.
            ok &= Read(msg, out damage_info_dto._position);
            ok &= msg.Read(out damage_info_dto._spell_power);
            ok &= msg.Read(out damage_info_dto._critical);
            ok &= msg.Read(out damage_info_dto._attack_view_power);
            ok &= msg.Read(out damage_info_dto._spell_view_power);
            ok &= msg.Read(out damage_info_dto._skill_id);
            return ok;
        }

        public static bool Write(Nettention.Proud.Message msg, CreateMonsterDto create_monster_dto)
        {
            // Position goes last, after _entity_id, _is_right and _monster_idx.
            msg.Write(create_monster_dto._entity_id);
            msg.Write(create_monster_dto._is_right);
            msg.Write(create_monster_dto._monster_idx);
            Write(msg, create_monster_dto._position);
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out CreateMonsterDto create_monster_dto)
        {
            create_monster_dto = new CreateMonsterDto();
            msg.Read(out create_monster_dto._entity_id);
            msg.Read(out create_monster_dto._is_right);
            msg.Read(out create_monster_dto._monster_idx);
            Read(msg, out create_monster_dto._position);
            return true;
        }

        //=============================================================================================
        // Pvp
        //=============================================================================================
        public static bool Write(Nettention.Proud.Message msg, ArenaInfoDto arena_info_dto)
        {
            // Three fields, _arena_stage_uid, _p2p_group_id and _super_peer_host_id, read back in
            // the same order.
            msg.Write(arena_info_dto._arena_stage_uid);
            msg.Write(arena_info_dto._p2p_group_id);
            msg.Write(arena_info_dto._super_peer_host_id);        
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out ArenaInfoDto arena_info_dto)
        {
            // The constructor arguments only give the out variable an object; each of the three
            // reads then assigns its field, because an out argument must be assigned by the
            // callee.
            arena_info_dto = new ArenaInfoDto(Nettention.Proud.HostID.HostID_None, "", Nettention.Proud.HostID.HostID_None);
            msg.Read(out arena_info_dto._arena_stage_uid);
            msg.Read(out arena_info_dto._p2p_group_id);
            msg.Read(out arena_info_dto._super_peer_host_id);        
            return true;
        }

        //=============================================================================================
        // Etc
        //=============================================================================================
        public static bool Write(Nettention.Proud.Message msg, CustomInfoDto custom_info_dto)
        {
            // _index goes first, then _param1 as a count and ints, then _param2 as a count and
            // floats; for example, index 4, param1 [1, 2] and param2 [0.5] give 4, 2, 1, 2, 1,
            // 0.5. Both arrays must be non-null.
            msg.Write(custom_info_dto._index);        
            long count = custom_info_dto._param1.Length;
            // Counts are long here, while the item, skill and servant encoders use int counts;
            // each reader uses the ReadScalar type its writer used.
            msg.WriteScalar(count);
            foreach (int item in custom_info_dto._param1)
            {
               Write(msg, item);
            }

            count = custom_info_dto._param2.Length;
            msg.WriteScalar(count);
            foreach (float item in custom_info_dto._param2)
            {
                Write(msg, item);
            }
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out CustomInfoDto custom_info_dto)
        {
            custom_info_dto = new CustomInfoDto();
            msg.Read(out custom_info_dto._index);        
            long total_count = 0;
            msg.ReadScalar(ref total_count);
            // Elements collect in a List and are copied with ToArray, so the array length equals
            // the number actually read, which is below the sent count if an element read failed.
            List<int> param1 = new List<int>();
            for (long i = 0; i < total_count; i++)
            {
                int temp;
                if (!Read(msg, out temp))
                    break;
                param1.Add(temp);        
            }
            custom_info_dto._param1 = param1.ToArray();

            total_count = 0;
            msg.ReadScalar(ref total_count);
            List<float> param2 = new List<float>();
            for (long i = 0; i < total_count; i++)
            {
                float temp;
                if (!Read(msg, out temp))
                    break;
                param2.Add(temp);
            }
            custom_info_dto._param2 = param2.ToArray();
            return true;
        }
        //=============================================================================================
        // List 관련
        //=============================================================================================
        public static bool Write(Nettention.Proud.Message msg, List<RoomDto> room_dto_list)
        {
            // A room list is a long count followed by each RoomDto's four fields; an empty list is
            // just the count 0.
            long total_count = room_dto_list.Count;
            msg.WriteScalar(total_count);
            foreach (RoomDto item in room_dto_list)
            {
                Write(msg, item);
            }
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out List<RoomDto> room_dto_list)
        {
            long total_count = 0;
            msg.ReadScalar(ref total_count);
            room_dto_list = new List<RoomDto>();
            for (long i = 0; i < total_count; i++)
            {
                RoomDto temp;
                // A failed entry ends the loop, and the reader returns true with the rooms read so
                // far; this early-exit pattern repeats in every List reader below.
                if (!Read(msg, out temp))
                    break;
                room_dto_list.Add(temp);
            }
            return true;
        }

        public static bool Write(Nettention.Proud.Message msg, List<string> string_list)
        {
            // Each string goes through the inherited string overload; a null list throws when
            // Count is read.
            long total_count = string_list.Count;
            msg.WriteScalar(total_count);
            foreach (string item in string_list)
            {
                Write(msg, item);
            }
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out List<string> string_list)
        {
            long total_count = 0;
            msg.ReadScalar(ref total_count);
            string_list = new List<string>();
            for (long i = 0; i < total_count; i++)
            {
                string temp;
                if (!Read(msg, out temp))
                    break;
                string_list.Add(temp);
            }
            return true;
        }


        public static bool Write(Nettention.Proud.Message msg, List<int> int_list)
        {
            // Encodes like the int lists inside ItemInfoDto, except that the count is written as a
            // long.
            long total_count = int_list.Count;
            msg.WriteScalar(total_count);
            foreach (int item in int_list)
            {
                Write(msg, item);
            }
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out List<int> int_list)
        {
            long total_count = 0;
            msg.ReadScalar(ref total_count);
            int_list = new List<int>();
            for (long i = 0; i < total_count; i++)
            {
                int temp;
                if (!Read(msg, out temp))
                    break;
                int_list.Add(temp);
            }
            return true;
        }

        public static bool Write(Nettention.Proud.Message msg, List<PlayerInfoDto> player_info_dto_list)
        {
            // Each entry uses the seven-field PlayerInfoDto layout; entries must be non-null,
            // since their fields are read directly.
            long total_count = player_info_dto_list.Count;
            msg.WriteScalar(total_count);
            foreach (PlayerInfoDto item in player_info_dto_list)
            {
                Write(msg, item);
            }
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out List<PlayerInfoDto> player_info_dto_list)
        {
            long total_count = 0;
            msg.ReadScalar(ref total_count);
            player_info_dto_list = new List<PlayerInfoDto>();
            for (long i = 0; i < total_count; i++)
            {
                PlayerInfoDto temp;
                if (!Read(msg, out temp))
                    break;
                player_info_dto_list.Add(temp);
            }
            return true;
        }

        public static bool Write(Nettention.Proud.Message msg, ItemDto item_dto)
        {
            // A four-field item record, separate from ItemInfoDto, used for the pet item and the
            // equipment array of InGameBattleCountDto.
            msg.Write(item_dto._item_id);
            msg.Write(item_dto._item_data_id);
            msg.Write(item_dto._item_level);
            msg.Write(item_dto._item_grade);
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out ItemDto item_dto)
        {
            item_dto = new ItemDto();
            bool ok = msg.Read(out item_dto._item_id);
            ok &= msg.Read(out item_dto._item_data_id);
            ok &= msg.Read(out item_dto._item_level);
            ok &= msg.Read(out item_dto._item_grade);
            return ok;
        }

        public static bool Write(Nettention.Proud.Message msg, SkillDto skill_dto)
        {
            // Five fields starting with _skill_id; these blocks make up the _skill_list array of
            // InGameBattleCountDto.
            msg.Write(skill_dto._skill_id);
            msg.Write(skill_dto._max_attack);
            msg.Write(skill_dto._max_spell);
            msg.Write(skill_dto._max_critical_attack);
            msg.Write(skill_dto._max_critical_spell);
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out SkillDto skill_dto)
        {
            skill_dto = new SkillDto();
            bool ok = msg.Read(out skill_dto._skill_id);
            ok &= msg.Read(out skill_dto._max_attack);
            ok &= msg.Read(out skill_dto._max_spell);
            ok &= msg.Read(out skill_dto._max_critical_attack);
            ok &= msg.Read(out skill_dto._max_critical_spell);
            return ok;
        }


        public static bool Write(Nettention.Proud.Message msg, InGameBattleCountDto in_game_battle_count_dto)
        {
            // Nine plain fields, one ItemDto for the pet item, then the equipment and skill
            // arrays, each as a long count plus elements. For example, two equipment items and one
            // skill append 2, two four-field ItemDto blocks, 1, and one five-field SkillDto block.
            long total_count = 0;
            msg.Write(in_game_battle_count_dto._client_hero_level);
            msg.Write(in_game_battle_count_dto._hero_max_hp);
            msg.Write(in_game_battle_count_dto._hero_max_mp);
            msg.Write(in_game_battle_count_dto._hero_cur_hp);
            msg.Write(in_game_battle_count_dto._hero_cur_mp);      
            msg.Write(in_game_battle_count_dto._default_attack_max);        
            msg.Write(in_game_battle_count_dto._default_critical_attack_max);
            msg.Write(in_game_battle_count_dto._skill_attack_max);
            msg.Write(in_game_battle_count_dto._skill_critical_attack_max);
            Write(msg, in_game_battle_count_dto._client_pet_item);

            total_count = in_game_battle_count_dto._client_equipment_item_list.Length;
            msg.WriteScalar(total_count);
            foreach (ItemDto item in in_game_battle_count_dto._client_equipment_item_list)
            {
                Write(msg, item);
            }

            total_count = in_game_battle_count_dto._skill_list.Length;
            msg.WriteScalar(total_count);
            foreach (SkillDto item in in_game_battle_count_dto._skill_list)
            {
                Write(msg, item);
            }
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out InGameBattleCountDto in_game_battle_count_dto)
        {
            in_game_battle_count_dto = new InGameBattleCountDto();
            long total_count = 0;
            bool ok = msg.Read(out in_game_battle_count_dto._client_hero_level);
            ok &= msg.Read(out in_game_battle_count_dto._hero_max_hp);
            ok &= msg.Read(out in_game_battle_count_dto._hero_max_mp);
            ok &= msg.Read(out in_game_battle_count_dto._hero_cur_hp);
            ok &= msg.Read(out in_game_battle_count_dto._hero_cur_mp);        
            ok &= msg.Read(out in_game_battle_count_dto._default_attack_max);
            ok &= msg.Read(out in_game_battle_count_dto._default_critical_attack_max);
            ok &= msg.Read(out in_game_battle_count_dto._skill_attack_max);
            ok &= msg.Read(out in_game_battle_count_dto._skill_critical_attack_max);
            // The nested pet ItemDto result joins ok together with the plain fields.
            ok &= Read(msg, out in_game_battle_count_dto._client_pet_item);

            total_count = 0;
            msg.ReadScalar(ref total_count);
            List<ItemDto> equipment_items = new List<ItemDto>();
            for (long i = 0; i < total_count; i++)
            {
                ItemDto temp;
                // Here a failed element clears ok, so the caller sees false, but the skill count
                // is still read next.
                if (!Read(msg, out temp))
                {
                    ok = false;
                    break;
                }
                equipment_items.Add(temp);
            }
            // The array holds only the items actually decoded.
            in_game_battle_count_dto._client_equipment_item_list = equipment_items.ToArray();

            total_count = 0;
            msg.ReadScalar(ref total_count);
            List<SkillDto> skills = new List<SkillDto>();
            for (long i = 0; i < total_count; i++)
            {
                SkillDto temp;
                if (!Read(msg, out temp))
                {
                    ok = false;
                    break;
                }
                skills.Add(temp);
            }
            in_game_battle_count_dto._skill_list = skills.ToArray();
            return ok;
        }

        public static bool Write(Nettention.Proud.Message msg, List<InGameBattleCountDto> in_game_battle_count_dto_list)
        {
            // A long count, then each entry in full.
            long total_count = in_game_battle_count_dto_list.Count;
            msg.WriteScalar(total_count);
            foreach (InGameBattleCountDto item in in_game_battle_count_dto_list)
            {
                Write(msg, item);
            }
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out List<InGameBattleCountDto> in_game_battle_count_dto_list)
        {
            long total_count = 0;
            msg.ReadScalar(ref total_count);
            in_game_battle_count_dto_list = new List<InGameBattleCountDto>();
            for (long i = 0; i < total_count; i++)
            {
                InGameBattleCountDto temp;
                // An entry whose read reports false is dropped, because Add runs only after a
                // successful read, and the loop stops there.
                if (!Read(msg, out temp))
                    break;
                in_game_battle_count_dto_list.Add(temp);
            }
            return true;
        }

        public static bool Write(Nettention.Proud.Message msg, ArenaType arena_type)
        {
            // Same int encoding as the other enums; renumbering ArenaType members changes the
            // value on the wire.
            msg.Write((int)arena_type);
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out ArenaType arena_type)
        {
            arena_type = ArenaType.None;

            int result;
            msg.Read(out result);
            // An unchecked cast, so unknown numbers yield undefined ArenaType values.
            arena_type = (ArenaType)result;
            return true;
        }

        //=============================================================================================
        // 게임 관련
        //=============================================================================================  

        //unreliable

        public static bool Write(Nettention.Proud.Message msg, UnreliableDataDto unreliable_data_dto)
        {
            // Five nested values go through their own overloads (_target_position, _dir,
            // _monster_info_dto, _player_info_dto, _current_position), followed by three plain
            // fields; the two nested DTOs must be non-null.
            Write(msg, unreliable_data_dto._target_position);
            Write(msg, unreliable_data_dto._dir);
            Write(msg, unreliable_data_dto._monster_info_dto);
            Write(msg, unreliable_data_dto._player_info_dto);
            Write(msg, unreliable_data_dto._current_position);

            msg.Write(unreliable_data_dto._look_dir);
            msg.Write(unreliable_data_dto._animation_name);
            msg.Write(unreliable_data_dto._protocol_kind);       
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out UnreliableDataDto unreliable_data_dto)
        {
            unreliable_data_dto = new UnreliableDataDto();
            // Each nested reader creates its object and assigns it through out, and its result is
            // folded into ok.
            bool ok = Read(msg, out unreliable_data_dto._target_position);
            ok &= Read(msg, out unreliable_data_dto._dir);
            ok &= Read(msg, out unreliable_data_dto._monster_info_dto);
            ok &= Read(msg, out unreliable_data_dto._player_info_dto);
            ok &= Read(msg, out unreliable_data_dto._current_position);

            ok &= msg.Read(out unreliable_data_dto._look_dir);
            ok &= msg.Read(out unreliable_data_dto._animation_name);
            ok &= msg.Read(out unreliable_data_dto._protocol_kind);
            return ok;
        }

        public static bool Write(Nettention.Proud.Message msg, List<UnreliableDataDto> unreliable_data_dto_list)
        {
            // A long count, then each record's full nested layout.
            long total_count = unreliable_data_dto_list.Count;
            msg.WriteScalar(total_count);
            foreach (UnreliableDataDto item in unreliable_data_dto_list)
            {
                Write(msg, item);
            }
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out List<UnreliableDataDto> unreliable_data_dto_list)
        {
            long total_count = 0;
            msg.ReadScalar(ref total_count);
            unreliable_data_dto_list = new List<UnreliableDataDto>();
            for (long i = 0; i < total_count; i++)
            {
                UnreliableDataDto temp;
                if (!Read(msg, out temp))
                    break;
                unreliable_data_dto_list.Add(temp);
            }
            return true;
        }

        //reliable
        public static bool Write(Nettention.Proud.Message msg, ReliableDataDto reliable_data_dto)
        {
            // Eleven plain fields from _protocol_kind to _random, then the attacker and defender
            // PlayerInfoDto, MonsterInfoDto, DamageInfoDto and _pos. This order, not the field
            // order in ReliableDataDto, defines the layout; all four nested objects must be
            // non-null.
            msg.Write(reliable_data_dto._protocol_kind);
            msg.Write(reliable_data_dto._host);
            msg.Write(reliable_data_dto._skill_id);
            msg.Write(reliable_data_dto._option_id);
            msg.Write(reliable_data_dto._over_lap);
            msg.Write(reliable_data_dto._stat_type);
            msg.Write(reliable_data_dto._param_0);
            msg.Write(reliable_data_dto._param_1);
            msg.Write(reliable_data_dto._slot);
            msg.Write(reliable_data_dto._look_dir);
            msg.Write(reliable_data_dto._random);
            Write(msg, reliable_data_dto._attacker_player_info_dto);
            Write(msg, reliable_data_dto._defender_player_info_dto);
            Write(msg, reliable_data_dto._monster_info_dto);
            Write(msg, reliable_data_dto._damage_info_dto);
            Write(msg, reliable_data_dto._pos);
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out ReliableDataDto reliable_data_dto)
        {
            reliable_data_dto = new ReliableDataDto();
            bool ok = msg.Read(out reliable_data_dto._protocol_kind);
            ok &= msg.Read(out reliable_data_dto._host);
            ok &= msg.Read(out reliable_data_dto._skill_id);
            ok &= msg.Read(out reliable_data_dto._option_id);
            ok &= msg.Read(out reliable_data_dto._over_lap);
            ok &= msg.Read(out reliable_data_dto._stat_type);
            ok &= msg.Read(out reliable_data_dto._param_0);
            ok &= msg.Read(out reliable_data_dto._param_1);
            ok &= msg.Read(out reliable_data_dto._slot);
            ok &= msg.Read(out reliable_data_dto._look_dir);
            ok &= msg.Read(out reliable_data_dto._random);
            // The nested records come after all plain fields, matching the writer.
            ok &= Read(msg, out reliable_data_dto._attacker_player_info_dto);
            ok &= Read(msg, out reliable_data_dto._defender_player_info_dto);
            ok &= Read(msg, out reliable_data_dto._monster_info_dto);
            ok &= Read(msg, out reliable_data_dto._damage_info_dto);
            ok &= Read(msg, out reliable_data_dto._pos);
            
            return ok;
        }

        public static bool Write(Nettention.Proud.Message msg, List<ReliableDataDto> reliable_data_dto_list)
        {
            // A long count, then each ReliableDataDto in full.
            long total_count = reliable_data_dto_list.Count;
            msg.WriteScalar(total_count);
            foreach (ReliableDataDto item in reliable_data_dto_list)
            {
                Write(msg, item);
            }
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out List<ReliableDataDto> reliable_data_dto_list)
        {
            long total_count = 0;
            msg.ReadScalar(ref total_count);
            reliable_data_dto_list = new List<ReliableDataDto>();
            for (long i = 0; i < total_count; i++)
            {
                ReliableDataDto temp;
                if (!Read(msg, out temp))
                    break;
                reliable_data_dto_list.Add(temp);
            }
            return true;
        }

        //damage_map

        public static bool Write(Nettention.Proud.Message msg, Dictionary<long, float> attack_damage_map)
        {
            // Each entry goes out as key then value after the count, in the dictionary's
            // enumeration order; for example, {10: 2.5, 11: 0} gives 2, 10, 2.5, 11, 0.
            long total_count = attack_damage_map.Count;
            msg.WriteScalar(total_count);
            foreach (KeyValuePair<long, float> item in attack_damage_map)
            {
                Write(msg, item.Key);
                Write(msg, item.Value);
            }
            return true;
        }

        public static bool Read(Nettention.Proud.Message msg, out Dictionary<long, float> attack_damage_map)
        {
            long total_count = 0;
            msg.ReadScalar(ref total_count);
            attack_damage_map = new Dictionary<long, float>();
            for (long i = 0; i < total_count; i++)
            {
                long temp_key;
                if (!Read(msg, out temp_key))
                    break;
                float temp_val;
                if (!Read(msg, out temp_val))
                    break;
                // Add throws ArgumentException if a message repeats a key; a failed key or value
                // read ends the loop and drops that entry.
                attack_damage_map.Add(temp_key, temp_val);
            }
            return true;
        }
    }
}
