namespace TorsaLio.BehaviorTree
{
    // 원격 보스의 페이즈 전환: 네트워크로 받은 체력으로 부위 파괴를 보여 준다 (ChangePhase 와 같다).
    public class RemotePhase : ChangePhase
    {
    }
}
