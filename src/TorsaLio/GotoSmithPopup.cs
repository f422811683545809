/*
 * Shows a popup that lets the player jump from one equipment item to a smithing screen, the mix
 * screen or the fashion store. Open loads the prefab from the asset bundle and parents it under
 * the shared popup canvas. It then calls Init, which stores the item, registers EscapeClose with
 * the EscapeManager and sets the lock icons. Each button handler starts a coroutine that fades,
 * clears popups and waits one frame. The coroutine then passes through the inventory scene when
 * coming from town, switches scene, and hands the item to the new screen when the item qualifies.
 * An escape flag coordinates closing so that Push and Pop stay paired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class GoToSmithPopup : MonoBehaviour
	{
		private const string kBundlePath = "98_popup";
		private const string kResourcePath = "pop_goto_smith";

		/// <summary>
		/// Indexed by position: Init hides every entry, then sets index 3 from the hero's
		/// set-option list and index 4 from the mix list, so the array needs at least five
		/// elements.
		/// </summary>
		[SerializeField] private GameObject[]        _lock_icons;

		private UserData.EquipmentItem  _item;

		private EscapeManager _escape_manager { get; set; }
		/// <summary>
		/// True while EscapeClose is still registered with the EscapeManager. EscapeClose clears it
		/// before destroying, so OnDestroy only pops when the popup went away by another route.
		/// </summary>
		private bool _is_escape_close_apply { get; set; }

		//====================================================================================
		public static GoToSmithPopup Open(UserData.EquipmentItem item)
		{
			GameObject go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			// Parenting with worldPositionStays false keeps the prefab's local layout under the
			// shared popup canvas.
			go.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
			GoToSmithPopup popup = go.GetComponent<GoToSmithPopup>();
			popup.Init(item);

			return popup;
		}

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}

		public void Init(UserData.EquipmentItem item)
		{
			_item	= item;

            // The flag is set before Push so that every close path taken from here on knows a
            // handler is registered.
            _is_escape_close_apply = true;
            _escape_manager             = EscapeManager.instance;
            _escape_manager.Push(EscapeClose);

			// Every icon starts hidden, and only indices 3 and 4 can be turned back on below.
			// Those two checks mirror the gates in OnClickEnchant and OnClickMix.
			for (int i = 0; i < _lock_icons.Length; i++) {
				_lock_icons[i].SetActive(false);
			}

			//세트옵션 세공 오픈 체크
			if (Hub.user._selected_hero.GetItemSetOptionDataListCount() > 0) {
				// An empty set-option list marks the feature as locked: the icon shows, and
				// OnClickEnchant refuses with a toast instead of changing scene.
				_lock_icons[3].SetActive(false);
			}
			else {
				_lock_icons[3].SetActive(true);
			}

			//심연의 틈 오픈 체크
			if (Hub.user._selected_hero.GetItemMixListCount() > 0) {
				// Same rule for mixing: an empty mix list shows lock icon 4, and OnClickMix
				// refuses with a toast.
				_lock_icons[4].SetActive(false);
			}
			else {
				_lock_icons[4].SetActive(true);
			}
		}

		public void OnClickUpgrade()
		{
			StartCoroutine(CoroutineUpgrade());
		}
		IEnumerator CoroutineUpgrade()
		{
			// Every button coroutine follows this sequence: start the fade and clear popups this
			// frame, then wait for end of frame before any scene change happens.
			Hub.fade.Begin(true);
			SceneManager.instance.ClearPopup1();

			yield return new WaitForEndOfFrame();
			// Coming from town, the inventory scene is entered first, and the target scene is
			// changed to from there. From any other scene this step is skipped.
			if (Hub.scene_mgr._last_scene == SceneIndex.kTown) {
				Hub.scene_mgr.ChangeScene(SceneIndex.kInventory);
			}

			Hub.scene_mgr.ChangeScene(SceneIndex.kSmithUpgrade);
			// current_scene is read right after ChangeScene, so the switch must already be in
			// place with a SmithMainUpgrade component on it. The item is preselected only when
			// IsCanUpgradeTarget allows it; otherwise the screen opens with nothing chosen.
			Hub.scene_mgr.current_scene.GetComponent<SmithMainUpgrade>().SmithSetting();
			if (_item.IsCanUpgradeTarget()) {
				Hub.scene_mgr.current_scene.GetComponent<SmithMainUpgrade>().SetUpgradeSelectItem(_item);
			}
		}

		public void OnClickEvolution()
		{
			StartCoroutine(CoroutineEvolution());
		}
		IEnumerator CoroutineEvolution()
		{
			Hub.fade.Begin(true);
			SceneManager.instance.ClearPopup1();

			yield return new WaitForEndOfFrame();
			if (Hub.scene_mgr._last_scene == SceneIndex.kTown){
				Hub.scene_mgr.ChangeScene(SceneIndex.kInventory);
			}

			Hub.scene_mgr.ChangeScene(SceneIndex.kSmithPromotion);
			Hub.scene_mgr.current_scene.GetComponent<SmithMainEvolution>().SmithSetting();
			if (_item.IsCanEvolutionTarget()) {
				Hub.scene_mgr.current_scene.GetComponent<SmithMainEvolution>().SetEvolutionSelectItem(_item);
			}
		}

		public void OnClickCustomize()
		{
			StartCoroutine(CoroutineCustomize());
		}
		IEnumerator CoroutineCustomize()
		{
			Hub.fade.Begin(true);
			SceneManager.instance.ClearPopup1();

			yield return new WaitForEndOfFrame();
			if (Hub.scene_mgr._last_scene == SceneIndex.kTown){
				Hub.scene_mgr.ChangeScene(SceneIndex.kInventory);
			}

			Hub.scene_mgr.ChangeScene(SceneIndex.kSmithCompose);
			Hub.scene_mgr.current_scene.GetComponent<SmithMainCustomize>().SmithSetting();
			if (_item.IsCanCustomizeTarget()) {
				Hub.scene_mgr.current_scene.GetComponent<SmithMainCustomize>().SetCustomizeSelectItem(_item);
			}
		}

		public void OnClickEnchant()
		{
			// Repeats the Init check: with no set-option entries, the scene is not changed and a
			// toast is shown instead.
			if (Hub.user._selected_hero.GetItemSetOptionDataListCount() > 0) {
				StartCoroutine(CoroutineEnchant());
			}
			else {
				ToastPopup.Open("스테이지 1-9를 클리어 해야 오픈됩니다");
			}
		}
		IEnumerator CoroutineEnchant()
		{
			Hub.fade.Begin(true);
			SceneManager.instance.ClearPopup1();

			yield return new WaitForEndOfFrame();
			if (Hub.scene_mgr._last_scene == SceneIndex.kTown){
				Hub.scene_mgr.ChangeScene(SceneIndex.kInventory);
			}

			Hub.scene_mgr.ChangeScene(SceneIndex.kSmithSetOptionCarving);
			// This screen is set up by calling its Start directly, where the other smith screens
			// use SmithSetting.
			Hub.scene_mgr.current_scene.GetComponent<SmithMainEnchant>().Start();
			if (_item.IsCanEnchantTarget()) {
				Hub.scene_mgr.current_scene.GetComponent<SmithMainEnchant>().SetEnchantSelectItem(_item);
			}
		}

		public void OnClickOrbCarving()
		{
			StartCoroutine(CoroutineOrbCarving());
		}
		IEnumerator CoroutineOrbCarving()
		{
			Hub.fade.Begin(true);
			SceneManager.instance.ClearPopup1();

			yield return new WaitForEndOfFrame();
			if (Hub.scene_mgr._last_scene == SceneIndex.kTown){
				Hub.scene_mgr.ChangeScene(SceneIndex.kInventory);
			}

			Hub.scene_mgr.ChangeScene(SceneIndex.kOrbCarving);
			Hub.scene_mgr.current_scene.GetComponent<OrbCarvingScene>().SmithSetting();
			if (_item.IsCanOrbCarving()) {
				Hub.scene_mgr.current_scene.GetComponent<OrbCarvingScene>().SetCarvingSelectEquipmentItem(_item);
			}
		}

		public void OnClickMix()
		{
			// Like enchanting, mixing is gated on the hero's mix list being non-empty.
			if (Hub.user._selected_hero.GetItemMixListCount() > 0) {
				StartCoroutine(CoroutineMix());
			}
			else {
				ToastPopup.Open("심연의 틈을 클리어 해야 오픈됩니다");
			}
		}
		IEnumerator CoroutineMix()
		{
			Hub.fade.Begin(true);
			SceneManager.instance.ClearPopup1();

			yield return new WaitForEndOfFrame();
			if (Hub.scene_mgr._last_scene == SceneIndex.kTown){
				Hub.scene_mgr.ChangeScene(SceneIndex.kInventory);
			}

			// The mix screen receives no item, so _item is not used on this path.
			Hub.scene_mgr.ChangeScene(SceneIndex.kSmithMix);
		}

		public void OnClickFashionShop()
		{
			StartCoroutine(CoroutineFashionShop());
		}
		IEnumerator CoroutineFashionShop()
		{
			Hub.fade.Begin(true);
			SceneManager.instance.ClearPopup1();

			yield return new WaitForEndOfFrame();
			if (Hub.scene_mgr._last_scene == SceneIndex.kTown){
				Hub.scene_mgr.ChangeScene(SceneIndex.kInventory);
			}

			// This path ends by handing off to the game proxy instead of ChangeScene, and no item
			// is passed on.
			Hub.game_proxy.EnterFashionStore();
		}
		//====================================================================================
		public void OnClickClose()
		{
			// While the handler is still registered, closing goes through EscapeManager.Run;
			// otherwise the object is destroyed directly.
			if (_is_escape_close_apply) {
				EscapeManager.instance.Run();
			} else {
				RunClose();
			}
		}
		//====================================================================================
		private void RunClose()
		{
			Destroy(gameObject);
		}
		//====================================================================================
		private void EscapeClose()
		{
			// Clearing the flag first means OnDestroy will not call Pop after this handler has
			// run.
			_is_escape_close_apply = false;
			RunClose();
		}
		//====================================================================================
        private void OnDestroy()
        {
            // Pops only when EscapeClose never ran, for example after a Destroy from outside this
            // class, so the pushed handler does not outlive the popup.
            if (_is_escape_close_apply) {
                EscapeManager.instance.Pop();
            }
        }
    }
}
