/*
 * Provides a tabbed debug panel that sends cheat requests through Hub.game_proxy and reacts to the
 * server's replies. Start attaches the scene as a stub on the proxy and OnDestroy detaches it, so
 * ProcessReceivedMessage receives replies only while the scene exists. Button handlers read the UI
 * fields, build request data (money item ids, item lists parsed from text assets, equipment model
 * groups) and call the proxy. The shared _package_list is filled by InitItemPackage or by the
 * model branch of OnClickSend before it is sent. Replies update Hub.user, show popups, return to
 * the login scene, or chain further requests such as the product buy-count resets and stage
 * clears.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class CheatScene : BaseScene, GameServer.Stub
	{
		/// <summary>
		/// Tab ids. OnClickTab casts the clicked button index straight to this enum, so the values
		/// must match the indexes given to TabButton.Create and the positions in _tab_objs.
		/// </summary>
		enum CheatType
		{
			kMoney,
			kItem,
			kEtc,
			kItemPackage,
			kEquipModel,

			kCount
		};

		/// <summary>
		/// Line-separated numbers. InitEquipModel compares each model ID modulo 10000000 against
		/// them to move that model into the special (ETC) group.
		/// </summary>
		[SerializeField]
		TextAsset	_cheat_item_package_etc;

		/// <summary>
		/// Line-separated item data ids. InitItemPackage reads element package_index - 1, so
		/// package indexes start at 1.
		/// </summary>
		[SerializeField]
		TextAsset[]	_cheat_item_package;
		/// <summary>
		/// Line-separated item data ids for mail packages, indexed from 1 by InitMailPackage in the
		/// same way.
		/// </summary>
		[SerializeField]
		TextAsset[] _cheat_mail_package;

		[SerializeField]
		GameObject[]	_tab_objs	= new GameObject[5];
		[SerializeField]
		Transform		_tab_transform;
		/// <summary>
		/// Filled in Start with one button per tab, in the same order as _tab_objs.
		/// </summary>
		TabButton[]		_tab_btns	= new TabButton[5];
		
		[SerializeField]
		Dropdown	_money_dropdown;
		[SerializeField]
		Text		_money_num;

		[SerializeField]
		Dropdown	_mail_dropdown;
		[SerializeField]
		Text		_mail_num;
		[SerializeField]
		Text		_mail_string;
		[SerializeField]
		Text		_mail_string_num;

		[SerializeField]
		Text		_item_data_id;
		[SerializeField]
		Text		_item_ea;
		[SerializeField]
		Text		_item_name;

		[SerializeField]
		InputField	_hero_level_field;

		[SerializeField]
		Text		_package_name;
		[SerializeField]
		Text		_mail_package_name;

		/// <summary>
		/// Items loaded by InitMailPackage; OnClickMailSend turns each entry into one mail.
		/// </summary>
		List<GameServer.GameServerForHttp.CheatItemInfo>	_mail_package_list = new List<GameServer.GameServerForHttp.CheatItemInfo>();
		/// <summary>
		/// Shared by the item-package tab and the equipment-model tab. Each clears and refills it
		/// before OnClickSend passes it to CheatItemList.
		/// </summary>
		List<GameServer.GameServerForHttp.CheatItemInfo>	_package_list = new List<GameServer.GameServerForHttp.CheatItemInfo>();
		[SerializeField]
		InputField	_package_count_field;

		[SerializeField]
		GameObject	_model_node;
		[SerializeField]
		Transform	_model_contents;
		List<ExcelSheetData.item_equip_modelData> _model_list = new List<ExcelSheetData.item_equip_modelData>();
		List<ExcelSheetData.item_equip_modelData> _special_model_list = new List<ExcelSheetData.item_equip_modelData >();
		/// <summary>
		/// Number of consecutive models in one numbered group. OnClickModelNode and OnClickSend
		/// both read this many entries from _model_list, starting at the group index times this
		/// size.
		/// </summary>
		int         _model_pattern_size = 6;
		[SerializeField]
		Text		_model_name;
		[SerializeField]
		InputField	_weekly_day;
		[SerializeField]
		InputField	_day_time;

		[SerializeField]
		InputField	_order_id_input;

		[SerializeField]
		InputField	_arena_1vs1_text;

		[SerializeField]
		InputField	_arena_3vs3_text;

		[SerializeField]
		InputField	_clear_skyaltar_input;

		CheatType	_selected_tab;
		int			_chapter_index;
		int			_chapter_stage_index;
		/// <summary>
		/// While true, a kCheatMoney reply advances the stage-clear chain through SendNextClear;
		/// every tab change resets it to false.
		/// </summary>
		bool		_s_clear;

		GameObject	_money_list;
		int			_mail_package_index;
		/// <summary>
		/// Step counter for the product buy-count reset chain, which runs from 1 to 4.
		/// </summary>
		int			_clear_product_index;
		int			_package_index;

		/// <summary>
		/// -1 means no group is selected, -999 means the ETC group, and any other value is a start
		/// index into _model_list.
		/// </summary>
		int         _select_find_model_index;
		void Start()
		{
			// Attaching first lets this scene receive proxy replies. The final OnClickTab call
			// shows only the money tab and hides the other tab objects.
			Hub.game_proxy.AttachStub(this);
			
			_selected_tab = CheatType.kMoney;

			_tab_btns[0] = TabButton.Create(_tab_transform, 0, "재화 충전", true, OnClickTab);
			_tab_btns[1] = TabButton.Create(_tab_transform, 1, "아이템", false, OnClickTab);
			_tab_btns[2] = TabButton.Create(_tab_transform, 2, "기타", false, OnClickTab);
			_tab_btns[3] = TabButton.Create(_tab_transform, 3, "패키지", false, OnClickTab);
			_tab_btns[4] = TabButton.Create(_tab_transform, 4, "장비모델", false, OnClickTab);

			_money_dropdown.targetGraphic.canvas.sortingLayerName = "UI";

			OnClickTab((int)CheatType.kMoney);
		}

		void Update()
		{
			EscapeManager.instance.UpdateSceneBackKey();
		}

		void OnDestroy()
		{
			// Detaches so the proxy no longer calls into a destroyed scene.
			Hub.game_proxy.DetachStub(this);
		}


		//! Money
		void CheatMoney(MoneyType money_type, int num)
		{
			// Each money type maps to the item data id that represents it. A type that is not
			// listed leaves data_id at 0. The request is sent only when that id resolves to item
			// data and num is positive, and the currency is then granted as an item with level and
			// grade 0.
			int data_id = 0;
			switch( money_type )
			{
				case MoneyType.kGold:
					data_id = 10100;
					break;
				case MoneyType.kRuby:
					data_id = 10000;
					break;
				case MoneyType.kTrophy:
					data_id = 10110;
					break;
				case MoneyType.kDimension_Stone:
					data_id = 10120;
					break;

				case MoneyType.kEnergyAbyssBreak:
					data_id = 10210;
					break;
				case MoneyType.kEnergyRaid:
					data_id = 10220;
					break;
				case MoneyType.kEnergyArena:
					data_id = 10230;
					break;
				case MoneyType.kEnergySkyAltar:
					data_id = 10240;
					break;
				case MoneyType.kEnergySpiritIsland:
					data_id = 10250;
					break;
				case MoneyType.kEnergyDungeon:
					data_id = 10260;
					break;
				case MoneyType.kEnergyWorldGate:
					data_id = 10270;
					break;

				case MoneyType.kTopaz:
					data_id = 10020;
					break;
				case MoneyType.kMileage:
					data_id = 10010;
					break;
				case MoneyType.kPstone:
					data_id = 20401;
					break;
			}

			var item = Hub.data_mgr.GetItemData(data_id);
			if (item != null && num > 0)
			{
				Hub.game_proxy.CheatItems(item.ID, num, 0, 0);
			}
		}

		public void OnClickSend()
		{
			// The kItem tab has no case, so Send does nothing on that tab.
			switch( _selected_tab )
			{
				case CheatType.kMoney:
						// Dropdown values start at 0 while the money types start one higher, so
						// option 0 maps to MoneyType value 1. The amount text must parse as an
						// integer.
						CheatMoney( (MoneyType)_money_dropdown.value + 1, int.Parse(_money_num.text));
						break;
				case CheatType.kEtc:
				{
					if (string.IsNullOrEmpty(_hero_level_field.text)) return;
					
					var level = int.Parse(_hero_level_field.text);
					// Only raises the level: a value at or below the current hero level sends
					// nothing. A kCheatHero reply returns the game to the login scene.
					if (Hub.user._selected_hero._level < level)
					{
						Hub.game_proxy.CheatHero(level);
					}
				}
					break;
                case CheatType.kItemPackage:
					{
						// An empty package, for example one where no item matches the hero's
						// class, sends nothing.
						if( _package_list.Count <= 0 )
                        {
							break;
						}

						Hub.game_proxy.CheatItemList(_package_list);
					}
					break;
				case CheatType.kEquipModel:
					{
						// -1 means no model group has been picked since InitEquipModel reset the
						// selection.
						if (_select_find_model_index != -1)
						{
							_package_list.Clear();
							if (_select_find_model_index == -999)
							{
								for (int i = 0; i < _special_model_list.Count; i++)
								{
									ExcelSheetData.item_equip_modelData data = _special_model_list[i];
									GameServer.GameServerForHttp.CheatItemInfo info = new GameServer.GameServerForHttp.CheatItemInfo();
									info.data_id = data.ID;
									info.item_number = 1;
									info.level = 1;
									info.grade = 1;
									_package_list.Add(info);
								}
							}
							else
							{
								// The item table's keys are the ids that exist as ordinary items.
								// A model id missing from it is sent as a transcendence item.
								var seek = Hub.data_mgr.GetItemTable();
								for (int i=0; i< _model_pattern_size; i++)
								{
									ExcelSheetData.item_equip_modelData data = _model_list[_select_find_model_index + i];
									GameServer.GameServerForHttp.CheatItemInfo info = new GameServer.GameServerForHttp.CheatItemInfo();
									info.data_id = data.ID;
									info.item_number = 1;
									info.level = 1;
									info.grade = 1;

									if (seek.ContainsKey(data.ID) == false)
                                    {
										// Keeps the digits from the millions up and the last four
										// digits, dropping the digits in between. For example,
										// 12345678 becomes 12000000 + 5678 = 12005678.
										info.data_id = ((data.ID / 1000000) * 1000000) + (data.ID % 10000);
										info.is_transcendence = true;
									}
									_package_list.Add(info);
								}
							}
							

							Hub.game_proxy.CheatItemList(_package_list);
						}
					}
					break;
			}
		}

		public void OnClickOrderStateTo2()
		{
			// Sends the entered order id with state 2; an empty field sends nothing.
			string order_id = _order_id_input.text;
			if (!string.IsNullOrEmpty(order_id))
			{
				Hub.game_proxy.CheatCashOrder(order_id, 2);
			}
		}

		//! Item
		public void OnClickGetItem()
		{
			// Both fields must hold integer text. The item is granted with level and grade 1 only
			// if the id exists and the count is positive.
			var item = Hub.data_mgr.GetItemData(int.Parse(_item_data_id.text));
			int count = int.Parse(_item_ea.text);
			if (item != null && count > 0)
			{
				Hub.game_proxy.CheatItems(item.ID, count, 1, 1);
			}
		}

		//! MailPackage
		public void OnClickMailSend()
		{
			// Builds one mail per entry of the list loaded by InitMailPackage. msg_idx counts from
			// 1 and each text carries a two-digit index such as 01. If no mail package has been
			// picked, an empty list is sent.
			var mail_list = new List<GameServer.SendMail>();

			for(int i=0; i<_mail_package_list.Count; ++i)
            {
				var item = new GameServer.SendMail();

				item.hero_id = Hub.user._selected_hero._hero_id;
				item.msg_idx = i + 1;
				item.msg_str = "테스트 메일 " + (i + 1).ToString("d2");
				
				var reward = new GameServer.Reward();
				reward.data_id = _mail_package_list[i].data_id;
				reward.num = _mail_package_list[i].item_number;
				item.reward = reward;
				mail_list.Add(item);
			}

			Hub.game_proxy.CheatSendMail(mail_list);
		}

		public void OnClickMailPackageIndex(int package_index)
		{
			InitMailPackage(package_index);
		}

		public void OnClickWeeklyReset()
		{
			// Passes both field texts unparsed. OnClickDay fills the day field with an English
			// weekday name.
			Hub.game_proxy.CheatWeeklyResetTime(_weekly_day.text, _day_time.text);
		}

		public void OnClickGuildWeeklyReset()
		{
			Hub.game_proxy.CheatGuildWeeklyResetTime(_weekly_day.text, _day_time.text);
		}

		public void OnClickDay(int day)
		{
			// Maps 1 to Monday through 7 to Sunday; any other value leaves the field unchanged.
			if (day == 1)
			{
				_weekly_day.text = "Monday";
			}
			if (day == 2)
			{
				_weekly_day.text = "Tuesday";
			}
			if (day == 3)
			{
				_weekly_day.text = "Wednesday";
			}
			if (day == 4)
			{
				_weekly_day.text = "Thursday";
			}
			if (day == 5)
			{
				_weekly_day.text = "Friday";
			}
			if (day == 6)
			{
				_weekly_day.text = "Saturday";
			}
			if (day == 7)
			{
				_weekly_day.text = "Sunday";
			}
		}

		void InitMailPackage(int package_index)
		{
			// Reloads _mail_package_list from the text asset at package_index - 1. An id is kept
			// only when its item exists and is classless or matches the selected hero's class.
			// Package 1 grants 1000 of each item and the others grant 1. The label lists the kept
			// item names after the bracketed index.
			_mail_package_index = package_index;
			int num = 1;
			if( package_index == 1 )
            {
				num = 1000;
            }

			_mail_package_list.Clear();

			string name = "["+package_index.ToString() + "]\n";

			// Splitting on all three line-ending styles and removing empty entries gives one id
			// per non-blank line, whatever the file's line endings.
			string[] data = _cheat_mail_package[package_index-1].text.Split(new string[] {"\n", "\r\n", "\r"}, System.StringSplitOptions.RemoveEmptyEntries);
			for(int i=0; i<data.Length; ++i)
            {
				var item_data = Hub.data_mgr.GetItemData(int.Parse(data[i]));

				if ( item_data != null)
				{
					if( item_data.Class == ExcelSheetData.ClassType.kNone || item_data.Class == Hub.user._selected_hero._hero_data.Class)
					{
						var item = new GameServer.GameServerForHttp.CheatItemInfo();
						item.data_id = item_data.ID;
						item.item_number = num;
						_mail_package_list.Add(item);

						name += item_data.Name + ", ";
					}
				}
			}

			_mail_package_name.text = name;
		}

		public void OnChangedItemDataID()
		{
			// Refreshes the name preview as the id changes, and unknown ids clear it. The text
			// must parse as an integer.
			var data = Hub.data_mgr.GetItemData(int.Parse(_item_data_id.text));
			_item_name.text = data == null ? "" : data.Name;
		}

		public void OnChangeArena1vs1Score()
		{
			int set_score = int.Parse(_arena_1vs1_text.text);
			Hub.game_proxy.CheatSetArena1vs1Score(set_score);
		}
		
		public void OnChangeArena3vs3Score()
		{
			int set_score = int.Parse(_arena_3vs3_text.text);
			Hub.game_proxy.CheatSetArena3vs3Score(set_score);
		}

		public void OnClickInitHero()
		{
			Hub.game_proxy.CheatToInitHero();
		}

		int GetLastStageID()
		{
			// Counts chapters from the start up to the first one whose Release is 0, then builds
			// the id chapter * 100 + 9. For example, three released chapters before an unreleased
			// one give 309, and no released chapters give 9.
			var chapter_data = Hub.data_mgr.GetChapterData();
			int prev_chapter = 0;
			for (int i = 0; i < chapter_data.Count; ++i)
			{
				if (chapter_data[i].Release == 0)
				{
					break;
				}
				prev_chapter = i + 1;
			}

			return prev_chapter * 100 + 9;
		}

		public void OnClickOpenStage()
		{
			int stage_id = GetLastStageID();
			// Opens up to the last stage without a clear grade. The kCheatToOpenStage reply sends
			// the player back to the login scene.
			Hub.game_proxy.CheatToOpenStage(stage_id, StageClearLevel.STATE_CLEAR_LEVEL_NONE, Hub.user._selected_hero._playing_difficulty_level);
		}

		public void OnClickSClear()
		{
			int stage_id = GetLastStageID();
			Hub.game_proxy.CheatToOpenStage(stage_id, StageClearLevel.STATE_CLEAR_LEVEL_S, Hub.user._selected_hero._playing_difficulty_level);
		}

		public void OnClickLastSClear()
		{
			int stage_id = GetLastStageID();
			// Uses one id lower than GetLastStageID, for example 308 instead of 309.
			Hub.game_proxy.CheatToOpenStage(stage_id - 1, StageClearLevel.STATE_CLEAR_LEVEL_S, Hub.user._selected_hero._playing_difficulty_level);
		}

		
		public void OnClickSystemProductClear()
		{
			// Starts a chain at index 1. Each kCheatProductBuyCount reply requests the next index
			// until index 4 has been done, and then a popup is shown.
			_clear_product_index = 1;
			Hub.game_proxy.CheatProductBuyCount(_clear_product_index);			
		}
        
		public void OnClickAttendanceReset()
        {
			Hub.game_proxy.CheatAttendance();
		}

		public void OnCheatEventAttendanceReset()
        {
			Hub.game_proxy.CheatEventAttendance();
		}

		//! MARK: private start
		//!-----------------------------

		void SendNextClear()
		{
			// Advances the chapter and stage cursor, then starts that story stage. After stage
			// index 8 it moves to index 0 of the next chapter, so (0,8) becomes (1,0). Once the
			// chapter index passes the last chapter nothing is sent, which ends the chain driven
			// by kEndStoryStage and kCheatMoney replies.
			var chapter_data = Hub.data_mgr.GetChapterData();
			_chapter_stage_index += 1;
			if (_chapter_stage_index >= 9)
			{
				_chapter_index+= 1;
				_chapter_stage_index = 0;
			}
			if (_chapter_index >= chapter_data.Count)
			{
				return;
			}

			Hub.game_proxy.StartStoryStage(chapter_data[_chapter_index].StageID[_chapter_stage_index]);
		}

		void OnClickTab(int id)
		{
			// Shows only the object and button whose index equals id, then prepares the chosen
			// tab: it clears the item fields, copies the hero level, loads package 1, or rebuilds
			// the model groups.
			_selected_tab = (CheatType)id;
			
			for(int i=0; i<_tab_objs.Length; ++i)
            {
				_tab_objs[i].SetActive(id == i);
				_tab_btns[i].SetSelected( id == i );
			}

			switch (_selected_tab)
			{
				case CheatType.kItem:
					_item_data_id.text 	= "";
					_item_ea.text 		= "1";
					_item_name.text 	= "";
				break;
				case CheatType.kEtc:
					_hero_level_field.text = Hub.user._selected_hero._level.ToString();
				break;
				case CheatType.kItemPackage:
					InitItemPackage(1);
				break;
				case CheatType.kEquipModel:
					InitEquipModel();
					break;
			}

			// Any tab change ends the stage-clear chaining that kCheatMoney replies check.
			_s_clear = false;
		}

		//! MARK: ItemPackage

		void InitItemPackage(int package_index)
		{
			// Only package 10 takes its per-item count from _package_count_field, and text that
			// does not parse makes TryParse set num to 0. Other packages use 1.
			_package_index = package_index;
			int num = 1;
			if( package_index == 10)
            {
				int.TryParse(_package_count_field.text, out num);
			}

			_package_list.Clear();

			string name = "[" + package_index.ToString() + "]\n";
			if (package_index == 10)
			{
				name = "[" + package_index.ToString() + "] x " + num.ToString() + "\n";
			}

			// Each line is an item id. Unknown ids and items of a class other than the selected
			// hero's are skipped, so the list can be shorter than the file.
			string[] data = _cheat_item_package[package_index-1].text.Split(new string[] { "\n", "\r\n", "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < data.Length; ++i)
			{
				var list = Hub.data_mgr.GetItemData(int.Parse(data[i]));

				if (list != null)
				{
					if ( list.Class == ExcelSheetData.ClassType.kNone || list.Class == Hub.user._selected_hero._hero_data.Class)
					{
						var data_id = list.ID;

						var item = new GameServer.GameServerForHttp.CheatItemInfo();
						item.data_id = data_id;
						item.item_number = num;
						item.level = 1;
						item.grade = 1;
						_package_list.Add(item);

						name += list.Name + ", ";
					}
				}
			}

			_package_name.text = name;
		}


		public void OnChangePackageCount(string text)
        {
			// The count field only affects package 10, so this rebuilds the current package with
			// the new text; other packages rebuild unchanged.
			InitItemPackage(_package_index);
		}

		public void OnClickItemPackageIndex(int package_index)
		{
			InitItemPackage(package_index);
		}

		

		void InitEquipModel()
		{
			// Destroy is deferred to the end of the frame, so childCount and the child order stay
			// the same during the loop and every old node is removed.
			for (int i=0; i<_model_contents.childCount; ++i)
				GameObject.Destroy(_model_contents.GetChild(i).gameObject);

			_model_list.Clear();
			_special_model_list.Clear();
			var model_data = Hub.data_mgr.GetEquipModelDataList();

			// Reads the special-model numbers; every line must parse as an integer.
			string[] data = _cheat_item_package_etc.text.Split(new string[] { "\n", "\r\n", "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
			List<int> etc_data = new List<int>();
			for (int i = 0; i < data.Length; ++i)
			{
				etc_data.Add(int.Parse(data[i]));
			}
			
			int step = 0;
			foreach (KeyValuePair<int, ExcelSheetData.item_equip_modelData> item in model_data)
			{
				if (item.Value.Class == Hub.user._selected_hero._hero_data.Class)
				{
                    // The first six models of the hero's class, in dictionary enumeration order,
                    // are skipped and appear in neither list.
                    if (step < 6)
                    {
						step += 1;
						continue;
					}
					// The remainder modulo 10000000 is what the ETC text asset lists. For example,
					// 123456789 gives 3456789.
					int no = item.Value.ID % 10000000;
					if (etc_data.Contains(no))
					{
						_special_model_list.Add(item.Value);
					}
					else
					{
						_model_list.Add(item.Value);
					}
				}
			}

			// Integer division drops a partial final group. For example, 20 models give 3 nodes
			// named 0 to 2, and the last 2 models get no node.
			for (int i = 0; i < (_model_list.Count/6); ++i)
            {
				GameObject new_node = Instantiate(_model_node);
				new_node.SetActive(true);
				new_node.name = (i).ToString();
				new_node.transform.GetChild(0).GetComponent<Text>().text = (i).ToString();
				new_node.transform.SetParent(_model_contents, false);
            }

			{
				GameObject new_node = Instantiate(_model_node);
				new_node.SetActive(true);
				// A non-numeric name makes OnClickModelNode take its ETC branch.
				new_node.name = "ETC";
				new_node.transform.GetChild(0).GetComponent<Text>().text = "ETC";
				new_node.transform.SetParent(_model_contents, false);
			}

			// Clears any earlier selection, so Send does nothing until a node is clicked.
			_select_find_model_index = -1;
			_model_name.text = "";
		}

		public void OnClickModelNode(GameObject obj)
        {
			// A numeric node name selects the group starting at index * _model_pattern_size, so
			// node 2 lists entries 12 to 17. Models whose id is not in the item table are shown in
			// yellow with a transcendence tag, which matches the conversion OnClickSend applies.
			var seek = Hub.data_mgr.GetItemTable();

			int size = _model_pattern_size;
			int index = 0;
			_model_name.text = "";
			if (int.TryParse(obj.name, out index))
            {
				int start = index * size;
				string name = "";
				for (int i = 0; i < size; ++i)
				{
					if (seek.ContainsKey(_model_list[start + i].ID))
                    {
						name += _model_list[start + i].Name + ", ";
					}
                    else
                    {
						name += "<color=yellow>" + _model_list[start + i].Name + "(초월)</color>, ";
                    }
				}
				_model_name.text = name;
				_select_find_model_index = start;
			}
            else
            {
				string name = "";
				for (int i = 0; i < _special_model_list.Count; ++i)
				{
					name += _special_model_list[i].Name + ", ";
				}
				_model_name.text = name;
				// Marks the ETC group, so OnClickSend sends every special model.
				_select_find_model_index = -999;
			}
            
		}

		public void OnClickClearSkyAltar()
        {
			int set_stage_no = 0;
			// Sends only when the field parses as an integer.
			if( int.TryParse( _clear_skyaltar_input.text, out set_stage_no ) )
			{
				Hub.game_proxy.CheatClearSkyAltarStage( set_stage_no );
			}
		}

		//! MARK: GameServer.Stub
		//!-----------------------------
		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			// Any error reply is reported and treated as handled, whatever its rmi id.
			if (msg.error_code != GameServer.ErrorCode.kNone)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg);
				return true;
			}

			// Returns true for the replies it fully handles. Cases that end with break, including
			// those that show a popup, reach the final return false.
			switch (msg.rmi_id)
			{
				case GameServer.RmiID.kCheatItems:
					// The hero, user info and inventory are all replaced from the reply before the
					// confirmation popup is shown.
					Hub.user._selected_hero.Init( msg.cmd_result.hero );
					Hub.user.SetUserInfo(msg.cmd_result.user);
					Hub.user._selected_hero.ChangeInventory(msg.cmd_result.item_inventory);
					GeneralPopup.Open("아이템이 획득되었습니다.", "확인");	
					return true;

				case GameServer.RmiID.kCheatMoney:
					Hub.user.ruby = msg.cmd_result.user.ruby;
					Hub.user.gold = msg.cmd_result.user.gold;

					if (_s_clear)
					{
						SendNextClear();
					}
					
					return true;
				case GameServer.RmiID.kCheatHero:
				case GameServer.RmiID.kCheatToInitHero:
				case GameServer.RmiID.kCheatToOpenStage:
					// Hero, reset and stage-open cheats change server state, so the game returns
					// to the login scene.
					Hub.scene_mgr.ChangeScene(SceneIndex.KLogin);
					return true;
				case GameServer.RmiID.kEndStoryStage:
					SendNextClear();
					return true;
				case GameServer.RmiID.kCheatProductBuyCount:
                    {
						_clear_product_index += 1;
						if( _clear_product_index <= 4 )
                        {
							Hub.game_proxy.CheatProductBuyCount( _clear_product_index );
						}
                        else
                        {
							GeneralPopup.Open("초기화 되었습니다.", "확인");
						}
					}
					break;
				case GameServer.RmiID.kCheatAttendance:
                    {
						GeneralPopup.Open("출석 초기화 되었습니다.", "확인");
					}
					break;
				case GameServer.RmiID.kCheatEventAttendance:
					{
						GeneralPopup.Open("이벤트 출석 초기화 되었습니다.", "확인");
					}
					break;
				case GameServer.RmiID.kCheatClearSkyAltarStage:
					{
						GeneralPopup.Open("sky tower cheat", "확인");
					}
					break;
				case GameServer.RmiID.kCheatCashOrder:
					break;
				case GameServer.RmiID.kCheatServant:
					break;
				case GameServer.RmiID.kCheatSkyTowerStage:
					break;
				case GameServer.RmiID.kCheatSendMail:
					break;
			}

			return false;
		}
	}
}
