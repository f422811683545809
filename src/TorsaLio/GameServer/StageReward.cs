using System.Collections.Generic;

namespace TorsaLio.GameServer
{
    // 어비스파티, 영웅의 시련전, 정령의 섬, 일반 결계 던전 전용
    public class StageReward
    {
        /// <summary>
        /// Gold and exp default to 0, and the reward lists start null.
        /// </summary>
        public int clear_reward_gold = 0; // 획득 골드
        public int clear_reward_hero_exp = 0; // 획득 경험치
        public List<Reward> box_reward_list = null; // 획득 보물상자
        public List<Reward> box_image_list = null; // 오픈된 상자

        public List<Reward> first_clear_reward_list = null; // 레이드 오픈 또는 던전 결계 해체 시 획득한 첫 승리 보상
        public List<Reward> levelup_reward_list = null; // 각 층 클리어 시 1층부터 (던전 결계 해체 시 사용 영웅) 레벨업 보상

        /// <summary>
        /// State objects returned with the reward. Each starts null.
        /// </summary>
        public UserInfo user = null;
        public Hero hero = null; // 용자
        public ItemInventory item_inventory = null; // 장비 리스트
        public SkillInventory skill_inventory = null; // 스킬 리스트
    }
}
