/*
 * Lists the materials gained from disassembly. Rewards that share a data_id are merged into one
 * ConsumableItem, and one node is created per merged entry. Open loads the prefab and calls Init,
 * which also registers EscapeClose with the escape manager. The flag decides whether OnDestroy
 * must still Pop that registration.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	public class DisassembleResultPopup : MonoBehaviour
	{
		private const string kBundlePath = "03_town";
		private const string kResourcePath = "pop_disassemble_result";

		[SerializeField] private GameObject _node_prefab = default;
        [SerializeField] private Text _title_text = default;
        [SerializeField] private Transform _contents = default;


        private List<ConsumableItem> _item_list = new List<ConsumableItem>();

		private EscapeManager _escape_manager { get; set; }
		private bool _is_escape_close_apply { get; set; }

		public static DisassembleResultPopup Open(List<GameServer.Reward> reward_list)
		{
			GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
			obj.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

			DisassembleResultPopup popup = obj.GetComponent<DisassembleResultPopup>();
			popup.Init(reward_list);

			return popup;
		}

        /// <summary>
        /// Linear search over the merged list; null means this data_id has not been seen yet.
        /// </summary>
        ConsumableItem GetItem(int data_id)
        {
            for (int i = 0; i < _item_list.Count; i++)
            {
                if (_item_list[i].data_id == data_id)
                {
                    return _item_list[i];
                }
            }

            return null;
        }

        /// <summary>
        /// For example, rewards (A, 2), (B, 1), (A, 3) become A with number 5 and B with number 1.
        /// That builds two nodes, in first-seen order.
        /// </summary>
        void Init(List<GameServer.Reward> reward_list)
		{
			// Cleared so that a second Init starts from zero instead of adding to earlier totals.
			_item_list.Clear();

			for (int i = 0; i < reward_list.Count; i++)
			{
                ConsumableItem __item = GetItem(reward_list[i].data_id);
                if (__item == null)
                {
                    __item = new ConsumableItem();
                    // The new entry's item_id is filled with the reward's data_id.
                    __item.item_id = reward_list[i].data_id;
                    __item.data_id = reward_list[i].data_id;
                    __item.number = reward_list[i].num;

                    _item_list.Add(__item);
                }
                else
                {
                    __item.number += reward_list[i].num;
                }
            }

            for (int i = 0; i < _item_list.Count; i++)
            {
                // Nodes are instantiated without a parent, and _contents is handed to each one
                // through Setting.
                GameObject __node = Instantiate(_node_prefab) as GameObject;
                __node.SetActive(true);
                DisassembleNode __node_script = __node.GetComponent<DisassembleNode>();
                __node_script.Setting(_contents, _item_list[i]);
			}

			_is_escape_close_apply = true;
			_escape_manager = EscapeManager.instance;
			_escape_manager.Push(EscapeClose);
		}

		void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}

		public void OnClickClose()
		{
			if (_is_escape_close_apply == true)
			{
				EscapeManager.instance.Run();
			}
			else
			{
				RunClose();
			}
		}

        void RunClose()
        {
            Destroy(gameObject);
        }

		void EscapeClose()
		{
			_is_escape_close_apply = false;
			RunClose();
		}

        /// <summary>
        /// Skipped when EscapeClose closed the popup, because it clears the flag first.
        /// </summary>
        private void OnDestroy()
		{
			if (_is_escape_close_apply == true)
				EscapeManager.instance.Pop();
		}
	}
}
