namespace TorsaLio
{
    // 이펙트가 붙는 뼈: 월드(0)는 개체를 따라가지 않는다.
    public enum AnimationSpreadBone
    {
        BONE_WORLD = BoneIndex.kLocal,
    }
}
