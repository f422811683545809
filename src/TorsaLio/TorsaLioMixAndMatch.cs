/*
 * Re-skins a Spine SkeletonAnimation at runtime by pointing existing attachments at regions of
 * separately loaded equipment atlases. LoadSkin fetches one atlas per equipment kind from an asset
 * bundle into the matching source field. SetSkin then copies the skeleton's skin and, for each
 * kind whose source is set, retargets the listed slot attachments to that atlas's regions. Setting
 * _is_skin defers a SetSkin(false) call to the next Update. Optionally, the finished skin is
 * repacked into a single texture and material before it is applied.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Spine;
using Spine.Unity;
using Spine.Unity.AttachmentTools;

namespace TorsaLio
{
	public class TorsaLioMixAndMatch : MonoBehaviour
	{
		#region Inspector

		[HeaderAttribute("----- [[[ Helmet ]]] -----")]
		public SpineAtlasAsset _helmet_source;

		[HeaderAttribute("----- [[[ Armor ]]] -----")]
		public SpineAtlasAsset _armor_source;

		[HeaderAttribute("----- [[[ Weapon ]]] -----")]
		public SpineAtlasAsset _weapon_source;

		[HeaderAttribute("----- [[[ Necklace ]]] -----")]
		public SpineAtlasAsset _necklace_source;

		[HeaderAttribute("----- [[[ Belt ]]] -----")]
		public SpineAtlasAsset _belt_source;

		[HeaderAttribute("----- [[[ Wing ]]] -----")]
		public SpineAtlasAsset _wing_source;

		[HeaderAttribute("Runtime Repack")]
		public Shader repackedShader;

		[HeaderAttribute("Do not assign")]
		public Texture2D runtimeAtlas;
		public Material runtimeMaterial;

		/// <summary>
		/// One helmet retarget: _region names a region in _helmet_source, and _slot with
		/// _attachment_name locate the attachment in the skin; the other Pair classes follow the
		/// same layout for their own sources.
		/// </summary>
		[System.Serializable]
		public class HelmetPair
		{
			[SpineAtlasRegion("_helmet_source")]
			public string _region;

			[SpineSlot]
			public string _slot;

			[SpineAttachment]
			public string _attachment_name;
		}

		[System.Serializable]
		public class ArmorPair
		{
			[SpineAtlasRegion("_armor_source")]
			public string _region;

			[SpineSlot]
			public string _slot;

			[SpineAttachment]
			public string _attachment_name;
		}

		[System.Serializable]
		public class WeaponPair
		{
			[SpineAtlasRegion("_weapon_source")]
			public string _region;

			[SpineSlot]
			public string _slot;

			[SpineAttachment]
			public string _attachment_name;
		}

		[System.Serializable]
		public class NecklacePair
		{
			[SpineAtlasRegion("_necklace_source")]
			public string _region;

			[SpineSlot]
			public string _slot;

			[SpineAttachment]
			public string _attachment_name;
		}

		[System.Serializable]
		public class BeltPair
		{
			[SpineAtlasRegion("_belt_source")]
			public string _region;

			[SpineSlot]
			public string _slot;

			[SpineAttachment]
			public string _attachment_name;
		}

		[System.Serializable]
		public class WingPair
		{
			[SpineAtlasRegion("_wing_source")]
			public string _region;

			[SpineSlot]
			public string _slot;

			[SpineAttachment]
			public string _attachment_name;
		}
		/// <summary>
		/// SetSkin walks each of these lists only when its matching source field is non-null.
		/// </summary>
		[UnityEngine.Serialization.FormerlySerializedAs("skinning")]
		public List<HelmetPair> _helmet_items = new List<HelmetPair>();

		[UnityEngine.Serialization.FormerlySerializedAs("skinning")]
		public List<ArmorPair> _armor_items = new List<ArmorPair>();

		[UnityEngine.Serialization.FormerlySerializedAs("skinning")]
		public List<WeaponPair> _weapon_items = new List<WeaponPair>();

		[UnityEngine.Serialization.FormerlySerializedAs("skinning")]
		public List<NecklacePair> _necklace_items = new List<NecklacePair>();

		[UnityEngine.Serialization.FormerlySerializedAs("skinning")]
		public List<BeltPair> _belt_items = new List<BeltPair>();

		[UnityEngine.Serialization.FormerlySerializedAs("skinning")]
		public List<WingPair> _wing_items = new List<WingPair>();

		#endregion

		/// <summary>
		/// ClassType is the bulk type that must be distinguished for each class.
		/// ItemType(Costume_Parts) is a partial slot of parts, so it does not matter which class type we are.
		/// Loading Items
		/// </summary>
		public bool LoadSkin(ExcelSheetData.ClassType class_type, ExcelSheetData.ItemType item_type, string name)
		{
			// The bundle is named by the item name, and the atlas asset inside it by the same name
			// plus the _atlas suffix; for example, name "helm01" loads asset "helm01_atlas".
			string item_path = name;
			string atlas_path = item_path + "_atlas";

			switch (item_type)
			{
				case ExcelSheetData.ItemType.kHelmet:
					// A result that is not a SpineAtlasAsset becomes null and overwrites any atlas
					// loaded earlier for this kind.
					this._helmet_source = AssetBundleManager.Load(item_path, atlas_path, false) as SpineAtlasAsset;
					break;
				case ExcelSheetData.ItemType.kArmor:
					this._armor_source = AssetBundleManager.Load(item_path, atlas_path, false) as SpineAtlasAsset;
					break;
				case ExcelSheetData.ItemType.kWeapon:
					this._weapon_source = AssetBundleManager.Load(item_path, atlas_path, false) as SpineAtlasAsset;
					break;
				// kPants fills _necklace_source, so that item is retargeted through
				// _necklace_items.
				case ExcelSheetData.ItemType.kPants:
					this._necklace_source = AssetBundleManager.Load(item_path, atlas_path, false) as SpineAtlasAsset;
					break;
				case ExcelSheetData.ItemType.kBelt:
					this._belt_source = AssetBundleManager.Load(item_path, atlas_path, false) as SpineAtlasAsset;
					break;
				case ExcelSheetData.ItemType.kWing:
					this._wing_source = AssetBundleManager.Load(item_path, atlas_path, false) as SpineAtlasAsset;
					break;

			}

			// Reports failure when the atlas just loaded is null; item types outside the six cases
			// load nothing and return true.
			switch (item_type)
			{
				case ExcelSheetData.ItemType.kHelmet:
					if (this._helmet_source == null) { return false; }
					break;
				case ExcelSheetData.ItemType.kArmor:
					if (this._armor_source == null) { return false; }
					break;
				case ExcelSheetData.ItemType.kWeapon:
					if (this._weapon_source == null) { return false; }
					break;
				case ExcelSheetData.ItemType.kPants:
					if (this._necklace_source == null) { return false; }
					break;
				case ExcelSheetData.ItemType.kBelt:
					if (this._belt_source == null) { return false; }
					break;
				case ExcelSheetData.ItemType.kWing:
					if (this._wing_source == null) { return false; }
					break;
			}
			return true;
		}
        /// <summary>
        /// Set from outside to request a SetSkin(false) on the next Update; it is cleared after one
        /// run, so each setting triggers one rebuild.
        /// </summary>
        public bool _is_skin;
        void Update() {
            if (_is_skin) {
				
				SetSkin(false);
				_is_skin = false;
			}
		}
		public void SetSkin(bool repack)
		{
			var skeletonAnimation = GetComponent<SkeletonAnimation>();
			var skeleton = skeletonAnimation.Skeleton;

			// Gives a new Skin holding the current and default-skin attachments; it is edited
			// below and only applied to the skeleton at the end.
			Skin newSkin = skeleton.UnshareSkin(true, false, skeletonAnimation.AnimationState);

			// A. Set Helmet
			if (this._helmet_source != null)
			{
				for (int i = 0; i < this._helmet_items.Count; i++)
				{
					HelmetPair pair = this._helmet_items[i];

					// FindRegion looks the region up by name in this kind's atlas; the page it
					// lies on carries the Material that will draw it.
					AtlasRegion atlasRegion = this._helmet_source.GetAtlas().FindRegion(pair._region);

					var material = (Material)atlasRegion.page.rendererObject;
					// Reassigns the page material's shader with whatever Shader.Find returns for
					// the same shader name.
					material.shader = Shader.Find(material.shader.name);

					int slotIndex = skeleton.FindSlotIndex(pair._slot);
					// The attachment is fetched by slot index and name from the copied skin, so
					// only attachments the skin already has can be retargeted.
					Attachment attachment = newSkin.GetAttachment(slotIndex, pair._attachment_name);

					string attachmentName = attachment.Name;
					// SetRegion points the attachment's texture coordinates and size at the new
					// region; storing it back under the same key keeps it in the skin.
					attachment.SetRegion(atlasRegion);

					newSkin.SetAttachment(slotIndex, pair._attachment_name, attachment);
				}
			}

			// B. Set Armor
			if (this._armor_source != null)
			{
				// Armor, weapon, wing, necklace and belt repeat the helmet steps with their own
				// source and list; a later block wins when it reuses a slot and attachment name.
				for (int i = 0; i < this._armor_items.Count; i++)
				{
					ArmorPair pair = this._armor_items[i];

					AtlasRegion atlasRegion = this._armor_source.GetAtlas().FindRegion(pair._region);

					var material = (Material)atlasRegion.page.rendererObject;
					material.shader = Shader.Find(material.shader.name);

					int slotIndex = skeleton.FindSlotIndex(pair._slot);
					Attachment attachment = newSkin.GetAttachment(slotIndex, pair._attachment_name);

					string attachmentName = attachment.Name;
					attachment.SetRegion(atlasRegion);

					newSkin.SetAttachment(slotIndex, pair._attachment_name, attachment);
				}
			}

			// C. Set Weapon
			if (this._weapon_source != null)
			{
				for (int i = 0; i < this._weapon_items.Count; i++)
				{
					WeaponPair pair = this._weapon_items[i];

					AtlasRegion atlasRegion = this._weapon_source.GetAtlas().FindRegion(pair._region);

					var material = (Material)atlasRegion.page.rendererObject;
					material.shader = Shader.Find(material.shader.name);

					int slotIndex = skeleton.FindSlotIndex(pair._slot);
					Attachment attachment = newSkin.GetAttachment(slotIndex, pair._attachment_name);

					string attachmentName = attachment.Name;
					attachment.SetRegion(atlasRegion);

					newSkin.SetAttachment(slotIndex, pair._attachment_name, attachment);
				}
			}

			// D. Set Wing
			if (this._wing_source != null)
			{
				for (int i = 0; i < this._wing_items.Count; i++)
				{
					WingPair pair = this._wing_items[i];

					AtlasRegion atlasRegion = this._wing_source.GetAtlas().FindRegion(pair._region);

					var material = (Material)atlasRegion.page.rendererObject;
					material.shader = Shader.Find(material.shader.name);

					int slotIndex = skeleton.FindSlotIndex(pair._slot);
					Attachment attachment = newSkin.GetAttachment(slotIndex, pair._attachment_name);

					string attachmentName = attachment.Name;
					attachment.SetRegion(atlasRegion);

					newSkin.SetAttachment(slotIndex, pair._attachment_name, attachment);
				}
			}

			// E. Set Necklace
			if (this._necklace_source != null)
			{
				// Necklace items run after wing; a pair sharing a slot and attachment name with an
				// earlier block replaces that block's region.
				for (int i = 0; i < this._necklace_items.Count; i++)
				{
					NecklacePair pair = this._necklace_items[i];

					AtlasRegion atlasRegion = this._necklace_source.GetAtlas().FindRegion(pair._region);

					var material = (Material)atlasRegion.page.rendererObject;
					material.shader = Shader.Find(material.shader.name);

					int slotIndex = skeleton.FindSlotIndex(pair._slot);
					Attachment attachment = newSkin.GetAttachment(slotIndex, pair._attachment_name);

					string attachmentName = attachment.Name;
					attachment.SetRegion(atlasRegion);

					newSkin.SetAttachment(slotIndex, pair._attachment_name, attachment);
				}
			}

			// F. Set Belt
			if (this._belt_source != null)
			{
				for (int i = 0; i < this._belt_items.Count; i++)
				{
					BeltPair pair = this._belt_items[i];

					AtlasRegion atlasRegion = this._belt_source.GetAtlas().FindRegion(pair._region);

					var material = (Material)atlasRegion.page.rendererObject;
					material.shader = Shader.Find(material.shader.name);

					int slotIndex = skeleton.FindSlotIndex(pair._slot);
					Attachment attachment = newSkin.GetAttachment(slotIndex, pair._attachment_name);

					string attachmentName = attachment.Name;
					attachment.SetRegion(atlasRegion);

					newSkin.SetAttachment(slotIndex, pair._attachment_name, attachment);
				}
			}

			// Optional: Repack after done.
			bool _enableRepack = repack;
			// GetRepackedSkin copies every region the skin uses into one new texture with one
			// material and hands them out through runtimeMaterial and runtimeAtlas, so the
			// skeleton draws with a single material; repackedShader must be assigned for this
			// branch.
			if (_enableRepack)
			{
				// You have two options: Repack when starting the game, or repack on demand whenever you finish assembling.
				
				Shader customShader = Shader.Find(repackedShader.name);
				newSkin = newSkin.GetRepackedSkin("repacked", customShader, out runtimeMaterial, out runtimeAtlas);
			}

			// Update Pages Texture Properties
			AssetBundles.Utility.RefreshShader(this.gameObject);

			// You are done after you set the skin.
			skeleton.SetSkin(newSkin);
			// After SetSkin, SetToSetupPose resets the slots so they show the new skin's
			// attachments.
			skeleton.SetToSetupPose();
		}
	}

}
