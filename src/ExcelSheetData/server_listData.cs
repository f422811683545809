/*
 * Reads a split row into a server_listData: an integer ID, then ServerID and CountryCode as raw
 * strings, so ServerID is never parsed as a number.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class server_listData
    {
        //ID;ServerID;CountryCode

        public int ID;
        public string ServerID;
		public string CountryCode;

		public static server_listData Load(string[] parts)
        {
            int index = 0;

            return new server_listData()
            {
                ID = int.Parse(parts[index++]),
                ServerID = parts[index++],
				CountryCode = parts[index++],
			};
        }
    }
}
