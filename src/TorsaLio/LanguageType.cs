using UnityEngine;

using Rio.CSV;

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
