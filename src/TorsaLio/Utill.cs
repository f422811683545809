/*
 * Static helpers for time and server-clock handling, daily and weekly reset times, localized
 * duration text, 2D hit tests, and small UI and pricing helpers. SetServerTime stores an offset
 * that maps the local clock to server local time (server UTC plus _gmt hours). NowServerTime, the
 * schedule helpers and the activity checks all read through that offset and _gmt, so they give
 * meaningful results only after SetServerTime has run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class Utill
	{
		private static DateTime _tmBase = new DateTime(1970, 1, 1, 0, 0, 0, 0);

		/// <summary>
		/// One day in 100-nanosecond ticks.
		/// </summary>
		private static TimeSpan timespan_per_day = new TimeSpan(864000000000L);

		/// <summary>
		/// The server's offset from UTC in hours; it is -1 until SetServerTime sets it.
		/// </summary>
		public static int _gmt = -1;

		private static bool _is_set_server_time = false;

		/// <summary>
		/// Milliseconds added to DateTime.Now to get server local time.
		/// </summary>
		private static long _deltaMilliseconds;

		public static long _temp_server_time;

		public static bool IsSetServerTime => _is_set_server_time;

		/// <summary>
		/// Treats timestamp as seconds since 1970 and shifts it by gmt hours; e.g. timestamp 3600
		/// with gmt 2 lands 10800 seconds after the epoch.
		/// </summary>
		public static DateTime ConvertFromUnixTimestamp(double timestamp, int gmt = 0)
		{
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			return dateTime.AddSeconds(timestamp + (double)gmt * 60.0 * 60.0);
		}

		public static DateTime ConvertFromUnixTimestampServerGMT(double timestamp)
		{
			return ConvertFromUnixTimestamp(timestamp, _gmt);
		}

		/// <summary>
		/// The offset is (server UTC − local now) plus gmt hours. E.g. if the server's UTC equals
		/// the local clock reading and gmt is 9, the offset is 32,400,000 ms, so NowServerTime
		/// reads nine hours ahead.
		/// </summary>
		public static void SetServerTime(double timestamp, int gmt)
		{
			_temp_server_time = (long)timestamp;
			TimeSpan timeSpan = ConvertFromUnixTimestamp(timestamp) - DateTime.Now;
			_gmt = gmt;
			_deltaMilliseconds = (long)timeSpan.TotalMilliseconds + (long)gmt * 60L * 60L * 1000L;
			_is_set_server_time = true;
		}

		public static DateTime NowServerTime()
		{
			return DateTime.Now.AddMilliseconds(_deltaMilliseconds);
		}

		/// <summary>
		/// Reverses the offset: takes seconds since 1970 of server local time and subtracts gmt
		/// hours, which gives back the server's Unix timestamp.
		/// </summary>
		public static long SendServerTime()
		{
			DateTime dateTime = NowServerTime();
			DateTime dateTime2 = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			return (long)(dateTime - dateTime2).TotalSeconds - (long)_gmt * 60L * 60L;
		}

		/// <summary>
		/// Time remaining until timestamp, read in server local time; negative once that moment has
		/// passed.
		/// </summary>
		public static TimeSpan GetDDayTimeSpan(long timestamp)
		{
			DateTime dateTime = ConvertFromUnixTimestamp(timestamp, _gmt);
			DateTime dateTime2 = NowServerTime();
			return dateTime - dateTime2;
		}

		/// <summary>
		/// Reads hour and minute from the first two ':'-separated parts. Returns today's occurrence
		/// in server time, or yesterday's if today's is still ahead; a time equal to now counts as
		/// today.
		/// </summary>
		public static DateTime LastDailyTime(string str_daily_time)
		{
			string[] array = str_daily_time.Split(':');
			int num = int.Parse(array[0]);
			int num2 = int.Parse(array[1]);
			DateTime dateTime = NowServerTime();
			DateTime dateTime2 = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, num, num2, 0);
			if (dateTime2 > dateTime)
			{
				dateTime2 = dateTime2.Subtract(timespan_per_day);
			}
			return dateTime2;
		}

		/// <summary>
		/// Today's occurrence, unless it has already passed, then tomorrow's.
		/// </summary>
		public static DateTime NextDailyTime(string str_daily_time)
		{
			string[] array = str_daily_time.Split(':');
			int num = int.Parse(array[0]);
			int num2 = int.Parse(array[1]);
			DateTime dateTime = NowServerTime();
			DateTime dateTime2 = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, num, num2, 0);
			if (dateTime2 < dateTime)
			{
				dateTime2 = dateTime2.Add(timespan_per_day);
			}
			return dateTime2;
		}

		/// <summary>
		/// Scans today and the six days before it for day_of_week and builds that day at the given
		/// time. If the result lies in the future, which can only happen when the match is today,
		/// it steps back one week.
		/// </summary>
		public static DateTime LastWeeklyTime(DayOfWeek day_of_week, string str_daily_time)
		{
			string[] array = str_daily_time.Split(':');
			int num = int.Parse(array[0]);
			int num2 = int.Parse(array[1]);
			DateTime dateTime = NowServerTime();
			DateTime dateTime2 = NowServerTime();
			for (int i = 0; i < 7; i++)
			{
				DateTime dateTime3 = dateTime.AddDays(-i);
				if (dateTime3.DayOfWeek == day_of_week)
				{
					dateTime2 = new DateTime(dateTime3.Year, dateTime3.Month, dateTime3.Day, num, num2, 0);
				}
			}
			TimeSpan timeSpan = dateTime - dateTime2;
			if (timeSpan.TotalMilliseconds < 0.0)
			{
				dateTime2 = dateTime2.AddDays(-7.0);
			}
			return dateTime2;
		}

		/// <summary>
		/// Scans today and the next six days; if the match is today but its time has passed, it
		/// moves one week ahead.
		/// </summary>
		public static DateTime NextWeeklyTime(DayOfWeek day_of_week, string str_daily_time)
		{
			string[] array = str_daily_time.Split(':');
			int num = int.Parse(array[0]);
			int num2 = int.Parse(array[1]);
			DateTime dateTime = NowServerTime();
			DateTime dateTime2 = NowServerTime();
			for (int i = 0; i < 7; i++)
			{
				DateTime dateTime3 = dateTime.AddDays(i);
				if (dateTime3.DayOfWeek == day_of_week)
				{
					dateTime2 = new DateTime(dateTime3.Year, dateTime3.Month, dateTime3.Day, num, num2, 0);
				}
			}
			TimeSpan timeSpan = dateTime2 - dateTime;
			if (timeSpan.TotalMilliseconds < 0.0)
			{
				dateTime2 = dateTime2.AddDays(7.0);
			}
			return dateTime2;
		}

		/// <summary>
		/// True when server now lies in [start, end); a 0 bound leaves that side open. Both bounds
		/// are converted with _gmt so they compare against server local time.
		/// </summary>
		public static bool IsActiveInTime(long start, long end)
		{
			DateTime dateTime = NowServerTime();
			bool flag = false;
			bool flag2 = false;
			if (start == 0)
			{
				flag = true;
			}
			else
			{
				DateTime dateTime2 = ConvertFromUnixTimestamp(start, _gmt);
				if (dateTime >= dateTime2)
				{
					flag = true;
				}
			}
			if (end == 0)
			{
				flag2 = true;
			}
			else
			{
				DateTime dateTime2 = ConvertFromUnixTimestamp(end, _gmt);
				if (dateTime < dateTime2)
				{
					flag2 = true;
				}
			}
			if (flag & flag2)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The same half-open check with date strings; a string that fails to parse leaves that
		/// side open.
		/// </summary>
		public static bool IsActiveInTime(string start, string end)
		{
			DateTime dateTime = NowServerTime();
			bool flag = false;
			bool flag2 = false;
			if (!DateTime.TryParse(start, out var result))
			{
				flag = true;
			}
			else if (dateTime >= result)
			{
				flag = true;
			}
			if (!DateTime.TryParse(end, out var result2))
			{
				flag2 = true;
			}
			else if (dateTime < result2)
			{
				flag2 = true;
			}
			if (flag && flag2)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Formats as hh:mm:ss from one hour up, otherwise as mm:ss with optional .fff; zero or
		/// less gives zeros. E.g. 3725 gives 01:02:05, and 65.25 with milliseconds gives 01:05.250.
		/// </summary>
		public static string ConvertTimeString(float sec, bool is_millisecond = false)
		{
			if (sec > 0f)
			{
				if ((int)(sec / 3600f) > 0)
				{
					return $"{(int)sec / 3600:00}:{(int)(sec / 60f % 60f):00}:{(int)sec % 60:00}";
				}
				if (is_millisecond)
				{
					return $"{(int)sec / 60:00}:{(int)sec % 60:00}.{(int)(sec * 1000f) % 1000:000}";
				}
				return $"{(int)sec / 60:00}:{(int)sec % 60:00}";
			}
			if (is_millisecond)
			{
				return "00:00.000";
			}
			return "00:00";
		}

		/// <summary>
		/// Picks the largest unit with a nonzero value and fills that unit's localized template
		/// with it and the next smaller unit; below a minute it uses seconds only, and zero or less
		/// gives empty text. E.g. 90000 gives 1 day and 1 hour.
		/// </summary>
		public static string ConvertMailTimeString(float sec)
		{
			if (sec > 0f)
			{
				if ((int)(sec / 3600f / 24f) > 0)
				{
					return string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kTimeDay), (int)(sec / 3600f / 24f), (int)(sec / 3600f % 24f));
				}
				if ((int)(sec / 3600f) > 0)
				{
					return string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kTimeHour), (int)sec / 3600, (int)(sec / 60f % 60f));
				}
				if ((int)(sec / 60f) > 0)
				{
					return string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kTimeMinute), (int)sec / 60, (int)sec % 60);
				}
				return string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kSecondsUnit), (int)sec);
			}
			return "";
		}

		/// <summary>
		/// Whole minutes use the minutes-only template; otherwise minutes and seconds are shown,
		/// e.g. 150 gives 2 and 30.
		/// </summary>
		public static string ConvertStageClearTimeString(int sec)
		{
			if (sec % 60 == 0)
			{
				return string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kMinutesUnit), sec / 60);
			}
			return string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kTimeMinute), sec / 60, sec % 60);
		}

		/// <summary>
		/// Shows a single unit: days, else hours, else minutes; anything under a minute shows 0
		/// minutes.
		/// </summary>
		public static string ConvertFriendTimeString(float sec)
		{
			if (sec > 0f)
			{
				if ((int)(sec / 3600f / 24f) > 0)
				{
					return string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kLastDays), (int)(sec / 3600f / 24f));
				}
				if ((int)(sec / 3600f) > 0)
				{
					return string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kLastHours), (int)sec / 3600);
				}
				return string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kLastMinutes), (int)sec / 60);
			}
			return "";
		}

		/// <summary>
		/// Shows days, hours or minutes by the largest nonzero unit; under 60 seconds gives empty
		/// text.
		/// </summary>
		public static string ConvertServerMaintenanceTimeString(long sec)
		{
			if ((float)(sec / 60) > 0f)
			{
				if (sec / 3600 / 24 > 0)
				{
					return string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kDaysUnit), sec / 3600 / 24);
				}
				if ((int)(sec / 3600) > 0)
				{
					return string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kHoursUnit), sec / 3600);
				}
				return string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kMinutesUnit), sec / 60);
			}
			return "";
		}

		/// <summary>
		/// Whole seconds since 1970 in UTC, cut to int.
		/// </summary>
		public static int GetUTC()
		{
			return (int)DateTime.UtcNow.Subtract(_tmBase).TotalSeconds;
		}

		/// <summary>
		/// Uses strict comparisons, so a point lying on an edge counts as outside.
		/// </summary>
		public static bool CollisionBoxToPoint(float t, float b, float l, float r, Vector2 point)
		{
			if (point.x > l && point.x < r && point.y > b && point.y < t)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Inclusive: a point exactly on the circle counts as inside.
		/// </summary>
		public static bool CollisionCircleToPoint(Vector2 center, float radius, Vector2 point)
		{
			if ((center - point).magnitude <= radius)
			{
				return true;
			}
			return false;
		}

		public static bool CollisionSphereToBox(Vector2 sphere_center, float radius, float box_sx, float box_sy, float box_ex, float box_ey)
		{
			Vector2 vector = sphere_center;
			Vector2 vector2 = new Vector2(box_sx, box_sy);
			Vector2 vector3 = new Vector2(box_ex, box_ey);
			if (vector2.x < vector.x && vector.x < vector3.x)
			{
				vector.x = vector2.x;
			}
			else if (vector3.x < vector.x)
			{
				vector.x -= vector3.x - vector2.x;
			}
			if (vector2.y < vector.y && vector.y < vector3.y)
			{
				vector.y = vector2.y;
			}
			else if (vector3.y < vector.y)
			{
				vector.y -= vector3.y - vector2.y;
			}
			if (Vector2.Distance(vector2, vector) < radius)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Circles that just touch, with distance equal to the sum of the radii, count as
		/// colliding.
		/// </summary>
		public static bool CollisionSphereToSphere(Vector2 sphere1, float radius1, Vector2 sphere2, float radius2)
		{
			if (Vector2.Distance(sphere1, sphere2) > radius1 + radius2)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Uses strict comparisons, so boxes that share only an edge do not collide.
		/// </summary>
		public static bool CollisionBoxToBox(float b1t, float b1b, float b1l, float b1r, float b2t, float b2b, float b2l, float b2r)
		{
			if (b1r > b2l && b1l < b2r && b1t > b2b && b1b < b2t)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The defender must be within height/2 of the attacker's y and within [sx, ex] in x, both
		/// bounds inclusive; the attacker's x is not read.
		/// </summary>
		public static bool HitCheck(Vector2 attacker, Vector2 defender, float height, float sx, float ex)
		{
			float num = attacker.y - height / 2f;
			float num2 = attacker.y + height / 2f;
			if (defender.y < num || defender.y > num2)
			{
				return false;
			}
			if (defender.x < sx || defender.x > ex)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Any level not listed in the switch maps to kLock.
		/// </summary>
		public static StageClearState StageClearLevelToStageClearState(StageClearLevel level)
		{
			switch (level)
			{
			case StageClearLevel.STATE_CLEAR_LEVEL_S:
				return StageClearState.kClear_S;
			case StageClearLevel.STATE_CLEAR_LEVEL_NONE:
				return StageClearState.kOpen;
			case StageClearLevel.STATE_CLEAR_LEVEL_A:
				return StageClearState.kClear_A;
			case StageClearLevel.STATE_CLEAR_LEVEL_B:
				return StageClearState.kClear_B;
			case StageClearLevel.STATE_CLEAR_LEVEL_C:
				return StageClearState.kClear_C;
			case StageClearLevel.STATE_CLEAR_LEVEL_D:
				return StageClearState.kClear_D;
			default:
				return StageClearState.kLock;
			}
		}

		/// <summary>
		/// Shows StageLv in the first color when power is at least the stage value, in the second
		/// when it is up to 550 below, and in the third otherwise.
		/// </summary>
		public static string GetRecommendedGuidePowerText(float StageLv, float Hero_Power)
		{
			float num = Hero_Power - StageLv;
			if (num >= 0f)
			{
				return $"<color=#59DA50>{StageLv.ToString("n0")}</color>";
			}
			if (num >= -550f)
			{
				return $"<color=#FFBB00>{StageLv.ToString("n0")}</color>";
			}
			return $"<color=#FF0000>{StageLv.ToString("n0")}</color>";
		}

		/// <summary>
		/// Uses the same thresholds but shows Hero_Power, and takes the lower bound from range.
		/// </summary>
		public static string GetRecommendedHeroPowerText(float StageLv, float Hero_Power, float range = -550f)
		{
			float num = Hero_Power - StageLv;
			if (num >= 0f)
			{
				return $"<color=#00FF00>{Hero_Power.ToString("n0")}</color>";
			}
			if (num >= range)
			{
				return $"<color=#FFBB00>{Hero_Power.ToString("n0")}</color>";
			}
			return $"<color=#FF0000>{Hero_Power.ToString("n0")}</color>";
		}

		/// <summary>
		/// Levels 1 to 5 give a colored difficulty label; any other level gives empty text.
		/// </summary>
		public static string GetLevelColorText(int level)
		{
			string result = "";
			if (level == 1)
			{
				result = $"<color=#FFC000>EASY</color>";
			}
			if (level == 2)
			{
				result = $"<color=#B3F502>NORMAL</color>";
			}
			if (level == 3)
			{
				result = $"<color=#0096FF>HARD</color>";
			}
			if (level == 4)
			{
				result = $"<color=#FF0000>EXTREME</color>";
			}
			if (level == 5)
			{
				result = $"<color=#D200FF>NIGHTMARE</color>";
			}
			return result;
		}

		/// <summary>
		/// Returns the same colors as GetLevelColorText; empty text outside 1 to 5.
		/// </summary>
		public static string GetLevelColor(int level)
		{
			string result = "";
			if (level == 1)
			{
				result = "#FFC000";
			}
			if (level == 2)
			{
				result = "#B3F502";
			}
			if (level == 3)
			{
				result = "#0096FF";
			}
			if (level == 4)
			{
				result = "#FF0000";
			}
			if (level == 5)
			{
				result = "#D200FF";
			}
			return result;
		}

		public static bool IsIPhoneX()
		{
			return false;
		}

		/// <summary>
		/// True when the long-to-short side ratio of the screen is under 1.4; e.g. 2048x1536 gives
		/// 1.33.
		/// </summary>
		public static bool IsUseWideOption()
		{
			if (Mathf.Max((float)Screen.height, (float)Screen.width) / Mathf.Min((float)Screen.height, (float)Screen.width) < 1.4f)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Chooses the Korean or global price by country code "KR" for the two market types
		/// checked; any other market leaves price at 0 and price_type at -1.
		/// </summary>
		public static void GetPrice(float price_kor, float price_global, out float price, out int price_type)
		{
			price_type = -1;
			price = 0f;
			if (Hub.target_market == Hub.MarketType.kGoogle)
			{
				if (Hub.instance.GetCountryCode().Equals("KR"))
				{
					price_type = 0;
					price = price_kor;
				}
				else
				{
					price_type = 1;
					price = price_global;
				}
			}
			else if (Hub.target_market == Hub.MarketType.kApple)
			{
				if (Hub.instance.GetCountryCode().Equals("KR"))
				{
					price_type = 1;
					price = price_kor;
				}
				else
				{
					price_type = 1;
					price = price_global;
				}
			}
		}

		/// <summary>
		/// True when y lies within d of x, bounds inclusive.
		/// </summary>
		public static bool FloatEqual(float x, float y, float d)
		{
			return x - d <= y && y <= x + d;
		}

		/// <summary>
		/// Sizes the collider to the area the image actually draws. With preserveAspect, it fits
		/// the sprite rect into the RectTransform using the smaller scale; otherwise it uses the
		/// full rect. The offset then moves the box center to the rect center for any pivot. E.g. a
		/// 100x50 sprite in a 200x200 rect gives scale 2 and a 200x100 box, and pivot (0,0) gives
		/// offset (100,50).
		/// </summary>
		public static void SetBoxCollider2DFromImage(Image image, BoxCollider2D box2d)
		{
			if (!(image != null) || !(box2d != null))
			{
				return;
			}
			if (image.preserveAspect)
			{
				int num = (int)image.sprite.rect.width;
				int num2 = (int)image.sprite.rect.height;
				float width = image.rectTransform.rect.width;
				float height = image.rectTransform.rect.height;
				float num3 = Mathf.Min(width / (float)num, height / (float)num2);
				float width2 = image.sprite.rect.width * num3;
				float height2 = image.sprite.rect.height * num3;
				box2d.size = new Vector2(width2, height2);
			}
			else
			{
				box2d.size = image.rectTransform.rect.size;
			}
			float x = (0.5f - image.rectTransform.pivot.x) * box2d.size.x;
			float y = (0.5f - image.rectTransform.pivot.y) * box2d.size.y;
			box2d.offset = new Vector2(x, y);
		}
	}
}
