/*
 * Pairs a product id with a reward day value for a daily package.
 */
namespace TorsaLio.GameServer
{
    public class DailyPackage
    {
        public int product_id = 0;
        public int reward_day = 0;
    }
}
