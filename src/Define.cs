// 게임 전체에서 쓰는 상수. (사운드 분류: SoundManager 의 카테고리 번호)
public static class Define
{
    public const int kSoundCategoryBgm = 0;
    public const int kSoundCategoryFX = 1;
    public const int kSoundCategoryVoice = 2;
    public const int kSoundCategoryUI = 3;
    public const int kSoundCategoryCount = 4;
}
