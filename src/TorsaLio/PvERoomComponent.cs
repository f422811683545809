/*
 * Four comparers sort raid and arcade stages and groups in ascending order of the position that
 * the currently selected hero reports for each item's data id. Raid types use GetRaidOrder and
 * arcade types use GetArcadeOrder. Each Compare looks up both ids through Hub.user._selected_hero
 * on every call, so a hero must be selected before any sort runs. Items whose positions are equal
 * compare as 0.
 */
using TorsaLio.GameServer;
using ExcelSheetData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace TorsaLio
{
    public class RaidStageOrder : IComparer<RaidStage>
    {
        /// <summary>
        /// Branching instead of subtracting returns only -1, 0 or 1, so the result cannot overflow
        /// for any pair of order values. For example, orders 2 and 5 give -1, which puts x before
        /// y.
        /// </summary>
        public int Compare(RaidStage x, RaidStage y)
        {
            int nx = Hub.user._selected_hero.GetRaidOrder(x.raid_data_id);
            int ny = Hub.user._selected_hero.GetRaidOrder(y.raid_data_id);

            if (nx > ny)
            {
                return 1;
            }
            else if (nx < ny)
            {
                return -1;
            }
            return 0;
        }
    }
    public class RaidGroupOrder : IComparer<RaidGroup>
    {
        public int Compare(RaidGroup x, RaidGroup y)
        {
            int nx = Hub.user._selected_hero.GetRaidOrder(x.raid_data_id);
            int ny = Hub.user._selected_hero.GetRaidOrder(y.raid_data_id);

            if (nx > ny)
            {
                return 1;
            }
            else if (nx < ny)
            {
                return -1;
            }
            return 0;
        }
    }

    public class ArcadeStageOrder : IComparer<ArcadeStage>
    {
        /// <summary>
        /// Works the same way as the raid comparers, but it reads positions from the hero's arcade
        /// ordering.
        /// </summary>
        public int Compare(ArcadeStage x, ArcadeStage y)
        {
            int nx = Hub.user._selected_hero.GetArcadeOrder(x.arcade_data_id);
            int ny = Hub.user._selected_hero.GetArcadeOrder(y.arcade_data_id);

            if (nx > ny)
            {
                return 1;
            }
            else if (nx < ny)
            {
                return -1;
            }
            return 0;
        }
    }

    public class ArcadeGroupOrder : IComparer<ArcadeGroup>
    {
        public int Compare(ArcadeGroup x, ArcadeGroup y)
        {
            int nx = Hub.user._selected_hero.GetArcadeOrder(x.arcade_data_id);
            int ny = Hub.user._selected_hero.GetArcadeOrder(y.arcade_data_id);

            if (nx > ny)
            {
                return 1;
            }
            else if (nx < ny)
            {
                return -1;
            }
            return 0;
        }
    }
}
