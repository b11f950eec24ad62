/*
 * Unix time in milliseconds or seconds from UTC, and a seconds-to-HH:MM:SS formatter;
 * OfflineManager stores getTimeS to measure time away.
 */
using System;

/// <summary>
/// 时间工具
/// </summary>
public static class Util
{
    private static readonly DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    //当前时间戳(毫秒)
    public static long getTImeMS()
    {
        return (long)(DateTime.UtcNow - startTime).TotalMilliseconds;
    }

    //当前时间戳(秒)
    public static long getTimeS()
    {
        return (long)(DateTime.UtcNow - startTime).TotalSeconds;
    }

    //秒数转 时:分:秒, e.g. 3725 gives "01:02:05"
    public static string formatTime(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        // Hours are not wrapped at 24, so 90000 seconds gives "25:00:00"; negative input shows as
        // 00:00:00.
        int hours = seconds / 3600;
        int minutes = seconds % 3600 / 60;
        int secs = seconds % 60;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, secs);
    }
}
