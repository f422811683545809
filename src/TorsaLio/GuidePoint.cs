/*
 * Registers a scene marker with the game world and shows it in the editor. Awake passes the
 * object's name and world position to the treasure-chest list or the spawn-point list.
 * OnDrawGizmos draws an editor icon chosen by the same _type, so each marker is visible in the
 * Scene view.
 */
using UnityEngine;

namespace TorsaLio
{
    public class GuidePoint : MonoBehaviour
    {
        public GizmoIconType _type;

        void Awake()
        {
            // Only kTreasure goes to the chest list. Every other type, including start, NPC, boss
            // and move points, is registered as a spawn point and keyed by the object's name.
            if (_type == GizmoIconType.kTreasure) {
                Hub.game_world.AddTreasureChest(name, transform.position);
            } else {
                Hub.game_world.AddSpawnPoint(name, transform.position);
            }
        }

        /// <summary>
        /// Gizmo drawing runs only in the editor. Types with no case here fall to default and draw
        /// no icon.
        /// </summary>
        void OnDrawGizmos()
        {
            switch (_type) {
                default:
                    break;
                case GizmoIconType.kStart:
                    Gizmos.DrawIcon(transform.position, "StartPoint.png");
                    break;
                case GizmoIconType.kSpawn:
                    Gizmos.DrawIcon(transform.position, "SpawnPoint.png");
                    break;
                case GizmoIconType.kSpawn_2:
                    Gizmos.DrawIcon(transform.position, "SpawnPoint_2.png");
                    break;
                case GizmoIconType.kSpawn_3:
                    Gizmos.DrawIcon(transform.position, "SpawnPoint_3.png");
                    break;
                case GizmoIconType.kTreasure:
                    Gizmos.DrawIcon(transform.position, "TreasureBox.png");
                    break;
                case GizmoIconType.kNpc:
                    Gizmos.DrawIcon(transform.position, "NpcPoint.png");
                    break;
                case GizmoIconType.kServant_1:
                case GizmoIconType.kServant_2:
                case GizmoIconType.kServant_3:
                case GizmoIconType.kServant_4:
                case GizmoIconType.kServant_5:
                    // The file number is one more than the type's distance from kServant_1. If
                    // kServant_3 sits two members after kServant_1, this gives
                    // "ServantPoint_3.png".
                    Gizmos.DrawIcon(transform.position, "ServantPoint_" + (_type - GizmoIconType.kServant_1 + 1) + ".png");
                    break;
                case GizmoIconType.kBoss:
                    Gizmos.DrawIcon(transform.position, "BossPoint.png");
                    break;
                case GizmoIconType.kMove_point:
                    Gizmos.DrawIcon(transform.position, "MovePoint.png");
                    break;
            }
        }
    }
}
