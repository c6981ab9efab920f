/*
 * Serializable profile data the manager fills from the API user and hands to screens.
 */
using UnityEngine;

namespace Catch
{
    [System.Serializable]
    public class User
    {
        public string userName;
        public int gender;
        public string location;
        public string linkProfilePic;
        public string linkVideo;
        public string oneLiner;
    }

}
