// Stand-in for the licensing library (static class License.Status), with only the members the
// program calls. It answers as an unlicensed machine: not a trial build and no trial time left
// (trial date in the past), zero user counts, limits, runs and days, and a hardware id derived
// from this machine that is never empty, so no stored (or cleared) empty id matches it.

using System;
using System.Security.Cryptography;
using System.Text;

namespace License
{
    public static class Status
    {
        public static bool TrialVersion()
        {
            return false;
        }

        public static DateTime TrialDate()
        {
            return DateTime.MinValue;
        }

        public static int TargetUserCount()
        {
            return 0;
        }

        public static int CurrentUserCount()
        {
            return 0;
        }

        public static int currentDate()
        {
            return 0;
        }

        public static int NumberofDaysDiff()
        {
            return 0;
        }

        public static int GetSerialLimit()
        {
            return 0;
        }

        public static int GetSerialValue()
        {
            return 0;
        }

        public static int GetStartDate()
        {
            return 0;
        }

        public static int GetExpireDate()
        {
            return 0;
        }

        public static int GetHouseGroupCount()
        {
            return 0;
        }

        public static int GetAllowHouseGroupCount()
        {
            return 0;
        }

        public static int GetControlCode()
        {
            return 0;
        }

        public static int GetDataValue()
        {
            return 0;
        }

        public static int GetSpanDays()
        {
            return 0;
        }

        public static int GetReadDays()
        {
            return 0;
        }

        public static int GetTotalRuns()
        {
            return 0;
        }

        public static int GetRemainingRuns()
        {
            return 0;
        }

        // The four flags choose which machine parts the library mixes into the id; this stand-in
        // always hashes the machine name and processor count into 16 hex digits.
        public static string GetHardwareID(bool part1, bool part2, bool part3, bool part4)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Environment.ProcessorCount));
                return BitConverter.ToString(hash, 0, 8).Replace("-", "");
            }
        }
    }
}
