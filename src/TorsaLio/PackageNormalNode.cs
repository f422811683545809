using UnityEngine;

namespace TorsaLio
{
    // 패키지 상품의 보상 한칸 (ShopPackagePopup 의 일일/레벨 보상 칸)
    public class PackageNormalNode : MonoBehaviour
    {
    }
}
