/*
 * Holds the game's display text and title font sizes as static fields, in English and Chinese
 * pairs marked by the _EN and _ZH suffixes.
 */
using UnityEngine;

public class StaticString {
	public static int gameTitle_Size_EN = 50;
	public static int gameOverTitle_Size_EN = 56;
	public static string gameTitle_EN = "INK MONSTERS";

	public static int gameTitle_Size_ZH = 90;
	public static int gameOverTitle_Size_ZH = 110;
	public static string gameTitle_ZH = "墨  水  怪";

	public static string perfectStart_EN = "PERFECT START";
	public static string perfectStart_ZH = " 完 美 射 击";

	public static string perfectHit_One_Count_EN = "PERFECT HIT";
	public static string perfectHit_One_Count_ZH = " 完 美 射 击";

	/// <summary>
	/// Both versions end with spaces after the x, and the count itself is not part of the string.
	/// </summary>
	public static string perfectHit_Other_Count_EN = "PERFECT HIT   x  ";
	public static string perfectHit_Other_Count_ZH = " 完 美 射 击   x  ";

	public static string topScoreLable_EN = "BEST ";
	public static string topScoreLable_ZH = "最高分 ";

}
