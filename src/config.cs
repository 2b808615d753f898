/*
 * Holds shared static settings: server base URLs, timer intervals in milliseconds, and per-session
 * values such as web_id, remote_ip and auth_key that other classes read when they build requests.
 */
using System;

namespace ZalreNex
{
    class config
    {
        public static string admin_url = "http://agent.proxyservice.example/client/";
        public static string user_url = "http://www.proxyservice.example/";
        public static int timerUserInfoChekInteval = 5*60*1000;
        /// <summary>
        /// 2 * 60 * 60 * 1000 = 7,200,000 ms, which is two hours.
        /// </summary>
        public static int timerBannerInteval = 2 * 60 * 60 * 1000;
        public static string PC_name = Environment.MachineName;

        public static string web_id;
        public static string remote_ip;
        public static string connected_ip = null;
        public static string auth_key;
        
        public static string warning_txt;

        public static string FileVersion;   // 실행파일 버전.
        public static DateTime dtEnd;

    }
}
