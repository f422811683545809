/*
 * Declares twenty-one integer-backed enums, with no methods or state. Most run from 0 upward in
 * declaration order. Three reserve -1 for a none value, one ends with a count entry, and one
 * encodes comparisons as bit flags. The numeric values therefore matter to any code that casts,
 * stores or combines these values.
 */
namespace TorsaLio
{
    public enum AnimationEventKind
    {
        /// <summary>
        /// Values run from 0 to 14 with no gaps, so kRecognize is the highest valid value.
        /// </summary>
        kSound = 0,
        kVibration = 1,
        kSkillMotionCancel = 2,
        kMoveingSkill = 3,
        kNormalMotionCancel = 4,
        kImmortal = 5,
        kControlTurn = 6,
        kZoom = 7,
        kCollision = 8,
        kShooting = 9,
        kSensorArea = 10,
        kCutScene = 11,
        kFadeOut = 12,
        kFadeIn = 13,
        kRecognize = 14,
    }

    public enum AnimationIndex
    {
        /// <summary>
        /// Values run from 0 to 23 with no gaps, so a cast from any integer in that range lands on
        /// a declared member.
        /// </summary>
        kIdle = 0,
        kMove = 1,
        kMoveBack = 2,
        kMoveFast = 3,
        kDamage1 = 4,
        kDamage2 = 5,
        kKnockBack = 6,
        kGroggy = 7,
        kStandUp = 8,
        kKnockDown = 9,
        kAirborne = 10,
        kDie = 11,
        kAttack = 12,
        kCeremony = 13,
        kAppear = 14,
        kAirborneBounce = 15,
        kTransform = 16,
        kAppear2 = 17,
        kAppear3 = 18,
        kDestroy1 = 19,
        kDestroy2 = 20,
        kDestroy3 = 21,
        kHit1 = 22,
        kHit2 = 23,
    }

    public enum AnnounceGetItemType
    {
        SmithPromotion = 0,
        AcademyEvolution = 1,
        AcademyCombine = 2,
        ItemGacha = 3,
        Item10Gacha = 4,
        StoryMode = 5,
        ChallengeMode = 6,
    }

    public enum BaseTrackerType
    {
        kHp = 0,
        kMp = 1,
    }

    /// <summary>
    /// kNone is -1, so default(BeHitState) is kBeHit (0), not kNone; code that means "none" must
    /// assign it explicitly.
    /// </summary>
    public enum BeHitState
    {
        kNone = -1,
        kBeHit = 0,
        kKnockBack = 1,
        kKnockDown = 2,
        kUpper = 3,
        kAirStop = 4,
        kDrop = 5,
        kNormalKnockDown = 6,
        kNormalUpper = 7,
        kAirHit = 8,
        kAirUpper = 9,
        kControlImmortal = 10,
    }

    public enum BehaviorNodeType
    {
        /// <summary>
        /// As with BeHitState, kNone is -1 and the zero default is kIdle.
        /// </summary>
        kNone = -1,
        kIdle = 0,
        kMoveToPosition = 1,
        kPlayAnimation = 2,
        kDeath = 3,
        kSelfDestruction = 4,
        kStun = 5,
        kTransStun = 6,
        kAppear = 7,
        kDisappear = 8,
        kBeHit = 9,
        kKnockBack = 10,
        kKnockdown = 11,
        kUpper = 12,
        kAirHit = 13,
        kHero = 14,
        kServant = 15,
        kRemoteControl = 16,
        kRemoteMoveControl = 17,
        kRemoteMonsterMoveControl = 18,
        kRemoteAI = 19,
        kDefaultMonster = 20,
        kFixedObject = 21,
        kStunTrap = 22,
        kRunSkill = 23,
        kChangePhase = 24,
        kFindTarget = 25,
        kRemoteChase = 26,
        kDelay = 27,
        kWandering = 28,
        kAuto = 29,
        kBlank = 30,
        kPvp = 31,
        kHeroNormalAttack = 32,
        kHeroSkillAttack = 33,
        kKnightPrepareForDefense = 34,
        kGunnerTheCulling = 35,
        kMonsterNormalAttack = 36,
        kAraqueenDeathfulDrop = 37,
        kFriendly = 38,
        kDirection = 39,
        kMonsterMonorithAttack = 40,
        kRemoteMonorith = 41,
        kDestroyer = 42,
        kRemotePhase = 43,
        kMotionCancel = 44,
        kFixedChase = 45,
        /// <summary>
        /// kCount is 46, which equals the number of entries from kIdle (0) to kFixedChase (45). It
        /// can therefore size an array indexed by node type, but it is not a valid node type
        /// itself.
        /// </summary>
        kCount = 46,
    }

    public enum BundleLoadType
    {
        /// <summary>
        /// Values follow declaration order, not chapter number: Challenge is 3 and sits between
        /// Chapter4_6 and Chapter7.
        /// </summary>
        Default = 0,
        Chapter1_3 = 1,
        Chapter4_6 = 2,
        Challenge = 3,
        Chapter7 = 4,
        Chapter8 = 5,
    }

    public enum ChallengeMode
    {
        /// <summary>
        /// These values do not line up with GameMode. For example, ChallengeMode.kSkyAltar is 2
        /// while GameMode.kSkyAltar is 4, so converting between the two types with a plain integer
        /// cast picks the wrong mode.
        /// </summary>
        kRaid = 0,
        kArena = 1,
        kSkyAltar = 2,
        kDungeon = 3,
        kWorldGate = 4,
        kSpiritIsland = 5,
        kArcade = 6,
    }

    public enum ChatGuildMessageType
    {
        None = 0,
        FRIEND_MATCH_OPEN = 1,
        FRIEND_MATCH_READY = 2,
        FRIEND_MATCH_START = 3,
        FRIEND_MATCH_END = 4,
        FRIEND_MATCH_CANCEL = 5,
        GUILD_MEMBER_JOIN = 6,
        GUILD_MEMBER_LEAVE = 7,
        GUILD_MEMBER_KICK_OUT = 8,
        GUILD_MEMBER_CHANGE_CLASS = 9,
        GUILD_MEMBER_CONNECT = 10,
    }

    public enum ChatNoticeType
    {
        /// <summary>
        /// None is -1, so the zero default of this type is Notice rather than None.
        /// </summary>
        None = -1,
        Notice = 0,
        AnnounceGetItem = 1,
        ChannelChatting = 2,
        AnnounceRaidRoomNumber = 3,
        GuildChannelChatting = 4,
        GuildAnnounceFromServer = 5,
        AnnounceArcadeRoomNumber = 6,
    }

    public enum CollisionCheckType
    {
        kNormal = 0,
        kPerFrame = 1,
        kPerSecond = 2,
        kInArea = 3,
        kMine = 4,
        kTarget = 5,
    }

    public enum CompareType
    {
        /// <summary>
        /// The values act as bit flags: Little is 1, Big is 2, Equal is 4 and NotEqual is 8.
        /// kLittleAndEqual is 5 (1 | 4) and kBigAndEqual is 6 (2 | 4). For example,
        /// (kLittleAndEqual &amp; kEqual) == kEqual holds, while (kBig &amp; kEqual) is 0. The enum
        /// carries no Flags attribute, so ToString prints combined values as plain numbers unless
        /// they match a named member.
        /// </summary>
        kLittle = 1,
        kLittleAndEqual = 5,
        kBig = 2,
        kBigAndEqual = 6,
        kEqual = 4,
        kNotEqual = 8,
    }

    public enum DataType
    {
        /// <summary>
        /// kNone is 0, so an unassigned DataType field reads as kNone.
        /// </summary>
        kNone = 0,
        kBool = 1,
        kInt = 2,
        kFloat = 3,
        kString = 4,
        kLocal = 5,
        kParam = 6,
        kGlobal = 7,
    }

    public enum EntityCategory
    {
        kNone = 0,
        kHero = 1,
        kPet = 2,
        kFriendly = 3,
        kNeutral = 4,
        kMonster = 5,
        kTorsaLio = 6,
        kHostile = 7,
        kPlayerFriendly = 8,
        kPlayerHostile = 9,
        kFriendlyTrap = 10,
        kNeutralTrap = 11,
        kHostileTrap = 12,
        kNpcPlayer = 13,
    }

    public enum Event_AbyssClear
    {
        /// <summary>
        /// Each value is the entry's position in the list, not the number in its name: Abyss40110
        /// is 0 and Abyss30110 is 1.
        /// </summary>
        Abyss40110 = 0,
        Abyss30110 = 1,
        Abyss30210 = 2,
        Abyss30310 = 3,
        Abyss30410 = 4,
        Abyss40610 = 5,
        Abyss30510 = 6,
        Abyss30810 = 7,
        Abyss40710 = 8,
        Abyss30610 = 9,
        Abyss30710 = 10,
        Abyss40810 = 11,
        Abyss40510 = 12,
        Abyss40210 = 13,
        Abyss40310 = 14,
        Abyss40410 = 15,
        Abyss50110 = 16,
        Abyss50210 = 17,
        Abyss50310 = 18,
        Abyss50410 = 19,
        Abyss50510 = 20,
    }

    public enum Event_ChapterClear
    {
        /// <summary>
        /// The value is the chapter number minus one: Chapter1 is 0 and Chapter8 is 7.
        /// </summary>
        Chapter1 = 0,
        Chapter2 = 1,
        Chapter3 = 2,
        Chapter4 = 3,
        Chapter5 = 4,
        Chapter6 = 5,
        Chapter7 = 6,
        Chapter8 = 7,
    }

    public enum Event_GameNewUser
    {
        /// <summary>
        /// Lists the same seven classes in the same order as Event_TotalJob, so equal integers line
        /// up; for example, SorceressUser and TotalSorceress are both 0.
        /// </summary>
        SorceressUser = 0,
        FighterUser = 1,
        AssassinUser = 2,
        SwordsmanUser = 3,
        GunnerUser = 4,
        KnightUser = 5,
        WizardUser = 6,
    }

    public enum Event_TotalJob
    {
        TotalSorceress = 0,
        TotalFighter = 1,
        TotalAssassin = 2,
        TotalSwordsman = 3,
        TotalGunner = 4,
        TotalKinght = 5,
        TotalWizard = 6,
    }

    public enum FormulaType
    {
        kSumAttack = 0,
        kSumSpell = 1,
        kSumAttackDefense = 2,
        kSumSpellDefense = 3,
    }

    public enum GameMode
    {
        /// <summary>
        /// These values differ from ChallengeMode for the modes the two enums share, so a value
        /// must be mapped by name, not cast.
        /// </summary>
        kTown = 0,
        kStory = 1,
        kSpiritIsland = 2,
        kAbyssBreak = 3,
        kSkyAltar = 4,
        kDungeon = 5,
        kRaidRoom = 6,
        kRaid = 7,
        kArenaAI = 8,
        kArena3vs3 = 9,
        kBattleField = 10,
        kRealTimePvP = 11,
        kArcadeRoom = 12,
        kArcade = 13,
    }

    public enum GizmoIconType
    {
        kSpawn = 0,
        kSpawn_2 = 1,
        kSpawn_3 = 2,
        kStart = 3,
        kTreasure = 4,
        kServant_1 = 5,
        kServant_2 = 6,
        kServant_3 = 7,
        kServant_4 = 8,
        kServant_5 = 9,
        kNpc = 10,
        kBoss = 11,
        kMove_point = 12,
    }
}
