/*
 * Declares callback delegates; OnSubmitWithParam passes one int to its target.
 */
using UnityEngine;
using DG.Tweening;


using TorsaLio.GameServer;

namespace TorsaLio
{
	public delegate void OnClosedEventDelegate();
	public delegate void OnSubmit();
	public delegate void OnSubmitWithParam(int param);
}
