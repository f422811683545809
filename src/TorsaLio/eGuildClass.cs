/*
 * GuildClass NONE is -1 so LORD is 0; GuildInfoType starts at 1, leaving 0 unnamed.
 */
using UnityEngine;

namespace TorsaLio
{
	public enum GuildClass
	{
		NONE = -1,

		LORD,
		LOYAL_MASTER,
		MASTER,
		MEMBER,

		KING,
	} // GuildClass

	public enum GuildInfoType
	{
		ICON = 1,
		DESCRIPTION = 2,
		NOTICE = 3,

	} // GuildInfoType

} // TorsaLio
