using System;

namespace TorsaLio.GameServer
{
    /// <summary>
    /// dungeon_stage has no initializer, so it is null until set.
    /// </summary>
    public class Dungeon
    {
        public int dungeon_id = 0; //던전 번호
        public Int64 dungeon_end = 0;  //던전 종료 시간
        public DungeonStage dungeon_stage; // 스테이지 정보
    }
}
