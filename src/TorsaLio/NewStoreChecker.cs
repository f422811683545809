/*
 * Decides which store products to flag as new for a user and hero. It passes tab-indexed string
 * ids to a NewChecker that keeps per-tab state in a save file named from the key hash, user id and
 * hero id. Load must run before the other calls.
 */
using UnityEngine;
using AssetBundles;
using JsonFx.Json;
using TorsaLio.GameServer;

namespace TorsaLio
{
	public class NewStoreChecker
	{
		private static NewStoreChecker _instance;
		private readonly string hero_store_key = "hero_store_check";

		public static NewStoreChecker Instance
		{
			get
			{
				if (_instance == null)
					_instance = new NewStoreChecker();
				return _instance;
			}
		}

		private const int TAB_COUNT = 5;

		private NewChecker _new_checker = new NewChecker();

		public void Load(long user_id, int hero_data_id)
		{
			string file_name = string.Format("{0}_{1}_{2}.sav", hero_store_key.GetHashCode(), user_id, hero_data_id);

			_new_checker.Load(file_name, TAB_COUNT);
		}

		public bool IsNewStoreProduct(int tab_index, Product product)
		{
			// Products whose store data has OpenChapter 0, or that are disabled, are never new,
			// whatever the checker holds.
			if (Hub.data_mgr.GetStoreSteamData(product.product_id).OpenChapter == 0)
				return false;

			if (product.disabled == true)
				return false;

			return _new_checker.IsNewItem(tab_index, product.product_id.ToString());
		}

		public void RefreshStoreProduct(int tab_index, int product_id)
		{
			_new_checker.RefreshItem(tab_index, product_id.ToString());
		}

		public void ReadStoreProduct(int tab_index, int product_id)
		{
			_new_checker.ReadItem(tab_index, product_id.ToString());
		}

		public void ApplyRefreshStoreProductAll()
		{
			_new_checker.ApplyRefreshItemAll();
		}
	}
}
