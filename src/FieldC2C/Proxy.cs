/*
 * Turns field events (hero and monster movement, skills, damage, deaths, revives, hit options,
 * chat indices and batched data lists) into ProudNet messages and hands them to the inherited
 * RmiSend for delivery. Each event has a pair of overloads: the single-HostID form wraps its
 * target in a one-element array and otherwise does the same work as the array form. Every method
 * builds a new Message, copies the core's simple-packet mode into it, writes a fixed RmiID, writes
 * its arguments in declaration order, and returns RmiSend's bool. The only shared state is the
 * inherited core, which every call reads, so it has to be in place before any send method runs.
 */
namespace FieldC2C
{
	/// <summary>
	/// Internal sender for this event set, built on RmiProxy. It keeps no fields of its own, so
	/// each call depends only on its arguments and the inherited core.
	/// </summary>
	internal  class Proxy : Nettention.Proud.RmiProxy
	{
		/// <summary>
		/// Passed to RmiSend as the name argument next to the numeric ID. Each such constant sits
		/// just before the pair of overloads that use it.
		/// </summary>
		public const string RmiName_HeroMove = "";
		/// <summary>
		/// Wire layout after ID 8501: the player DTO, then current_pos, dir and prediction_pos as
		/// Vector2, then look_dir as a float, then animation_name as a string. Whatever reads this
		/// message must take the fields in exactly this order and with these types.
		/// </summary>
		public  bool HeroMove(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto player_info_dto, UnityEngine.Vector2 current_pos, UnityEngine.Vector2 dir, UnityEngine.Vector2 prediction_pos, float look_dir, string animation_name)
		{
			// A new Message per call means no bytes from an earlier send can carry into this one.
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			// The core's packet mode is copied in before the ID or any field is written, so the
			// whole payload is written under one setting.
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			// The same literal is passed again to RmiSend below. If one copy is changed and the
			// other is not, the ID in the payload and the ID given to RmiSend no longer agree.
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8501); // HeroMove
			// The ID goes first, ahead of every argument.
			__msg.Write(__rmiID);
			// DTOs and Vector2 values go through BMCommon.Marshaler, while plain numbers, bools
			// and strings go through Nettention.Proud.Marshaler. Moving a value to the other
			// marshaler can change its bytes on the wire.
			BMCommon.Marshaler.Write(__msg, player_info_dto);
			// All three positions share the Vector2 type, so a reader that swaps any two of them
			// still decodes without error but gets the wrong meaning.
			BMCommon.Marshaler.Write(__msg, current_pos);
			BMCommon.Marshaler.Write(__msg, dir);
			BMCommon.Marshaler.Write(__msg, prediction_pos);
			// In this message look_dir is a float. In HeroSkill, HeroDie, HeroRevive and the
			// monster messages it is a bool, so the two cannot be read the same way.
			Nettention.Proud.Marshaler.Write(__msg, look_dir);
			Nettention.Proud.Marshaler.Write(__msg, animation_name);
			// RmiSend takes an array, so the single target is wrapped in a one-element array.
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			// Returns RmiSend's bool unchanged. This method does no check or retry of its own.
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_HeroMove,(Nettention.Proud.RmiID)(8501));
		}
		/// <summary>
		/// Array form of HeroMove. It writes the same bytes and passes remotes straight to RmiSend
		/// without copying or checking it, so how an empty or null array is handled is left to
		/// RmiSend.
		/// </summary>
		public  bool HeroMove(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto player_info_dto, UnityEngine.Vector2 current_pos, UnityEngine.Vector2 dir, UnityEngine.Vector2 prediction_pos, float look_dir, string animation_name)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8501); // HeroMove
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, player_info_dto);
			BMCommon.Marshaler.Write(__msg, current_pos);
			BMCommon.Marshaler.Write(__msg, dir);
			BMCommon.Marshaler.Write(__msg, prediction_pos);
			Nettention.Proud.Marshaler.Write(__msg, look_dir);
			Nettention.Proud.Marshaler.Write(__msg, animation_name);
			// One message goes to every host in remotes in a single RmiSend call.
			return RmiSend(remotes,rmiContext,__msg,RmiName_HeroMove,(Nettention.Proud.RmiID)(8501));
		}
		/// <summary>
		/// Name constant for ID 8502.
		/// </summary>
		public const string RmiName_HeroSkill = "";
		/// <summary>
		/// Layout after ID 8502: player DTO, skill_id, skill_slot, current_pos, look_dir as a bool,
		/// and random_value last. With skill_id 3 and skill_slot 1, both are written as ints one
		/// after the other, so a swapped read would give slot 3 and id 1 without any error.
		/// </summary>
		public  bool HeroSkill(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto player_info_dto, int skill_id, int skill_slot, UnityEngine.Vector2 current_pos, bool look_dir , int random_value)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8502); // HeroSkill
			__msg.Write(__rmiID);
			// Only the DTO and current_pos use the BMCommon marshaler here. The four plain values
			// use the ProudNet marshaler.
			BMCommon.Marshaler.Write(__msg, player_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, skill_id);
			Nettention.Proud.Marshaler.Write(__msg, skill_slot);
			BMCommon.Marshaler.Write(__msg, current_pos);
			Nettention.Proud.Marshaler.Write(__msg, look_dir);
			// random_value is written last, so a reader that stops after look_dir never sees it.
			Nettention.Proud.Marshaler.Write(__msg, random_value);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_HeroSkill,(Nettention.Proud.RmiID)(8502));
		}
		/// <summary>
		/// Array form of HeroSkill. The byte layout is identical, and remotes is passed through
		/// unchanged.
		/// </summary>
		public  bool HeroSkill(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto player_info_dto, int skill_id, int skill_slot, UnityEngine.Vector2 current_pos, bool look_dir , int random_value)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8502); // HeroSkill
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, player_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, skill_id);
			Nettention.Proud.Marshaler.Write(__msg, skill_slot);
			BMCommon.Marshaler.Write(__msg, current_pos);
			Nettention.Proud.Marshaler.Write(__msg, look_dir);
			Nettention.Proud.Marshaler.Write(__msg, random_value);
			// Sends the same payload to all listed hosts and returns RmiSend's bool.
			return RmiSend(remotes,rmiContext,__msg,RmiName_HeroSkill,(Nettention.Proud.RmiID)(8502));
		}
		/// <summary>
		/// Name constant for ID 8503.
		/// </summary>
		public const string RmiName_HeroDamageFromMonster = "";
		/// <summary>
		/// Writes the defender player first, then the attacking monster, then the damage DTO.
		/// MonsterDamage and HeroDamageFromPlayer also put the defender first.
		/// </summary>
		public  bool HeroDamageFromMonster(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto defender_player_info_dto, BMCommon.MonsterInfoDto attacker_monster_info_dto, BMCommon.DamageInfoDto damage_info_dto)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8503); // HeroDamageFromMonster
			__msg.Write(__rmiID);
			// The defender goes first. Reversing this order on either side would read a
			// PlayerInfoDto's bytes as a MonsterInfoDto.
			BMCommon.Marshaler.Write(__msg, defender_player_info_dto);
			BMCommon.Marshaler.Write(__msg, attacker_monster_info_dto);
			BMCommon.Marshaler.Write(__msg, damage_info_dto);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_HeroDamageFromMonster,(Nettention.Proud.RmiID)(8503));
		}
		/// <summary>
		/// Array form of HeroDamageFromMonster, with the same three DTOs in the same order.
		/// </summary>
		public  bool HeroDamageFromMonster(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto defender_player_info_dto, BMCommon.MonsterInfoDto attacker_monster_info_dto, BMCommon.DamageInfoDto damage_info_dto)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8503); // HeroDamageFromMonster
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, defender_player_info_dto);
			BMCommon.Marshaler.Write(__msg, attacker_monster_info_dto);
			BMCommon.Marshaler.Write(__msg, damage_info_dto);
			// Returns RmiSend's result for the whole target set.
			return RmiSend(remotes,rmiContext,__msg,RmiName_HeroDamageFromMonster,(Nettention.Proud.RmiID)(8503));
		}
		/// <summary>
		/// Name constant for ID 8504.
		/// </summary>
		public const string RmiName_HeroDie = "";
		/// <summary>
		/// The payload after ID 8504 is just the player DTO and a bool look_dir.
		/// </summary>
		public  bool HeroDie(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto player_info_dto, bool look_dir)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8504); // HeroDie
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, player_info_dto);
			// look_dir is a bool here and goes through the ProudNet marshaler.
			Nettention.Proud.Marshaler.Write(__msg, look_dir);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_HeroDie,(Nettention.Proud.RmiID)(8504));
		}
		/// <summary>
		/// Array form of HeroDie, with the same two fields.
		/// </summary>
		public  bool HeroDie(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto player_info_dto, bool look_dir)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8504); // HeroDie
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, player_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, look_dir);
			return RmiSend(remotes,rmiContext,__msg,RmiName_HeroDie,(Nettention.Proud.RmiID)(8504));
		}
		/// <summary>
		/// Name constant for ID 8505.
		/// </summary>
		public const string RmiName_HeroRevive = "";
		/// <summary>
		/// Same payload layout as HeroDie (player DTO, then bool). Only the RmiID 8505 tells the
		/// two apart, so an ID typo would be read as the other event without any decode error.
		/// </summary>
		public  bool HeroRevive(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto player_info_dto, bool look_dir)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			// This ID is the only byte-level difference from a HeroDie message.
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8505); // HeroRevive
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, player_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, look_dir);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_HeroRevive,(Nettention.Proud.RmiID)(8505));
		}
		/// <summary>
		/// Array form of HeroRevive, with the same layout and a pass-through of remotes.
		/// </summary>
		public  bool HeroRevive(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto player_info_dto, bool look_dir)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8505); // HeroRevive
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, player_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, look_dir);
			return RmiSend(remotes,rmiContext,__msg,RmiName_HeroRevive,(Nettention.Proud.RmiID)(8505));
		}
		/// <summary>
		/// Name constant for ID 8506.
		/// </summary>
		public const string RmiName_MonsterMove = "";
		/// <summary>
		/// Layout after ID 8506: monster DTO, target_position, dir, and a bool look_dir. Unlike
		/// HeroMove, there is no prediction position and no animation name.
		/// </summary>
		public  bool MonsterMove(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.MonsterInfoDto monster_info_dto, UnityEngine.Vector2 target_position, UnityEngine.Vector2 dir, bool look_dir)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8506); // MonsterMove
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, monster_info_dto);
			// target_position and dir are both Vector2 written back to back, so their order has to
			// match on both sides.
			BMCommon.Marshaler.Write(__msg, target_position);
			BMCommon.Marshaler.Write(__msg, dir);
			Nettention.Proud.Marshaler.Write(__msg, look_dir);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_MonsterMove,(Nettention.Proud.RmiID)(8506));
		}
		/// <summary>
		/// Array form of MonsterMove, with the same four fields in the same order.
		/// </summary>
		public  bool MonsterMove(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.MonsterInfoDto monster_info_dto, UnityEngine.Vector2 target_position, UnityEngine.Vector2 dir, bool look_dir)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8506); // MonsterMove
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, monster_info_dto);
			BMCommon.Marshaler.Write(__msg, target_position);
			BMCommon.Marshaler.Write(__msg, dir);
			Nettention.Proud.Marshaler.Write(__msg, look_dir);
			return RmiSend(remotes,rmiContext,__msg,RmiName_MonsterMove,(Nettention.Proud.RmiID)(8506));
		}
		/// <summary>
		/// Name constant for ID 8507.
		/// </summary>
		public const string RmiName_MonsterSkill = "";
		/// <summary>
		/// Mirrors HeroSkill but writes a MonsterInfoDto in place of the player and ends at
		/// look_dir. There is no random_value, so the payload has five fields after the ID instead
		/// of six.
		/// </summary>
		public  bool MonsterSkill(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.MonsterInfoDto monster_info_dto, int skill_id, int skill_slot, UnityEngine.Vector2 current_pos, bool look_dir)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8507); // MonsterSkill
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, monster_info_dto);
			// skill_id and then skill_slot are both ints, and their order cannot be checked from
			// the bytes.
			Nettention.Proud.Marshaler.Write(__msg, skill_id);
			Nettention.Proud.Marshaler.Write(__msg, skill_slot);
			BMCommon.Marshaler.Write(__msg, current_pos);
			Nettention.Proud.Marshaler.Write(__msg, look_dir);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_MonsterSkill,(Nettention.Proud.RmiID)(8507));
		}
		/// <summary>
		/// Array form of MonsterSkill, with an identical payload.
		/// </summary>
		public  bool MonsterSkill(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.MonsterInfoDto monster_info_dto, int skill_id, int skill_slot, UnityEngine.Vector2 current_pos, bool look_dir)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8507); // MonsterSkill
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, monster_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, skill_id);
			Nettention.Proud.Marshaler.Write(__msg, skill_slot);
			BMCommon.Marshaler.Write(__msg, current_pos);
			Nettention.Proud.Marshaler.Write(__msg, look_dir);
			return RmiSend(remotes,rmiContext,__msg,RmiName_MonsterSkill,(Nettention.Proud.RmiID)(8507));
		}
		/// <summary>
		/// Name constant for ID 8508.
		/// </summary>
		public const string RmiName_MonsterDamage = "";
		/// <summary>
		/// Writes the defending monster, then the attacking player, then the damage DTO. This is
		/// the reverse pairing of HeroDamageFromMonster, with the defender still first.
		/// </summary>
		public  bool MonsterDamage(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.MonsterInfoDto defender_monster_info_dto, BMCommon.PlayerInfoDto attacker_player_info_dto, BMCommon.DamageInfoDto damage_info_dto)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8508); // MonsterDamage
			__msg.Write(__rmiID);
			// A MonsterInfoDto is written first here, where HeroDamageFromMonster writes a
			// PlayerInfoDto first, so the two IDs cannot share one reader.
			BMCommon.Marshaler.Write(__msg, defender_monster_info_dto);
			BMCommon.Marshaler.Write(__msg, attacker_player_info_dto);
			BMCommon.Marshaler.Write(__msg, damage_info_dto);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_MonsterDamage,(Nettention.Proud.RmiID)(8508));
		}
		/// <summary>
		/// Array form of MonsterDamage, with the same DTO order.
		/// </summary>
		public  bool MonsterDamage(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.MonsterInfoDto defender_monster_info_dto, BMCommon.PlayerInfoDto attacker_player_info_dto, BMCommon.DamageInfoDto damage_info_dto)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8508); // MonsterDamage
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, defender_monster_info_dto);
			BMCommon.Marshaler.Write(__msg, attacker_player_info_dto);
			BMCommon.Marshaler.Write(__msg, damage_info_dto);
			return RmiSend(remotes,rmiContext,__msg,RmiName_MonsterDamage,(Nettention.Proud.RmiID)(8508));
		}
		/// <summary>
		/// Name constant for ID 8509.
		/// </summary>
		public const string RmiName_MonsterDie = "";
		/// <summary>
		/// The payload after ID 8509 is the monster DTO and a bool look_dir, the monster
		/// counterpart of HeroDie.
		/// </summary>
		public  bool MonsterDie(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.MonsterInfoDto monster_info_dto, bool look_dir)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8509); // MonsterDie
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, monster_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, look_dir);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_MonsterDie,(Nettention.Proud.RmiID)(8509));
		}
		/// <summary>
		/// Array form of MonsterDie.
		/// </summary>
		public  bool MonsterDie(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.MonsterInfoDto monster_info_dto, bool look_dir)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8509); // MonsterDie
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, monster_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, look_dir);
			return RmiSend(remotes,rmiContext,__msg,RmiName_MonsterDie,(Nettention.Proud.RmiID)(8509));
		}
		/// <summary>
		/// Name constant for ID 8510.
		/// </summary>
		public const string RmiName_CustomAnalyze = "";
		/// <summary>
		/// Unlike the other messages, an int index comes before the DTO. The reader gets index
		/// first and then the CustomInfoDto.
		/// </summary>
		public  bool CustomAnalyze(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int index, BMCommon.CustomInfoDto custom_info_dto)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8510); // CustomAnalyze
			__msg.Write(__rmiID);
			// index is written ahead of the DTO, so it takes the first position after the ID.
			Nettention.Proud.Marshaler.Write(__msg, index);
			BMCommon.Marshaler.Write(__msg, custom_info_dto);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_CustomAnalyze,(Nettention.Proud.RmiID)(8510));
		}
		/// <summary>
		/// Array form of CustomAnalyze, with index still written first.
		/// </summary>
		public  bool CustomAnalyze(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int index, BMCommon.CustomInfoDto custom_info_dto)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8510); // CustomAnalyze
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, index);
			BMCommon.Marshaler.Write(__msg, custom_info_dto);
			return RmiSend(remotes,rmiContext,__msg,RmiName_CustomAnalyze,(Nettention.Proud.RmiID)(8510));
		}
		/// <summary>
		/// Name constant for ID 8511.
		/// </summary>
		public const string RmiName_SimpleChatting = "";
		/// <summary>
		/// Sends the player DTO followed by an int index, and no text. The receiver gets only the
		/// number.
		/// </summary>
		public  bool SimpleChatting(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto player_info_dto, int index)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8511); // SimpleChatting
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, player_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, index);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_SimpleChatting,(Nettention.Proud.RmiID)(8511));
		}
		/// <summary>
		/// Array form of SimpleChatting, with the same DTO and int.
		/// </summary>
		public  bool SimpleChatting(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto player_info_dto, int index)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8511); // SimpleChatting
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, player_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, index);
			return RmiSend(remotes,rmiContext,__msg,RmiName_SimpleChatting,(Nettention.Proud.RmiID)(8511));
		}
		/// <summary>
		/// Name constant for ID 8512.
		/// </summary>
		public const string RmiName_HeroDamageFromPlayer = "";
		/// <summary>
		/// Both participants are PlayerInfoDto, defender then attacker, followed by the damage DTO.
		/// Because the two share a type, a swap on either side would exchange the roles without any
		/// decode error.
		/// </summary>
		public  bool HeroDamageFromPlayer(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto defender_player_info_dto, BMCommon.PlayerInfoDto attacker_player_info_dto, BMCommon.DamageInfoDto damage_info_dto)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8512); // HeroDamageFromPlayer
			__msg.Write(__rmiID);
			// The defender is written before the attacker. SendHitOption uses the opposite order
			// for its two PlayerInfoDto values.
			BMCommon.Marshaler.Write(__msg, defender_player_info_dto);
			BMCommon.Marshaler.Write(__msg, attacker_player_info_dto);
			BMCommon.Marshaler.Write(__msg, damage_info_dto);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_HeroDamageFromPlayer,(Nettention.Proud.RmiID)(8512));
		}
		/// <summary>
		/// Array form of HeroDamageFromPlayer, with the same defender-then-attacker order.
		/// </summary>
		public  bool HeroDamageFromPlayer(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto defender_player_info_dto, BMCommon.PlayerInfoDto attacker_player_info_dto, BMCommon.DamageInfoDto damage_info_dto)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8512); // HeroDamageFromPlayer
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, defender_player_info_dto);
			BMCommon.Marshaler.Write(__msg, attacker_player_info_dto);
			BMCommon.Marshaler.Write(__msg, damage_info_dto);
			return RmiSend(remotes,rmiContext,__msg,RmiName_HeroDamageFromPlayer,(Nettention.Proud.RmiID)(8512));
		}
		/// <summary>
		/// Name constant for ID 8513.
		/// </summary>
		public const string RmiName_MonsterPartBreak = "";
		/// <summary>
		/// The smallest payload in this set: after ID 8513 it carries only the monster DTO.
		/// </summary>
		public  bool MonsterPartBreak(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.MonsterInfoDto monster_info_dto)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8513); // MonsterPartBreak
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, monster_info_dto);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_MonsterPartBreak,(Nettention.Proud.RmiID)(8513));
		}
		/// <summary>
		/// Array form of MonsterPartBreak.
		/// </summary>
		public  bool MonsterPartBreak(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.MonsterInfoDto monster_info_dto)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8513); // MonsterPartBreak
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, monster_info_dto);
			return RmiSend(remotes,rmiContext,__msg,RmiName_MonsterPartBreak,(Nettention.Proud.RmiID)(8513));
		}
		/// <summary>
		/// Name constant for ID 8514.
		/// </summary>
		public const string RmiName_SendHitOption = "";
		/// <summary>
		/// Writes the attacker first and then the defender, both PlayerInfoDto, followed by five
		/// ints (host, skill_id, option_id, over_lap, stat_type) and two floats (param_0, param_1).
		/// That is nine fields after the ID.
		/// </summary>
		public  bool SendHitOption(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto attacker_player_info_dto, BMCommon.PlayerInfoDto defender_player_info_dto, int host, int skill_id, int option_id, int over_lap, int stat_type, float param_0, float param_1)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8514); // SendHitOption
			__msg.Write(__rmiID);
			// The attacker comes first in the three hit-option messages, while the damage messages
			// put the defender first. A shared reader has to know which pattern applies.
			BMCommon.Marshaler.Write(__msg, attacker_player_info_dto);
			BMCommon.Marshaler.Write(__msg, defender_player_info_dto);
			// The five ints are written back to back. host, skill_id, option_id, over_lap and
			// stat_type can only be told apart by their position.
			Nettention.Proud.Marshaler.Write(__msg, host);
			Nettention.Proud.Marshaler.Write(__msg, skill_id);
			Nettention.Proud.Marshaler.Write(__msg, option_id);
			Nettention.Proud.Marshaler.Write(__msg, over_lap);
			Nettention.Proud.Marshaler.Write(__msg, stat_type);
			// param_0 and param_1 are floats written last, after the five ints.
			Nettention.Proud.Marshaler.Write(__msg, param_0);
			Nettention.Proud.Marshaler.Write(__msg, param_1);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_SendHitOption,(Nettention.Proud.RmiID)(8514));
		}
		/// <summary>
		/// Array form of SendHitOption, with the same nine-field layout.
		/// </summary>
		public  bool SendHitOption(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto attacker_player_info_dto, BMCommon.PlayerInfoDto defender_player_info_dto, int host, int skill_id, int option_id, int over_lap, int stat_type, float param_0, float param_1)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8514); // SendHitOption
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, attacker_player_info_dto);
			BMCommon.Marshaler.Write(__msg, defender_player_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, host);
			Nettention.Proud.Marshaler.Write(__msg, skill_id);
			Nettention.Proud.Marshaler.Write(__msg, option_id);
			Nettention.Proud.Marshaler.Write(__msg, over_lap);
			Nettention.Proud.Marshaler.Write(__msg, stat_type);
			Nettention.Proud.Marshaler.Write(__msg, param_0);
			Nettention.Proud.Marshaler.Write(__msg, param_1);
			return RmiSend(remotes,rmiContext,__msg,RmiName_SendHitOption,(Nettention.Proud.RmiID)(8514));
		}
		/// <summary>
		/// Name constant for ID 8515.
		/// </summary>
		public const string RmiName_MonsterHitOptionFromHero = "";
		/// <summary>
		/// Same tail as SendHitOption (five ints, then two floats). Here the attacker is a
		/// PlayerInfoDto and the defender a MonsterInfoDto.
		/// </summary>
		public  bool MonsterHitOptionFromHero(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto attacker_info_dto, BMCommon.MonsterInfoDto defender_info_dto, int host, int skill_id, int option_id, int over_lap, int stat_type, float param_0, float param_1)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8515); // MonsterHitOptionFromHero
			__msg.Write(__rmiID);
			// The attacker comes first, the same order as SendHitOption, but the second DTO is a
			// monster.
			BMCommon.Marshaler.Write(__msg, attacker_info_dto);
			BMCommon.Marshaler.Write(__msg, defender_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, host);
			Nettention.Proud.Marshaler.Write(__msg, skill_id);
			Nettention.Proud.Marshaler.Write(__msg, option_id);
			Nettention.Proud.Marshaler.Write(__msg, over_lap);
			Nettention.Proud.Marshaler.Write(__msg, stat_type);
			Nettention.Proud.Marshaler.Write(__msg, param_0);
			Nettention.Proud.Marshaler.Write(__msg, param_1);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_MonsterHitOptionFromHero,(Nettention.Proud.RmiID)(8515));
		}
		/// <summary>
		/// Array form of MonsterHitOptionFromHero, with the same layout.
		/// </summary>
		public  bool MonsterHitOptionFromHero(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto attacker_info_dto, BMCommon.MonsterInfoDto defender_info_dto, int host, int skill_id, int option_id, int over_lap, int stat_type, float param_0, float param_1)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8515); // MonsterHitOptionFromHero
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, attacker_info_dto);
			BMCommon.Marshaler.Write(__msg, defender_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, host);
			Nettention.Proud.Marshaler.Write(__msg, skill_id);
			Nettention.Proud.Marshaler.Write(__msg, option_id);
			Nettention.Proud.Marshaler.Write(__msg, over_lap);
			Nettention.Proud.Marshaler.Write(__msg, stat_type);
			Nettention.Proud.Marshaler.Write(__msg, param_0);
			Nettention.Proud.Marshaler.Write(__msg, param_1);
			return RmiSend(remotes,rmiContext,__msg,RmiName_MonsterHitOptionFromHero,(Nettention.Proud.RmiID)(8515));
		}
		/// <summary>
		/// Name constant for ID 8516.
		/// </summary>
		public const string RmiName_HeroHitOptionFromMonster = "";
		/// <summary>
		/// Mirror of MonsterHitOptionFromHero: a MonsterInfoDto attacker, then a PlayerInfoDto
		/// defender, then the same five ints and two floats.
		/// </summary>
		public  bool HeroHitOptionFromMonster(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.MonsterInfoDto attacker_info_dto, BMCommon.PlayerInfoDto defender_info_dto, int host, int skill_id, int option_id, int over_lap, int stat_type, float param_0, float param_1)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8516); // HeroHitOptionFromMonster
			__msg.Write(__rmiID);
			// The attacker is a monster here, so this payload's first DTO differs from the one in
			// ID 8515 even though the field count is the same.
			BMCommon.Marshaler.Write(__msg, attacker_info_dto);
			BMCommon.Marshaler.Write(__msg, defender_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, host);
			Nettention.Proud.Marshaler.Write(__msg, skill_id);
			Nettention.Proud.Marshaler.Write(__msg, option_id);
			Nettention.Proud.Marshaler.Write(__msg, over_lap);
			Nettention.Proud.Marshaler.Write(__msg, stat_type);
			Nettention.Proud.Marshaler.Write(__msg, param_0);
			Nettention.Proud.Marshaler.Write(__msg, param_1);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_HeroHitOptionFromMonster,(Nettention.Proud.RmiID)(8516));
		}
		/// <summary>
		/// Array form of HeroHitOptionFromMonster.
		/// </summary>
		public  bool HeroHitOptionFromMonster(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.MonsterInfoDto attacker_info_dto, BMCommon.PlayerInfoDto defender_info_dto, int host, int skill_id, int option_id, int over_lap, int stat_type, float param_0, float param_1)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8516); // HeroHitOptionFromMonster
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, attacker_info_dto);
			BMCommon.Marshaler.Write(__msg, defender_info_dto);
			Nettention.Proud.Marshaler.Write(__msg, host);
			Nettention.Proud.Marshaler.Write(__msg, skill_id);
			Nettention.Proud.Marshaler.Write(__msg, option_id);
			Nettention.Proud.Marshaler.Write(__msg, over_lap);
			Nettention.Proud.Marshaler.Write(__msg, stat_type);
			Nettention.Proud.Marshaler.Write(__msg, param_0);
			Nettention.Proud.Marshaler.Write(__msg, param_1);
			return RmiSend(remotes,rmiContext,__msg,RmiName_HeroHitOptionFromMonster,(Nettention.Proud.RmiID)(8516));
		}
		/// <summary>
		/// Name constant for ID 8517.
		/// </summary>
		public const string RmiName_MonsterAttackTarget = "";
		/// <summary>
		/// Carries only a PlayerInfoDto after ID 8517, with no monster DTO, even though the name
		/// refers to a monster.
		/// </summary>
		public  bool MonsterAttackTarget(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto player_info_dto)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8517); // MonsterAttackTarget
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, player_info_dto);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_MonsterAttackTarget,(Nettention.Proud.RmiID)(8517));
		}
		/// <summary>
		/// Array form of MonsterAttackTarget.
		/// </summary>
		public  bool MonsterAttackTarget(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , BMCommon.PlayerInfoDto player_info_dto)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8517); // MonsterAttackTarget
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, player_info_dto);
			return RmiSend(remotes,rmiContext,__msg,RmiName_MonsterAttackTarget,(Nettention.Proud.RmiID)(8517));
		}
		/// <summary>
		/// Name constant for ID 8518.
		/// </summary>
		public const string RmiName_UnreliableDataMessage = "";
		/// <summary>
		/// Writes a whole List of UnreliableDataDto in one BMCommon.Marshaler call, so batching the
		/// items into one message is done here. This method sets no delivery mode itself;
		/// reliability comes from the rmiContext the caller passes.
		/// </summary>
		public  bool UnreliableDataMessage(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Collections.Generic.List<BMCommon.UnreliableDataDto> unreliable_data_dto_list)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8518); // UnreliableDataMessage
			__msg.Write(__rmiID);
			// The list is handed to BMCommon.Marshaler as a single value. Its element layout is
			// whatever that marshaler writes.
			BMCommon.Marshaler.Write(__msg, unreliable_data_dto_list);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_UnreliableDataMessage,(Nettention.Proud.RmiID)(8518));
		}
		/// <summary>
		/// Array form of UnreliableDataMessage.
		/// </summary>
		public  bool UnreliableDataMessage(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Collections.Generic.List<BMCommon.UnreliableDataDto> unreliable_data_dto_list)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8518); // UnreliableDataMessage
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, unreliable_data_dto_list);
			return RmiSend(remotes,rmiContext,__msg,RmiName_UnreliableDataMessage,(Nettention.Proud.RmiID)(8518));
		}
		/// <summary>
		/// Name constant for ID 8519.
		/// </summary>
		public const string RmiName_ReliableDataMessage = "";
		/// <summary>
		/// Same shape as UnreliableDataMessage but with ReliableDataDto elements. Here too,
		/// delivery mode is taken from rmiContext, not set by this method.
		/// </summary>
		public  bool ReliableDataMessage(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Collections.Generic.List<BMCommon.ReliableDataDto> reliable_data_dto_list)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8519); // ReliableDataMessage
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, reliable_data_dto_list);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_ReliableDataMessage,(Nettention.Proud.RmiID)(8519));
		}
		/// <summary>
		/// Array form of ReliableDataMessage.
		/// </summary>
		public  bool ReliableDataMessage(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Collections.Generic.List<BMCommon.ReliableDataDto> reliable_data_dto_list)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8519); // ReliableDataMessage
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, reliable_data_dto_list);
			return RmiSend(remotes,rmiContext,__msg,RmiName_ReliableDataMessage,(Nettention.Proud.RmiID)(8519));
		}
		/// <summary>
		/// Name constant for ID 8520.
		/// </summary>
		public const string RmiName_ReliableDataSuperPeerMessage = "";
		/// <summary>
		/// Byte-for-byte the same payload type as ReliableDataMessage (a List of ReliableDataDto).
		/// Only the RmiID 8520 lets a receiver treat it separately.
		/// </summary>
		public  bool ReliableDataSuperPeerMessage(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , System.Collections.Generic.List<BMCommon.ReliableDataDto> reliable_data_dto_list)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			// This ID alone separates this message from ID 8519.
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8520); // ReliableDataSuperPeerMessage
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, reliable_data_dto_list);
			Nettention.Proud.HostID[] __hostIDArray=new Nettention.Proud.HostID[1];
			__hostIDArray[0]=remote;
			return RmiSend(__hostIDArray,rmiContext,__msg,RmiName_ReliableDataSuperPeerMessage,(Nettention.Proud.RmiID)(8520));
		}
		/// <summary>
		/// Array form of ReliableDataSuperPeerMessage, with the same list payload.
		/// </summary>
		public  bool ReliableDataSuperPeerMessage(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , System.Collections.Generic.List<BMCommon.ReliableDataDto> reliable_data_dto_list)
		{
			Nettention.Proud.Message __msg=new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)(8520); // ReliableDataSuperPeerMessage
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, reliable_data_dto_list);
			return RmiSend(remotes,rmiContext,__msg,RmiName_ReliableDataSuperPeerMessage,(Nettention.Proud.RmiID)(8520));
		}
		public const string RmiName_First = "";
		/// <summary>
		/// Returns Common.RmiIDList directly instead of building a list from the IDs written in
		/// this class.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}
	} //Proxy
} //FieldC2C
