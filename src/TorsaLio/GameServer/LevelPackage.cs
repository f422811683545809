/*
 * Pairs a product id with a reward count for a level package.
 */
namespace TorsaLio.GameServer
{
    public class LevelPackage
    {
        public int product_id = 0;
        public int reward_count = 0;
    }
}
