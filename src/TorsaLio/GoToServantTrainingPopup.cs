/*
 * Shows a popup for a PetItem that offers four routes: upgrade, promote, combine and carving. Each
 * route fades out, clears popups, waits for the end of the frame and switches to the matching pet
 * scene, passing through the inventory scene first when the last scene was town. Open loads the
 * prefab under the Popup node. Init stores the item, registers EscapeClose with EscapeManager and
 * hides every lock icon. OnDestroy pops that entry unless EscapeClose has already run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class GoToServantTrainingPopup : MonoBehaviour
	{
		private const string kBundlePath = "98_popup";

		private const string kResourcePath = "pop_goto_servant_training";

		/// <summary>
		/// Init deactivates every entry, and nothing here turns them back on.
		/// </summary>
		[SerializeField]
		private GameObject[] _lock_icons;

		private PetItem _item;

		private EscapeManager _escape_manager
		{
			get;
			set;
		}

		private bool _is_escape_close_apply
		{
			get;
			set;
		}

		/// <summary>
		/// Parents the popup under the Popup node rather than Popup2, then runs Init before
		/// returning the component.
		/// </summary>
		public static GoToServantTrainingPopup Open(PetItem item)
		{
			GameObject gameObject = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
			GoToServantTrainingPopup component = gameObject.GetComponent<GoToServantTrainingPopup>();
			component.Init(item);
			return component;
		}

		/// <summary>
		/// Sets the flag that OnDestroy checks and pushes the handler that it later pops, so it
		/// must run for every opened popup.
		/// </summary>
		public void Init(PetItem item)
		{
			_item = item;
			_is_escape_close_apply = true;
			_escape_manager = EscapeManager.instance;
			_escape_manager.Push(EscapeClose);
			for (int i = 0; i < _lock_icons.Length; i++)
			{
				_lock_icons[i].SetActive(false);
			}
		}

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(base.gameObject);
		}

		public void OnClickUpgrade()
		{
			StartCoroutine(CoroutineUpgrade());
		}

		/// <summary>
		/// Fading and ClearPopup1 start first, and the scene changes wait for the frame end. Coming
		/// from kTown, the target is reached by way of kInventory. SmithSetting runs on the new
		/// current scene before the item is preselected, and only when IsCanUpgradeTarget is true.
		/// </summary>
		private IEnumerator CoroutineUpgrade()
		{
			Hub.fade.Begin(true);
			SceneManager.instance.ClearPopup1();
			yield return new WaitForEndOfFrame();
			if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
			{
				Hub.scene_mgr.ChangeScene(SceneIndex.kInventory);
			}
			Hub.scene_mgr.ChangeScene(SceneIndex.kPetUpgrade);
			Hub.scene_mgr.current_scene.GetComponent<PetUpgradeScene>().SmithSetting();
			if (_item.IsCanUpgradeTarget())
			{
				Hub.scene_mgr.current_scene.GetComponent<PetUpgradeScene>().SetUpgradeSelectItem(_item, null);
			}
		}

		public void OnClickPromote()
		{
			StartCoroutine(CoroutinePromote());
		}

		/// <summary>
		/// Follows the same order as the upgrade route. The item is preselected only when
		/// IsCanEvolutionTarget is true.
		/// </summary>
		private IEnumerator CoroutinePromote()
		{
			Hub.fade.Begin(true);
			SceneManager.instance.ClearPopup1();
			yield return new WaitForEndOfFrame();
			if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
			{
				Hub.scene_mgr.ChangeScene(SceneIndex.kInventory);
			}
			Hub.scene_mgr.ChangeScene(SceneIndex.kPetPromote);
			Hub.scene_mgr.current_scene.GetComponent<PetPromoteScene>().SmithSetting();
			if (_item.IsCanEvolutionTarget())
			{
				Hub.scene_mgr.current_scene.GetComponent<PetPromoteScene>().SetEvolutionSelectItem(_item);
			}
		}

		public void OnClickCombine()
		{
			StartCoroutine(CoroutineCombine());
		}

		/// <summary>
		/// Unlike the other routes, no item is handed to the combine scene.
		/// </summary>
		private IEnumerator CoroutineCombine()
		{
			Hub.fade.Begin(true);
			SceneManager.instance.ClearPopup1();
			yield return new WaitForEndOfFrame();
			if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
			{
				Hub.scene_mgr.ChangeScene(SceneIndex.kInventory);
			}
			Hub.scene_mgr.ChangeScene(SceneIndex.kPetCombine);
			Hub.scene_mgr.current_scene.GetComponent<PetCombineScene>().SmithSetting();
		}

		public void OnClickCarving()
		{
			StartCoroutine(CoroutineCarving());
		}

		/// <summary>
		/// Preselects the item only when IsCanEnchantTarget is true.
		/// </summary>
		private IEnumerator CoroutineCarving()
		{
			Hub.fade.Begin(true);
			SceneManager.instance.ClearPopup1();
			yield return new WaitForEndOfFrame();
			if (Hub.scene_mgr._last_scene == SceneIndex.kTown)
			{
				Hub.scene_mgr.ChangeScene(SceneIndex.kInventory);
			}
			Hub.scene_mgr.ChangeScene(SceneIndex.kPetAbilityCarving);
			Hub.scene_mgr.current_scene.GetComponent<PetAbilityCarvingExScene>().SmithSetting();
			if (_item.IsCanEnchantTarget())
			{
				Hub.scene_mgr.current_scene.GetComponent<PetAbilityCarvingExScene>().SetCarvingSelectPetItem(_item);
			}
		}

		/// <summary>
		/// While EscapeClose is registered, the click goes through EscapeManager.Run; otherwise the
		/// popup is destroyed at once.
		/// </summary>
		public void OnClickClose()
		{
			if (_is_escape_close_apply)
			{
				EscapeManager.instance.Run();
			}
			else
			{
				RunClose();
			}
		}

		private void RunClose()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}

		/// <summary>
		/// Clears the flag first, so OnDestroy does not call Pop again after this handler has run.
		/// </summary>
		private void EscapeClose()
		{
			_is_escape_close_apply = false;
			RunClose();
		}

		/// <summary>
		/// Pops only when the popup was destroyed without its EscapeClose handler running.
		/// </summary>
		private void OnDestroy()
		{
			if (_is_escape_close_apply)
			{
				EscapeManager.instance.Pop();
			}
		}
	}
}
