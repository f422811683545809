/*
 * Scene exposing servant item upgrade and enchant components, assigned in the inspector.
 */
using UnityEngine;

namespace TorsaLio
{
    public class ServantTrainingScene : BaseScene
    {
        public PetItemUpgrade _servant_item_upgrade;
        public PetItemEnchant _servant_item_enchant;
    }
}
