using ExcelSheetData;

namespace TorsaLio
{
    // 개체에 걸린 옵션 하나 (버프, 디버프, 상태 이상)와 남은 시간
    public class TrackerData
    {
        public int _option_id;
        public option_listData _option_data;
        public int _over_lap_code;
        public float _duration;

        public StatType _stat_type = StatType.kNone;
        public float _stat_value;
        public int _condition = -1;     // UnusualCondition, -1: 없음
    }
}
