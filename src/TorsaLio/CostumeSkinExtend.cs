/*
 * Builds a Spine skin for a character from separate equipment skeleton assets and applies it to
 * the SkeletonRenderer on the same object. Each CostumePair maps one equipment part to a list of
 * source attachments and the slots and placeholders they fill. The per-part path expects a fixed
 * call order: InitSkin first, then one SetSkin(type, parts, path) call per part, then EndSkin. The
 * parameterless SetSkin instead writes every configured part straight into the skeleton's current
 * skin, using sources already assigned to the pairs.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

namespace TorsaLio
{
	public class CostumeSkinExtend : MonoBehaviour
	{
		[System.Serializable]
		public class CostumePair
		{
			[System.Serializable]
			public class SkinPair
			{
				/// <summary>
				/// Path of the attachment inside _skin_source that supplies the art;
				/// FormerlySerializedAs keeps data saved under the older field name.
				/// </summary>
				[SpineAttachment(currentSkinOnly: false, returnAttachmentPath: true)]
				[FormerlySerializedAs("sourceAttachment")]
				public string sourceAttachmentPath;

				[SpineSlot][HideInInspector]
				public string targetSlot;

				/// <summary>
				/// Placeholder name under targetSlot in the target skin; together with the slot it
				/// forms the key the source attachment is stored under.
				/// </summary>
				[SpineAttachment(currentSkinOnly: true, placeholdersOnly: true)][HideInInspector]
				public string targetAttachment;
			}

			public ExcelSheetData.ItemType _costume_parts;
			public SkeletonDataAsset _skin_source;

			[UnityEngine.Serialization.FormerlySerializedAs("skinning")]
			public List<SkinPair> _skin_items = new List<SkinPair>();
		}

		// Main
		private SkeletonRenderer _skeleton_renderer = null;
		/// <summary>
		/// Skin assembled by the per-part SetSkin calls; InitSkin replaces it with an empty one, so
		/// pieces from a previous build are dropped.
		/// </summary>
		private Skin _custom_skin = null;


		public List<CostumePair> _costume_items = new List<CostumePair>();


		[HeaderAttribute("-------------------------------------------------------")]
		public ExcelSheetData.ClassType class_type;
		
		
		public int kCostume_Head, kCostume_Body, kCostume_Weapon, kCostume_Wing, kCostume_Accessory1, kCostume_Accessory2;

		ExcelSheetData.ItemType[] custom_item = new ExcelSheetData.ItemType[6];

		/// <summary>
		/// 새로운 스킨 인스턴스 준비
		/// </summary>
		public void InitSkin()
		{
			this._custom_skin = null;
			this._custom_skin = new Skin("CustomSkin");
		}
		/// <summary>
		/// 각 부위별 버츄얼 장비 스킨 준비
		/// </summary>
		public void SetSkin(ExcelSheetData.ClassType type, ExcelSheetData.ItemType parts, string path)
		{
			this._skeleton_renderer = GetComponent<SkeletonRenderer>();
			var skeleton = _skeleton_renderer.skeleton;
			int pos = -1;
			// Linear search for the first CostumePair configured for this part; when none matches,
			// the call returns without doing anything.
			for(int i = 0;i < _costume_items.Count;i++)
			{
				if(this._costume_items[i]._costume_parts == parts)
				{
					pos = i;
					break;
				}
			}
			if (pos == -1) return;

			CostumePair value = this._costume_items[pos];

			List<CostumePair.SkinPair> items = value._skin_items;

		
			// The loaded asset is stored on the pair, so the parameterless SetSkin later reuses
			// it; a load that is not a SkeletonDataAsset leaves null here.
			value._skin_source = ResourceManager.Load(path, true) as SkeletonDataAsset;
			for (int i = 0; i < items.Count; i++)
			{
				CostumePair.SkinPair pair = items[i];
				Attachment sourceAttachment = SpineAttachment.GetAttachment(pair.sourceAttachmentPath, value._skin_source);
				// FindSlotIndex turns the slot name into the index the skin is keyed by; a later
				// pair with the same slot and placeholder replaces the earlier one.
				this._custom_skin.SetAttachment(skeleton.FindSlotIndex(pair.targetSlot), pair.targetAttachment, sourceAttachment);
			}
		}

		/// <summary>
		/// 장비로 변경
		/// </summary>
		public void EndSkin()
		{	
			// Needs a prior per-part SetSkin call so _skeleton_renderer is set; SetToSetupPose
			// afterwards makes the slots show the new skin's attachments.
			this._skeleton_renderer.skeleton.SetSkin(this._custom_skin);
			this._skeleton_renderer.skeleton.SetToSetupPose();
		}

        public void SetSkin()
        {
            this._skeleton_renderer = GetComponent<SkeletonRenderer>();
            var skeleton = _skeleton_renderer.skeleton;
            for (int box = 0; box < _costume_items.Count; box++)
            {
                CostumePair pair = this._costume_items[box];
                // Entries left at kNone are skipped; the rest use the _skin_source already on the
                // pair, so no asset is loaded here.
                if (pair._costume_parts == ExcelSheetData.ItemType.kNone) continue;

                List<CostumePair.SkinPair> items = pair._skin_items;

                for (int i = 0; i < items.Count; i++)
                {
                    CostumePair.SkinPair skin_pair = items[i];
                    Attachment sourceAttachment = SpineAttachment.GetAttachment(skin_pair.sourceAttachmentPath, pair._skin_source);
					// Writes into the skeleton's current Skin object itself rather than a new one,
					// so the change lasts only as long as that skin stays set.
					skeleton.Skin.SetAttachment(skeleton.FindSlotIndex(skin_pair.targetSlot), skin_pair.targetAttachment, sourceAttachment);
                }
            }

			this._skeleton_renderer.skeleton.SetToSetupPose();
        }


		void Update()
		{
					
		}
	}
}
