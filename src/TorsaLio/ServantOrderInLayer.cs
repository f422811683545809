namespace TorsaLio
{
    // 서번트 정보 팝업을 어느 팝업 층에 여는지.
    public enum ServantOrderInLayer
    {
        kOwner,
        kOverlap,
    }
}
