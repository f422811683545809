/*
 * Shows one row of the sky altar ranking, built by Create from a prefab and a SkyAltarRanking
 * record. Init turns on one rank display and fills in nickname, level, cleared floor, clear time
 * and a class face icon. While alive, the row is attached as a stub to the game proxy. Clicking
 * the row requests that ranker's details, and ProcessReceivedMessage opens the hero info popup
 * when the reply arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using TorsaLio.GameServer;

namespace TorsaLio
{
	public class SkyTowerRankList : BaseScene, TorsaLio.GameServer.Stub
	{
		const string kSlotBoxBundlePath = "91_etc";
		const string kResourcePath = "sky_tower_rank_list";
	
		[SerializeField] GameObject _rank_1;
		[SerializeField] GameObject _rank_2;
		[SerializeField] GameObject _rank_3;
		[SerializeField] Text _rank_other;
		[SerializeField] Text _user_nickname;
		[SerializeField] Text _user_level;
		[SerializeField] Text _user_last_floor;
		[SerializeField] Text _user_last_time;
		[SerializeField] Image _user_class_img;

		SkyAltarRanking _sky_altar_ranking;

		void Start()
		{
			// Attach in Start and detach in OnDestroy, so the proxy holds this row only while it
			// exists.
			Hub.game_proxy.AttachStub( this );
		}

		void OnDestroy()
		{
			Hub.game_proxy.DetachStub( this );
		}


		public static SkyTowerRankList Create(Transform parent, SkyAltarRanking sky_altar_ranking)
		{
			GameObject obj = AssetBundleManager.Load( kSlotBoxBundlePath, kResourcePath ) as GameObject;
			obj.transform.SetParent(parent, false);
	
			SkyTowerRankList slot = obj.GetComponent<SkyTowerRankList>();
			slot.Init( sky_altar_ranking );
	
			return slot;
		}

		void Init( SkyAltarRanking sky_altar_ranking)
		{
			_sky_altar_ranking = sky_altar_ranking;

			// Hide every rank display first so exactly one ends up visible. For example, rank 2
			// shows _rank_2, and rank 7 shows _rank_other with the text "7".
			_rank_1.SetActive(false);
			_rank_2.SetActive(false);
			_rank_3.SetActive(false);
			_rank_other.gameObject.SetActive(false);

			if( sky_altar_ranking.sky_altar_ranking == 1 )
			{
				_rank_1.SetActive(true);
			}
			else if( sky_altar_ranking.sky_altar_ranking == 2 )
			{
				_rank_2.SetActive(true);
			}
			else if( sky_altar_ranking.sky_altar_ranking == 3 )
			{
				_rank_3.SetActive(true);
			}
			else
			{
				_rank_other.gameObject.SetActive(true);
				_rank_other.text = sky_altar_ranking.sky_altar_ranking.ToString();
			}

			_user_nickname.text = string.Format("{0}", sky_altar_ranking.nickname);
			_user_level.text = string.Format("Lv. {0}", sky_altar_ranking.level);
			// The localized format string receives the cleared floor count as {0}.
			_user_last_floor.text = string.Format( Hub.GetLang( ExcelSheetData.GlobalText.kStairsUnit ), sky_altar_ranking.sky_altar_clear_floor);
			_user_last_time.text = string.Format("{0}", Utill.ConvertTimeString( sky_altar_ranking.sky_altar_clear_time));

			ExcelSheetData.heroData hero_data = Hub.data_mgr.GetHeroData( sky_altar_ranking.hero_data_id );
			// The hero's Class, cast to int, selects the face icon path.
			_user_class_img.sprite = AssetBundleManager.LoadSprite( AssetBundlePath.GetHeroFaceIconBundlePath(), AssetBundlePath.GetHeroFaceIconPath( (int)hero_data.Class ) );
		}

		public void OnClickHeroInfo()
		{
			// The reply is handled asynchronously in ProcessReceivedMessage.
			Hub.game_proxy.RequestSkyAltarRanker( _sky_altar_ranking.hero_id );
		}
		public bool ProcessReceivedMessage( ResponseMessage msg )
		{
			// Any failed response is shown as an error popup and reported as handled, whatever
			// request it answers.
			if( msg.error_code != ResultCode.kSUCCESS )
			{
				NoticePopup.OpenError( msg.error_code, msg.error_msg );
				return true;
			}

			if( msg.rmi_id == RmiID.kRequestSkyAltarRanker )
			{
				RankHeroInfoPopup.Open( msg.cmd_result.ranker.battle_hero, true );
				return true;
			}
			// Other messages are reported as not handled here.
			return false;
		}
	}
}
