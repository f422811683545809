/*
 * Loads the login scene when the logo sequence calls OnFinished.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class LogoScene : BaseScene
	{
		public void OnFinished()
		{
			Hub.scene_mgr.ChangeScene(SceneIndex.KLogin);
		}
	}
}
