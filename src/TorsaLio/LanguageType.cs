/*
 * Six languages, kEng fixed at 0 through kThai at 5.
 */
using UnityEngine;


namespace TorsaLio
{
    public enum LanguageType
	{
		kEng = 0,
		kKor,
		kSC,
		kTC,
		kJpn,
		kThai,
	}

} // TorsaLio
