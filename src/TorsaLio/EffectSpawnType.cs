namespace TorsaLio
{
    // 스킬 이펙트가 어디서 나왔는지 (SkillState.Init 의 spawn type).
    public enum EffectSpawnType
    {
        kNone,
        kActiveShift,
    }
}
