/*
 * Shows a detail popup for the rune held by a RuneIcon. Show records the icon, activates the
 * panel, fills in name, grade, description and a fresh display icon, and pushes EscapeClose onto
 * EscapeManager so the escape stack can close it. _is_escape_close_apply tracks whether that entry
 * is still on the stack, which decides whether closing goes through the stack or straight to
 * RunClose. Closing reports the shown icon to the callback from SetEvent, then deactivates the
 * panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class RuneItemDetailInfo : MonoBehaviour
    {
        [SerializeField]
        [Header("Title")]
        Text _name_text;

        [SerializeField]
        [Header("Icon")]
        Transform _icon_transform;

        [SerializeField]
        [Header("Grade")]
        Text _grade_text;

        [SerializeField]
        [Header("Description")]
        Text _description_text;

        /// <summary>
        /// True while EscapeClose is taken to be on EscapeManager's stack. EscapeClose clears it
        /// before the panel is hidden, so OnDisable does not pop a second time.
        /// </summary>
        bool _is_escape_close_apply { get; set; }

        RuneIcon _popup_icon;
        RuneIcon _item_icon;
        Action<RuneIcon> _item_close_event;

        public void SetEvent(Action<RuneIcon> item_close_event)
        {
            _item_close_event = item_close_event;
        }

        public void Show(RuneIcon item_icon)
        {
            _item_icon = item_icon;

            gameObject.SetActive(true);
            ApplyUI();

            _is_escape_close_apply = true;
            EscapeManager.instance.Push(EscapeClose);
        }

        private void ApplyUI()
        {
            if (_item_icon == null)
                return;

            ExcelSheetData.itemData data = Hub.data_mgr.GetItemData(_item_icon.rune_id);
            UserData.Hero selected_hero = Hub.user._selected_hero;

            // The previous display icon is destroyed first, so repeated Show calls leave only one
            // icon under _icon_transform; the new one has no click callback.
            if (_popup_icon != null)
                Destroy(_popup_icon.gameObject);
            _popup_icon = RuneIcon.Create(_icon_transform, _item_icon.rune_id);
            _grade_text.text = UserData.ItemBase.GetGradeText(data.ItemGrade);
            _name_text.text = data.Name;
            _name_text.color = UserData.ItemBase.GetColor(data.ItemGrade);
            _description_text.text = data.Description;
        }

        /// <summary>
        /// Pops the stack entry when the panel is disabled some other way while its entry is still
        /// registered.
        /// </summary>
        private void OnDisable()
        {
            if (_is_escape_close_apply)
            {
                EscapeManager.instance.Pop();
            }
        }

        public void OnClickClose()
        {
            if (_is_escape_close_apply)
            {
                // If the top entry is a different delegate, the entry below it is popped and
                // invoked, and the top one is pushed back. Delegate equality compares target and
                // method, so a new delegate for this object's EscapeClose matches the one Show
                // pushed.
                var action = EscapeManager.instance.Pop();

                if (action != EscapeClose)
                {
                    EscapeManager.instance.Pop()();
                    EscapeManager.instance.Push(action);
                }
                else
                {
                    action();
                }
            }
            else
            {
                RunClose();
            }
        }

        void RunClose()
        {
            if (_item_close_event != null)
            {
                _item_close_event(_item_icon);
            }

            gameObject.SetActive(false);
        }

        void EscapeClose()
        {
            _is_escape_close_apply = false;
            RunClose();
        }
    }
}
