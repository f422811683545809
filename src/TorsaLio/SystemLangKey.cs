/*
 * Keys for system text entries, numbered from kError at 0.
 */
using UnityEngine;

namespace TorsaLio
{
	/// <summary>
	/// SystemLang.csv 에 적용됨
	/// </summary>
	public enum SystemLangKey
	{
		kError,
		kNotice,
		kCantFindServer,
		kReceiveEmptyMsg,
		kDownloadSizeMsg,
		kCDNVersionFailed,
		kFileDownloadFailed,
		kServerCheck,
		kServerCheckTime,
		kUpdateMarket,
		kEmptyEncryptKey,
		kConfirm,
		kCancel,
		kQuit,
		kInitializeFailed,
		kGetServerListFailed,
		kServerTimeOut,
		kCDNMD5Error,
		kSaveError,

		/// <summary>
		/// kCount equals 19, the number of keys above it, so it can size a per-key array.
		/// </summary>
		kCount
	}
}
