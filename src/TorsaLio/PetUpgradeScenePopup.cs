using UnityEngine;

namespace TorsaLio
{
    public class PetUpgradeScenePopup : MonoBehaviour
    {
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "03_town_pet_upgrade";
        
        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_close_apply { get; set; }

        /// <summary>
        /// 해당 화면을 연다.
        /// </summary>
        public static PetUpgradeScenePopup Open()
        {
            // If the load fails or the asset is not a GameObject, obj is null and the next line
            // throws.
            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            obj.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Scene").transform, false);

            PetUpgradeScenePopup it = obj.GetComponent<PetUpgradeScenePopup>();
            // SmithSetting runs before Init, so the component is set up before the header receives
            // it.
            it.GetComponent<PetUpgradeScene>().SmithSetting();
            it.Init();

            return it;
        }

        /// <summary>
        /// 초기화 처리를 합니다.
        /// </summary>
        void Init()
        {
            //헤더 처리
            Hub.scene_mgr.ClearInGameHud();
            Hub.scene_mgr.current_scene.gameObject.SetActive(false);
            Hub.scene_mgr.header_ui.ChangeScene(SceneIndex.kPetUpgrade, this.GetComponent<PetUpgradeScene>());

            // Set before Push so that any destroy other than the back key pops the entry pushed
            // below.
            _is_escape_close_apply = true;

            _escape_manager = EscapeManager.instance;
            _escape_manager.Push(EscapeClose);

            Hub.instance.ActiveSceneLoading();
        }

        /// <summary>
        /// 화면 닫기 실행
        /// </summary>
        void RunClose()
        {
            // Only the header returns, to kPetAcademy; the scene hidden in Init is not reactivated
            // here and no closed-scene event is raised.
            Hub.scene_mgr.header_ui.ChangeScene(SceneIndex.kPetAcademy, null);

            Hub.instance.ActiveSceneLoading();

            Destroy(gameObject);
        }

        #region 백키 닫기
        void EscapeClose()
        {
            // Cleared first so OnDestroy skips Pop on this path.
            _is_escape_close_apply = false;
            RunClose();
        }
        #endregion

        /// <summary>
        /// 해당 화면이 닫힐때 콜백
        /// </summary>
        void OnDestroy()
        {
            if (true == _is_escape_close_apply)
            {
                // 다른 팝업들은 EscapeClose()에서 pop을 해줄 때까지 btnClose() 등에서 화면을 닫음
                // 이 씬은 위 주석 패턴으로 하기보다는 바로 pop 해주길 원해 이렇게 처리함
                EscapeManager.instance.Pop();
            }
        }
    }
}
