/*
 * Maps each tracked milestone in the enum to two strings, a readable title and an event token.
 * SendTracking forwards both through the plugin manager's SendTracking, title first and token
 * second. The enum's integer value is the index into both arrays, so all three lists must stay in
 * the same order and the same length.
 */
using TorsaLio.CalraroPlugin;
using UnityEngine;
using SecurityData;

namespace TorsaLio
{
    public class AdjustManager
    {
        /// <summary>
        /// Created on the first read of instance and kept for the life of the process; every later
        /// read returns the same object.
        /// </summary>
        private static AdjustManager _instance = null;

        public static AdjustManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AdjustManager();
                }


                return _instance;
            }
        }

        /// <summary>
        /// None is -1, so it sits outside the array range and is filtered out. The other 22 values
        /// run from 0 to 21 and also serve as array indices.
        /// </summary>
        public enum TrackingType
        {
            None = -1,
            Complete_SplashScreen = 0,
            Complete_Downloading_Resources,
            Complete_Downloading_Data,
            Complete_Caching_Resources,
            Complete_Signing_Terms,
            Creat_character,
            Tutorial_complete,
            Stage_1_1,
            Stage_1_2,
            Stage_1_3,
            Stage_1_4,
            Stage_1_5,
            Stage_1_6,
            Stage_1_7,
            Stage_1_8,
            Stage_1_9,
            Stage_1_10,
            Stage_2_1,
            Stage_2_5,
            Stage_3_1,
            Stage_3_5,
            First_InAppPurchase,
        }

        /// <summary>
        /// Entry i is the title sent for enum value i; for example, Stage_1_3 (9) sends
        /// "Stage_1-3". An enum value added without a matching entry here makes SendTracking throw
        /// IndexOutOfRangeException.
        /// </summary>
        string[] _tracking_title = new string[]{
            "Complete_SplashScreen", 
            "Complete_Downloading_Resources", 
            "Complete_Downloading_Data",  
            "Complete_Caching_Resources", 
            "terms_complete",                   
            "Creat_character",                  
            "tutorial_complete",                
            "Stage_1-1",                        
            "Stage_1-2",                        
            "Stage_1-3",                        
            "Stage_1-4",                        
            "Stage_1-5",                        
            "Stage_1-6",                        
            "Stage_1-7",                        
            "Stage_1-8",                        
            "Stage_1-9",                        
            "Stage_1-10",                       
            "Stage_2-1",                        
            "Stage_2-5",                        
            "Stage_3-1",                        
            "Stage_3-5",                        
            "first_InAppPurchase",
        };

        /// <summary>
        /// Entry i is the token sent right after the title for enum value i, so Stage_1_3 also
        /// sends "EVENT_TOKEN_09".
        /// </summary>
        string[] _tracking_key = new string[]{
            "EVENT_TOKEN_00",
            "EVENT_TOKEN_01",
            "EVENT_TOKEN_02",
            "EVENT_TOKEN_03",
            "EVENT_TOKEN_04",
            "EVENT_TOKEN_05",
            "EVENT_TOKEN_06",
            "EVENT_TOKEN_07",
            "EVENT_TOKEN_08",
            "EVENT_TOKEN_09",
            "EVENT_TOKEN_10",
            "EVENT_TOKEN_11",
            "EVENT_TOKEN_12",
            "EVENT_TOKEN_13",
            "EVENT_TOKEN_14",
            "EVENT_TOKEN_15",
            "EVENT_TOKEN_16",
            "EVENT_TOKEN_17",
            "EVENT_TOKEN_18",
            "EVENT_TOKEN_19",
            "EVENT_TOKEN_20",
            "EVENT_TOKEN_21"
        };

        public void SendTracking(TrackingType trackingType)
        {
            // None is the only negative value, and indexing with -1 would throw, so the method
            // returns before any plugin call.
            if (trackingType == TrackingType.None)
            {
                return;
            }

            int tracking_num = (int)trackingType;

            CalraroPluginManager.instance.SendTracking(_tracking_title[tracking_num]);
            CalraroPluginManager.instance.SendTracking(_tracking_key[tracking_num]);
        }
    }
}
