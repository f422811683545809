/*
 * Integer codes used by field network messages. Values 0 to 11 name monster and hero events:
 * damage, hits, skills, deaths, part breaks and targeting. Values 12 and 13 name two chat kinds,
 * and a second series starting again at 0 names monster and hero movement.
 */
namespace TorsaLio
{
    namespace Network
    {
        public class FieldProtocol
        {
            public const int kMonsterDamage = 0;
            public const int kMonsterHitOptionFromHero = 1;
            public const int kHeroHitOptionFromMonster = 2;
            public const int kHeroHitOptionFromPlayer = 3;
            public const int kMonsterSkill = 4;
            public const int kMonsterDie = 5;
            public const int kMonsterPartBreak = 6;
            public const int kMonsterTarget = 7;
            public const int kHeroSkill = 8;
            public const int kHeroDie = 9;
            public const int kHeroDamageFromPlayer = 10;
            public const int kHeroDamageFromMonster = 11;

            public const int kSimpleChatting = 12;
            public const int kSimpleRaidChatting = 13;

            /// <summary>
            /// This series reuses 0 and 1, which already mean monster damage and a monster hit, so
            /// a code only makes sense once the reader knows which series it belongs to.
            /// </summary>
            public const int kMonsterMove = 0;
            public const int kHeroMove = 1;
        }
    }
}
