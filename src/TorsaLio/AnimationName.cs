/*
 * Maps an AnimationIndex to its clip name by casting the enum to int and indexing a fixed table of
 * 24 strings.
 */
namespace TorsaLio
{
	public class AnimationName
	{
		private static string[] _names = new string[24]
		{
			"0_idle_01", "1_move", "1_move_back", "1_move_fast", "2_damage_01", "2_damage_02", "2_damage_02", "2_groggy", "2_stand_up", "3_airborne",
			"3_airborne", "3_die", "4_attack_01", "1_ceremony", "1_appearance_01", "3_airborne_bounce", "2_transform", "1_appearance_02", "1_appearance_03", "2_destroy_01",
			"2_destroy_02", "2_destroy_03", "2_damage_01", "2_damage_02"
		};

		public static string IndexToString(AnimationIndex idx)
		{
			// An index outside 0–23 throws IndexOutOfRangeException.
			return _names[(int)idx];
		}
	}
}
