namespace TorsaLio
{
    // 튜토리얼 가이드 번호 (TutorialPopup._guide_index). 0 은 가이드 없음.
    public enum Tutorials
    {
        None,
        Mobility_Skill,
    }
}
