namespace TorsaLio
{
    // 프롤로그 씬: 애니메이션 끝 이벤트 (PrologAniEvent) 에서 다음으로 넘어간다.
    public class PrologScene : BaseScene
    {
        public void NextScene()
        {
            Hub.game_world.GoToTown();
        }
    }
}
